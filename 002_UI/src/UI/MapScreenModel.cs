/*
 * Drives the map screen: it opens map regions, zooms and scrolls the map, handles pinch zoom and
 * back input, and starts dungeon or arena play from locations. When the UI state changes,
 * OnGuiStateChanged stops coroutines and calls Show or Hide. The first Show waits for MapManager's
 * map model, builds the map instance and opens the current region, while later Shows reopen the
 * last region. Opening a region runs OpenRoutine, which flashes, swaps in a cached
 * MapRegionContext, resets zoom, then reveals locations and either walks the player to the next
 * dungeon or snaps to the current one. _busy, mirrored into Context.Blocked and UIController by
 * SetBusy, gates most entry points while a region or dungeon is loading.
 */
using Foundation;
using Proto;
using Service;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Player = Service.Player;
using Color = UnityEngine.Color;

namespace UI
{
	public class MapScreenModel : UIModel
	{
		/// <summary>
		/// Root scale restored by ZoomReset and targeted when zooming back out of a dungeon.
		/// </summary>
		public const float DefaultZoomLevel = 0.75f;

		public const float DelayBetweenItems = 0.05f;

		public const float ZoomInToRegionDuration = 0.4f;

		public const float ZoomInToRegionDelay = 0.4f;

		public const float ZoomInToRegionScale = 3f;

		public const float ZoomInToDungeonScale = 2f;

		public const float ZoomOutFromRegionScale = 0.7f;

		public const float ZoomInToDungeonDuration = 0.4f;

		public const float ZoomOutFromDungeonDuration = 0.3f;

		public const float MoveToNextDungeonDelay = 2f;

		public const float MoveToNextDungeonDuration = 3f;

		/// <summary>
		/// Minimum change in finger distance, as a fraction of the longer screen side, before a
		/// pinch alters the zoom.
		/// </summary>
		public const float PinchZoomThreshold = 0.005f;

		public const float PinchZoomScale = 1f;

		public UIScrollView ScrollView;

		public Vector2 ScrollMargins;

		public GameObject Root;

		public GameObject Backdrop;

		public GameObject LocationInfoDialog;

		public GameObject LocationCampaignDialog;

		public GameObject LocationEnterDialog;

		public AudioClip ArenaSound;

		/// <summary>
		/// Bounds for the Root scale set by pinch zoom only; ZoomTo tweens such as
		/// ZoomInToRegionScale 3 are not clamped by them.
		/// </summary>
		public static Vector2 ZoomLimits = new Vector2(0.7f, 1.4f);

		/// <summary>
		/// False until the first Show; after that, Show reopens _regionModel instead of loading the
		/// map again.
		/// </summary>
		private bool _opened;

		/// <summary>
		/// True while OpenRoutine or a dungeon-enter request runs; OpenRegion, OpenLocation, Back,
		/// Play, pinch and custom back all return early while it is set.
		/// </summary>
		private bool _busy;

		private Maps.MapModel _mapModel;

		private Maps.MapRegionModel _regionModel;

		/// <summary>
		/// Region contexts cached by region Id, so reopening a region reuses its MapRegionContext
		/// rather than building a new one.
		/// </summary>
		private Dictionary<int, MapRegionContext> _regionContexts = new Dictionary<int, MapRegionContext>();

		/// <summary>
		/// Dungeon location last opened by OpenDungeon; the enter dialog and the dialog-closed zoom
		/// use its position.
		/// </summary>
		private Maps.MapLocationModel _location;

		private Maps.Map _map;

		/// <summary>
		/// Normalized finger distance from the previous pinch frame; 0 means no pinch is in
		/// progress, so the next two-finger frame re-anchors the zoom pivot.
		/// </summary>
		private float _pinchLastDistance;

		private TweenScale _zoomTween;

		/// <summary>
		/// Set by the first MoveToNextDungeon so the walk animation plays at most once per
		/// instance.
		/// </summary>
		private bool _movedToNextDungeon;

		public static MapScreenModel Instance
		{
			get;
			private set;
		}

		public MapScreenViewModel ViewModel
		{
			get;
			set;
		}

		private MapScreenContext Context
		{
			get
			{
				return ViewModel.Context;
			}
		}

		private static PlayerManager PlayerManager
		{
			get
			{
				return PersistentSingleton<PlayerManager>.Instance;
			}
		}

