/*
 * Presents one player achievement to EZData bindings. Each value sits in a Property<T> reached
 * through a matching ...Property getter, with a plain property that reads and writes it. The
 * constructor fills text, claim state, progress and unseen state from the PlayerAchievement once;
 * icons load later and asynchronously, when OnShow is called. ClaimReward raises ClaimRewardEvent
 * for whoever handles the claim and then runs Seen, which sends the achievement's unseen entries
 * to PlayerManager and resets IsUnseen.
 */
using EZData;
using System;
using System.Linq;
using UnityEngine;

namespace UI
{
    public class AchievementContext : Context
    {
        #region EventsDefinition

        /// <summary>
        /// Handlers receive the context that raised the event, so one handler can serve a whole
        /// list of achievements.
        /// </summary>
        public delegate void AchievementContextEvent(AchievementContext context);
        /// <summary>
        /// Public delegate field that stays null while nothing is subscribed, which ClaimReward
        /// checks before raising it.
        /// </summary>
        public AchievementContextEvent ClaimRewardEvent;
        
        #endregion

        #region PrivateProperties

        private readonly Property<string> _privateNameProperty = new Property<string>();
        private readonly Property<string> _privateDescriptionProperty = new Property<string>();
        private readonly Property<UnityEngine.Texture2D> _privateIconProperty = new Property<UnityEngine.Texture2D>();
        private readonly Property<string> _privateRewardLabelProperty = new Property<string>();
        private readonly Property<UnityEngine.Texture2D> _privateRewardIconProperty = new Property<UnityEngine.Texture2D>();
        private readonly Property<float> _privateProgressProperty = new Property<float>();
        private readonly Property<int> _privateProgressPercentProperty = new Property<int>();
        private readonly Property<bool> _privateCompleteProperty = new Property<bool>();
        private readonly Property<bool> _privateCanClaimRewardProperty = new Property<bool>();
        private readonly Property<bool> _privateIsUnseenProperty = new Property<bool>();
        private readonly Property<bool> _privateIsQuestProperty = new Property<bool>();

        #endregion

        #region Constructors

        public AchievementContext(Service.PlayerAchievement playerAchievement)
        {
            PlayerAchievement = playerAchievement;
            Name = Localization.Get(PlayerAchievement.Name);
            Description = Localization.Get(PlayerAchievement.Description);
            RewardLabel = Localization.Get(PlayerAchievement.RewardLabel);
            // Claim state splits into two flags. Complete but unclaimed gives CanClaimReward true
            // and Complete false. Complete and claimed gives Complete true and CanClaimReward
            // false. An incomplete achievement has both false.
            CanClaimReward = PlayerAchievement.Complete && !PlayerAchievement.Claimed;
            Complete = PlayerAchievement.Complete && PlayerAchievement.Claimed;
            IsQuest = PlayerAchievement.AchievementData.isQuest;
            // Progress and unseen state are read now; icons are not, since they load only through
            // OnShow or LoadIcons.
            UpdateProgress();
            UpdateUnseen();
        }

        #endregion

        #region Public Properties

        public Property<string> NameProperty
        {
            get { return _privateNameProperty; }
        }

        public string Name
        {
            get { return NameProperty.GetValue(); }
            set { NameProperty.SetValue(value); }
        }

        public Property<string> DescriptionProperty
        {
            get { return _privateDescriptionProperty; }
        }

        public string Description
        {
            get { return DescriptionProperty.GetValue(); }
            set { DescriptionProperty.SetValue(value); }
        }

        public Property<UnityEngine.Texture2D> IconProperty
        {
            get { return _privateIconProperty; }
        }

        public UnityEngine.Texture2D Icon
        {
            get { return IconProperty.GetValue(); }
            set { IconProperty.SetValue(value); }
        }

        public Property<string> RewardLabelProperty
        {
            get { return _privateRewardLabelProperty; }
        }

        public string RewardLabel
        {
            get { return RewardLabelProperty.GetValue(); }
            set { RewardLabelProperty.SetValue(value); }
        }

        public Property<UnityEngine.Texture2D> RewardIconProperty
        {
            get { return _privateRewardIconProperty; }
        }

        public UnityEngine.Texture2D RewardIcon
        {
            get { return RewardIconProperty.GetValue(); }
            set { RewardIconProperty.SetValue(value); }
        }

        public Property<float> ProgressProperty
        {
            get { return _privateProgressProperty; }
        }

