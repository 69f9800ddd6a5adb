/*
 * Moves the town camera between viewpoints for each UI state, found by name as "<State>Camera" and
 * "<State>CameraTarget". It also gives a child transform a slow random sway in every state except
 * Equip. Coming from states such as Loading or Map, the camera jumps straight to the viewpoint.
 * Otherwise it flies there along a two-point iTween path while turning toward the target. Objects
 * found by name are cached.
 */
using System;
using UI;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Random = UnityEngine.Random;

public class TownCameraController : MonoBehaviour
{
	public Transform Sway;
	public float SwayMagnitude = 0.2f;
	public Vector2 SwayDelayRange = new Vector2(0.25f, 4f);
	public float SwaySmoothTime = 2f;

	private Vector3 _swayTarget;
	private Vector3 _swayVelocity;
	private float _nextSwayTargetUpdate;

	private Dictionary<string, GameObject> _lookup = new Dictionary<string, GameObject>();

	private void Start()
	{
		UIController.Instance.StateChangedEvent += OnGuiStateChanged;
	}

	private void Update()
	{
		if (UIController.Instance.CurrentState == UIState.Equip)
		{
			Sway.localPosition = Vector3.zero;
			return;
		}

		if (Time.time >= _nextSwayTargetUpdate)
		{
			// Picks a new point inside a sphere of radius SwayMagnitude and holds it for a random
			// delay within SwayDelayRange. SmoothDamp then eases toward that point.
			_swayTarget = Random.insideUnitSphere*SwayMagnitude;
			var delay = Random.Range(SwayDelayRange.x, SwayDelayRange.y);
			_nextSwayTargetUpdate = Time.time + delay;
		}
		
		Sway.localPosition = Vector3.SmoothDamp(Sway.localPosition, _swayTarget, ref _swayVelocity, SwaySmoothTime);
	}

	private void OnGuiStateChanged(UIController controller)
	{
		UpdateCameraLocations();

		var state = UIController.GetStateName(controller.CurrentState);

		var camera = Lookup(state + "Camera");

		if (camera == null)
		{
			return;
		}

		var target = Lookup(state + "CameraTarget");

		if (target == null)
		{
			return;
		}

		var previous = controller.PreviousState;

		if (CameraJumpsFrom(previous))
		{
			// Stops any running tween so it cannot keep moving the camera after the jump.
			iTween.Stop(gameObject);
			transform.position = camera.transform.position;
			transform.LookAt(target.transform.position);
			return;
		}
		
		var distance = Vector3.Distance(transform.position, camera.transform.position);

		// Within 0.1 units of the viewpoint, no tween is started.
		if (distance < 0.1f)
		{
			return;
		}

		var path = new List<Vector3>();
		// The path goes through the world point (0, 1, 0) before reaching the viewpoint.
		path.Add(new Vector3(0, 1, 0));
		path.Add(camera.transform.position);

		iTween.MoveTo(gameObject,
			iTween.Hash("path", path.ToArray(), "movetopath", true, "lateupdate", true, "looktarget", target.transform,
				"looktime", 2,
				"time", 3));
	}

	private bool CameraJumpsFrom(UIState previous)
	{
		switch (previous)
		{
			case UIState.Loading:
			case UIState.Map:
			case UIState.Salvage:
			case UIState.Gacha:
			case UIState.Upgrade:
				return true;
			default:
				return false;
		}
	}

	private void UpdateCameraLocations()
	{
		UpdateCameraLocation("Home");
		UpdateCameraLocation("Equip");
		UpdateCameraLocation("Shop");
		UpdateCameraLocation("Craft");
		UpdateCameraLocation("Spells");
	}

	private void UpdateCameraLocation(string id)
	{
		var camera = Lookup(id + "Camera");
		var target = Lookup(id + "CameraTarget");
	}

	private GameObject Lookup(string id)
	{
		if (_lookup.ContainsKey(id))
		{
			return _lookup[id];
		}

		var gameObject = GameObject.Find(id);

		// Only objects that were found are cached, so a missing name is searched for again on the
		// next call.
		if (gameObject != null)
		{
			_lookup[id] = gameObject;
		}

		return gameObject;
	}
}