		private static CampaignService CampaignService
		{
			get
			{
				return PersistentSingleton<ServiceManager>.Instance.Campaign;
			}
		}

		private float ZoomFactor
		{
			get
			{
				return this.Root.transform.localScale.x;
			}
		}

		protected override void Start()
		{
			base.Start();
			MapScreenModel.Instance = this;
			Singleton<UIController>.Instance.StateChangedEvent += new UIController.UIControllerEventHandler(this.OnGuiStateChanged);
			this.ViewModel.UpdateVisibility();
			this.ScrollView.panel.SetConstraintMargins(this.ScrollMargins);
		}

		protected override void Update()
		{
			base.Update();
			if (!this.ViewModel.IsCurrent)
			{
				return;
			}
			bool showing = Singleton<DialogManager>.Instance.Showing;
			// Back shows only inside a child region and the info toggle only in a region with a
			// current campaign; both hide while a dialog is showing.
			this.Context.BackVisible = (this._regionModel != null && this._regionModel.Parent != null && !showing);
			this.Context.ToggleInfoVisible = (this._regionModel != null && this._regionModel.CurrentCampaign != null && !showing);
		}

		private void OnGuiStateChanged(UIController controller)
		{
			// Coroutines from the previous state are stopped before Show or Hide, so open, reveal
			// and update routines end when the screen changes.
			base.StopAllCoroutines();
			this.ViewModel.UpdateVisibility();
			if (this.ViewModel.IsCurrent)
			{
				this.Show();
				return;
			}
			this.Hide();
		}

		public void OpenRootRegion()
		{
			if (this._regionModel != this._mapModel.Root)
			{
				this.OpenRegion(this._mapModel.Root, null);
			}
		}

		public void OpenLocation(Maps.MapLocationModel location)
		{
			if (this._busy)
			{
				return;
			}
			// Location types other than Region and Dungeon open nothing, but their marker border
			// is still turned on.
			switch (location.Data.type)
			{
			case MapLocation.Type.Region:
				this.OpenRegion(location.TargetRegion, location);
				break;
			case MapLocation.Type.Dungeon:
				this.OpenDungeon(location);
				break;
			}
			if (location.Marker != null)
			{
				location.Marker.SetBorderActive(true);
			}
		}

		public void Back()
		{
			if (this._busy || this.IsBlocked())
			{
				return;
			}
			if (this._regionModel.Parent != null)
			{
				this.OpenRegion(this._regionModel.Parent, null);
				// Pivots the zoom-out at the world point under the viewport center, converted into
				// Backdrop local space as ZoomTo expects.
				Vector3 position = UICamera.currentCamera.ViewportToWorldPoint(Vector2.one * 0.5f);
				Vector3 p = this.Backdrop.transform.InverseTransformPoint(position);
				this.ZoomTo(p, ZoomOutFromRegionScale, 0.4f, 0f);
				return;
			}
			// At the root region, Back leaves the map screen through UIController.
			Singleton<UIController>.Instance.Back();
		}

		private void Show()
		{
			UICamera.onCustomInput = new UICamera.OnCustomInput(this.OnCustomInput);
			Singleton<UIController>.Instance.AddBackHandler(new UIController.CustomBackHandler(this.OnCustomBack), 0);
			if (this._opened)
			{
				this.OpenRegion(this._regionModel, null);
				return;
			}
			this._opened = true;
			AutoSingleton<Maps.MapManager>.Instance.WhenReady().ContinueWith(delegate(Task<Maps.MapModel> task)
			{
				this.OpenMap(task.Result);
			});
		}

		private void Hide()
		{
			this.Context.Region = null;
			this.Context.RegionVisible = false;
			this.Context.InfoVisible = false;
			UICamera.onCustomInput = null;
			Singleton<UIController>.Instance.RemoveBackHandler(new UIController.CustomBackHandler(this.OnCustomBack));
			base.StopAllCoroutines();
		}

		private void OpenMap(Maps.MapModel model)
		{
			this._mapModel = model;
			this.UpdateMapInstance(model);
			this.OpenRegion(this._mapModel.CurrentRegion, null);
		}

		private void UpdateMapInstance(Maps.MapModel model)
		{
			// Unity's bool conversion is false for a destroyed or absent Map, so only a live
			// previous instance is destroyed.
			if (this._map)
			{
				UnityEngine.Object.Destroy(this._map.gameObject);
			}
			if (model.Prefab)
			{
				// The prefab's GameObject is cloned, so the clone's Map is kept for the next swap.
				GameObject x = UnityEngine.Object.Instantiate(model.Prefab.gameObject) as GameObject;
				if (x != null)
				{
					this._map = x.GetComponent<Maps.Map>();
				}
			}
		}

