// Stands in for NGUI's UICamera: the event camera's shared state. The stand-in does no raycasts
// (Raycast finds nothing); each frame it records the first touch and runs onCustomInput.
using UnityEngine;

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

	/// <summary>Casts into the UI at a screen position; the stand-in has no colliders to hit: false.</summary>
	public static bool Raycast(Vector3 inPos)
	{
		lastHit = new RaycastHit();
		return false;
	}

	protected void Awake()
	{
		if (currentCamera == null)
			currentCamera = GetComponent<Camera>();
	}

	protected void Update()
	{
		var camera = GetComponent<Camera>();
		if (camera != null)
			currentCamera = camera;
		if (Input.touchCount > 0)
			lastTouchPosition = Input.GetTouch(0).position;
		if (onCustomInput != null)
			onCustomInput();
	}
}
