using Assets;
using Foundation;
using Proto;
using Service;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Maps {
	/// <summary>
	/// One place of a region (a dungeon, an arena, or a way into another region) with the local
	/// player's progress on it. Progress comes from the current campaign's entry for this location,
	/// else from the player's map entry.
	/// </summary>
	public class MapLocationModel {
		/// <summary>
		/// A dungeon scores one point for its completion, one for all heroes surviving and one for
		/// meeting its time limit.
		/// </summary>
		public const int					MaxDungeonScore		= 3;

		private PlayerMapLocation			_playerLocation;
		private MapCampaignModel			_campaign;
		private MapRegionModel				_targetRegion;

		internal MapLocationModel(MapRegionModel region, MapLocation proto) {
			Region	= region;
			Data	= proto;
		}

		public int							Id					{ get { return Data.id; } }
		public string						Name				{ get { return Data.name; } }
		public string						ShortName			{ get { return Data.shortName; } }
		public string						Description			{ get { return Data.description; } }
		public Element						Affinity			{ get { return Data.affinity; } }

		public MapLocation					Data				{ get; private set; }
		public MapRegionModel				Region				{ get; private set; }
		public StorySection					StorySection		{ get; private set; }
		public MapLocationMarker			Marker				{ get; private set; }
		public Transform					IconPrefab			{ get; private set; }

		public bool							IsDungeon			{ get { return Data.type == MapLocation.Type.DUNGEON; } }
		public bool							IsRegion			{ get { return Data.type == MapLocation.Type.REGION; } }
		public bool							IsArena				{ get { return IsDungeon && Data.arenaType != MapLocation.ArenaType.NONE; } }
		/// <summary>
		/// The region a region location leads to; null for dungeons and arenas.
		/// </summary>
		public MapRegionModel				TargetRegion		{ get { if (_targetRegion == null && IsRegion) _targetRegion = Region.Map.Region(Data.regionId); return _targetRegion; } }
		public bool							HasCampaigns		{ get { return TargetRegion != null && TargetRegion.HasCampaigns; } }
		public MapCampaignModel				CurrentCampaign		{ get { return IsRegion && TargetRegion != null ? TargetRegion.CurrentCampaign : _campaign; } }
		public MapCampaignModel				NormalCampaign		{ get { return TargetCampaign(0); } }
		public MapCampaignModel				HardCampaign		{ get { return TargetCampaign(1); } }
		public MapCampaignModel				NightmareCampaign	{ get { return TargetCampaign(2); } }

		/// <summary>
		/// The content position, else the marker's place in the region backdrop.
		/// </summary>
		public Vector3						Position			{
			get {
				if (Data.position != null)	return	new Vector3(Data.position.x, Data.position.y, 0f);
				if (Marker != null)			return	Marker.transform.localPosition;
				return	Vector3.zero;
			}
		}

		/// <summary>
		/// Entering costs energy; arenas cost arena energy.
		/// </summary>
		public CurrencyAmount				Cost				{ get { return new CurrencyAmount { currency = IsArena ? Currency.ARENA_ENERGY : Currency.ENERGY, value = Data.energyCost }; } }
		public bool							CanUseAlly			{ get { return IsDungeon && !IsArena; } }
		public bool							CanUsePotions		{ get { return IsDungeon && !IsArena; } }
		public bool							HasTimeLimit		{ get { return Data.timeLimit > 0; } }
		public TimeSpan						TimeLimit			{ get { return TimeSpan.FromSeconds(Data.timeLimit); } }

		/// <summary>
		/// The dungeons this location stands for: itself, or every dungeon of its target region.
		/// </summary>
		public IEnumerable<MapLocationModel>Dungeons			{
			get {
				if (IsRegion)	return	LeadsDown ? TargetRegion.AllDungeons : Enumerable.Empty<MapLocationModel>();
				return	IsArena ? Enumerable.Empty<MapLocationModel>() : new[] { this };
			}
		}

		#region Player
		public bool							Visible				{ get { return Progress != null; } }
		public bool							Locked				{ get { return Progress == null || !Progress.unlocked; } }
		public bool							IsLast				{ get { return Progress != null && Progress.isLast; } }
		public bool							IsCurrent			{ get { return Region.CurrentLocation == this; } }
		public bool							HeroesSurvived		{ get { return Progress != null && Progress.heroesSurvived; } }
		public bool							TimeMet				{ get { return Progress != null && Progress.timeMet; } }
		public bool							Completed			{ get { return IsRegion ? RegionCompleted : (Progress != null && Progress.completed); } }
		public int							Score				{ get { return IsRegion ? Dungeons.Sum(d => d.Score) : (Progress != null ? Progress.score : 0); } }
		public int							MaxScore			{ get { return IsRegion ? Dungeons.Sum(d => d.MaxScore) : MaxDungeonScore; } }
		/// <summary>
		/// A location none of whose exits stays in its region: completing it completes the region.
		/// </summary>
		public bool							Final				{ get { return IsDungeon && !Data.exits.Any(id => Region.Location(id) != null); } }
		public bool							TimeLocked			{ get { return Progress != null && Progress.lockedUntilTimestamp > 0; } }
		public DateTime						UnlockTime			{ get { return TimeLocked ? Timestamp.GetDateTime(Progress.lockedUntilTimestamp) : DateTime.MinValue; } }
		/// <summary>
		/// Locations carry no expiry in the content, so none expires.
		/// </summary>
		public bool							Expires				{ get { return false; } }
		public DateTime						Expiry				{ get { return DateTime.MaxValue; } }
		#endregion

		public Task							Load() {
			// The location's image doubles as its map icon; locations without one show none.
			return	AssetManager.LoadOptionalIdAs<Transform>(Data.imageId).ContinueWith(t => IconPrefab = t.IsSuccess ? t.Result : null);
		}

		/// <summary>
		/// Finds this location's marker in a region backdrop: by id, else by content name.
		/// </summary>
		public void							LocateMarker(MapRegion backdrop) {
			if (backdrop == null || backdrop.Markers == null)	return;
			MapLocationMarker	marker;
			if (backdrop.Markers.TryGetValue(Id.ToString(), out marker) || backdrop.Markers.TryGetValue(Data.name, out marker)) {
				Marker	= marker;
			}
		}

		public void							SetStorySection(StorySection section) {
			StorySection	= section;
		}

		public void							SetPlayerMapLocation(PlayerMapLocation location) {
			_playerLocation	= location;
		}

		/// <summary>
		/// Shows this campaign's progress. A region location passes the campaign of the same id
		/// (else its last played one) on to its target region.
		/// </summary>
		public void							SetCampaign(MapCampaignModel campaign) {
			_campaign	= campaign;
			if (IsRegion && LeadsDown) {
				TargetRegion.SetCampaign(campaign != null ? TargetRegion.Campaigns.FirstOrDefault(c => c.Id == campaign.Id) : null);
			}
		}

		/// <summary>
		/// Drops the player's progress, before another player's is set.
		/// </summary>
		public void							Reset() {
			_playerLocation	= null;
			_campaign		= null;
		}

		private PlayerMapLocation			Progress			{ get { return (_campaign != null ? _campaign.PlayerMapLocation(Id) : null) ?? _playerLocation; } }

		/// <summary>
		/// Only a target region below this one is walked, so a loop of regions ends.
		/// </summary>
		private bool						LeadsDown			{ get { return TargetRegion != null && TargetRegion.Parent == Region; } }

		private MapCampaignModel			TargetCampaign(int index) {
			return	TargetRegion != null ? TargetRegion.Campaigns.ElementAtOrDefault(index) : null;
		}

		/// <summary>
		/// A region location is completed by its own entry, or by its target region's completion
		/// rule: all (or any) of the rule's locations completed, all its dungeons when the rule
		/// lists none.
		/// </summary>
		private bool						RegionCompleted		{
			get {
				if (Progress != null && Progress.completed)	return	true;
				if (!LeadsDown)								return	false;
				var rule		= TargetRegion.Data.completionRule;
				var locations	= rule != null && rule.locationIds.Count > 0 ? rule.locationIds.Select(id => TargetRegion.Location(id)).Where(l => l != null).ToList() : TargetRegion.Dungeons.ToList();
				if (locations.Count == 0)					return	false;
				if (rule != null && rule.type == RegionCompletionRule.Type.ANY_LOCATION)	return	locations.Any(l => l.Completed);
				return	locations.All(l => l.Completed);
			}
		}
	}
}
