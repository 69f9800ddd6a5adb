using Proto;
using Service;
using System.Linq;
using PlayerPackEntry = Service.PlayerPackEntry;

namespace Maps {
	/// <summary>
	/// One playthrough of a region at one difficulty, with the local player's progress in it:
	/// unlocked, completed dungeons, score against the max score, and the completion and max-score
	/// rewards with their claim state.
	/// </summary>
	public class MapCampaignModel {
		internal MapCampaignModel(MapRegionModel region, MapCampaign proto) {
			Region	= region;
			Data	= proto;

			CompletionReward	= CreateReward(proto.completionReward);
			MaxScoreReward		= CreateReward(proto.maxScoreReward);
		}

		public int							Id						{ get { return Data.id; } }
		public string						Name					{ get { return Data.name; } }
		public int							Difficulty				{ get { return Data.difficulty; } }

		public MapCampaign					Data					{ get; private set; }
		public MapRegionModel				Region					{ get; private set; }
		/// <summary>
		/// The player's progress in this campaign; null when the player has none.
		/// </summary>
		public PlayerCampaign				PlayerData				{ get; private set; }

		public PlayerPackEntry				CompletionReward		{ get; private set; }
		public PlayerPackEntry				MaxScoreReward			{ get; private set; }

		public bool							Unlocked				{ get { return PlayerData != null && PlayerData.unlocked; } }
		public bool							Locked					{ get { return !Unlocked; } }
		public bool							Completed				{ get { return PlayerData != null && PlayerData.completed; } }
		public bool							IsCurrent				{ get { return Region.CurrentCampaign == this; } }
		public long							LastPlayed				{ get { return PlayerData != null ? PlayerData.lastPlayed : 0; } }
		public int							Score					{ get { return PlayerData != null ? PlayerData.score : 0; } }
		public int							MaxScore				{ get { return PlayerData != null && PlayerData.maxScore > 0 ? PlayerData.maxScore : Region.AllDungeons.Sum(d => d.MaxScore); } }
		public bool							IsMaxScore				{ get { return MaxScore > 0 && Score >= MaxScore; } }
		public int							CompletedDungeons		{ get { return PlayerData != null ? PlayerData.completedDungeons : 0; } }
		public int							TotalDungeons			{ get { return PlayerData != null && PlayerData.totalDungeons > 0 ? PlayerData.totalDungeons : Region.AllDungeons.Count(); } }

		/// <summary>
		/// A reward can be claimed once the server marks it earned and not yet claimed.
		/// </summary>
		public bool							CanClaimCompletionReward	{ get { return CompletionReward != null && PlayerData != null && PlayerData.completionRewardStatus == PlayerCampaign.RewardStatus.UNCLAIMED; } }
		public bool							CanClaimMaxScoreReward		{ get { return MaxScoreReward != null && PlayerData != null && PlayerData.maxScoreRewardStatus == PlayerCampaign.RewardStatus.UNCLAIMED; } }
		/// <summary>
		/// A campaign starts over (a new playthrough) only once it is completed.
		/// </summary>
		public bool							CanReset				{ get { return Unlocked && Completed; } }

		/// <summary>
		/// Locked, perfected (max score), completed, started or not started.
		/// </summary>
		public string						ProgressSprite			{
			get {
				if (Locked)				return	"CampaignProgressLocked";
				if (IsMaxScore)			return	"CampaignProgressPerfect";
				if (Completed)			return	"CampaignProgressCompleted";
				if (CompletedDungeons > 0)	return	"CampaignProgressStarted";
				return	"CampaignProgressNone";
			}
		}

		/// <summary>
		/// Makes this the region's current campaign; its locations then show this campaign's
		/// progress.
		/// </summary>
		public void							Select() {
			Region.SetCampaign(this);
		}

		public void							SetPlayerCampaign(PlayerCampaign campaign) {
			PlayerData	= campaign;
		}

		/// <summary>
		/// Takes this campaign's progress again from the local player, after a claim or a reset.
		/// </summary>
		public void							UpdateFromPlayer() {
			var player	= PersistentSingleton<PlayerManager>.Instance.LocalPlayer;
			PlayerData	= player.Campaigns.FirstOrDefault(c => c.campaignId == Id);
		}

		/// <summary>
		/// The player's progress on one location in this campaign; null when there is none.
		/// </summary>
		public PlayerMapLocation			PlayerMapLocation(int locationId) {
			return	PlayerData != null ? PlayerData.mapLocations.FirstOrDefault(l => l.mapLocation == locationId) : null;
		}

		private static PlayerPackEntry		CreateReward(Proto.PlayerPackEntry reward) {
			if (reward == null)	return	null;
			// The content entry of the same id, from whichever pack holds it; null when none does.
			var content	= PersistentSingleton<ContentManager>.Instance.Content;
			var entry	= content != null ? content.Packs.Values.SelectMany(pack => pack.entries).FirstOrDefault(e => e.id == reward.packEntryId) : null;
			return	new PlayerPackEntry(reward, entry);
		}
	}
}
