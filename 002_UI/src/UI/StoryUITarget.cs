/*
 * Registers the component with StoryManager under Name so a StoryUIElement can find it. Widget and
 * ScrollView are cached in Awake, and the component unregisters when destroyed.
 */
using System;
using Stories;
using UnityEngine;

namespace UI
{
	public class StoryUITarget : MonoBehaviour
	{
		public string Name;

		public UIWidget Widget { get; private set; }
		public UIDragScrollView ScrollView { get; private set; }

		#region Unity

		void Awake()
		{
			Widget = GetComponent<UIWidget>();
			ScrollView = GetComponent<UIDragScrollView>();
			RegisterWithStory();
		}

		void OnDestroy()
		{
			UnregisterWithStory();
		}

		#endregion

		#region Name

		public void SetName(string name)
		{
			if (name.Equals(Name))
			{
				return;
			}

			Name = name;

			// The component registers again under the new name.
			RegisterWithStory();
		}

		void RegisterWithStory()
		{
			if (string.IsNullOrEmpty(Name))
			{
				return;
			}

			// A missing widget only logs a warning and registration still goes ahead.
			// StoryUIElement then skips scaling for this target.
			if (Widget == null)
			{
				Debug.LogWarning("UI Widget not found on story UI target " + Name);
			}

			Singleton<StoryManager>.Instance.AddUITarget(this);
		}

		void UnregisterWithStory()
		{
			if (string.IsNullOrEmpty(Name))
			{
				return;
			}

			// This call is skipped when no StoryManager instance exists.
			if(Singleton<StoryManager>.HasExistingInstance)
				Singleton<StoryManager>.Instance.RemoveUITarget(this);
		}

		#endregion
	}
}
