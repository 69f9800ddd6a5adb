/*
 * Exposes one map location to the bound UI as EZData properties, filled from a
 * Maps.MapLocationModel and the local player's state. The constructor can first locate the
 * location's marker on a region backdrop. SetLocation then copies the fixed location data and
 * calls UpdateLocalizations and UpdatePlayer. UpdatePlayer in turn runs UpdateCampaigns,
 * UpdateUnseen and UpdateTimes, and UpdateTimes works out expiry and unlock time before the locked
 * state, because that state reads their results. Update re-runs only the localization and player
 * steps, while Open, Seen, LoadImage and LoadMinimap respond to user actions or load assets
 * asynchronously into Image and Minimap.
 */
using UnityEngine;
using System.Linq;
using Maps;
using Service;
using EZData;
using Assets;

namespace UI
{
    /// <summary>
    /// Each bindable value pairs a private readonly Property&lt;T&gt; with a public accessor that
    /// returns the Property object for bindings, and with a plain property that reads and writes
    /// its value.
    /// </summary>
    public class MapLocationContext : Context
    {
        // Referencies
        public MapScreenModel Model;

        // Properties
        readonly Property<Maps.MapLocationModel> _privateLocationProperty = new Property<Maps.MapLocationModel>();
        /// <summary>
        /// The model that every refresh method reads from; SetLocation sets it once and nothing in
        /// this class replaces it afterwards.
        /// </summary>
        public Property<Maps.MapLocationModel> LocationProperty { get { return _privateLocationProperty; } }
        readonly Property<string> _privateNameProperty = new Property<string>();
        public Property<string> NameProperty { get { return _privateNameProperty; } }
        readonly Property<string> _privateShortNameProperty = new Property<string>();
        public Property<string> ShortNameProperty { get { return _privateShortNameProperty; } }
        readonly Property<string> _privateDescriptionProperty = new Property<string>();
        public Property<string> DescriptionProperty { get { return _privateDescriptionProperty; } }
        readonly Property<string> _privateMarkerProperty = new Property<string>();
        public Property<string> MarkerProperty { get { return _privateMarkerProperty; } }
        readonly Property<Vector3> _privatePositionProperty = new Property<Vector3>();
        public Property<Vector3> PositionProperty { get { return _privatePositionProperty; } }
        readonly Property<bool> _privateCompletedProperty = new Property<bool>();
        public Property<bool> CompletedProperty { get { return _privateCompletedProperty; } }
        readonly Property<bool> _privateHeroesSurvivedProperty = new Property<bool>();
        public Property<bool> HeroesSurvivedProperty { get { return _privateHeroesSurvivedProperty; } }
        readonly Property<bool> _privateTimeMetProperty = new Property<bool>();
        public Property<bool> TimeMetProperty { get { return _privateTimeMetProperty; } }
        readonly Property<bool> _privateShowScoreProperty = new Property<bool>();
        public Property<bool> ShowScoreProperty { get { return _privateShowScoreProperty; } }
        readonly Property<int> _privateScoreProperty = new Property<int>();
        public Property<int> ScoreProperty { get { return _privateScoreProperty; } }
        readonly Property<bool> _privateLockedProperty = new Property<bool>();
        public Property<bool> LockedProperty { get { return _privateLockedProperty; } }
        readonly Property<bool> _privateUnlockedProperty = new Property<bool>();
        public Property<bool> UnlockedProperty { get { return _privateUnlockedProperty; } }
        readonly Property<bool> _privateIsDungeonProperty = new Property<bool>();
        public Property<bool> IsDungeonProperty { get { return _privateIsDungeonProperty; } }
        readonly Property<bool> _privateIsArenaProperty = new Property<bool>();
        public Property<bool> IsArenaProperty { get { return _privateIsArenaProperty; } }
        readonly Property<bool> _privateIsRegionProperty = new Property<bool>();
        public Property<bool> IsRegionProperty { get { return _privateIsRegionProperty; } }
        readonly Property<bool> _privateHasCampaignsProperty = new Property<bool>();
        public Property<bool> HasCampaignsProperty { get { return _privateHasCampaignsProperty; } }
        readonly Property<bool> _privateEnabledProperty = new Property<bool>();
        public Property<bool> EnabledProperty { get { return _privateEnabledProperty; } }
        readonly Property<bool> _privateCanUseAllyProperty = new Property<bool>();
        public Property<bool> CanUseAllyProperty { get { return _privateCanUseAllyProperty; } }
        readonly Property<bool> _privateCanUsePotionsProperty = new Property<bool>();
        public Property<bool> CanUsePotionsProperty { get { return _privateCanUsePotionsProperty; } }
        readonly Property<GameObject> _privateIconProperty = new Property<GameObject>();
        public Property<GameObject> IconProperty { get { return _privateIconProperty; } }
        readonly Property<bool> _privateHasIconProperty = new Property<bool>();
        public Property<bool> HasIconProperty { get { return _privateHasIconProperty; } }
        /// <summary>
        /// Set in SetLocation to whether the location has an icon prefab, alongside Icon, which
        /// holds that prefab's GameObject or null.
        /// </summary>
        public bool HasIcon { get { return HasIconProperty.GetValue(); } set { HasIconProperty.SetValue(value); } }
        readonly Property<int> _privateAffinityProperty = new Property<int>();
        public Property<int> AffinityProperty { get { return _privateAffinityProperty; } }
        readonly Property<string> _privateAffinitySpriteProperty = new Property<string>();
        public Property<string> AffinitySpriteProperty { get { return _privateAffinitySpriteProperty; } }
        readonly Property<Color> _privateAffinityColorProperty = new Property<Color>();
        public Property<Color> AffinityColorProperty { get { return _privateAffinityColorProperty; } }
        readonly Property<string> _privateRuneSpriteProperty = new Property<string>();
        public Property<string> RuneSpriteProperty { get { return _privateRuneSpriteProperty; } }
        readonly Property<string> _privateTotalScoreProperty = new Property<string>();
        public Property<string> TotalScoreProperty { get { return _privateTotalScoreProperty; } }
        readonly Property<bool> _privateBusyProperty = new Property<bool>();
        public Property<bool> BusyProperty { get { return _privateBusyProperty; } }
        readonly Property<bool> _privateCurrentProperty = new Property<bool>();
        public Property<bool> CurrentProperty { get { return _privateCurrentProperty; } }
        readonly Property<GameObject> _privateImageProperty = new Property<GameObject>();
        public Property<GameObject> ImageProperty { get { return _privateImageProperty; } }

