/*
 * Holds the map screen's bindable state and wires it to MapScreenModel. MapScreenContext exposes
 * the current region context plus visibility, loading and blocked flags as EZData properties that
 * MapScreenModel writes, and forwards the view's back and info-toggle actions to the model. In
 * Awake, MapScreenViewModel tags itself with the Map UI state, creates the context for its model,
 * binds it to the view and hands itself to the model, which then reads Context through it.
 */
using UnityEngine;
using Service;

namespace UI
{
	public class MapScreenContext : UIRootContext
	{
		public MapScreenModel Model;

		/// <summary>
		/// Region lives in a VariableContext so bindings follow the whole region context when
		/// MapScreenModel swaps it in OpenRoutine or clears it in Hide.
		/// </summary>
		public readonly EZData.VariableContext<MapRegionContext> RegionEzVariableContext = new EZData.VariableContext<MapRegionContext>(null);

		private readonly EZData.Property<bool> _privateRegionVisibleProperty = new EZData.Property<bool>();

		private readonly EZData.Property<bool> _privateInfoVisibleProperty = new EZData.Property<bool>();

		private readonly EZData.Property<bool> _privateLoadingRegionProperty = new EZData.Property<bool>();

		private readonly EZData.Property<bool> _privateLoadingDungeonProperty = new EZData.Property<bool>();

		/// <summary>
		/// ToggleInfoVisible starts true, unlike the other flags; MapScreenModel.Update recomputes
		/// it each frame while the map is current.
		/// </summary>
		private readonly EZData.Property<bool> _privateToggleInfoVisibleProperty = new EZData.Property<bool>(true);

		private readonly EZData.Property<bool> _privateBackVisibleProperty = new EZData.Property<bool>();

		/// <summary>
		/// Written through SetBlocked and read by IsBlocked in MapScreenModel; while true, Back and
		/// pinch zoom are ignored.
		/// </summary>
		private readonly EZData.Property<bool> _privateBlockedProperty = new EZData.Property<bool>();

		public MapScreenContext(MapScreenModel model)
		{
			this.Model = model;
			// Initial region context built from the model alone; OpenRoutine replaces it with a
			// cached per-region context.
			this.Region = new MapRegionContext(model);
		}

		public MapRegionContext Region
		{
			get
			{
				return this.RegionEzVariableContext.Value;
			}
			set
			{
				this.RegionEzVariableContext.Value = value;
			}
		}

		public EZData.Property<bool> RegionVisibleProperty
		{
			get
			{
				return this._privateRegionVisibleProperty;
			}
		}

		public bool RegionVisible
		{
			get
			{
				return this.RegionVisibleProperty.GetValue();
			}
			set
			{
				this.RegionVisibleProperty.SetValue(value);
			}
		}

		public EZData.Property<bool> InfoVisibleProperty
		{
			get
			{
				return this._privateInfoVisibleProperty;
			}
		}

		public bool InfoVisible
		{
			get
			{
				return this.InfoVisibleProperty.GetValue();
			}
			set
			{
				this.InfoVisibleProperty.SetValue(value);
			}
		}

		public EZData.Property<bool> LoadingRegionProperty
		{
			get
			{
				return this._privateLoadingRegionProperty;
			}
		}

		public bool LoadingRegion
		{
			get
			{
				return this.LoadingRegionProperty.GetValue();
			}
			set
			{
				this.LoadingRegionProperty.SetValue(value);
			}
		}

		public EZData.Property<bool> LoadingDungeonProperty
		{
			get
			{
				return this._privateLoadingDungeonProperty;
			}
		}

		public bool LoadingDungeon
		{
			get
			{
				return this.LoadingDungeonProperty.GetValue();
			}
			set
			{
				this.LoadingDungeonProperty.SetValue(value);
			}
		}

		public EZData.Property<bool> ToggleInfoVisibleProperty
		{
			get
			{
				return this._privateToggleInfoVisibleProperty;
			}
		}

		public bool ToggleInfoVisible
		{
			get
			{
				return this.ToggleInfoVisibleProperty.GetValue();
			}
			set
			{
				this.ToggleInfoVisibleProperty.SetValue(value);
			}
		}

		public EZData.Property<bool> BackVisibleProperty
		{
			get
			{
				return this._privateBackVisibleProperty;
			}
		}

		public bool BackVisible
		{
			get
			{
				return this.BackVisibleProperty.GetValue();
			}
			set
			{
				this.BackVisibleProperty.SetValue(value);
			}
		}

		public EZData.Property<bool> BlockedProperty
		{
			get
			{
				return this._privateBlockedProperty;
			}
		}

		public bool Blocked
		{
			get
			{
				return this.BlockedProperty.GetValue();
			}
			set
			{
				this.BlockedProperty.SetValue(value);
			}
		}

		public void Back()
		{
			this.Model.Back();
		}

		public void ToggleInfo()
		{
			this.InfoVisible = !this.InfoVisible;
		}
	}

	public class MapScreenViewModel : UIViewModel
	{
		public MapScreenModel Model;

		public MapScreenContext Context
		{
			get
			{
				return (MapScreenContext)base.context;
			}
		}

		private void Awake()
		{
			this.state = UIState.Map;
			this.context = new MapScreenContext(this.Model);
			this.View.SetContext(this.context);
			// The model reaches Context only through this ViewModel, so this assignment has to
			// happen before MapScreenModel.Start uses ViewModel.
			this.Model.ViewModel = this;
		}
	}
}
