using Foundation;
using Proto;

namespace Service
{
	/// <summary>
	/// The spells screen shows its own feedback for every failure, so no call here uses the default
	/// error dialogs.
	/// </summary>
	public class SpellService : Service
	{
		public SpellService (ServiceManager manager) : base (manager, "spell")
		{
		}

		/// <summary>
		/// Reads the owned spell item at its next level without changing the player.
		/// </summary>
		public Task<SpellUpgradeSpec> SpecUpgrade(string itemId)
		{
			return Get<SpellUpgradeSpec> (ServiceManager.Queue.None, "/spec/upgrade/" + itemId, new RequestOptions { overrideErrorHandling = true });
		}

		/// <summary>
		/// Reads the item a locked spell would give once unlocked, by its skill model id.
		/// </summary>
		public Task<Proto.Item> SpecUnlock(int skillModelId)
		{
			return Get<Proto.Item> (ServiceManager.Queue.None, "/spec/unlock/" + skillModelId, new RequestOptions { overrideErrorHandling = true });
		}

		public Task<PlayerOrPatch> Upgrade(string itemId)
		{
			return Post<PlayerOrPatch> (ServiceManager.Queue.Player, "/upgrade/" + itemId, null, new RequestOptions { overrideErrorHandling = true });
		}

		public Task<SpellUnlockResult> Unlock(int skillModelId)
		{
			return Post<SpellUnlockResult> (ServiceManager.Queue.Player, "/unlock/" + skillModelId, null, new RequestOptions { overrideErrorHandling = true });
		}
	}
}
