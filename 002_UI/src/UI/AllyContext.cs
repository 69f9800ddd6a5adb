/*
 * Presents one ally record as a set of bindable EZData properties for the UI. SetAlly copies the
 * proto fields and derives the class flags, approval state, local-player flag, league, use and
 * gift availability, unseen flag and Facebook context from them. Each action method raises its
 * matching delegate and then marks the ally as seen through PlayerManager. Loading the league icon
 * waits until OnShow and happens once per resolved league, because UpdateLeague clears the request
 * flag when the league changes. Cleanup drops every handler and cleans up the Facebook context.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

using EZData;

using Service;
using Assets;
using Foundation;

using Content = Service.Content;
using Player = Proto.Player;
using Character = Proto.Character;
using Ally = Proto.Ally;
using League = Proto.League;

namespace UI {
	public class AllyContext : Context {
		/// <summary>
		/// Handlers receive the context itself, so they can read Ally, Player and Characters
		/// without capturing anything else.
		/// </summary>
		public delegate void AllyContextEvent(AllyContext context);
		
		public AllyContextEvent OnView;
		public AllyContextEvent OnUse;
		public AllyContextEvent OnGift;
		public AllyContextEvent OnRequestAdd;
		public AllyContextEvent OnRequestApprove;
		public AllyContextEvent OnRequestRefuse;

		public Ally Ally { get; private set; }
		public Player Player { get; private set; }
		public List<PlayerCharacter> Characters { get; private set; }
		public League League { get; private set; }

		/// <summary>
		/// Set by LoadLeagueIcon before it does anything else, so the icon asset is requested at
		/// most once per league. UpdateLeague resets it only when the resolved League object
		/// changes.
		/// </summary>
		private bool _leagueIconRequested;

		#region Properties

		private readonly Property<string> _privateNameProperty = new Property<string>();
		public Property<string> NameProperty { get { return _privateNameProperty; } }
		public string Name { get { return NameProperty.GetValue(); } set { NameProperty.SetValue(value); } }

		private readonly Property<int> _privateLevelProperty = new Property<int>();
		public Property<int> LevelProperty { get { return _privateLevelProperty; } }
		public int Level { get { return LevelProperty.GetValue(); } set { LevelProperty.SetValue(value); } }

		private readonly Property<int> _privateRatingProperty = new Property<int>();
		public Property<int> RatingProperty { get { return _privateRatingProperty; } }
		public int Rating { get { return RatingProperty.GetValue(); } set { RatingProperty.SetValue(value); } }

		private readonly Property<int> _privateRankingPointsProperty = new Property<int>();
		public Property<int> RankingPointsProperty { get { return _privateRankingPointsProperty; } }
		public int RankingPoints { get { return RankingPointsProperty.GetValue(); } set { RankingPointsProperty.SetValue(value); } }

		private readonly Property<int> _privateRankProperty = new Property<int>();
		public Property<int> RankProperty { get { return _privateRankProperty; } }
		public int Rank { get { return RankProperty.GetValue(); } set { RankProperty.SetValue(value); } }

		private readonly Property<Texture2D> _privateLeagueIconProperty = new Property<Texture2D>();
		public Property<Texture2D> LeagueIconProperty { get { return _privateLeagueIconProperty; } }
		public Texture2D LeagueIcon { get { return LeagueIconProperty.GetValue(); } set { LeagueIconProperty.SetValue(value); } }

		private readonly Property<bool> _privateHasWarriorProperty = new Property<bool>();
		public Property<bool> HasWarriorProperty { get { return _privateHasWarriorProperty; } }
		public bool HasWarrior { get { return HasWarriorProperty.GetValue(); } set { HasWarriorProperty.SetValue(value); } }

		private readonly Property<bool> _privateHasMageProperty = new Property<bool>();
		public Property<bool> HasMageProperty { get { return _privateHasMageProperty; } }
		public bool HasMage { get { return HasMageProperty.GetValue(); } set { HasMageProperty.SetValue(value); } }

		private readonly Property<bool> _privateHasRogueProperty = new Property<bool>();
		public Property<bool> HasRogueProperty { get { return _privateHasRogueProperty; } }
		public bool HasRogue { get { return HasRogueProperty.GetValue(); } set { HasRogueProperty.SetValue(value); } }

		private readonly Property<string> _privateNextUseTimeProperty = new Property<string>();
		public Property<string> NextUseTimeProperty { get { return _privateNextUseTimeProperty; } }
		public string NextUseTime { get { return NextUseTimeProperty.GetValue(); } set { NextUseTimeProperty.SetValue(value); } }

		private readonly Property<bool> _privateCanUseProperty = new Property<bool>();
		public Property<bool> CanUseProperty { get { return _privateCanUseProperty; } }
		public bool CanUse { get { return CanUseProperty.GetValue(); } set { CanUseProperty.SetValue(value); } }

		private readonly Property<string> _privateNextGiftTimeProperty = new Property<string>();
		public Property<string> NextGiftTimeProperty { get { return _privateNextGiftTimeProperty; } }
		public string NextGiftTime { get { return NextGiftTimeProperty.GetValue(); } set { NextGiftTimeProperty.SetValue(value); } }

		private readonly Property<bool> _privateCanGiftProperty = new Property<bool>();
		public Property<bool> CanGiftProperty { get { return _privateCanGiftProperty; } }
		public bool CanGift { get { return CanGiftProperty.GetValue(); } set { CanGiftProperty.SetValue(value); } }

		private readonly Property<bool> _privateCanViewProperty = new Property<bool>();
		public Property<bool> CanViewProperty { get { return _privateCanViewProperty; } }
		public bool CanView { get { return CanViewProperty.GetValue(); } set { CanViewProperty.SetValue(value); } }

		private readonly Property<bool> _privateSentProperty = new Property<bool>();
		public Property<bool> SentProperty { get { return _privateSentProperty; } }
		public bool Sent { get { return SentProperty.GetValue(); } set { SentProperty.SetValue(value); } }

		private readonly Property<bool> _privateApprovedProperty = new Property<bool>();
		public Property<bool> ApprovedProperty { get { return _privateApprovedProperty; } }
		public bool Approved { get { return ApprovedProperty.GetValue(); } set { ApprovedProperty.SetValue(value); } }

		private readonly Property<bool> _privateSuggestedProperty = new Property<bool>();
		public Property<bool> SuggestedProperty { get { return _privateSuggestedProperty; } }
		public bool Suggested { get { return SuggestedProperty.GetValue(); } set { SuggestedProperty.SetValue(value); } }

		private readonly Property<bool> _privateRefusedProperty = new Property<bool>();
		public Property<bool> RefusedProperty { get { return _privateRefusedProperty; } }
		public bool Refused { get { return RefusedProperty.GetValue(); } set { RefusedProperty.SetValue(value); } }

		private readonly Property<bool> _privateIsUnseenProperty = new Property<bool>();
		public Property<bool> IsUnseenProperty { get { return _privateIsUnseenProperty; } }
		public bool IsUnseen { get { return IsUnseenProperty.GetValue(); } set { IsUnseenProperty.SetValue(value); } }

		private readonly Property<Vector3> _privatePositionProperty = new Property<Vector3>();
		public Property<Vector3> PositionProperty { get { return _privatePositionProperty; } }
		public Vector3 Position { get { return PositionProperty.GetValue(); } set { PositionProperty.SetValue(value); } }

		public readonly VariableContext<FacebookUserContext> FacebookEzVariableContext = new VariableContext<FacebookUserContext>(null);
		public FacebookUserContext Facebook { get { return FacebookEzVariableContext.Value; } set { FacebookEzVariableContext.Value = value; } }

		private readonly Property<bool> _privateIsLocalProperty = new Property<bool>();
		public Property<bool> IsLocalProperty { get { return _privateIsLocalProperty; } }
		public bool IsLocal { get { return IsLocalProperty.GetValue(); } set { IsLocalProperty.SetValue(value); } }

		private readonly Property<Color> _privateLeagueColorProperty = new Property<Color>();
		public Property<Color> LeagueColorProperty { get { return _privateLeagueColorProperty; } }
		public Color LeagueColor { get { return LeagueColorProperty.GetValue(); } set { LeagueColorProperty.SetValue(value); } }

		private readonly Property<bool> _privateVictoryProperty = new Property<bool>();
		public Property<bool> VictoryProperty { get { return _privateVictoryProperty; } }
		public bool Victory { get { return VictoryProperty.GetValue(); } set { VictoryProperty.SetValue(value); } }

		private readonly Property<bool> _privateShowOutcomeProperty = new Property<bool>();
		public Property<bool> ShowOutcomeProperty { get { return _privateShowOutcomeProperty; } }
		public bool ShowOutcome { get { return ShowOutcomeProperty.GetValue(); } set { ShowOutcomeProperty.SetValue(value); } }
		#endregion

		public AllyContext(Ally ally) {
			SetAlly(ally);
		}
		/// <summary>
		/// The explicit rank replaces the Ally.rank value that SetAlly has just copied.
		/// </summary>
		public AllyContext(Ally ally, int rank) {
			SetAlly(ally);
			Rank = rank;
		}
		/// <summary>
		/// With ranked false, the RankingPoints copied by SetAlly are zeroed afterwards. With
		/// ranked true, the ally's own value stays.
		/// </summary>
		public AllyContext(Ally ally, bool ranked) {
			SetAlly(ally);
			if (!ranked) {
				RankingPoints = 0;
			}
		}

		/// <summary>
		/// After this call the action methods still run Seen, but they raise no event.
		/// </summary>
		public void Cleanup() {
			OnView = null;
			OnUse = null;
			OnGift = null;
			OnRequestAdd = null;
			OnRequestApprove = null;
			OnRequestRefuse = null;

			if (Facebook != null) {
				Facebook.Cleanup();
			}
		}

		/// <summary>
		/// Order matters here: Approved, Suggested and IsLocal must be set before UpdateStatus,
		/// because CanUse and CanGift are computed from them. The ally must be non-null, since its
		/// fields are read straight away.
		/// </summary>
		public void SetAlly(Ally ally) {
			Ally = ally;

			Name = Ally.name;
			Level = Ally.level;
			Rating = Ally.rating;
			RankingPoints = Ally.rankingPoints;
			Rank = Ally.rank;

			// The class ids 1, 2 and 3 set HasWarrior, HasMage and HasRogue in that order. Any
			// other id is ignored.
			HasWarrior = Ally.characterClassIds.Contains(1);
			HasMage = Ally.characterClassIds.Contains(2);
			HasRogue = Ally.characterClassIds.Contains(3);

			Approved = Ally.status == Ally.Status.Approved;
			// Suggested means the status is Sent. Neither the Sent nor the Refused property is set
			// here.
			Suggested = Ally.status == Ally.Status.Sent;

			// The static object.Equals also gives true when both ids are null.
			IsLocal = object.Equals(ally.playerId, PlayerManager.LocalPlayerId);

			// UpdateFacebook only ever creates one context. A later SetAlly with a different
			// facebookUserId keeps the existing one.
			UpdateLeague();
			UpdateStatus();
			UpdateUnseen();
			UpdateFacebook();
		}
		/// <summary>
		/// SetAlly does not call this. It builds one PlayerCharacter per proto character, using the
		/// content that is current at the time of the call.
		/// </summary>
		public void SetPlayer(Player player) {
			Player = player;

			Content content = ContentManager.Instance.Content;
			Characters = player.characters.Select(c => new PlayerCharacter(c, player, content)).ToList();
		}

		/// <summary>
		/// Repeated calls do not reload the icon, because _leagueIconRequested stays set until the
		/// league changes.
		/// </summary>
		public void OnShow() {
			if (Facebook != null) {
				Facebook.OnShow();
			}

			LoadLeagueIcon();
		}

		/// <summary>
		/// Seen runs even when no handler is attached, so any action clears the unseen marker.
		/// </summary>
		public void View() {
			if (OnView != null) {
				OnView(this);
			}

			Seen();
		}
		public void Use() {
			if (OnUse != null) {
				OnUse(this);
			}

			Seen();
		}
		public void Gift() {
			if (OnGift != null) {
				OnGift(this);
			}

			Seen();
		}

		public void RequestAdd() {
			if (OnRequestAdd != null) {
				OnRequestAdd(this);
			}

			Seen();
		}
		public void RequestApprove() {
			if (OnRequestApprove != null) {
				OnRequestApprove(this);
			}

			Seen();
		}
		public void RequestRefuse() {
			if (OnRequestRefuse != null) {
				OnRequestRefuse(this);
			}

			Seen();
		}

		/// <summary>
		/// Returns early if the local player has no unseen entry for this ally. Otherwise it passes
		/// every Unseen entry of type Ally that targets this ally's playerId to PlayerManager.Seen,
		/// then clears IsUnseen on this context.
		/// </summary>
		public void Seen() {
			var localPlayer = PlayerManager.Instance.LocalPlayer;
			if (!localPlayer.UnseenAlliesById.ContainsKey(Ally.playerId)) {
				return;
			}

			var unseenAllies = localPlayer.Unseen
				.Where(u => u.type == Proto.PlayerUnseen.Type.Ally)
				.Where(u => object.Equals(u.targetId, Ally.playerId));

			PlayerManager.Instance.Seen(unseenAllies);
			IsUnseen = false;
		}
		
		/// <summary>
		/// Does nothing when the ally is no longer in the local player's AlliesById. Otherwise it
		/// re-runs SetAlly with the latest record, which refreshes every derived property.
		/// </summary>
		public void UpdateFromPlayer() {
			var localPlayer = PlayerManager.Instance.LocalPlayer;
			if (!localPlayer.AlliesById.ContainsKey(Ally.playerId)) {
				return;
			}

			var ally = localPlayer.AlliesById[Ally.playerId];
			SetAlly(ally);
		}
		
		public void UpdateUnseen() {
			var localPlayer = PlayerManager.Instance.LocalPlayer;
			IsUnseen = localPlayer.UnseenAlliesById.ContainsKey(Ally.playerId);
		}
		/// <summary>
		/// A timestamp of 0 means no cooldown. For example, an approved ally with nextUseTime 30
		/// seconds ahead of server time gives CanUse false and NextUseTime set to the localized
		/// 30-second span. The same ally with nextGiftTime 0 gives CanGift true and an empty
		/// NextGiftTime. A Suggested ally can be used but never gifted.
		/// </summary>
		public void UpdateStatus() {
			var now = UserManager.Instance.GetServerTime();

			var nextUseTime = Timestamp.GetDateTime(Ally.nextUseTime);
			var nextGiftTime = Timestamp.GetDateTime(Ally.nextGiftTime);

			CanUse = (Approved || Suggested) && (Ally.nextUseTime == 0 || nextUseTime <= now) && !IsLocal;
			CanGift = Approved && (Ally.nextGiftTime == 0 || nextGiftTime <= now) && !IsLocal;
			CanView = !IsLocal;

			NextUseTime = CanUse ? string.Empty : Localize.TimeSpan(nextUseTime - now);
			NextGiftTime = CanGift ? string.Empty : Localize.TimeSpan(nextGiftTime - now);
		}

		/// <summary>
		/// Creates the context only once and only when the ally has a non-empty facebookUserId.
		/// </summary>
		public void UpdateFacebook() {
			if (Facebook != null) {
				return;
			}

			if (string.IsNullOrEmpty(Ally.facebookUserId)) {
				return;
			}

			Facebook = new FacebookUserContext(Ally.facebookUserId, true);
		}

		/// <summary>
		/// If the ally has no league, or the league id is not in the content, League becomes null
		/// and LeagueColor keeps its previous value.
		/// </summary>
		private void UpdateLeague() {
			if (Ally.league == null) {
				League = null;
				return;
			}

			var id = Ally.league.leagueId;
			var leagues = ContentManager.Instance.Content.Leagues;
			if (!leagues.ContainsKey(id)) {
				League = null;
				return;
			}

			// This is a reference comparison: only a different League object re-arms the icon
			// request for the next OnShow.
			if (League != leagues[id]) {
				_leagueIconRequested = false;
			}

			League = leagues[id];

			if (League != null) {
				LeagueColor = Colors.FromProto(League.color);
			}
		}

		/// <summary>
		/// The flag is set before the null check, so a missing league is not retried until
		/// UpdateLeague resolves a different league.
		/// </summary>
		private void LoadLeagueIcon() {
			if (_leagueIconRequested) {
				return;
			}

			_leagueIconRequested = true;

			if (Ally.league == null || League == null) {
				League = null;
				return;
			}

			AssetManager
				.LoadIdAs<ItemIcon>(League.assetId)
				.ContinueWith(t => {
					// A null load result leaves the previous LeagueIcon in place.
					if (t.Result != null) {
						LeagueIcon = t.Result.Icon;
					}
				});
		}
	}
}
