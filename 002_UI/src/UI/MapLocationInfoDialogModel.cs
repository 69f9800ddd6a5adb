/*
 * Shows the info dialog for a map location and handles its buttons. Show closes any open dialog,
 * gets this model for the prefab, configures it and shows it. Configure stores the location and
 * callbacks and fills the context from the local player. It also schedules Load for 0.5 s later
 * and springs the minimap scroll view back to the origin. The OK callback fires only for an
 * unlocked location; Back fires the cancel callback.
 */
using System;
using Maps;
using Proto;
using Service;
using UnityEngine;
using Player = Service.Player;

namespace UI
{
    public class MapLocationInfoDialogModel : DialogModel
    {
        public UIScrollView MinimapScrollView;
        MapLocationModel _location;
        Action<MapLocationModel> _okAction;
        Action<MapLocationModel> _cancelAction;
        
        public MapLocationInfoDialogModel()
        {
        }

        public static bool Show(GameObject prefab, MapLocationContext location, Action<MapLocationModel> okAction = null, Action<MapLocationModel> cancelAction = null)
        {
            if (Manager.Showing)
            {
                Manager.Close();
            }
            // The prefab must yield a MapLocationInfoDialogModel, because the `as` cast gives null
            // otherwise.
            var model = Manager.Get(prefab) as MapLocationInfoDialogModel;
            model.Configure(location, okAction, cancelAction);
            return Manager.Show(model);
        }

        public MapLocationInfoDialogViewModel ViewModel { get; set; }
        /// <summary>
        /// Context is read through ViewModel, so the view model's Awake must have run before
        /// Visible or Configure is used.
        /// </summary>
        protected MapLocationInfoDialogContext Context { get { return ViewModel.Context; } }

        public override bool Visible
        {
            get { return Context.Visible; }
            set { Context.Visible = value; }
        }

        public override void Configure()
        {
        }

        public void Configure(MapLocationContext locationContext, Action<MapLocationModel> okAction, Action<MapLocationModel> cancelAction)
        {
            _location = locationContext.Location;
            _okAction = okAction;
            _cancelAction = cancelAction;
            Context.Location = locationContext;
            // Score stays 0 until Load runs, so the score of a previously shown location is not
            // displayed.
            Context.Score = 0;
            Player player = PlayerManager.Instance.LocalPlayer;
            // The player's difficulty mode becomes the initial index. SelectNormalDifficulty and
            // SelectHardDifficulty later overwrite it with 0 or 1.
            Context.Location.DifficultyModeIndex = (int)player.DifficultyMode;
            Context.InventoryFull = player.InventoryFull;
            Context.MainButtonLabel = Context.Location.Unlocked ? Localization.Get("MapLocationInfoDialogOK") : Localization.Get("MapLocationInfoDialogBack");                
       
            // Invoke finds Load by its name after 0.5 s, so renaming Load breaks this call without
            // a compile error.
            Invoke("Load", 0.5f);
            
            SpringPanel.Begin(MinimapScrollView.gameObject, Vector3.zero, 15.0f);           
        }

       

        public void MainButtonPressed()
        {
            // A locked location runs Back, which calls the cancel callback instead of the OK
            // callback.
            if (Context.Location.Locked)
            {
                Back();
                return;
            }
            SignalClicked("MapLocationInfoDialogOK");
            if (_okAction != null)
                _okAction(_location);
        }

        public void CloseButtonPressed()
        {
            Back();
        }
        
        public override void Back()
        {
            // The base Back runs before the cancel callback is invoked with the stored location.
            base.Back();
            if (_cancelAction != null)
                _cancelAction(_location);
        }

        public void SelectNormalDifficulty()
        {
            Context.Location.DifficultyModeIndex = 0;
        }

        public void SelectHardDifficulty()
        {
            Context.Location.DifficultyModeIndex = 1;
        }

        void Load()
        {
            // Load runs after a delay, so Location may be null by then; in that case the score and
            // images are left as they are.
            if (Context.Location == null)
            {
                return;
            }
            Context.Score = Context.Location.Score;
            Context.Location.LoadImage();
            Context.Location.LoadMinimap();
        }
    }
}
