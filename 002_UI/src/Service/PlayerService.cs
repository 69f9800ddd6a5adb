/*
 * Wraps the player endpoints: loading a player by id or the current player, polling, reset, adding
 * and removing items, reporting seen entries, setting the locale, and checking or changing the
 * name. Every request except LoadMe uses the Player queue; LoadMe uses None. Poll, Seen and
 * SetLocale also set excludeFromActiveCount.
 */
using System;
using System.Collections.Generic;
using Foundation;
using Proto;

namespace Service
{
	public class PlayerService : Service
	{
		public PlayerService (ServiceManager manager) : base (manager, "player")
		{
		}

		public Task<Proto.PlayerOrPatch> Load(String id)
		{
			return Get<Proto.PlayerOrPatch> (ServiceManager.Queue.Player, "/" + id);
		}
	
		public Task<Proto.PlayerOrPatch> LoadMe(bool update, String deviceId)
		{
			// deviceId is appended only when non-null, so LoadMe(true, null) requests
			// /me?update=true and a device "d1" adds &deviceId=d1.
			return Get<Proto.PlayerOrPatch> (ServiceManager.Queue.None, "/me?update=" + (update ? "true" : "false") + (deviceId != null ? "&deviceId=" + deviceId : String.Empty));
		}
		
		public Task<PlayerPollResult> Poll()
		{
			return Get<PlayerPollResult> (ServiceManager.Queue.Player, "/poll", new RequestOptions { excludeFromActiveCount = true, overrideErrorHandling = true });
		}
	
        public Task<Proto.PlayerOrPatch> ResetMe()
		{
			return Post<Proto.PlayerOrPatch> (ServiceManager.Queue.Player, "/reset");
		}
		
		public Task<Proto.PlayerOrPatch> PutItem(Proto.PlayerItem playerItem)
		{
			return Post<Proto.PlayerOrPatch> (ServiceManager.Queue.Player, "/item", playerItem);
		}

		public Task<Proto.PlayerOrPatch> RemoveItem(Proto.PlayerItem playerItem)
		{
			return Post<Proto.PlayerOrPatch> (ServiceManager.Queue.Player, "/remove/item", playerItem);
		}
	
		/// <summary>
		/// Only each entry's numeric id is sent, in list order, packed into an Int32List body.
		/// </summary>
		public Task<Proto.PlayerOrPatch> Seen(List<PlayerUnseen> unseenList)
		{
			var seen = new Int32List ();
			foreach (var u in unseenList)
			{
				seen.list.Add(u.id);
			}
			return Post<Proto.PlayerOrPatch> (ServiceManager.Queue.Player, "/seen", seen, new RequestOptions { excludeFromActiveCount = true, overrideErrorHandling = true });
		}
		
        public Task<Proto.PlayerOrPatch> SetLocale(string localeName)
        {
            return Post<Proto.PlayerOrPatch>(ServiceManager.Queue.Player, "/locale/" + localeName, null, new RequestOptions { excludeFromActiveCount = true, overrideErrorHandling = true });
        }

		public Task<Proto.NameChangeResult> VerifyNewName(string newName)
		{
            return Get<Proto.NameChangeResult>(ServiceManager.Queue.Player, "/verifyname/" + newName, new RequestOptions { overrideErrorHandling = true });	
		}

		public Task<Proto.NameChangeResult> ChangeName(string newName)
		{
            return Post<Proto.NameChangeResult>(ServiceManager.Queue.Player, "/changename/" + newName, null, new RequestOptions { overrideErrorHandling = true });	
		}

	}
}