        /// <summary>
        /// Starts with a null context, and LoadMinimap fills it once the dungeon minimap has
        /// loaded; LoadMinimap tests it against null to decide whether a load is needed.
        /// </summary>
        public readonly VariableContext<MinimapContext> MinimapEzVariableContext = new VariableContext<MinimapContext>(null);
        readonly Property<bool> _privateVisibleProperty = new Property<bool>();
        public Property<bool> VisibleProperty { get { return _privateVisibleProperty; } }

        readonly Property<PriceContext> _privatePriceProperty = new Property<PriceContext>();
        public Property<PriceContext> PriceProperty { get { return _privatePriceProperty; } }

        readonly Property<bool> _privateIsUnseenProperty = new Property<bool>();
        public Property<bool> IsUnseenProperty { get { return _privateIsUnseenProperty; } }
        /// <summary>
        /// True when the local player has not yet seen this location, any location of its target
        /// region, or, for locations with campaigns, any campaign of that region; UpdateUnseen
        /// computes it and Seen clears it.
        /// </summary>
        public bool IsUnseen { get { return IsUnseenProperty.GetValue(); } set { IsUnseenProperty.SetValue(value); } }

        // The difficulty picked in the info dialog, as a Proto.Player.DifficultyMode index.
        readonly Property<int> _privateDifficultyModeIndexProperty = new Property<int>();
        public Property<int> DifficultyModeIndexProperty { get { return _privateDifficultyModeIndexProperty; } }
        public int DifficultyModeIndex { get { return DifficultyModeIndexProperty.GetValue(); } set { DifficultyModeIndexProperty.SetValue(value); } }

