/*
 * Builds the bindable view of one map region. It instantiates the region's backdrop prefab, finds
 * the backdrop's MapRegion component, and creates a MapLocationContext for each location, cached
 * by location id so that a location listed in several collections is one shared object. Update
 * refreshes the campaign flag, the localized name, the location contexts and the ally portraits,
 * in that order. The location collections are filled only while they are empty, while ally
 * contexts are cleaned up and rebuilt on every Update. The constructor that takes only the screen
 * model sets no region, player or backdrop.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using EZData;
using Maps;
using Service;
using Assets;
using Dungeons;

namespace UI
{
    public class MapRegionContext : Context
    {
        // Referencies
        public MapScreenModel Model;
        /// <summary>
        /// Component found on the instantiated backdrop; each new location context receives it to
        /// locate its marker, and it stays null when the backdrop is missing.
        /// </summary>
        MapRegion _region; // for adding location markers    

        // Properties
        readonly Property<string> _privateNameProperty = new Property<string>();
        public Property<string> NameProperty { get { return _privateNameProperty; } }
        readonly Property<GameObject> _privateBackdropProperty = new Property<GameObject>();
        public Property<GameObject> BackdropProperty { get { return _privateBackdropProperty; } }
        readonly Collection<MapLocationContext> _privateLocations = new Collection<MapLocationContext>(false);
        readonly Collection<MapLocationContext> _privateDungeons = new Collection<MapLocationContext>(false);
        readonly Collection<MapLocationContext> _privateArenas = new Collection<MapLocationContext>(false);
        readonly Collection<MapLocationContext> _privateRegions = new Collection<MapLocationContext>(false);

        readonly Property<MapPlayerContext> _privatePlayerProperty = new Property<MapPlayerContext>();
        public Property<MapPlayerContext> PlayerProperty { get { return _privatePlayerProperty; } }
        readonly Collection<AllyContext> _privateAllies = new Collection<AllyContext>(false);

        public readonly VariableContext<MapCampaignContext> CampaignEzVariableContext = new VariableContext<MapCampaignContext>(null);
        readonly Property<bool> _privateHasCampaignProperty = new Property<bool>();
        public Property<bool> HasCampaignProperty { get { return _privateHasCampaignProperty; } }
        public bool HasCampaign { get { return HasCampaignProperty.GetValue(); } set { HasCampaignProperty.SetValue(value); } }

        // Cached contextx
        Dictionary<int, MapLocationContext> _locationContexts = new Dictionary<int, MapLocationContext>();

        // Dynamic lists
        List<AllyContext> _allies = new List<AllyContext>();

        // Layout stuff
        Vector3 _allyFirstOffset = new Vector3(160, 70, 0);
        /// <summary>
        /// _allyFirstOffset places the first portrait beside its location, and each further ally at
        /// the same location is shifted by one more _allyOffset.
        /// </summary>
        Vector3 _allyOffset = new Vector3(160, 0, 0);

        #region Dynamic
        // Dynamic properties
        public MapRegionModel Region { get; private set; }
        public Collection<MapLocationContext> Locations { get { return _privateLocations; } }
        public Collection<MapLocationContext> Dungeons { get { return _privateDungeons; } }
        public Collection<MapLocationContext> Arenas { get { return _privateArenas; } }
        public Collection<MapLocationContext> Regions { get  { return _privateRegions; } }
        public string Name { get { return NameProperty.GetValue(); } set { NameProperty.SetValue(value); } }
        public GameObject Backdrop { get { return BackdropProperty.GetValue(); } set { BackdropProperty.SetValue(value); } }
        public MapPlayerContext Player { get { return PlayerProperty.GetValue(); } set { PlayerProperty.SetValue(value); } }
        public Collection<AllyContext> Allies { get { return _privateAllies; } }
        public MapCampaignContext Campaign { get { return CampaignEzVariableContext.Value; } set { CampaignEzVariableContext.Value = value; } }
        #endregion

        public
        MapRegionContext(MapScreenModel model)
        {
            Model = model;
        }

        public
        MapRegionContext(MapScreenModel model, MapRegionModel region)
        {
            Model = model;
            Region = region;

            // The player context is created here, but this class never sets its position.
            Player = new MapPlayerContext(Model);

            // The backdrop must exist before Update, because UpdateLocations creates location
            // contexts that take the MapRegion component as their backdrop.
            InitializeRegion();

            Update();
        }

        public
        void
        Update()
        {            
            // Campaign gets a new context on each Update while the region has a current campaign.
            HasCampaign = Region.CurrentCampaign != null;
            if (HasCampaign) Campaign = new MapCampaignContext(Region.CurrentCampaign);
                     
            UpdateLocalizations();
            UpdateLocations();
            PopulateAllies();
        }

        #region Internals 
        void
        InitializeRegion()
        {            
            // Store a reference to the region backdrop
            Backdrop = GameObject.Instantiate(Region.Prefab.gameObject) as GameObject;

            // Check for valid region
            if(Backdrop != null)
                _region = Backdrop.GetComponent<MapRegion>();
        }

        void
        UpdateLocalizations()
        {
            Name = Localization.Get(Region.Name);
        }

        void
        UpdateLocations()
        {
            // Has to be done first time or unseen state isn't set
            if (Locations.Count == 0) Locations.Set(Region.Locations.Select(l => GetLocationContext(l)));
            if (Dungeons.Count == 0) Dungeons.Set(Region.VisibleDungeons.Select(l => GetLocationContext(l)));
            if (Arenas.Count == 0) Arenas.Set(Region.VisibleArenas.Select(l => GetLocationContext(l)));
            if (Regions.Count == 0) Regions.Set(Region.VisibleRegions.Select(l => GetLocationContext(l)));      

            // Only contexts in Locations are refreshed here; a context in another list is
            // refreshed too when the cache has handed out that same object for its id.
            foreach (var locationContext in Locations.Items) locationContext.Update();
        }

        /// <summary>
        /// A later call with the same id returns the first context even if a different model object
        /// is passed, so a context keeps the model it was created with.
        /// </summary>
        public
        MapLocationContext
        GetLocationContext(MapLocationModel location)
        {
            // If no cached location context, create it
            if (!_locationContexts.ContainsKey(location.Id)) _locationContexts[location.Id] = CreateLocationContext(location);
            
            // Return the cached version
            return _locationContexts[location.Id];
        }
        #endregion

        #region Internals
        
        MapLocationContext
        CreateLocationContext(MapLocationModel location)
        {
            // Passing _region lets the new context locate its marker on the backdrop; when _region
            // is null, the marker lookup is skipped.
            return new MapLocationContext(Model, location, _region);
        }

        void
        PopulateAllies()
        {
            // Cleanup previous ally contexts
            foreach (var ally in _allies) ally.Cleanup();
            // Previous ally contexts are cleaned up before the list is cleared, so each Update
            // starts from an empty set.
            _allies.Clear();

            // Keep track of how many allies are at each marker so they spread out
            var perMarkerCount = new Dictionary<int, int>();

            // For each ally that corresponds to a friend (not random) and set it users portrait
            foreach (var ally in Region.Allies)
            {
                // Allies with a null or empty user id are skipped, and so are allies whose map
                // location id is not found in this region.
                if (string.IsNullOrEmpty(ally.facebookUserId)) continue;
                var locationId = ally.mapLocationId;
                var location = Region.Location(locationId);
                if (location == null) continue;

                if (!perMarkerCount.ContainsKey(locationId)) perMarkerCount[locationId] = 0;
                // offset counts the allies already placed at this location, so the third one there
                // gets offset 2 and sits at the location position plus (160,70,0) plus (320,0,0),
                // which is (480,70,0) from it.
                var offset = perMarkerCount[locationId];

                var allyContext = new AllyContext(ally);
                allyContext.Position = location.Position + _allyFirstOffset + _allyOffset * offset;
                _allies.Add(allyContext);

                perMarkerCount[locationId] = offset + 1;
            }

            // The bound collection receives the rebuilt list.
            Allies.Set(_allies);
        }
        #endregion
    }
}
