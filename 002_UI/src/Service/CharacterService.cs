using Foundation;
using Proto;

namespace Service
{
	/// <summary>
	/// Changes to one hero. The callers report failures themselves, so no call here uses the default
	/// error dialogs.
	/// </summary>
	public class CharacterService : Service
	{
		public CharacterService (ServiceManager manager) : base (manager, "character")
		{
		}

		/// <summary>
		/// Puts the item into the hero's slot; slotId 0 lets the server choose the slot.
		/// </summary>
		public Task<PlayerOrPatch> PutItem(string characterId, Proto.CharacterItem characterItem)
		{
			return Post<PlayerOrPatch> (ServiceManager.Queue.Player, "/" + characterId + "/item", characterItem, new RequestOptions { overrideErrorHandling = true });
		}

		public Task<PlayerOrPatch> RemoveItem(string characterId, Proto.CharacterItem characterItem)
		{
			return Post<PlayerOrPatch> (ServiceManager.Queue.Player, "/" + characterId + "/remove/item", characterItem, new RequestOptions { overrideErrorHandling = true });
		}

		/// <summary>
		/// The name goes into the path without escaping, as in PlayerService.ChangeName.
		/// </summary>
		public Task<NameChangeResult> ChangeName(string characterId, string newName)
		{
			return Post<NameChangeResult> (ServiceManager.Queue.Player, "/" + characterId + "/changename/" + newName, null, new RequestOptions { overrideErrorHandling = true });
		}
	}
}
