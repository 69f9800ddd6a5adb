/*
 * Holds the bindable state of the location-info dialog (its visibility, location, score, main
 * button label and inventory-full flag) and forwards its close, main and back buttons to
 * LocationInfoDialogModel. LocationInfoDialogViewModel creates the context in Awake, gives it to
 * the NGUI root view and sets itself as the model's ViewModel. That link is how the model writes
 * these values.
 */
#pragma warning disable 1591

using EZData;
using UI;
using UnityEngine;

namespace UI {
	public partial class LocationInfoDialogContext : Context {
		// Visible
		private readonly Property<bool> _privateVisibleProperty = new Property<bool>();

		public Property<bool> VisibleProperty { get { return _privateVisibleProperty; } }

		public bool Visible {
			get {
				return VisibleProperty.GetValue();
			}
			set {
				VisibleProperty.SetValue(value);
			}
		}

		// Location
		public readonly VariableContext<MapLocationContext> LocationEzVariableContext = new VariableContext<MapLocationContext>(null);

		public MapLocationContext Location {
			get {
				return LocationEzVariableContext.Value;
			}
			set {
				LocationEzVariableContext.Value = value;
			}
		}

		// Score
		private readonly Property<int> _privateScoreProperty = new Property<int>();

		/// <summary>
		/// Score starts at 0; the model sets it to 0 in Configure and to the location's score when
		/// Load runs.
		/// </summary>
		public Property<int> ScoreProperty { get { return _privateScoreProperty; } }

		public int Score {
			get {
				return ScoreProperty.GetValue();
			}
			set {
				ScoreProperty.SetValue(value);
			}
		}

		// MainButtonLabel
		private readonly Property<string> _privateMainButtonLabelProperty = new Property<string>();

		public Property<string> MainButtonLabelProperty { get { return _privateMainButtonLabelProperty; } }

		public string MainButtonLabel {
			get {
				return MainButtonLabelProperty.GetValue();
			}
			set {
				MainButtonLabelProperty.SetValue(value);
			}
		}

		// InventoryFull
		private readonly Property<bool> _privateInventoryFullProperty = new Property<bool>();

		/// <summary>
		/// Copied from the local player's InventoryFull once per Configure, so it does not follow
		/// later changes.
		/// </summary>
		public Property<bool> InventoryFullProperty { get { return _privateInventoryFullProperty; } }

		public bool InventoryFull {
			get {
				return InventoryFullProperty.GetValue();
			}
			set {
				InventoryFullProperty.SetValue(value);
			}
		}
	}
}

#pragma warning restore 1591

namespace UI {
	public partial class LocationInfoDialogContext {
		public LocationInfoDialogContext(LocationInfoDialogModel model) {
			Model = model;
		}

		public LocationInfoDialogModel Model { get; private set; }

		public void CloseButtonPressed() {
			Model.CloseButtonPressed();
		}

		public void MainButtonPressed() {
			Model.MainButtonPressed();
		}

		public void Back() {
			Model.Back();
		}
	}

	public class LocationInfoDialogViewModel : MonoBehaviour {
		public UI.LocationInfoDialogModel Model;
		public NguiRootContext View;

		public LocationInfoDialogContext Context { get; protected set; }

		/// <summary>
		/// The context is created before the view receives it, and the model is linked last, so it
		/// can read Context only once that exists.
		/// </summary>
		void Awake () {
			CreateContext();

			View.SetContext(Context);

			Model.ViewModel = this;
		}

		protected virtual void CreateContext () {
			Context = new LocationInfoDialogContext(Model);
		}
	}
}
