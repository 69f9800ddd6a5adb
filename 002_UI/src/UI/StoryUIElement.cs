/*
 * Tracks a story UI target that is looked up by name. Each frame it retries the lookup through
 * StoryManager until it finds the target. It then moves PositionRoot onto the target and sizes
 * ScaleRoot from the target widget. Ready or Waiting is shown depending on whether the target is
 * active in the hierarchy. While it is bound, the target's scroll view is frozen and its settings
 * are saved; they are restored on Hide or when the target name changes.
 */
using Stories;
using UnityEngine;

namespace UI
{
	public class StoryUIElement : MonoBehaviour
	{
		/// <summary>
		/// Widget size is divided by this value. A 400x100 widget gives raw scales of 2 and 0.5.
		/// </summary>
		public float ReferenceSize = 200f;

		public Transform PositionRoot;
		public Transform ScaleRoot;
		public Transform Pointer;

		public bool AllowDownscale;

		public GameObject Ready;
		public GameObject Waiting;

		string targetName;
		StoryUITarget target;

		#region Unity

		void Update()
		{
			UpdateTarget();
			UpdateTransform();
			UpdateReady();
		}

		#endregion

		#region Interface

		public virtual void Show()
		{
			gameObject.SetActive(true);
			UpdateReady();
		}

		public virtual void Hide()
		{
			RestoreScrolling();
			gameObject.SetActive(false);
		}

		#endregion

		#region Targeting

		/// <summary>
		/// RestoreScrolling must run while the old target is still set, because it reads target.
		/// The target is cleared only afterwards, so the lookup happens again.
		/// </summary>
		public void SetTargetName(string targetName)
		{
			this.targetName = targetName;
			RestoreScrolling();
			target = null;

			UpdateTarget();
			UpdateTransform();
		}

		public void SetPointerOffset(Proto.Point2 offset)
		{
			if (Pointer == null)
			{
				return;
			}

			// A null offset puts the pointer at the local origin.
			Pointer.localPosition = new Vector2(offset == null ? 0f : offset.x, offset == null ? 0f : offset.y);
		}

		void UpdateReady()
		{
			if (Ready == null || Waiting == null)
			{
				return;
			}

			bool ready = target != null && target.gameObject.activeInHierarchy;

			Waiting.SetActive(!ready);
			Ready.SetActive(ready);
		}

		void UpdateTarget()
		{
			// The lookup stops once a target is held. If GetUITarget returns nothing, target stays
			// null and Update tries again next frame.
			if (target != null || string.IsNullOrEmpty(targetName))
			{
				return;
			}

			target = Singleton<StoryManager>.Instance.GetUITarget(targetName);

			DisableScrolling();
			UpdateReady();
		}

		#endregion

		#region Transform

		void UpdateTransform()
		{
			UpdatePosition();
			UpdateScale();
		}

		void UpdatePosition()
		{
			if (PositionRoot == null || target == null)
			{
				return;
			}

			PositionRoot.position = target.transform.position;
		}

		void UpdateScale()
		{
			if (ScaleRoot == null || target == null || target.Widget == null)
			{
				return;
			}

			float width = target.Widget.width;
			float height = target.Widget.height;

			float scaleX = width / ReferenceSize;
			float scaleY = height / ReferenceSize;

			// Without downscaling, the smaller axis is raised to 1 and the aspect is kept. For
			// 400x100: scaleX is 2, scaleY is 0.5, aspect is 4, so scaleY becomes 1 and scaleX
			// becomes 4. For 100x400, scaleX becomes 1 and scaleY becomes 4.
			if (!AllowDownscale)
			{
				float aspect = scaleX / scaleY;

				if (scaleX < 1f)
				{
					scaleX = 1f;
					scaleY = 1f / aspect;
				}

				if (scaleY < 1f)
				{
					scaleY = 1f;
					scaleX = aspect;
				}
			}

			ScaleRoot.transform.localScale = new Vector3(scaleX, scaleY, 1f);
		}

		#endregion

		#region Scrolling

		/// <summary>
		/// These hold the scroll view settings from before freezing, so RestoreScrolling can put
		/// them back.
		/// </summary>
		UIScrollView.Movement originalScrollViewMovement;
		Vector2 originalScrollViewCustomMovement;
		bool scrollingDisabled;

		void DisableScrolling()
		{
			if (!target || !target.ScrollView || !target.ScrollView.scrollView)
			{
				return;
			}

			// This guard keeps the saved originals from being overwritten by the frozen values.
			if (scrollingDisabled)
			{
				return;
			}

			originalScrollViewCustomMovement = target.ScrollView.scrollView.customMovement;
			originalScrollViewMovement = target.ScrollView.scrollView.movement;

			target.ScrollView.scrollView.customMovement = Vector2.zero;
			// Custom movement with a zero vector stops the NGUI scroll view from moving on drag.
			target.ScrollView.scrollView.movement = UIScrollView.Movement.Custom;

			scrollingDisabled = true;
		}

		void RestoreScrolling()
		{
			if (!target || !target.ScrollView || !target.ScrollView.scrollView)
			{
				return;
			}

			if (!scrollingDisabled)
			{
				return;
			}

			target.ScrollView.scrollView.customMovement = originalScrollViewCustomMovement;
			target.ScrollView.scrollView.movement = originalScrollViewMovement;

			scrollingDisabled = false;
		}

		#endregion
	}
}
