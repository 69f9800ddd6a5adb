using System.Collections;
using System.Collections.Generic;

namespace LCD.Internal.Web
{
	public class LCDExecutor
	{
		private static readonly object syncRoot = new object();

		private static readonly Queue<System.Action> pendingActions = new Queue<System.Action>();
		
		/// <summary>
		/// Can be called from any thread. Actions run, in enqueue order, when Update is next
		/// called.
		/// </summary>
		public static void ExecuteOnMainThread(System.Action action)
		{
			lock (syncRoot) {
				pendingActions.Enqueue(action);
			}
		}
		
		private static bool addedToEditorUpdate;
		
		
		public static void Update()
		{
			Queue<System.Action> actions;
			lock (syncRoot) {
				actions = new Queue<System.Action>(pendingActions);
				pendingActions.Clear();
			}
			// Actions run after the lock is released. One enqueued by an action runs on the
			// next call.
			while (actions.Count > 0)
			{
				System.Action action = actions.Dequeue();
				action();
			}
		}
	}
}
