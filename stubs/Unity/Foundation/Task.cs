// Stands in for the Foundation task library for Unity (namespace Foundation): Task and Task<T>, a
// TPL-like promise whose continuations run on the frame loop, like Unity's main thread.
//
// Semantics:
// - A task is running until it completes; it completes once, with a result (success) or an
//   exception (faulted). IsCompleted is true for both.
// - Result is the value when the task succeeded, and default(T) while running or when faulted
//   (it does not throw).
// - ContinueWith on a completed task runs the continuation at once, on the caller's thread.
//   Completing a task on the frame-loop thread runs its continuations at once, in the order they
//   were added; completing it on another thread posts them to the frame loop (UnityStubs.Loop.Post).
// - A continuation that throws faults the task ContinueWith returned, with that exception.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Foundation
{
	public class Task
	{
		readonly object _sync = new object();
		List<Action> _continuations;
		bool _completed;
		Exception _exception;

		protected Task()
		{
		}

		public bool IsCompleted { get { return _completed; } }

		public bool IsRunning { get { return !_completed; } }

		public bool IsFaulted { get { return _completed && _exception != null; } }

		public bool IsSuccess { get { return _completed && _exception == null; } }

		/// <summary>The exception a faulted task completed with; null otherwise.</summary>
		public Exception Exception { get { return _completed ? _exception : null; } }

		public Task ContinueWith(Action<Task> action)
		{
			Task<object> next = new Task<object>();
			AddContinuation(delegate { Run(next, delegate { action(this); return null; }); });
			return next;
		}

		public Task<TResult> ContinueWith<TResult>(Func<Task, TResult> func)
		{
			Task<TResult> next = new Task<TResult>();
			AddContinuation(delegate { Run(next, delegate { return func(this); }); });
			return next;
		}

		/// <summary>
		/// Completes when every task has completed: faulted with the first faulted task's exception
		/// (in list order), else successful. An empty list gives a completed task.
		/// </summary>
		public static Task WhenAll(IEnumerable<Task> tasks)
		{
			List<Task> list = new List<Task>(tasks);
			Task<object> all = new Task<object>();
			if (list.Count == 0)
			{
				all.TrySetResult(null);
				return all;
			}
			int pending = list.Count;
			foreach (Task task in list)
			{
				task.AddContinuation(delegate
				{
					if (Interlocked.Decrement(ref pending) != 0) return;
					foreach (Task t in list)
					{
						if (t.IsFaulted)
						{
							all.TrySetException(t.Exception);
							return;
						}
					}
					all.TrySetResult(null);
				});
			}
			return all;
		}

		/// <summary>Completes the task once; later calls do nothing and return false.</summary>
		protected bool Complete(Exception exception, Action store)
		{
			List<Action> continuations;
			lock (_sync)
			{
				if (_completed) return false;
				if (store != null) store();
				_exception = exception;
				_completed = true;
				continuations = _continuations;
				_continuations = null;
			}
			if (continuations != null)
			{
				if (UnityStubs.Loop.IsMainThread)
				{
					foreach (Action c in continuations) c();
				}
				else
				{
					UnityStubs.Loop.Post(delegate { foreach (Action c in continuations) c(); });
				}
			}
			return true;
		}

		internal void AddContinuation(Action continuation)
		{
			lock (_sync)
			{
				if (!_completed)
				{
					if (_continuations == null) _continuations = new List<Action>();
					_continuations.Add(continuation);
					return;
				}
			}
			continuation();
		}

		internal static void Run<TResult>(Task<TResult> next, Func<TResult> body)
		{
			TResult value;
			try
			{
				value = body();
			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogWarning("Foundation.Task: a continuation threw: " + e);
				next.TrySetException(e);
				return;
			}
			next.TrySetResult(value);
		}
	}

	public class Task<T> : Task
	{
		T _result;

		internal Task()
		{
		}

		/// <summary>A task that has already completed with this result.</summary>
		public Task(T result)
		{
			TrySetResult(result);
		}

		/// <summary>The result of a successful task; default(T) while running or when faulted.</summary>
		public T Result { get { return IsSuccess ? _result : default(T); } }

		public Task ContinueWith(Action<Task<T>> action)
		{
			Task<object> next = new Task<object>();
			AddContinuation(delegate { Run(next, delegate { action(this); return null; }); });
			return next;
		}

		public Task<TResult> ContinueWith<TResult>(Func<Task<T>, TResult> func)
		{
			Task<TResult> next = new Task<TResult>();
			AddContinuation(delegate { Run(next, delegate { return func(this); }); });
			return next;
		}

		internal bool TrySetResult(T result)
		{
			return Complete(null, delegate { _result = result; });
		}

		internal bool TrySetException(Exception exception)
		{
			return Complete(exception ?? new Exception("Task faulted."), null);
		}
	}
}
