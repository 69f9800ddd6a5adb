// Stands in for the Foundation task library's TaskExtensions: Unwrap turns a task of a task into
// the inner task's outcome.
using System;

namespace Foundation
{
	public static class TaskExtensions
	{
		/// <summary>
		/// Completes as the inner task completes. Faulted when the outer task faulted or gave no
		/// inner task.
		/// </summary>
		public static Task<T> Unwrap<T>(this Task<Task<T>> task)
		{
			Task<T> result = new Task<T>();
			task.AddContinuation(delegate
			{
				if (task.IsFaulted)
				{
					result.TrySetException(task.Exception);
					return;
				}
				Task<T> inner = task.Result;
				if (inner == null)
				{
					result.TrySetException(new InvalidOperationException("Unwrap: the task gave no inner task."));
					return;
				}
				inner.AddContinuation(delegate
				{
					if (inner.IsFaulted) result.TrySetException(inner.Exception);
					else result.TrySetResult(inner.Result);
				});
			});
			return result;
		}
	}
}