		private MapRegionContext GetRegionContext(Maps.MapRegionModel region)
		{
			if (!this._regionContexts.ContainsKey(region.Id))
			{
				this._regionContexts[region.Id] = this.CreateRegionContext(region);
			}
			return this._regionContexts[region.Id];
		}

		private MapRegionContext CreateRegionContext(Maps.MapRegionModel region)
		{
			return new MapRegionContext(this, region);
		}

		private Vector3 GetScrollPosition(Maps.MapLocationModel location)
		{
			// Location positions are in unscaled map space, so they are multiplied by the zoom;
			// e.g. position (200, 100) at zoom 0.75 gives a scroll offset of (150, 75).
			return location.Position * this.ZoomFactor;
		}

		private void CenterOn(Maps.MapLocationModel location)
		{
			this.CenterOn(this.GetScrollPosition(location));
		}

		private void CenterOn(Vector3 p)
		{
			// Moving the scroll view by -p while offsetting the panel clip by p keeps the visible
			// area centered on p; the SpringPanel.End call follows, as it also does after the
			// spring in MoveToNextDungeon.
			this.ScrollView.transform.localPosition = -p;
			this.ScrollView.panel.clipOffset = p;
			SpringPanel.End(this.ScrollView.gameObject);
		}

		private void SnapToCurrent()
		{
			Maps.MapLocationModel currentLocation = this._regionModel.CurrentLocation;
			if (currentLocation == null)
			{
				return;
			}
			this.Context.Region.Player.Position = currentLocation.Position;
			// The root region is centered at the origin rather than on the current location,
			// though the player marker still moves to it.
			if (this._regionModel.IsRoot)
			{
				this.CenterOn(Vector3.zero);
				return;
			}
			this.CenterOn(currentLocation);
		}

		private void OpenRegion(Maps.MapRegionModel region, Maps.MapLocationModel from = null)
		{
			if (this._busy)
			{
				return;
			}
			// A locked source location shows an alert and opens nothing.
			if (from != null && from.Locked)
			{
				DialogManager.ShowLocalizedAlert("MapRegionLockedDialogTitle", "MapRegionLockedDialogMessage", "MapRegionLockedDialogOK");
				return;
			}
			// Entering a campaign region from a location first shows the campaign dialog; its
			// choice calls OpenCampaignRegion, which skips these checks and starts OpenRoutine
			// directly.
			if (region.HasCampaigns && from != null)
			{
				this.OpenCampaignDialog(from);
				return;
			}
			base.StopAllCoroutines();
			base.StartCoroutine(this.OpenRoutine(region, from));
		}

		private void OpenCampaignDialog(Maps.MapLocationModel location)
		{
			MapLocationContext locationContext = this.Context.Region.GetLocationContext(location);
			LocationCampaignDialogModel.Show(this.LocationCampaignDialog, locationContext, new Action<Maps.MapLocationModel>(this.OpenCampaignRegion), null);
		}

		private void OpenCampaignRegion(Maps.MapLocationModel location)
		{
			base.StopAllCoroutines();
			base.StartCoroutine(this.OpenRoutine(location.TargetRegion, location));
		}

		private void OpenDungeon(Maps.MapLocationModel location)
		{
			if (location.IsArena)
			{
				this.OpenArena(location);
				return;
			}
			Player localPlayer = PersistentSingleton<PlayerManager>.Instance.LocalPlayer;
			// Cost is checked before zooming or showing dialogs; Play checks it again before
			// sending the request.
			if (!localPlayer.CanAfford(location.Cost))
			{
				this.OpenEnergyDialog();
				return;
			}
			this._location = location;
			this.ZoomTo(this._location.Position, ZoomInToDungeonScale, ZoomInToDungeonDuration, 0f);
			MapLocationContext locationContext = this.Context.Region.GetLocationContext(location);
			LocationInfoDialogModel.Show(this.LocationInfoDialog, locationContext, new Action<Maps.MapLocationModel>(this.OpenEnterDialog), null);
			// OnLocationDialogClosed zooms back out and unsubscribes itself on the first close.
			Singleton<DialogManager>.Instance.Closed += new Action<DialogModel>(this.OnLocationDialogClosed);
		}

