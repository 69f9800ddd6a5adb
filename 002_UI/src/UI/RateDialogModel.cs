/*
 * Decides when to ask for a rating and handles the answers, using a threshold saved in
 * PlayerPrefs. The threshold is 0 when unset and negative once yes or no was chosen. Otherwise it
 * is the number of completed first-campaign dungeons at which the prompt becomes due.
 * ShouldShowAtStartup checks it after a dungeon, and the button handlers update it before closing
 * the dialog.
 */
using UI;
using UnityEngine;
using System;
using System.Linq;

namespace UI
{
	public class RateDialogModel : AlertDialogModel
	{
		private static int ShowNext
		{
			get
			{
				return PlayerPrefs.GetInt("RateDialogModel.ShowLater", 0);
			}

			set
			{
				PlayerPrefs.SetInt("RateDialogModel.ShowLater", value);
			}

		}

		private static int CompletedDungeons
		{
			get
			{
				var player = PersistentSingleton<global::Service.PlayerManager>.Instance.LocalPlayer;
				var c = player.FirstCampaign;
				if (c == null)
				{
					return 0;
				}
				// Counts first-campaign map locations marked completed; no campaign counts as
				// zero.
				return c.mapLocations.Count(l => l.completed);
			}

		}

		public static bool ShouldShowAtStartup
		{
			get
			{
				if (!Singleton<SceneManager>.Instance.WasDungeon)
				{
					return false;
				}
				if (ShowNext < 0)
				{
					return false;
				}
				var content = PersistentSingleton<global::Service.ContentManager>.Instance.Content;
				// The first check seeds and saves the threshold from RATE_FIRST_COUNT (default 5),
				// so this getter writes PlayerPrefs.
				if (ShowNext == 0)
				{
					ShowNext = content.GetIntConstant("RATE_FIRST_COUNT", 5);
				}
				var player = PersistentSingleton<global::Service.PlayerManager>.Instance.LocalPlayer;
				var c = player.FirstCampaign;
				// Players past their first playthrough are never prompted.
				if (c != null && c.currentPlaythrough > 1)
				{
					return false;
				}
				return CompletedDungeons >= ShowNext;
			}

		}

		public static bool Show(GameObject prefab)
		{
			// Closes any dialog already showing so the rate prompt replaces it.
			if (DialogModel.Manager.Showing)
			{
				DialogModel.Manager.Close();
			}
			var title = Localization.Get("RateDialogTitle");
			var message = Localization.Get("RateDialogMessage");
			var yes = Localization.Get("RateDialogYes");
			var no = Localization.Get("RateDialogNo");
			var model = DialogModel.Manager.Get(prefab) as RateDialogModel;
			model.Configure(title, message, yes, no, true);
			return DialogModel.Manager.Show(model);
		}

		public RateDialogContext Context
		{
			get
			{
				return ViewModel.context as RateDialogContext;
			}

		}

		public void YesPressed()
		{
			// A negative value makes ShouldShowAtStartup return false from then on.
			ShowNext = -1;
			Rate();
			RightButtonPressed();
		}

		public void NoPressed()
		{
			ShowNext = -1;
			LeftButtonPressed();
		}

		public void LaterPressed()
		{
			var content = PersistentSingleton<global::Service.ContentManager>.Instance.Content;
			// Example: 7 completed and RATE_LATER_COUNT 5 give a threshold of 12, so the prompt
			// returns after five more dungeons.
			ShowNext = CompletedDungeons + content.GetIntConstant("RATE_LATER_COUNT", 5);
			LeftButtonPressed();
		}

		static void Rate()
		{
			var platform = string.Empty;
			switch (Application.platform)
			{
				case RuntimePlatform.Android:
					platform = "Android";
					break;
				case RuntimePlatform.IPhonePlayer:
					platform = "IOS";
					break;
			}
			// Android looks up "RATE_URL_ANDROID", iPhone "RATE_URL_IOS", any other platform
			// "RATE_URL"; a missing or empty constant opens nothing.
			var k = "RATE_URL";
			if (!string.IsNullOrEmpty(platform))
			{
				k += "_" + platform.ToUpper();
			}
			var u = string.Empty;
			var content = PersistentSingleton<global::Service.ContentManager>.Instance.Content;
			if (content != null && content.HasConstant(k))
			{
				u = content.GetStringConstant(k, null);
			}
			if (!string.IsNullOrEmpty(u))
			{
				Debug.Log("RateDialogModel.Rate(): Opening URL: " + u);
				Application.OpenURL(u);
			}
		}
	}
}
