/*
 * Shows a dialog with details of a map location and reports the player's choice through optional
 * callbacks. Show closes any open dialog, fetches this model for the prefab, configures it and
 * shows it. Configure fills the context, which it reaches through ViewModel, and schedules Load
 * half a second later to fill in the score and start loading the image and minimap. The main
 * button proceeds with the ok callback only when the location is not locked; otherwise it goes
 * Back, like the close button, and fires the cancel callback.
 */
using System;
using Maps;
using Service;
using UnityEngine;

namespace UI {
	public class LocationInfoDialogModel : DialogModel {
		public UIScrollView MinimapScrollView;

		/// <summary>
		/// Manager.Get is cast with as, so a prefab without this model yields null and the
		/// Configure call throws.
		/// </summary>
		public static bool Show(GameObject prefab, MapLocationContext location, Action<MapLocationModel> okAction = null, Action<MapLocationModel> cancelAction = null) {
			if (Manager.Showing) {
				Manager.Close();
			}

			var model = Manager.Get(prefab) as LocationInfoDialogModel;

		    model.Configure(location, okAction, cancelAction);

			return Manager.Show(model);
		}

		public LocationInfoDialogViewModel ViewModel { get; set; }
		protected LocationInfoDialogContext Context { get { return ViewModel.Context; }}

		public override bool Visible {
            get { return Context.Visible; }
            set { Context.Visible = value; }
		}
			
		private MapLocationModel _location;
		private Action<MapLocationModel> _okAction;
		private Action<MapLocationModel> _cancelAction;

		public override void Configure() {
		}

        public void Configure(MapLocationContext locationContext, Action<MapLocationModel> okAction, Action<MapLocationModel> cancelAction) {
            _location = locationContext.Location;
            _okAction = okAction;
            _cancelAction = cancelAction;

            Context.Location = locationContext;
            // Score is reset to 0 so the previous location's score is not shown during the
            // half-second before Load runs.
            Context.Score = 0;

            Player player = PersistentSingleton<PlayerManager>.Instance.LocalPlayer;

            Context.InventoryFull = player.InventoryFull;

            Context.MainButtonLabel = Context.Location.Unlocked ? Localization.Get("MapLocationInfoDialogOK") : Localization.Get("MapLocationInfoDialogBack");
            // Unity's Invoke calls the private Load by name after 0.5 seconds.
            Invoke("Load", 0.5f);

            SpringPanel.Begin(MinimapScrollView.gameObject, Vector3.zero, 15.0f);
        }

		public void MainButtonPressed() {
			if (Context.Location.Locked) {
				Back();
				return;
			}

			SignalClicked("MapLocationInfoDialogOK");

			if (_okAction != null) {
				_okAction(_location);
			}
		}

		public void CloseButtonPressed() {
			Back();
		}

		public override void Back() {
			base.Back();

			if (_cancelAction != null) {
				_cancelAction(_location);
			}
		}

		private void Load() {
			if (Context.Location == null) {
				return;
			}

			Context.Score = Context.Location.Score;
			Context.Location.LoadImage();
			Context.Location.LoadMinimap();
		}
    }

}
