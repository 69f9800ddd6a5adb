/*
 * Models one region of the map. It builds its locations and campaigns from Proto.MapRegion data,
 * keeps an id lookup for the locations, and derives filtered views such as visible dungeons,
 * arenas and nested region markers. MapModel calls SetParent on the root to link child regions,
 * and calls SetCampaign after applying player progress. CurrentLocation then steps forward from
 * the last location along a single unlocked exit.
 */
using Assets;
using Foundation;
using Proto;
using Service;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Maps {
	public class MapRegionModel {
		private readonly Dictionary<int, MapLocationModel>	_locationLookup	= new Dictionary<int, MapLocationModel>();

		internal MapRegionModel(MapModel map, Proto.MapRegion proto) {
			Data					= proto;
			Map						= map;
		
			Locations				= new List<MapLocationModel>();
			foreach (var data in proto.locations) {
				var location		= new MapLocationModel(this, data);
				_locationLookup[location.Id]	= location;
				Locations.Add(location);
			}
			// Sorted by id, so LastLocation and the filtered views follow id order; the lookup is
			// unaffected.
			Locations				= Locations.OrderBy(l => l.Id).ToList();

			Campaigns	= proto.campaign.OrderBy(c => c.id).Select(data => new MapCampaignModel(this, data)).ToList();
		}

		public int							Id					{ get { return Data.id; } }
		public string						Name				{ get { return Data.name; } }

		public MapRegion					Prefab				{ get; private set; }

		public Proto.MapRegion				Data				{ get; private set; }
		public MapModel						Map					{ get; private set; }
		public MapRegionModel				Parent				{ get; private set; }
		public bool							IsRoot				{ get { return Parent == null; } }
		public List<MapLocationModel>		Locations			{ get; private set; }
		public List<MapCampaignModel>		Campaigns			{ get; private set; }
		public bool							HasCampaigns		{ get { return Campaigns != null && Campaigns.Count > 0; } }
		public MapCampaignModel				CurrentCampaign		{ get; private set; }
		public MapLocationModel				CurrentLocation		{ get { return GetNextLocation(LastLocation); } }
		public MapLocationModel				LastLocation		{ get { return Locations.FirstOrDefault(l => l.IsLast); } }
		public MapLocationModel				EntryLocation		{ get { return _locationLookup.ContainsKey(Data.entry) ? _locationLookup[Data.entry] : null; } }
		public IEnumerable<MapLocationModel>Dungeons			{ get { return Locations.Where(location => location.IsDungeon && !location.IsArena); } }
		public IEnumerable<MapLocationModel>Arenas				{ get { return Locations.Where(location => location.IsDungeon && location.IsArena); } }
		public IEnumerable<MapLocationModel>Regions				{ get { return Locations.Where(location => location.IsRegion); } }
		public IEnumerable<MapLocationModel>VisibleDungeons		{ get { return Dungeons.Where(location => location.Visible); } }
		public IEnumerable<MapLocationModel>VisibleArenas		{ get { return Arenas.Where(location => location.Visible); } }
		public IEnumerable<MapLocationModel>VisibleRegions		{ get { return Regions.Where(location => location.Visible); } }
		public IEnumerable<MapLocationModel>AllDungeons			{ get { return Locations.SelectMany(location => location.Dungeons); } }
		public IEnumerable<MapLocationModel>AllVisibleDungeons	{ get { return AllDungeons.Where(dungeon => dungeon.Visible); } }
		/// <summary>
		/// Returns only allies placed at a location in this region.
		/// </summary>
		public IEnumerable<Ally>			Allies				{ get { var player = PersistentSingleton<PlayerManager>.Instance.LocalPlayer; return player.ApprovedAllies.Where(ally => _locationLookup.ContainsKey(ally.mapLocationId)); } }
		/// <summary>
		/// Picks the campaign with the highest LastPlayed. If none has been played it picks the
		/// lowest-id campaign, and null when there are none.
		/// </summary>
		private MapCampaignModel			LastCampaign		{ get { return Campaigns.Any(c => c.LastPlayed > 0) ? Campaigns.OrderByDescending(c => c.LastPlayed).First() : Campaigns.FirstOrDefault(); } }
		
		public List<Task>					LoadTasks() {
			var tasks	= new List<Task>() { LoadPrefab() };
			tasks.AddRange(Locations.Select(location => location.Load()));
			return tasks;
		}

		public void							SetParent(MapRegionModel parent = null) {
			Parent	= parent;
			// Recurses through region markers so that every reachable child region gets this
			// region as its Parent.
			Locations.Where(location => location.IsRegion).ToList().ForEach(location => location.TargetRegion.SetParent(this));
		}

		public void							SetCampaign(MapCampaignModel campaign = null) {
			// Without an explicit campaign, a region that has campaigns falls back to
			// LastCampaign; a region without campaigns passes null to every location.
			if (campaign == null && HasCampaigns) {
				campaign	= LastCampaign;
			}
			CurrentCampaign	= campaign;

			Locations.ForEach(l => l.SetCampaign(campaign));
		}

		/// <summary>
		/// Starts from the entry location when no location is last. It advances only when that
		/// location is completed and has exactly one exit, and that exit is in this region and not
		/// locked. Example: a completed location whose single exit 7 is unlocked yields location 7,
		/// while a location with two exits stays current.
		/// </summary>
		private MapLocationModel			GetNextLocation(MapLocationModel last) {
			if (last == null)		last	= EntryLocation;
			if (last == null)		return	last;
			if (last.Completed == false)			return	last;
			if (last.Data.exits.Count != 1)			return	last;
			int id	= last.Data.exits[0];
			if (_locationLookup.ContainsKey(id) == false)			return	last;
			MapLocationModel	location	= _locationLookup[id];
			return	location.Locked ? last : location;
		}

		private Task		LoadPrefab() {
			return	AssetManager.LoadIdAs<MapRegion>(Data.assetId).ContinueWith(t => Prefab = t.Result);
		}

		public MapLocationModel				Location(int id) {
			return	_locationLookup.ContainsKey(id) ? _locationLookup[id] : null;
		}


	}
}
