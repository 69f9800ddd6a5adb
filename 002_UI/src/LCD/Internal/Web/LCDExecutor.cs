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
			lock (syncRoot) {
				// Actions run while the lock is held. One enqueued by an action on this same
				// thread runs in the same pass.
				while (pendingActions.Count > 0)
				{
					System.Action action = pendingActions.Dequeue();
					action();
				}
			}
		}
	}
}