        public float Progress
        {
            get { return ProgressProperty.GetValue(); }
            set { ProgressProperty.SetValue(value); }
        }

        public Property<int> ProgressPercentProperty
        {
            get { return _privateProgressPercentProperty; }
        }

        public int ProgressPercent
        {
            get { return ProgressPercentProperty.GetValue(); }
            set { ProgressPercentProperty.SetValue(value); }
        }

        public Property<bool> CompleteProperty
        {
            get { return _privateCompleteProperty; }
        }

        public bool Complete
        {
            get { return CompleteProperty.GetValue(); }
            set { CompleteProperty.SetValue(value); }
        }

        public Property<bool> CanClaimRewardProperty
        {
            get { return _privateCanClaimRewardProperty; }
        }

        public bool CanClaimReward
        {
            get { return CanClaimRewardProperty.GetValue(); }
            set { CanClaimRewardProperty.SetValue(value); }
        }

        public Property<bool> IsUnseenProperty
        {
            get { return _privateIsUnseenProperty; }
        }

        public bool IsUnseen
        {
            get { return IsUnseenProperty.GetValue(); }
            set { IsUnseenProperty.SetValue(value); }
        }

        public Property<bool> IsQuestProperty
        {
            get { return _privateIsQuestProperty; }
        }

        public bool IsQuest
        {
            get { return IsQuestProperty.GetValue(); }
            set { IsQuestProperty.SetValue(value); }
        }

        /// <summary>
        /// Source of every derived value above; set only in the constructor.
        /// </summary>
        public Service.PlayerAchievement PlayerAchievement { get; private set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Call when the entry becomes visible; icons arrive later, and the bound views update as
        /// each load finishes.
        /// </summary>
        public void OnShow()
        {
            LoadIcons();
        }

        public void ClaimReward()
        {
            // The event is raised first and the achievement is then marked seen, even when no
            // handler is subscribed.
            if (ClaimRewardEvent != null)
            {
                ClaimRewardEvent(this);
            }

            Seen();
        }

        public void Seen()
        {
            Service.Player player = Service.PlayerManager.Instance.LocalPlayer;
            int achievementId = PlayerAchievement.AchievementData.id;
            // Nothing is sent when the player's unseen map has no entry for this id, so repeated
            // calls send nothing more.
            if (!player.UnseenAchievementsById.ContainsKey(achievementId))
            {
                return;
            }

            // Selects ACHIEVEMENT entries whose target id equals this id as a decimal string, e.g.
            // id 42 matches targetId "42"; all matching entries go in a single Seen call.
            var updates = player.Unseen.Where(u => u.type == Proto.PlayerUnseen.Type.ACHIEVEMENT).Where(u => object.Equals(u.targetId, achievementId.ToString()));
            Service.PlayerManager.Instance.Seen(updates);

            // Set locally without waiting for the server to confirm.
            IsUnseen = false;
        }

        public void UpdateUnseen()
        {
            // Recomputes IsUnseen from the local player's unseen map; call it after that map
            // changes to refresh the flag.
            IsUnseen = Service.PlayerManager.Instance.LocalPlayer.UnseenAchievementsById.ContainsKey(PlayerAchievement.AchievementData.id);
        }

        public void LoadIcons()
        {
            LoadIcon();
            LoadRewardIcon();
        }
        #endregion

        #region PrivateMethods

        private void LoadIcon()
        {
            int assetId = PlayerAchievement.AchievementData.iconAssetId;
            Assets.AssetManager.LoadIdAs<ItemIcon>(assetId).ContinueWith(t =>
            {
                // A null asset leaves the current icon unchanged.
                if (t.Result != null)
                {
                    Icon = t.Result.Icon;
                }
            });
        }

        private void LoadRewardIcon()
        {
            int assetId = PlayerAchievement.AchievementData.rewardIconAssetId;
            Assets.AssetManager.LoadIdAs<ItemIcon>(assetId).ContinueWith(t =>
            {
                if (t.Result != null)
                {
                    RewardIcon = t.Result.Icon;
                }
            });
        }

        private void UpdateProgress()
        {
            Progress = (float) PlayerAchievement.ProgressNormalized;
            // The percentage is floored, not rounded: 66.9 shows as 66, and any value below 100
            // never shows as 100.
            ProgressPercent = Mathf.FloorToInt((float)PlayerAchievement.ProgressPercent);
        }

        #endregion
    }
}
