/*
 * Mirrors a MapCampaignModel into bindable fields and raises events for selecting, claiming the
 * two rewards and resetting. SetCampaign, run by the constructor and again by Update, copies the
 * name, flags, score and dungeon progress and makes the reward contexts. The claim and reset
 * actions check the copied flags, so they act on the state as of the last update.
 */
using Maps;

namespace UI {
	public partial class MapCampaignContext {
		public CampaignContextEvent OnSelect;
		public CampaignContextEvent OnClaimCompletionReward;
		public CampaignContextEvent OnClaimMaxScoreReward;
		public CampaignContextEvent OnReset;

		public MapCampaignContext(MapCampaignModel campaign) {
			SetCampaign(campaign);
		}

		public void Select() {
			if (OnSelect != null) {
				OnSelect(this);
			}
		}

		/// <summary>
		/// Does nothing, not even raising the event, unless CanClaimCompletionReward was true at
		/// the last update.
		/// </summary>
		public void ClaimCompletionReward() {
			if (!CanClaimCompletionReward) {
				return;
			}

			if (OnClaimCompletionReward != null) {
				OnClaimCompletionReward(this);
			}
		}

		public void ClaimMaxScoreReward() {
			if (!CanClaimMaxScoreReward) {
				return;
			}

			if (OnClaimMaxScoreReward != null) {
				OnClaimMaxScoreReward(this);
			}
		}

		public void Reset() {
			if (!CanReset) {
				return;
			}

			if (OnReset != null) {
				OnReset(this);
			}
		}

		public void Update() {
			SetCampaign(Campaign);
		}

		private void SetCampaign(MapCampaignModel campaign) {
			Campaign = campaign;

			Name = Localization.Get(campaign.Name);

			UpdatePlayer();
			UpdateRewards();
		}

		private void UpdatePlayer() {
			Locked = Campaign.Locked;
			Unlocked = Campaign.Unlocked;
			Current = Campaign.IsCurrent;
			Completed = Campaign.Completed;
			IsMaxScore = Campaign.IsMaxScore;

			CanReset = Campaign.CanReset;
			CanClaimCompletionReward = Campaign.CanClaimCompletionReward;
			CanClaimMaxScoreReward = Campaign.CanClaimMaxScoreReward;

			ProgressSprite = Campaign.ProgressSprite;
			Score = Campaign.Score;
			MaxScore = Campaign.MaxScore;
			// A share of the max score, such as 30 of 40 giving 0.75; with MaxScore 0 it is 0
			// instead of a division by zero.
			ScoreProgress = (MaxScore > 0) ? ((float)Score / (float)MaxScore) : 0f;
			ScoreText = string.Format(Localization.Get("CampaignScoreFormat"), Score, MaxScore);

			CompletedDungeons = Campaign.CompletedDungeons;
			TotalDungeons = Campaign.TotalDungeons;
			DungeonsProgress = (TotalDungeons > 0) ? ((float)CompletedDungeons / (float)TotalDungeons) : 0f;
			DungeonsText = string.Format(Localization.Get("CampaignDungeonsFormat"), CompletedDungeons, TotalDungeons);

			UpdateUnseen();
		}

		private void UpdateRewards() {
			// Each reward context is made on the first update where the campaign has that reward,
			// and later updates keep it.
			if ((CompletionReward == null) && (Campaign.CompletionReward != null)) {
				CompletionReward = new PackEntryContext(Campaign.CompletionReward);
				CompletionReward.Load();
			}

			if ((MaxScoreReward == null) && (Campaign.MaxScoreReward != null)) {
				MaxScoreReward = new PackEntryContext(Campaign.MaxScoreReward);
				MaxScoreReward.Load();
			}
		}

		public void UpdateUnseen() {
			Service.Player player = PersistentSingleton<Service.PlayerManager>.Instance.LocalPlayer;
			// True when the local player's UnseenCampaignsById has this campaign's Id; it is
			// public and can also be called without a full Update.
			IsUnseen = player.UnseenCampaignsById.ContainsKey(Campaign.Id);
		}

		public delegate void CampaignContextEvent(MapCampaignContext context);
	}
}
