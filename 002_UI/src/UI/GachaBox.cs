using System;
using UnityEngine;

namespace UI
{
	/// <summary>
	/// The lock of a gacha or loot box prefab. StartUnlock turns the lock; held for UnlockDuration
	/// seconds the box opens and raises UnlockedEvent once. StopUnlock lets go: the lock turns back
	/// at the same speed until it is started again. A loot box is started once and opens by itself.
	/// </summary>
	public class GachaBox : MonoBehaviour
	{
		public float UnlockDuration = 1.0f;

		public AudioClip UnlockSound;
		public AudioClip OpenSound;

		/// <summary>
		/// Shown while the box is closed and while it is open; either may be unset.
		/// </summary>
		public GameObject ClosedObject;
		public GameObject OpenObject;

		public event Action<GachaBox> UnlockedEvent;

		/// <summary>
		/// From 0 (locked) to 1 (open).
		/// </summary>
		public float Progress { get; private set; }

		public bool Unlocking { get; private set; }

		public bool Unlocked { get; private set; }

		public void StartUnlock()
		{
			if (Unlocked || Unlocking)
			{
				return;
			}

			Unlocking = true;
			NGUITools.PlaySound(UnlockSound);
		}

		public void StopUnlock()
		{
			Unlocking = false;
		}

		/// <summary>
		/// Closes and locks the box again.
		/// </summary>
		public void Lock()
		{
			Unlocking = false;
			Unlocked = false;
			Progress = 0;
			UpdateObjects();
		}

		private void Start()
		{
			UpdateObjects();
		}

		private void Update()
		{
			if (Unlocked)
			{
				return;
			}

			// A zero duration opens at the first frame.
			var step = UnlockDuration > 0 ? Time.deltaTime / UnlockDuration : 1;

			Progress = Mathf.Clamp01(Progress + (Unlocking ? step : -step));

			if (Progress >= 1)
			{
				Open();
			}
		}

		private void Open()
		{
			Unlocking = false;
			Unlocked = true;
			NGUITools.PlaySound(OpenSound);
			UpdateObjects();

			if (UnlockedEvent != null)
			{
				UnlockedEvent(this);
			}
		}

		private void UpdateObjects()
		{
			if (ClosedObject != null)
			{
				ClosedObject.SetActive(!Unlocked);
			}

			if (OpenObject != null)
			{
				OpenObject.SetActive(Unlocked);
			}
		}
	}
}