        #region Time Limited
        /// <summary>
        /// UpdateTimes recomputes these time-limited values against the server clock; the string
        /// values hold localized remaining durations, which become zero once the deadline has
        /// passed.
        /// </summary>
        readonly Property<bool> _privateExpiresProperty = new Property<bool>();
        public Property<bool> ExpiresProperty { get { return _privateExpiresProperty; } }
        public bool Expires { get { return ExpiresProperty.GetValue(); } set { ExpiresProperty.SetValue(value); } }
        readonly Property<bool> _privateExpiredProperty = new Property<bool>();
        public Property<bool> ExpiredProperty { get { return _privateExpiredProperty; } }
        public bool Expired { get { return ExpiredProperty.GetValue(); } set { ExpiredProperty.SetValue(value); } }
        readonly Property<string> _privateExpiryProperty = new Property<string>();
        public Property<string> ExpiryProperty { get { return _privateExpiryProperty; } }
        public string Expiry { get { return ExpiryProperty.GetValue(); } set { ExpiryProperty.SetValue(value); } }
        readonly Property<bool> _privateTimeLockedProperty = new Property<bool>();
        public Property<bool> TimeLockedProperty { get { return _privateTimeLockedProperty; } }
        public bool TimeLocked { get { return TimeLockedProperty.GetValue(); } set { TimeLockedProperty.SetValue(value); } }
        readonly Property<string> _privateUnlockTimeProperty = new Property<string>();
        public Property<string> UnlockTimeProperty { get { return _privateUnlockTimeProperty; } }
        public string UnlockTime { get { return UnlockTimeProperty.GetValue(); } set { UnlockTimeProperty.SetValue(value); } }
        readonly Property<bool> _privateHasTimeLimitProperty = new Property<bool>();
        public Property<bool> HasTimeLimitProperty { get { return _privateHasTimeLimitProperty; } }
        public bool HasTimeLimit { get { return HasTimeLimitProperty.GetValue(); } set { HasTimeLimitProperty.SetValue(value); } }
        readonly Property<string> _privateTimeLimitProperty = new Property<string>();
        public Property<string> TimeLimitProperty { get { return _privateTimeLimitProperty; } }
        public string TimeLimit { get { return TimeLimitProperty.GetValue(); } set { TimeLimitProperty.SetValue(value); } }
        #endregion

        #region Campaigns
        readonly Property<string> _privateNormalCampaignSpriteProperty = new Property<string>();
        public Property<string> NormalCampaignSpriteProperty { get { return _privateNormalCampaignSpriteProperty; } }
        public string NormalCampaignSprite { get { return NormalCampaignSpriteProperty.GetValue(); } set { NormalCampaignSpriteProperty.SetValue(value); } }
        readonly Property<string> _privateHardCampaignSpriteProperty = new Property<string>();
        public Property<string> HardCampaignSpriteProperty { get { return _privateHardCampaignSpriteProperty; } }
        public string HardCampaignSprite { get { return HardCampaignSpriteProperty.GetValue(); } set { HardCampaignSpriteProperty.SetValue(value); } }
        readonly Property<string> _privateNightmareCampaignSpriteProperty = new Property<string>();
        public Property<string> NightmareCampaignSpriteProperty { get { return _privateNightmareCampaignSpriteProperty; } }
        public string NightmareCampaignSprite { get { return NightmareCampaignSpriteProperty.GetValue(); } set { NightmareCampaignSpriteProperty.SetValue(value); } }
        #endregion

