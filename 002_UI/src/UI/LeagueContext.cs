using System;
using EZData;
using Service;
using UnityEngine;

using League = Proto.League;
using PlayerLeague = Proto.PlayerLeague;

namespace UI
{
    /// <summary>
    /// Bindable view of one arena league: its name, icon and colour from content, and the player's
    /// standing in it (season, rank, points, time left). A current context is read against the
    /// local player's present league; a past one (a previous season, a league message) shows its
    /// record as it was.
    /// </summary>
    public class LeagueContext : Context
    {
        public delegate void LeagueContextEvent(LeagueContext context);

        public LeagueContextEvent OnView;

        public League League { get; private set; }
        public PlayerLeague PlayerLeague { get; private set; }

        private readonly bool _current;

        #region Properties

        private readonly Property<string> _privateNameProperty = new Property<string>();
        public Property<string> NameProperty { get { return _privateNameProperty; } }
        public string Name { get { return NameProperty.GetValue(); } set { NameProperty.SetValue(value); } }

        private readonly Property<Texture2D> _privateIconProperty = new Property<Texture2D>();
        public Property<Texture2D> IconProperty { get { return _privateIconProperty; } }
        public Texture2D Icon { get { return IconProperty.GetValue(); } set { IconProperty.SetValue(value); } }

        private readonly Property<Color> _privateColorProperty = new Property<Color>();
        public Property<Color> ColorProperty { get { return _privateColorProperty; } }
        public Color Color { get { return ColorProperty.GetValue(); } set { ColorProperty.SetValue(value); } }

        private readonly Property<int> _privatePlacementPointsProperty = new Property<int>();
        public Property<int> PlacementPointsProperty { get { return _privatePlacementPointsProperty; } }
        public int PlacementPoints { get { return PlacementPointsProperty.GetValue(); } set { PlacementPointsProperty.SetValue(value); } }

        private readonly Property<bool> _privateHasSeasonProperty = new Property<bool>();
        public Property<bool> HasSeasonProperty { get { return _privateHasSeasonProperty; } }
        public bool HasSeason { get { return HasSeasonProperty.GetValue(); } set { HasSeasonProperty.SetValue(value); } }

        private readonly Property<int> _privateSeasonProperty = new Property<int>();
        public Property<int> SeasonProperty { get { return _privateSeasonProperty; } }
        public int Season { get { return SeasonProperty.GetValue(); } set { SeasonProperty.SetValue(value); } }

        private readonly Property<int> _privateRankProperty = new Property<int>();
        public Property<int> RankProperty { get { return _privateRankProperty; } }
        public int Rank { get { return RankProperty.GetValue(); } set { RankProperty.SetValue(value); } }

        private readonly Property<int> _privateRankingPointsProperty = new Property<int>();
        public Property<int> RankingPointsProperty { get { return _privateRankingPointsProperty; } }
        public int RankingPoints { get { return RankingPointsProperty.GetValue(); } set { RankingPointsProperty.SetValue(value); } }

        private readonly Property<string> _privateTimeLeftProperty = new Property<string>();
        public Property<string> TimeLeftProperty { get { return _privateTimeLeftProperty; } }
        public string TimeLeft { get { return TimeLeftProperty.GetValue(); } set { TimeLeftProperty.SetValue(value); } }

        private readonly Property<bool> _privateSeasonEndedProperty = new Property<bool>();
        public Property<bool> SeasonEndedProperty { get { return _privateSeasonEndedProperty; } }
        public bool SeasonEnded { get { return SeasonEndedProperty.GetValue(); } set { SeasonEndedProperty.SetValue(value); } }

        private readonly Property<bool> _privateIsActiveProperty = new Property<bool>();
        public Property<bool> IsActiveProperty { get { return _privateIsActiveProperty; } }
        /// <summary>
        /// The local player is in this league now (only for a current context).
        /// </summary>
        public bool IsActive { get { return IsActiveProperty.GetValue(); } set { IsActiveProperty.SetValue(value); } }

        private readonly Property<bool> _privateIsCompleteProperty = new Property<bool>();
        public Property<bool> IsCompleteProperty { get { return _privateIsCompleteProperty; } }
        /// <summary>
        /// Set by the ranked screen on the leagues below the active one.
        /// </summary>
        public bool IsComplete { get { return IsCompleteProperty.GetValue(); } set { IsCompleteProperty.SetValue(value); } }

        #endregion

        /// <summary>
        /// A league of the content. When current, the local player's standing is shown if this is
        /// the player's league.
        /// </summary>
        public LeagueContext(League league, bool current)
        {
            _current = current;
            SetLeague(league);
            UpdateContext();
        }

        /// <summary>
        /// A season record of the player; its league is looked up in the content.
        /// </summary>
        public LeagueContext(PlayerLeague playerLeague, bool current)
        {
            _current = current;
            PlayerLeague = playerLeague;

            Content content = ContentManager.Instance.Content;
            League league = null;
            if (playerLeague != null && content != null && content.Leagues.ContainsKey(playerLeague.leagueId))
            {
                league = content.Leagues[playerLeague.leagueId];
            }

            SetLeague(league);
            UpdateContext();
        }

        public void View()
        {
            if (OnView != null)
            {
                OnView(this);
            }
        }

        /// <summary>
        /// Re-reads the player's standing (current contexts) and the time left in the season.
        /// Called once a second by the screens that show it.
        /// </summary>
        public void UpdateContext()
        {
            if (_current)
            {
                Player player = PlayerManager.Instance.LocalPlayer;
                IsActive = player != null && League != null && player.LeagueId == League.id;
                if (IsActive)
                {
                    PlayerLeague = player.PlayerLeague;
                }
            }

            HasSeason = PlayerLeague != null;
            if (!HasSeason)
            {
                TimeLeft = string.Empty;
                SeasonEnded = false;
                return;
            }

            Season = PlayerLeague.season;
            Rank = PlayerLeague.rank;
            RankingPoints = PlayerLeague.rankingPoints;

            // A zero season end is unset: no countdown.
            if (PlayerLeague.seasonEnd == 0)
            {
                TimeLeft = string.Empty;
                SeasonEnded = false;
                return;
            }

            DateTime now = UserManager.Instance.GetServerTime();
            DateTime end = Timestamp.GetDateTime(PlayerLeague.seasonEnd);
            SeasonEnded = end <= now;
            TimeLeft = SeasonEnded ? string.Empty : Localize.TimeSpan(end - now);
        }

        private void SetLeague(League league)
        {
            League = league;
            if (league == null)
            {
                Name = string.Empty;
                return;
            }

            Name = Localization.Get(league.name);
            PlacementPoints = league.placementPoints;
            if (league.color != null)
            {
                Color = Colors.FromProto(league.color);
            }

            Assets.AssetManager.LoadIdAs<ItemIcon>(league.assetId).ContinueWith(t =>
            {
                // A missing icon leaves the view's default.
                if (t.Result != null)
                {
                    Icon = t.Result.Icon;
                }
            });
        }
    }
}
