// Stands in for NGUI's UICamera: the event camera. Each frame one UICamera takes the first touch,
// casts it through the event cameras into the scene's colliders (the nearest one on a layer the
// camera sees is hit), and sends NGUI's events to the object hit, or to fallThrough when nothing is:
// OnPress(true) where the touch begins; once the touch has moved past the drag threshold,
// OnDragOver(pressed) to each new object under it and OnDrag(delta) to the pressed object;
// OnPress(false) to the pressed object at the release, and OnClick when released on it undragged.
// A receiver takes the event's argument, or none (as Unity's SendMessage). Then onCustomInput runs.
using System.Collections.Generic;
using UnityEngine;
using UnityStubs;

public class UICamera : MonoBehaviour
{
	/// <summary>Extra per-frame input handling; the game's returns whether it used the input.</summary>
	public delegate bool OnCustomInput();

	public static OnCustomInput onCustomInput;

	/// <summary>The camera of the UICamera that handles events now.</summary>
	public static Camera currentCamera;

	/// <summary>Receives the events that hit no object.</summary>
	public static GameObject fallThrough;

	/// <summary>Screen position of the last touch.</summary>
	public static Vector2 lastTouchPosition = Vector2.zero;

	/// <summary>World position of the last hit.</summary>
	public static Vector3 lastWorldPosition = Vector3.zero;

	/// <summary>The last raycast hit.</summary>
	public static RaycastHit lastHit;

	/// <summary>Pixels a touch moves before it counts as a drag.</summary>
	public static float touchDragThreshold = 40f;

	/// <summary>The layers whose colliders this camera's events reach (with the camera's culling mask).</summary>
	public int eventReceiverMask = -1;

	static readonly List<UICamera> s_List = new List<UICamera>();
	static int s_LastFrame = -1;
	static GameObject s_Pressed;
	static GameObject s_Hovered;
	static Vector2 s_TotalDelta;
	static bool s_DragStarted;

	/// <summary>
	/// Casts into the scene at a screen position through each event camera (the latest first): the
	/// nearest collider hit sets lastHit, lastWorldPosition and currentCamera. False when none is hit.
	/// </summary>
	public static bool Raycast(Vector3 inPos)
	{
		lastHit = new RaycastHit();
		for (int i = s_List.Count - 1; i >= 0; i--)
		{
			UICamera ui = s_List[i];
			Camera cam = ui.GetComponent<Camera>();
			if (!ui || (object)cam == null || !cam.enabled || !ui.gameObject.activeInHierarchy)
				continue;
			Vector3 origin = cam.ScreenToWorldPoint(new Vector3(inPos.x, inPos.y, 0f));
			Vector3 direction = cam.transform.rotation * Vector3.forward;
			int mask = cam.cullingMask & ui.eventReceiverMask;
			Collider best = null;
			float bestDistance = float.MaxValue;
			foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
			{
				float distance;
				if (!c.enabled || !c.gameObject.activeInHierarchy || (mask & (1 << c.gameObject.layer)) == 0)
					continue;
				if (c.Intersect(origin, direction, out distance) && distance < bestDistance)
				{
					best = c;
					bestDistance = distance;
				}
			}
			if ((object)best != null)
			{
				lastHit.m_Collider = best;
				lastHit.m_Point = origin + direction * bestDistance;
				lastWorldPosition = lastHit.m_Point;
				currentCamera = cam;
				return true;
			}
		}
		return false;
	}

	protected void Awake()
	{
		if (currentCamera == null)
			currentCamera = GetComponent<Camera>();
	}

	protected void OnEnable()
	{
		s_List.Add(this);
	}

	protected void OnDisable()
	{
		s_List.Remove(this);
	}

	protected void Update()
	{
		if (s_LastFrame == Time.frameCount)
			return;
		s_LastFrame = Time.frameCount;
		var camera = GetComponent<Camera>();
		if (camera != null)
			currentCamera = camera;
		if (Input.touchCount > 0)
			ProcessTouch(Input.GetTouch(0));
		if (onCustomInput != null)
			onCustomInput();
	}

	static void ProcessTouch(Touch touch)
	{
		lastTouchPosition = touch.position;
		GameObject hit = Raycast(touch.position) ? lastHit.collider.gameObject : fallThrough;
		switch (touch.phase)
		{
			case TouchPhase.Began:
				s_Pressed = hit;
				s_Hovered = hit;
				s_TotalDelta = Vector2.zero;
				s_DragStarted = false;
				Notify(s_Pressed, "OnPress", true);
				break;
			case TouchPhase.Moved:
			case TouchPhase.Stationary:
				s_TotalDelta += touch.deltaPosition;
				if (!s_DragStarted && (s_TotalDelta.magnitude > touchDragThreshold || hit != s_Hovered))
					s_DragStarted = true;
				if (!s_DragStarted)
					break;
				if (hit != s_Hovered)
				{
					s_Hovered = hit;
					Notify(hit, "OnDragOver", s_Pressed);
				}
				Notify(s_Pressed, "OnDrag", touch.deltaPosition);
				break;
			default:
				GameObject pressed = s_Pressed;
				s_Pressed = null;
				Notify(pressed, "OnPress", false);
				if (!s_DragStarted && pressed != null && hit == pressed)
					Notify(pressed, "OnClick", null);
				break;
		}
	}

	/// <summary>Sends the event to every enabled behaviour of the object that has it, with the argument or with none.</summary>
	static void Notify(GameObject go, string message, object argument)
	{
		if (go == null || !go.activeInHierarchy)
			return;
		foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
		{
			if (!mb.enabled)
				continue;
			var method = Engine.FindMethod(mb.GetType(), message, 1);
			if (method != null && argument != null)
				Engine.Call(mb, method, new[] { argument });
			else if ((method = Engine.FindMethod(mb.GetType(), message, 0)) != null)
				Engine.Call(mb, method, null);
		}
	}
}