		private void OpenArena(Maps.MapLocationModel location)
		{
			if (location.Locked)
			{
				DialogManager.ShowLocalizedOk("ArenaLockedDialog");
				return;
			}
			NGUITools.PlaySound(this.ArenaSound);
			Singleton<UIController>.Instance.SetState(UIState.Arena, null);
		}

		private void OpenEnterDialog(Maps.MapLocationModel location)
		{
			Singleton<DialogManager>.Instance.Closed += new Action<DialogModel>(this.OnLocationDialogClosed);
			this.ZoomTo(this._location.Position, ZoomInToDungeonScale, ZoomInToDungeonDuration, 0f);
			MapLocationContext locationContext = this.Context.Region.GetLocationContext(location);
			LocationEnterDialogModel.Show(this.LocationEnterDialog, locationContext, new Action<Maps.MapLocationModel>(this.Play), new Action<Maps.MapLocationModel>(this.OpenDungeon), null);
		}

		private void OnLocationDialogClosed(DialogModel model)
		{
			this.ZoomTo(this._location.Position, DefaultZoomLevel, ZoomOutFromDungeonDuration, 0f);
			Singleton<DialogManager>.Instance.Closed -= new Action<DialogModel>(this.OnLocationDialogClosed);
		}

		private void OpenEnergyDialog()
		{
			DialogManager.ShowLocalizedOk("NeedEnergyDialog");
		}

		private void Play(Maps.MapLocationModel location)
		{
			if (this._busy)
			{
				return;
			}
			// The zoom-out comes before the cost check, so the view resets even when the player
			// cannot afford the dungeon.
			this.ZoomTo(location.Position, DefaultZoomLevel, ZoomOutFromDungeonDuration, 0f);
			Player localPlayer = PersistentSingleton<PlayerManager>.Instance.LocalPlayer;
			if (!localPlayer.CanAfford(location.Cost))
			{
				this.OpenEnergyDialog();
				return;
			}
			this.Context.LoadingDungeon = true;
			this.Context.Region.Player.Position = location.Position;
			MapLocationContext locationContext = this.Context.Region.GetLocationContext(location);
			// The location stays busy and disabled until the server replies; a faulted task
			// restores both, a successful one updates the player and then plays the dungeon.
			locationContext.Busy = true;
			locationContext.Enabled = false;
			this.SetBusy(true);
			PlayerEnterDungeon request = MapScreenModel.EnterDungeonRequest(locationContext);
			MapScreenModel.CampaignService.EnterDungeon(request, false).ContinueWith(delegate(Task<PlayerOrPatch> task)
			{
				this.SetBusy(false);
				this.Context.LoadingDungeon = false;
				if (task.IsFaulted)
				{
					locationContext.Busy = false;
					locationContext.Enabled = true;
					return;
				}
				// Pinch input is detached before the player update and scene switch.
				UICamera.onCustomInput = null;
				MapScreenModel.PlayerManager.UpdatePlayer(task.Result).ContinueWith(delegate(Task<PlayerOrPatch> t2)
				{
					Singleton<SceneManager>.Instance.Play(location.Id, false);
				});
			});
		}

		private static PlayerEnterDungeon EnterDungeonRequest(MapLocationContext context)
		{
			Player localPlayer = MapScreenModel.PlayerManager.LocalPlayer;
			PlayerEnterDungeon playerEnterDungeon = new PlayerEnterDungeon
			{
				locationId = context.Location.Id,
				campaignId = context.Location.CurrentCampaign.Id,
				allyPlayerId = localPlayer.PartyAllyId
			};
			// Null party entries are skipped, so characterIds holds only the filled slots, in
			// party order.
			foreach (PlayerCharacter playerCharacter in localPlayer.Party)
			{
				if (playerCharacter != null)
				{
					playerEnterDungeon.characterIds.Add(playerCharacter.Data.id);
				}
			}
			return playerEnterDungeon;
		}

