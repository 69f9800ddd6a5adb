/*
 * Builds the in-memory map from its Proto.Map data. Regions own locations and campaigns, and the
 * constructor flattens these into id lookups, links parents from the root downward and attaches
 * story sections. Load resolves once the map prefab and every region's assets have loaded.
 * SetPlayer then applies a player's progress, and the derived properties walk the region tree from
 * Root to find the last dungeon and the current region.
 */
using Assets;
using Foundation;
using Proto;
using Service;
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Content = Service.Content;

namespace Maps {
	public class MapModel {
		private readonly Dictionary<int, MapRegionModel>	_regionLookup	= new Dictionary<int, MapRegionModel>();

		internal MapModel(Proto.Map proto, Content content) {
			Data	= proto;
			
			Regions = new List<MapRegionModel>();
			foreach (var data in proto.regions) {
				var location	= new MapRegionModel(this, data);
				_regionLookup[location.Id]	= location;
				Regions.Add(location);
			}
			Locations	= new Dictionary<int, MapLocationModel>();
			Regions.ForEach(region => region.Locations.ForEach(location => Locations[location.Id] = location));

			Campaigns	= new Dictionary<int, MapCampaignModel>();
			Regions.ForEach(region => region.Campaigns.ForEach(campaign => Campaigns[campaign.Id] = campaign));

			// Throws if proto.root names no listed region. SetParent must follow so that Parent
			// links exist before CurrentRegion reads them.
			Root	= _regionLookup[proto.root];
			Root.SetParent();

			// Sections whose locationId is not on this map are skipped.
			content.Data.storySections.ForEach(section => { int id = section.locationId; if (Locations.ContainsKey(id)) { Locations[id].SetStorySection(section); } });
		}

		public Map							Prefab				{ get; private set; }

		public Proto.Map					Data				{ get; private set; }
		public List<MapRegionModel>			Regions				{ get; private set; }
		public Dictionary<int, MapLocationModel>	Locations			{ get; private set; }
		public Dictionary<int, MapCampaignModel>	Campaigns			{ get; private set; }
		public MapRegionModel				Root				{ get; private set; }
		public MapRegionModel				CurrentRegion		{ get { return GetCurrentRegion(); } }
		public MapRegionModel				LastRegion			{ get { return GetLastRegion(); } }
		public MapLocationModel				LastDungeon			{ get { return GetLastDungeon(); } }
		public MapLocationModel				UnrankedArena		{ get { return GetUnrankedArena(); } }
		public MapLocationModel				RankedArena			{ get { return GetRankedArena(); } }

		public Task<MapModel>				Load() {
			return Task.WhenAll(LoadTasks()).ContinueWith(t => this);
		}

		public MapRegionModel				Region(int id) {
			if (_regionLookup.ContainsKey(id))	return	_regionLookup[id];
			Debug.LogWarning("Can't find region with id: " + id);
			return	null;
		}

		public void							SetPlayer(Service.Player player) {
			// Reset runs first so no progress from a previous player survives, even when the new
			// player has no map data.
			foreach (var location in Locations.Values) location.Reset();

			if (player.Map != null) {
				// Every region's campaign of that id gets it (regions may share a campaign), and a
				// campaign the player has no entry for gets none.
				Regions.ForEach(region => region.Campaigns.ForEach(campaign => campaign.SetPlayerCampaign(player.Map.campaigns.FirstOrDefault(c => c.campaignId == campaign.Id))));
				// Player entries for location ids not on this map are ignored.
				player.Map.locations.ForEach(location => { if (Locations.ContainsKey(location.mapLocation)) { Locations[location.mapLocation].SetPlayerMapLocation(location); } });

				// Called with no campaign, so the root falls back to its most recently played one.
				Root.SetCampaign();
			}
		}

		private IEnumerable<Task>			LoadTasks() {
			var tasks		= new List<Task>() { LoadMapPrefab() };
			tasks.AddRange(Regions.SelectMany(region => region.LoadTasks()));
			return	tasks;
		}

		private Task						LoadMapPrefab() {
			return	AssetManager.LoadIdAs<Map>(Data.assetId).ContinueWith(t => Prefab = t.Result);
		}

		/// <summary>
		/// Follows each region's LastLocation down through region markers until it reaches a
		/// non-region location. Example: Root's last location is a marker for region B, and B's
		/// last location is dungeon D, so D is returned after one descent. A missing last location
		/// yields null, and more descents than there are regions is logged as a cycle and also
		/// yields null.
		/// </summary>
		private MapLocationModel			GetLastDungeon() {
			MapRegionModel	region	= Root;
			int				count	= 0;
			while (region != null) {
				MapLocationModel	location	= region.LastLocation;
				if (location == null)						break;
				if (location.IsRegion)						region	= location.TargetRegion;
				else										return location;
				if (++count > Regions.Count) {
					Debug.LogError("MapModel.GetLastDungeon(): region cycle detected!");
					break;
				}
			}
			return	null;
		}

		private MapRegionModel				GetLastRegion() {
			MapLocationModel	location	= LastDungeon;
			if (location == null)											return	Root;
			else															return	location.Region;
		}

		private MapRegionModel				GetCurrentRegion() {
			MapLocationModel	location	= LastDungeon;
			if (location == null)											return	Root;
			// A completed final dungeon moves the player up to its parent region; a dungeon in the
			// root region leaves the root current.
			if (location.Completed == true && location.Final == true && location.Region.Parent != null)	return	location.Region.Parent;
			return	location.Region;
		}

		private MapLocationModel			GetUnrankedArena() {
			// The id comes from content constants with default 0; the result is null when no
			// location has that id.
			var unrankedId	= ContentManager.GetIntConstant("ARENA_UNRANKED_LOCATION_ID", 0);
			return Locations.ContainsKey(unrankedId) ? Locations[unrankedId] : null;
		}

		private MapLocationModel			GetRankedArena() {
			var rankedId	= ContentManager.GetIntConstant("ARENA_RANKED_LOCATION_ID", 0);
			return	Locations.ContainsKey(rankedId) ? Locations[rankedId] : null;
		}

	}
}