        #region Dynamic
        // Dynamic properties
        public Maps.MapLocationModel Location { get { return LocationProperty.GetValue(); } set { LocationProperty.SetValue(value); } }
        public string Name { get { return NameProperty.GetValue(); } set { NameProperty.SetValue(value); } }
        public string ShortName { get { return ShortNameProperty.GetValue(); } set { ShortNameProperty.SetValue(value); } }
        public string Description { get { return DescriptionProperty.GetValue(); } set { DescriptionProperty.SetValue(value); } }
        public string Marker { get { return MarkerProperty.GetValue(); } set { MarkerProperty.SetValue(value); } }
        public Vector3 Position { get { return PositionProperty.GetValue(); } set { PositionProperty.SetValue(value); } }
        public bool Completed { get { return CompletedProperty.GetValue(); } set { CompletedProperty.SetValue(value); } }
        public bool HeroesSurvived { get { return HeroesSurvivedProperty.GetValue(); } set { HeroesSurvivedProperty.SetValue(value); } }
        public bool TimeMet { get { return TimeMetProperty.GetValue(); } set { TimeMetProperty.SetValue(value); } }
        public bool ShowScore { get { return ShowScoreProperty.GetValue(); } set { ShowScoreProperty.SetValue(value); } }
        public int Score { get { return ScoreProperty.GetValue(); } set { ScoreProperty.SetValue(value); } }
        public bool Locked { get { return LockedProperty.GetValue(); } set { LockedProperty.SetValue(value); } }
        public bool Unlocked { get { return UnlockedProperty.GetValue(); } set { UnlockedProperty.SetValue(value); } }
        public bool IsDungeon { get { return IsDungeonProperty.GetValue(); } set { IsDungeonProperty.SetValue(value); } }
        public bool IsArena { get { return IsArenaProperty.GetValue(); } set { IsArenaProperty.SetValue(value); } }
        public bool IsRegion { get { return IsRegionProperty.GetValue(); } set { IsRegionProperty.SetValue(value); } }
        public bool HasCampaigns { get { return HasCampaignsProperty.GetValue(); } set { HasCampaignsProperty.SetValue(value); } }
        public bool Enabled { get { return EnabledProperty.GetValue(); } set { EnabledProperty.SetValue(value); } }
        public bool CanUseAlly { get { return CanUseAllyProperty.GetValue(); } set { CanUseAllyProperty.SetValue(value); } }
        public bool CanUsePotions { get { return CanUsePotionsProperty.GetValue(); } set { CanUsePotionsProperty.SetValue(value); } }
        public GameObject Icon { get { return IconProperty.GetValue(); } set { IconProperty.SetValue(value); } }
        public int Affinity { get { return AffinityProperty.GetValue(); } set { AffinityProperty.SetValue(value); } }
        public string AffinitySprite { get { return AffinitySpriteProperty.GetValue(); } set { AffinitySpriteProperty.SetValue(value); } }
        public Color AffinityColor { get { return AffinityColorProperty.GetValue(); } set { AffinityColorProperty.SetValue(value); } }
        public string RuneSprite { get { return RuneSpriteProperty.GetValue(); } set { RuneSpriteProperty.SetValue(value); } }
        public string TotalScore { get { return TotalScoreProperty.GetValue(); } set { TotalScoreProperty.SetValue(value); } }
        public bool Busy { get { return BusyProperty.GetValue(); } set { BusyProperty.SetValue(value); } }
        public bool Current { get { return CurrentProperty.GetValue(); } set { CurrentProperty.SetValue(value); } }
        public GameObject Image { get { return ImageProperty.GetValue(); } set { ImageProperty.SetValue(value); } }

        public MinimapContext Minimap { get { return MinimapEzVariableContext.Value; } set { MinimapEzVariableContext.Value = value; } }
        public bool Visible { get { return VisibleProperty.GetValue(); } set { VisibleProperty.SetValue(value); } }

        public PriceContext Price { get { return PriceProperty.GetValue(); } set { PriceProperty.SetValue(value); } }
        #endregion

        /// <summary>
        /// The marker is located on the backdrop before SetLocation runs, because SetLocation ends
        /// in UpdatePlayer, which copies the completed state onto Location.Marker; without a
        /// backdrop the marker is left as the model already has it.
        /// </summary>
        public MapLocationContext(MapScreenModel model, Maps.MapLocationModel location, Maps.MapRegion backdrop = null)
        {
            Model = model;

            if (backdrop != null) location.LocateMarker(backdrop); // Load the marker

            SetLocation(location);
        }

        public void

        Open()
        {
            // A busy location ignores the request; otherwise the screen model opens it and the
            // location is marked seen right after.
            if (Busy) return;

            Model.OpenLocation(Location);

            Seen();
        }

        public void
        LoadImage()
        {
            // Loading is skipped once an image is present; the result is assigned in the
            // continuation, so Image stays null until the asset task completes.
            if (Image != null) return;

            AssetManager.LoadOptionalId(Location.Data.imageId).ContinueWith(t =>
            {
                Image = t.Result;
            });
        }

        public void
        LoadMinimap()
        {
            if (Minimap != null) return;

            // A dungeon model is built from the location's dungeon id only to load its minimap,
            // and the loaded result is wrapped in a new MinimapContext.
            var dungeon = new Dungeons.DungeonModel(Location.Data.dungeonId);

            dungeon.LoadMinimap().ContinueWith(t =>
            {
                Minimap = new MinimapContext(t.Result);
            });
        }

