/*
 * Rotates Target about Axis from drag input: OnDrag stores the latest delta, and each Update
 * rotates by the smoothed delta, then smooths toward the new input and clears it. While enabled it
 * is registered as UICamera's fall-through object. An optional AudioSource plays with volume tied
 * to the rotation amount and stops once motion settles.
 */
using UnityEngine;

public class DragRotate : MonoBehaviour
{
	public Transform Target;

	public float SmoothTime = 0.25f;

	public float MaxSpeed = 30f;

	public Vector3 Axis;

	public Vector2 Scale;

	private AudioSource _audioSource;

	private Vector3 _lastDelta = Vector3.zero;

	private Vector3 _dragDelta = Vector3.zero;

	private Vector3 _dragVelocity = Vector3.zero;

	private Vector3 _delta = Vector3.zero;

	private Vector3 _velocity = Vector3.zero;

	private void Awake()
	{
		if (Target == null)
		{
			Target = base.transform;
		}
		_audioSource = GetComponent<AudioSource>();
	}

	private void OnEnable()
	{
		UICamera.fallThrough = base.gameObject;
	}

	private void OnDisable()
	{
		UICamera.fallThrough = null;
	}

	private void OnDrag(Vector2 delta)
	{
		_lastDelta = delta;
	}

	private void Update()
	{
		// Frame length at the target rate, at least 0.01 s; an unset rate of -1 gives 0.01. At 60
		// fps a 0.033 s frame makes frames about 2.
		float frameLength = Mathf.Max(0.01f, 1f / Application.targetFrameRate);
		float frames = Time.deltaTime / frameLength;
		// Dividing by screen size makes a drag across the full width worth 1 before scaling by
		// frames and Scale.
		float dragX = _delta.x / Screen.width * frames;
		float dragY = _delta.y / Screen.height * frames;
		float drag = dragX * Scale.x + dragY * Scale.y;
		float maxAngle = MaxSpeed * Time.deltaTime;
		// Caps rotation at MaxSpeed degrees per second; at 30 and a 0.016 s frame the step is at
		// most 0.48 degrees.
		float angle = Mathf.Clamp(drag, -maxAngle, maxAngle);
		Target.Rotate(Axis, angle);
		// Two smoothing stages: raw input to _dragDelta over 0.05 s, then to _delta over
		// SmoothTime, which keeps the object turning after release.
		_dragDelta = Vector3.SmoothDamp(_dragDelta, _lastDelta, ref _dragVelocity, 0.05f);
		_delta = Vector3.SmoothDamp(_delta, _dragDelta, ref _velocity, SmoothTime);
		// Volume reaches full when the drag is half the clamp limit.
		float volume = Mathf.Clamp01(Mathf.Abs(drag * 2f) / maxAngle);
		if (_audioSource)
		{
			UpdateAudio(volume);
		}
		// Cleared so a frame with no OnDrag counts as zero input and rotation decays.
		_lastDelta = Vector3.zero;
	}

	private void UpdateAudio(float volume)
	{
		if (_delta.magnitude > 0.01f)
		{
			_audioSource.volume = volume;
			if (!_audioSource.isPlaying)
			{
				_audioSource.Play();
			}
		}
		else
		{
			_audioSource.volume = 0f;
			if (_audioSource.isPlaying)
			{
				_audioSource.Stop();
			}
		}
	}
}
