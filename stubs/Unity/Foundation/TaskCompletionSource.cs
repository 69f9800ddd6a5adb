// Stands in for the Foundation task library's TaskCompletionSource<T>: the producer side of a
// Foundation.Task<T>. The first SetResult or SetException completes the task; later calls are
// ignored (the game may fault a task and then retry the request with the same source).
using System;

namespace Foundation
{
	public class TaskCompletionSource<T>
	{
		readonly Task<T> _task = new Task<T>();

		public Task<T> Task { get { return _task; } }

		public void SetResult(T result)
		{
			_task.TrySetResult(result);
		}

		public void SetException(Exception exception)
		{
			_task.TrySetException(exception);
		}
	}
}