        public void
        Seen()
        {
            var player = PlayerManager.Instance.LocalPlayer;

            // Returns before touching IsUnseen when the location itself is not in the player's
            // unseen lookup, so a flag set only because of its target region or campaigns stays
            // set.
            if (!player.UnseenLocationsById.ContainsKey(Location.Id)) return;

            // Stored in two places for some reason
            var locationId = Location.Id.ToString();
            // The id is compared as a string because unseen entries carry a string targetId; only
            // entries of type LOCATION with this id are passed to PlayerManager.Seen.
            var unseen = player.Unseen.Where(u => u.type == Proto.PlayerUnseen.Type.LOCATION).Where(u => System.Object.Equals(u.targetId, locationId));
            PlayerManager.Instance.Seen(unseen);

            // The flag is cleared locally at once rather than waiting for the player's unseen data
            // to change.
            IsUnseen = false;
        }

        public void
        Update()
        {
            // Refreshes only the text and player-dependent state; position, icon, affinity,
            // sprites and price stay as SetLocation set them.
            UpdateLocalizations();
            UpdatePlayer();
        }

        public void
        UpdateUnseen()
        {   
            // The three checks run in order, and each later one is tried only while IsUnseen is
            // still false, so the first match wins; the region and campaign checks apply only to
            // locations that have a target region.
            var player = PlayerManager.Instance.LocalPlayer;

            // Is this location unseen?
            IsUnseen = player.UnseenLocationsById.ContainsKey(Location.Id);

            // Is part of unseen region?
            if (!IsUnseen && Location.TargetRegion != null) IsUnseen = Location.TargetRegion.Locations.Exists(l => player.UnseenLocationsById.ContainsKey(l.Id));

            // Is there an unseen campaign?
            if (!IsUnseen && Location.TargetRegion != null && Location.HasCampaigns) IsUnseen = IsUnseen || Location.TargetRegion.Campaigns.Exists(c => player.UnseenCampaignsById.ContainsKey(c.Id));
        }

        public void
        UpdateTimes()
        {
            // Order matters: UpdateUnlockTime rewrites Expires using the TimeLocked it computes,
            // and UpdateLockedState reads both TimeLocked and Expired, so it must run last.
            UpdateExpiry();
            UpdateUnlockTime();
            UpdateLockedState();
        }

        #region Internals

        /// <summary>
        /// Copies the parts of the model that do not depend on the player, then fills the
        /// player-dependent parts through UpdateLocalizations and UpdatePlayer; it runs once, from
        /// the constructor.
        /// </summary>
        void
        SetLocation(Maps.MapLocationModel location) 
        {
            Location = location;
            Position = location.Position; 
            HasIcon = location.IconPrefab != null;
            Icon = location.IconPrefab != null ? location.IconPrefab.gameObject : null;
            IsDungeon = location.IsDungeon;
            IsArena = location.IsArena;
            IsRegion = location.IsRegion;
            HasCampaigns = location.HasCampaigns;
            // Affinity is stored as the enum's integer value, while the sprite, color and rune
            // sprite are looked up from the enum itself.
            Affinity = (int)location.Affinity;
            AffinitySprite = Sprites.GetAffinitySprite(location.Affinity);
            AffinityColor = Colors.GetAffinityColor(location.Affinity);
            RuneSprite = Sprites.GetRuneSprite(location.Affinity);
            // Enabled is taken from Busy once, here; Update does not recompute it.
            Enabled = !Busy;
            // Wraps the location's cost in a PriceContext for the bound price display.
            Price = new PriceContext(location.Cost);

            UpdateLocalizations();
            UpdatePlayer();
        }

        void
        UpdateLocalizations()
        {
            // The model's name, short name and description are passed to Localization.Get as keys
            // and the translated text is stored, which is why Update calls this method again.
            Name = Localization.Get(Location.Name);
            ShortName = Localization.Get(Location.ShortName);
            Description = Localization.Get(Location.Description);
        }
        