		private IEnumerator OpenRoutine(Maps.MapRegionModel region, Maps.MapLocationModel from)
		{
			// _regionModel is set before the delays, so Back, Update and OnCustomBack already see
			// the new region while it loads.
			this._regionModel = region;
			this.Context.LoadingRegion = true;
			this.Context.InfoVisible = false;
			this.SetBusy(true);
			// Only when entering from a location: wait, then zoom into it by ZoomInToRegionScale
			// before the flash covers the swap.
			if (from != null)
			{
				yield return new WaitForSeconds(ZoomInToRegionDelay);
			}
			if (from != null)
			{
				this.ZoomTo(from.Position, ZoomInToRegionScale, ZoomInToRegionDuration, 0f);
			}
			Singleton<FlashManager>.Instance.AlphaFlash(Color.black, 0.8f, null);
			// The region context is swapped after this 0.4 second wait, while the flash covers the
			// screen.
			yield return new WaitForSeconds(0.4f);
			this.Context.Region = this.GetRegionContext(region);
			this.Context.Region.Update();
			this.Context.RegionVisible = true;
			// Cancels any running zoom tween and restores positions and DefaultZoomLevel before
			// the new region shows.
			this.ZoomReset();
			this.Context.LoadingRegion = false;
			this.SetBusy(false);
			// Reveal and the once-per-second time refresh run alongside the optional dungeon walk.
			base.StartCoroutine(this.RevealLocations());
			base.StartCoroutine(this.UpdateLocationsRoutine());
			if (this.ShouldMoveToNextDungeon(region))
			{
				yield return base.StartCoroutine(this.MoveToNextDungeon(region));
			}
			else
			{
				this.SnapToCurrent();
			}
			yield break;
		}

		private IEnumerator RevealLocations()
		{
			EZData.Collection<MapLocationContext> locations = this.Context.Region.Locations;
			WaitForSeconds interval = new WaitForSeconds(DelayBetweenItems);
			foreach (MapLocationContext location in locations.Items)
			{
				// Completed and current locations appear at once; the rest then appear one by one,
				// DelayBetweenItems apart, so e.g. 4 hidden locations take about 0.2 seconds.
				location.Visible = (location.Completed || location.Current);
			}
			foreach (MapLocationContext location in locations.Items)
			{
				if (!location.Visible)
				{
					location.Visible = true;
					yield return interval;
				}
			}
			yield break;
		}

		private IEnumerator UpdateLocationsRoutine()
		{
			WaitForSeconds wait = new WaitForSeconds(1f);
			// Loops while the map is the current UI state; OnGuiStateChanged also ends it via
			// StopAllCoroutines.
			while (this.ViewModel.IsCurrent)
			{
				yield return wait;
				if (this.Context.Region != null)
				{
					EZData.Collection<MapLocationContext> locations = this.Context.Region.Locations;
					foreach (MapLocationContext location in locations.Items)
					{
						location.UpdateTimes();
					}
				}
			}
			yield break;
		}

		private IEnumerator MoveToNextDungeon(Maps.MapRegionModel region)
		{
			this._movedToNextDungeon = true;
			Maps.MapLocationModel last = region.LastLocation;
			this.CenterOn(last);
			this.Context.Region.Player.Position = last.Position;
			// Blocks input for the delay and walk without setting _busy or notifying UIController.
			this.SetBlocked(true);
			yield return new WaitForSeconds(MoveToNextDungeonDelay);
			Maps.MapLocationModel current = region.CurrentLocation;
			Vector3 target = this.GetScrollPosition(current);
			SpringPanel.Begin(this.ScrollView.gameObject, -target, 1.5f);
			Vector3 p = last.Position;
			Vector3 to = current.Position;
			Vector3 velocity = Vector3.zero;
			// The player marker is smoothed toward the current location for a fixed 3 seconds
			// while the scroll view springs to the same spot.
			float end = Time.time + MoveToNextDungeonDuration;
			while (Time.time < end)
			{
				p = Vector3.SmoothDamp(p, to, ref velocity, 1f);
				this.Context.Region.Player.Position = p;
				yield return null;
			}
			SpringPanel.End(this.ScrollView.gameObject);
			this.SetBlocked(false);
			yield break;
		}

		private bool ShouldMoveToNextDungeon(Maps.MapRegionModel region)
		{
			if (this._movedToNextDungeon)
			{
				return false;
			}
			if (!Singleton<SceneManager>.Instance.MapOpenedFromDungeon)
			{
				return false;
			}
			Maps.MapLocationModel currentLocation = region.CurrentLocation;
			Maps.MapLocationModel lastLocation = region.LastLocation;
			// The walk plays only once, only when the map was opened from a dungeon, and only when
			// the current location is a dungeon different from a non-null last location.
			return currentLocation.IsDungeon && !object.ReferenceEquals(currentLocation, lastLocation) && lastLocation != null;
		}

