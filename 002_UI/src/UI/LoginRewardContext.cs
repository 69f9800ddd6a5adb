/*
 * Builds the display state for one daily login reward from its proto: a localized day label,
 * status flags, a pack entry context for the reward, and whether it is still unseen. The
 * constructor resolves the reward's pack entry through the loaded content, loads its context and
 * sets every field at once. Seen passes the reward's unseen records to the player manager and
 * clears IsUnseen, while UpdateUnseen re-reads that state from the local player.
 */
using System;
using System.Linq;

namespace UI
{
    public class LoginRewardContext : EZData.Context
    {
        /// <summary>
        /// Kept for its id, which both unseen checks use.
        /// </summary>
        private readonly Proto.LoginReward _loginReward;

        // Day

        private readonly EZData.Property<string> _privateDayProperty = new EZData.Property<string>();

        public EZData.Property<string> DayProperty
        {
            get
            {
                return _privateDayProperty;
            }
        }

        public string Day
        {
            get
            {
                return DayProperty.GetValue();
            }
            set
            {
                DayProperty.SetValue(value);
            }
        }

        // Claimed

        private readonly EZData.Property<bool> _privateClaimedProperty = new EZData.Property<bool>();

        public EZData.Property<bool> ClaimedProperty
        {
            get
            {
                return _privateClaimedProperty;
            }
        }

        /// <summary>
        /// Claimed, Ready and Missed each mirror one status value, so at most one is true, and all
        /// are false for any other status.
        /// </summary>
        public bool Claimed
        {
            get
            {
                return ClaimedProperty.GetValue();
            }
            set
            {
                ClaimedProperty.SetValue(value);
            }
        }

        // Ready

        private readonly EZData.Property<bool> _privateReadyProperty = new EZData.Property<bool>();

        public EZData.Property<bool> ReadyProperty
        {
            get
            {
                return _privateReadyProperty;
            }
        }

        public bool Ready
        {
            get
            {
                return ReadyProperty.GetValue();
            }
            set
            {
                ReadyProperty.SetValue(value);
            }
        }

        // Missed

        private readonly EZData.Property<bool> _privateMissedProperty = new EZData.Property<bool>();

        public EZData.Property<bool> MissedProperty
        {
            get
            {
                return _privateMissedProperty;
            }
        }

        public bool Missed
        {
            get
            {
                return MissedProperty.GetValue();
            }
            set
            {
                MissedProperty.SetValue(value);
            }
        }

        // Entry

        public readonly EZData.VariableContext<PackEntryContext> EntryEzVariableContext = new EZData.VariableContext<PackEntryContext>(null);

        /// <summary>
        /// Held in a variable context so that bindings follow a replaced entry; it is null until
        /// the constructor sets it.
        /// </summary>
        public PackEntryContext Entry
        {
            get
            {
                return EntryEzVariableContext.Value;
            }
            set
            {
                EntryEzVariableContext.Value = value;
            }
        }

        // Is Unseen
        private readonly EZData.Property<bool> _privateIsUnseenProperty = new EZData.Property<bool>();

        public EZData.Property<bool> IsUnseenProperty
        {
            get
            {
                return _privateIsUnseenProperty;
            }
        }

        public bool IsUnseen
        {
            get
            {
                return IsUnseenProperty.GetValue();
            }
            set
            {
                IsUnseenProperty.SetValue(value);
            }
        }

        #region Model

        public LoginRewardContext (Proto.LoginReward loginReward)
        {
            _loginReward = loginReward;

            Proto.PlayerPackEntry reward = _loginReward.reward;
            Service.Content content = PersistentSingleton<Service.ContentManager>.Instance.Content;
            // The pack is looked up by the reward's packId, and its entry is matched by the
            // packEntryId carried in the reward.
            Proto.Pack pack = content.Packs[loginReward.packId];
            Proto.PackEntry entry = pack.entries.Find(e => e.id == reward.packEntryId);
            var entryModel = new Service.PlayerPackEntry(reward, entry);
            Entry = new PackEntryContext(entryModel);
            Entry.Load();

            string dayFormat = Localization.Get("LoginRewardDayFormat");
            // The reward's day number fills {0} of the localized format.
            Day = string.Format(dayFormat, _loginReward.day);

            Claimed = _loginReward.status == Proto.LoginReward.Status.REDEEMED;
            Ready = _loginReward.status == Proto.LoginReward.Status.READY;
            Missed = _loginReward.status == Proto.LoginReward.Status.MISSED;

			// Read at once so the flag is correct as soon as the context is created.
			UpdateUnseen ();
        }

        public void UpdateUnseen ()
        {
			// The reward counts as unseen exactly when the local player's unseen-login-reward map
			// contains its id.
			IsUnseen = PersistentSingleton<Service.PlayerManager>.Instance.LocalPlayer.UnseenLoginRewardsById.ContainsKey(_loginReward.id);
        }

        public void Seen ()
        {
            Service.Player localPlayer = PersistentSingleton<Service.PlayerManager>.Instance.LocalPlayer;
            string loginRewardId = _loginReward.id;
            // Nothing to send when the reward is already seen, and IsUnseen is left unchanged.
            if (!localPlayer.UnseenLoginRewardsById.ContainsKey(loginRewardId))
            {
                return;
            }

            // Selects every LOGIN_REWARD record that targets this reward, so all matching records
            // are marked seen in one call.
            var playerUnseenArr = from u in localPlayer.Unseen
                                where u.type == Proto.PlayerUnseen.Type.LOGIN_REWARD
                                where object.Equals(u.targetId, loginRewardId)
                                select u;

            PersistentSingleton<Service.PlayerManager>.Instance.Seen(playerUnseenArr);
            // Cleared locally straight after the records are handed to the player manager.
            IsUnseen = false;
        }

        #endregion Model
    }
}
