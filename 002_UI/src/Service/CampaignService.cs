using Foundation;
using Proto;

namespace Service
{
	public class CampaignService : Service
	{
		public CampaignService (ServiceManager manager) : base (manager, "campaign")
		{
		}

		/// <summary>
		/// The callers return quietly on a fault, so by default the failure is reported by
		/// ServiceManager's error dialogs; overrideErrorHandling hands it to the caller instead.
		/// </summary>
		public Task<PlayerOrPatch> EnterDungeon(PlayerEnterDungeon request, bool overrideErrorHandling)
		{
			return Post<PlayerOrPatch> (ServiceManager.Queue.Player, "/enter", request, new RequestOptions { overrideErrorHandling = overrideErrorHandling });
		}

		/// <summary>
		/// Enters the dungeon the player entered last again, with the same party.
		/// </summary>
		public Task<PlayerOrPatch> ReEnterDungeon()
		{
			return Post<PlayerOrPatch> (ServiceManager.Queue.Player, "/reenter");
		}

		/// <summary>
		/// Booleans are sent as lowercase literals. For example, dungeon 3 won in 95 s with a
		/// fallen hero gives "/victory/3?allAlive=false&time=95".
		/// </summary>
		public Task<PlayerDungeonResult> BatchDungeonVictory(int dungeonId, bool allCharactersAlive, int timeSeconds, CompleteDungeonParams parameters)
		{
			return Post<PlayerDungeonResult> (ServiceManager.Queue.Player, "/victory/" + dungeonId + "?allAlive=" + (allCharactersAlive ? "true" : "false") + "&time=" + timeSeconds, parameters);
		}

		public Task<PlayerDungeonResult> BatchDungeonDefeat(int dungeonId, CompleteDungeonParams parameters)
		{
			return Post<PlayerDungeonResult> (ServiceManager.Queue.Player, "/defeat/" + dungeonId, parameters);
		}

		public Task<PlayerDungeonResult> BatchDungeonForfeit(int dungeonId, CompleteDungeonParams parameters)
		{
			return Post<PlayerDungeonResult> (ServiceManager.Queue.Player, "/forfeit/" + dungeonId, parameters);
		}

		public Task<PlayerOrPatch> Revive()
		{
			return Post<PlayerOrPatch> (ServiceManager.Queue.Player, "/revive");
		}

		/// <summary>
		/// The caller shows its own message when the reset fails.
		/// </summary>
		public Task<PlayerOrPatch> ResetCampaign(int campaignId)
		{
			return Post<PlayerOrPatch> (ServiceManager.Queue.Player, "/reset/" + campaignId, null, new RequestOptions { overrideErrorHandling = true });
		}

		/// <summary>
		/// A background refresh like PlayerService.Poll: hidden from the busy count, and failures
		/// go to the caller, which ignores them.
		/// </summary>
		public Task<PlayerOrPatch> Poll()
		{
			return Get<PlayerOrPatch> (ServiceManager.Queue.Player, "/poll", new RequestOptions { excludeFromActiveCount = true, overrideErrorHandling = true });
		}

		public Task<PlayerOrPatch> CompleteStorySection(int sectionId, CompleteStorySection completeStorySection)
		{
			return Post<PlayerOrPatch> (ServiceManager.Queue.Player, "/story/" + sectionId, completeStorySection);
		}
	}
}