		private void SetBusy(bool value)
		{
			this._busy = value;
			// Busy also blocks input and tells UIController this model is busy; SetBlocked alone
			// leaves both _busy and UIController unchanged.
			this.SetBlocked(value);
			Singleton<UIController>.Instance.SetBusy(this, value);
		}

		private void SetBlocked(bool value)
		{
			this.Context.Blocked = value;
		}

		private bool IsBlocked()
		{
			return this.Context.Blocked;
		}

		private bool OnCustomInput()
		{
			return this.UpdatePinch();
		}

		private bool OnCustomBack(UIController controller)
		{
			// Returning false leaves the back press to other handlers; true means this model
			// consumed it by going up one region.
			if (this._busy || this._regionModel.Parent == null)
			{
				return false;
			}
			this.Back();
			return true;
		}

		private bool UpdatePinch()
		{
			if (this.IsBlocked() || this._busy)
			{
				return false;
			}
			// Any touch count other than two ends the pinch by resetting the last distance.
			if (Input.touchCount != 2)
			{
				this._pinchLastDistance = 0f;
				return false;
			}
			Touch firstTouch = Input.GetTouch(0);
			Touch secondTouch = Input.GetTouch(1);
			bool bothMoved = firstTouch.phase == TouchPhase.Moved && secondTouch.phase == TouchPhase.Moved;
			Vector2 firstPosition = firstTouch.position;
			Vector2 secondPosition = secondTouch.position;
			float screenSize = Mathf.Max(Screen.width, Screen.height);
			// Distance is normalized by the longer screen side, e.g. fingers 540 px apart on a
			// 1920x1080 screen give 540 / 1920 = 0.28125.
			float distance = (secondPosition - firstPosition).magnitude / screenSize;
			float change = distance - this._pinchLastDistance;
			bool pinchStarts = this._pinchLastDistance <= 0f;
			Vector2 midpoint = (firstPosition + secondPosition) * 0.5f;
			this._pinchLastDistance = distance;
			if (pinchStarts)
			{
				// Root moves to the pinch midpoint while Backdrop returns to its old world
				// position, so later scaling of Root pivots around the fingers without shifting
				// the map.
				Vector3 pivot = UICamera.currentCamera.ScreenToWorldPoint(midpoint);
				Vector3 backdropPosition = this.Backdrop.transform.position;
				this.Root.transform.position = pivot;
				this.Backdrop.transform.position = backdropPosition;
			}
			// Zoom changes only when both fingers moved and the distance changed by more than
			// PinchZoomThreshold. The change times PinchZoomScale is added to the scale and
			// clamped to ZoomLimits, e.g. 0.75 + 0.1 = 0.85.
			if (bothMoved && Mathf.Abs(change) > PinchZoomThreshold)
			{
				float zoom = Mathf.Clamp(this.ZoomFactor + change * PinchZoomScale, MapScreenModel.ZoomLimits.x, MapScreenModel.ZoomLimits.y);
				this.Root.transform.localScale = Vector3.one * zoom;
			}
			// Bounds are recalculated and the view kept inside them on every two-finger frame,
			// whether or not the scale changed.
			this.ScrollView.InvalidateBounds();
			this.ScrollView.RestrictWithinBounds(true);
			return true;
		}

		private void ZoomTo(Vector3 p, float scale, float duration, float delay = 0f)
		{
			Vector3 backdropPosition = this.Backdrop.transform.position;
			// p is in Backdrop local space; pivoting Root at it and restoring Backdrop's world
			// position makes the tween scale around that point.
			Vector3 pivot = this.Backdrop.transform.TransformPoint(p);
			this.Root.transform.position = pivot;
			this.Backdrop.transform.position = backdropPosition;
			this._zoomTween = TweenScale.Begin(this.Root, duration, Vector3.one * scale);
			this._zoomTween.duration = duration;
			this._zoomTween.delay = delay;
		}

		private void ZoomReset()
		{
			if (this._zoomTween)
			{
				this._zoomTween.enabled = false;
			}
			this.Root.transform.localPosition = Vector3.zero;
			this.Backdrop.transform.localPosition = Vector3.zero;
			this.Root.transform.localScale = Vector3.one * DefaultZoomLevel;
		}
	}
}
