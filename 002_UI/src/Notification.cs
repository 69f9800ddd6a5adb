/*
 * Base behaviour for one on-screen notification taken from the object pool. A
 * NotificationController calls Activate, which copies Text and Score into the labels, restarts
 * sound, particles and tweens, and schedules NextNotification after NextNotificationDelay so the
 * controller can start the next queued one. Complete returns the object to the pool, first freeing
 * the controller slot if the timer has not done so yet. While Target is set, Update keeps the
 * notification over the target's screen position.
 */
using UnityEngine;

public class Notification : MonoBehaviour
{
	public UIRoot Root;
	public Transform Target;
	public Vector2 TargetOffset;
	public string Text;
	public string Score;
	public bool PlaySound;
	public int SoundDelay;

	public UILabel TextLabel;
	public UILabel ScoreLabel;
	public UITable LayoutTable;
	public float NextNotificationDelay = 1.5f;
	
	private UITweener[] tweens;
	private NotificationController controller;
	private bool nextNotification;
	private ParticleSystem[] particles;
	private AudioSource audioSource;

	private void Awake()
	{
		tweens = GetComponentsInChildren<UITweener>();
		particles = GetComponentsInChildren<ParticleSystem>();
		audioSource = GetComponent<AudioSource>();
	}

	private void Update()
	{
		UpdatePosition();
	}

	public virtual void Activate(NotificationController controller)
	{
		gameObject.SetActive(true);
		nextNotification = false;
		this.controller = controller;
		
		// Null or empty Text leaves the label with whatever it showed before.
		if (TextLabel != null && Text != null && Text.Length > 0)
		{
			TextLabel.text = Text;
		}

		if (ScoreLabel != null && Score != null && Score.Length > 0)
		{
			ScoreLabel.text = Score;
		}

		if (LayoutTable != null)
		{
			LayoutTable.Reposition();
		}

		PlayAudio();
		PlayParticles();
		PlayTweens();
		// Frees the controller slot after the delay even if the notification is still animating,
		// so the next one can overlap it.
		Invoke("NextNotification", NextNotificationDelay);
	}

	public virtual void NextNotification()
	{
		// Ensures the controller's active count drops only once per activation, whether the timer
		// or Complete gets here first.
		if (nextNotification)
		{
			return;
		}

		if (controller != null)
		{
			controller.NextNotification();
		}
		nextNotification = true;
	}

	public virtual void Complete()
	{
		NextNotification();
		ResetTweens();
		ObjectPool.Instance.ReturnObject(gameObject, false);
	}

	private void UpdatePosition()
	{
		if (Target == null)
		{
			return;
		}

		var camera = CameraController.Instance.GetComponent<Camera>();
		// Projects the target with the game camera, then adds the offset in screen pixels.
		Vector2 currentScreenPosition = camera.WorldToScreenPoint(Target.position);
		currentScreenPosition += TargetOffset;

		// Gui camera preserves notification scale
		int guiLayer = LayerMask.NameToLayer("GUI");
		var guiCamera = NGUITools.FindCameraForLayer(guiLayer);
		// Maps the screen point back through the GUI-layer camera so the notification sits in NGUI
		// space at its own scale.
		var position3d = guiCamera.ScreenToWorldPoint(currentScreenPosition);
		transform.position = position3d;
	}

	private void PlayAudio()
	{
		if (!PlaySound || audioSource == null)
		{
			return;
		}

		// This overload takes the delay in audio samples, not seconds.
		audioSource.Play((ulong)SoundDelay);
	}

	private void PlayTweens()
	{
		foreach (var tween in tweens) tween.Play(true);
	}

	private void ResetTweens()
	{
		foreach (var tween in tweens) tween.ResetToBeginning();
	}

	private void PlayParticles()
	{
		foreach (var particleSystem in particles)
		{
			// Stop and Clear come before Play so a reused pooled object does not keep particles
			// from its last use.
			particleSystem.Stop();
			particleSystem.Clear();
			particleSystem.Play();
		}
	}
}