        /// <summary>
        /// Copies the player's progress for this location from the model, then derives permissions,
        /// the score text and the marker state, and finally runs the campaign, unseen and time
        /// updates.
        /// </summary>
        void
        UpdatePlayer()
        {
            Current = Location.IsCurrent;
            Completed = Location.Completed;
            HeroesSurvived = Location.HeroesSurvived;
            TimeMet = Location.TimeMet;
            Score = Location.Score;
            HasTimeLimit = Location.HasTimeLimit;
            // The time limit is localized whether or not HasTimeLimit is set.
            TimeLimit = Localize.TimeSpan(Location.TimeLimit);

            // Both minimum levels fall back to 0 when the content constant is missing, so in that
            // case only the location's own rule decides; with PLAYER_USE_ALLY_MIN_LEVEL at 5, a
            // level 4 player gets CanUseAlly false even where the location allows allies.
            var player = PlayerManager.Instance.LocalPlayer;           
            var content = ContentManager.Instance.Content;
            
            // Can use ally based on level vs. min level and location rules
            CanUseAlly = Location.CanUseAlly && player.Level >= content.GetIntConstant("PLAYER_USE_ALLY_MIN_LEVEL", 0);
            
            // Can use potions based on level vs. min level and location rules
            CanUsePotions = Location.CanUsePotions && player.Level >= content.GetIntConstant("PLAYER_USE_POTIONS_MIN_LEVEL", 0);

            // Dungeons and other locations use different localized format strings, each given the
            // score as argument 0 and the maximum score as argument 1; with Score 2 and MaxScore
            // 3, a format of {0}/{1} yields 2/3.
            var totalScoreFormatKey = Location.IsDungeon ? "MapDungeonLocationTotalScoreFormat" : "MapRegionLocationTotalScoreFormat";
            var totalScoreFormat = Localization.Get(totalScoreFormatKey);
            TotalScore = string.Format(totalScoreFormat, Location.Score, Location.MaxScore);

            // The completed state is mirrored onto the location's marker object when there is one,
            // which keeps the map marker in step with the bound value.
            if(Location.Marker)
                Location.Marker.Completed = Completed;

            // These run after Completed and the other player values are set, because UpdateTimes
            // ends in UpdateLockedState, which reads Completed and HasCampaigns to decide
            // ShowScore.
            UpdateCampaigns();
            UpdateUnseen();
            UpdateTimes();
        }

        void
        UpdateExpiry()
        {
            Expires = Location.Expires;
            if (!Expires) return;

            var expireDate = Location.Expiry;
            var serverDate = UserManager.Instance.GetServerTime();

            // A deadline equal to the server time already counts as expired, and an expired
            // location shows a zero duration rather than a negative one; expiry at 12:00 with
            // server time 11:15 gives Expired false and a 45 minute Expiry.
            Expired = expireDate <= serverDate;

            var timespan = Expired ? new System.TimeSpan() : expireDate - serverDate;
            Expiry = Localize.TimeSpan(timespan);
        }

        void
        UpdateUnlockTime()
        {
            TimeLocked = Location.TimeLocked;
            if (!TimeLocked) return;

            var unlockDate = Location.UnlockTime;
            var serverDate = UserManager.Instance.GetServerTime();

            // The model's flag is kept only while the server clock is still before the unlock
            // time: an unlock at 10:00 against server time 09:30 stays locked with a 30 minute
            // UnlockTime, while at exactly 10:00 it unlocks and the duration is zero.
            TimeLocked = TimeLocked && serverDate < unlockDate;

            var timespan = TimeLocked ? unlockDate - serverDate : new System.TimeSpan();
            UnlockTime = Localize.TimeSpan(timespan);

            // A location that is still time-locked is reported as not expiring, and Expires can
            // only remain true once the lock has passed; this overrides the value UpdateExpiry
            // set, which is why that method runs first.
            Expires = Expires && !TimeLocked;
        }

        void
        UpdateLockedState()
        {
            // The model's own lock, a pending unlock time or a passed expiry each lock the
            // location; the score is shown only for completed, unlocked locations without
            // campaigns.
            Locked = Location.Locked || TimeLocked || Expired;
            Unlocked = !Locked;
            ShowScore = Completed && Unlocked && !HasCampaigns;
        }

        void
        UpdateCampaigns()
        {
            // Locations without campaigns leave the three campaign sprites unchanged.
            if (!Location.HasCampaigns) return;

            NormalCampaignSprite = GetCampaignSprite(Location.NormalCampaign);
            HardCampaignSprite = GetCampaignSprite(Location.HardCampaign);
            NightmareCampaignSprite = GetCampaignSprite(Location.NightmareCampaign);
        }

        string
        GetCampaignSprite(Maps.MapCampaignModel campaign)
        {
            // A missing campaign gives an empty sprite name rather than null.
            return campaign != null ? campaign.ProgressSprite : string.Empty;
        }
        #endregion;
    }
}
