using System;
using System.Collections.Generic;
using Foundation;
using UnityEngine;

namespace UI
{
	/// <summary>
	/// Shows the scene's dialogs, one at a time. A dialog is a prefab: Get instantiates it once under
	/// this manager and hands out that copy from then on. Showing a dialog hides the one showing
	/// before. The alerts (ShowAlert and the localized helpers) use the AlertDialog prefab the scene
	/// gives.
	/// A clicked or cancelled dialog closes, then ButtonClickedEvent / CancelledEvent fire, then the
	/// one-shot static ButtonClicked / Cancelled: those handlers are dropped (both lists) at the first
	/// click or cancel, or when the dialog closes unanswered (Close, or another dialog shown over
	/// it), so each caller hears the answer to the dialog it showed.
	/// </summary>
	public class DialogManager : Singleton<DialogManager>
	{
		/// <summary>
		/// The sorting order of this manager's panel while BringForward is in effect.
		/// </summary>
		private const int ForwardSortingOrder = 100;

		public GameObject AlertDialog;

		public static event Action<string> ButtonClicked;
		public static event Action Cancelled;

		public event Action<string> ButtonClickedEvent;
		public event Action CancelledEvent;
		public event Action<DialogModel> Opened;
		public event Action<DialogModel> Closed;

		private readonly Dictionary<GameObject, DialogModel> _dialogs = new Dictionary<GameObject, DialogModel>();
		private readonly Dictionary<DialogModel, TaskCompletionSource<string>> _tasks = new Dictionary<DialogModel, TaskCompletionSource<string>>();
		private int _backSortingOrder;

		public DialogModel Current { get; private set; }

		public bool Showing
		{
			get { return Current != null; }
		}

		#region Alerts

		public static void ShowAlert(string title, string message, string ok, string cancel = null)
		{
			Instance.Show(Alert(title, message, ok, cancel));
		}

		/// <summary>
		/// The keys are looked up in the current language; cancel is optional.
		/// </summary>
		public static void ShowLocalizedAlert(string title, string message, string ok, string cancel = null)
		{
			ShowAlert(Localization.Get(title), Localization.Get(message), Localization.Get(ok), cancel != null ? Localization.Get(cancel) : null);
		}

		/// <summary>
		/// An alert from the keys key + "Title", key + "Message" and key + "OK".
		/// </summary>
		public static void ShowLocalizedOk(string key)
		{
			ShowLocalizedAlert(key + "Title", key + "Message", key + "OK");
		}

		/// <summary>
		/// As ShowLocalizedOk; the task completes with the button pressed, or null when cancelled.
		/// </summary>
		public static Task<string> LocalizedOkTask(string key)
		{
			return Instance.ShowTask(Alert(Localization.Get(key + "Title"), Localization.Get(key + "Message"), Localization.Get(key + "OK"), null));
		}

		/// <summary>
		/// A question from key + "Title", key + "Message", key + "Yes" and key + "No"; the task gives
		/// PositiveButton for yes, NegativeButton for no, null when cancelled.
		/// </summary>
		public static Task<string> LocalizedYesNoTask(string key)
		{
			return Instance.ShowTask(Alert(Localization.Get(key + "Title"), Localization.Get(key + "Message"), Localization.Get(key + "Yes"), Localization.Get(key + "No")));
		}

		/// <summary>
		/// A busy alert from key + "Title" and key + "Message", with a spinner and no buttons; it
		/// stays until the caller closes it or shows another dialog.
		/// </summary>
		public static void ShowLocalizedSpinnerAlert(string key)
		{
			AlertDialogModel alert = Instance.Get(Instance.AlertDialog) as AlertDialogModel;
			if (alert == null)
			{
				Debug.LogWarning("DialogManager: no alert dialog in this scene.");
				return;
			}
			alert.ConfigureSpinner(Localization.Get(key + "Title"), Localization.Get(key + "Message"));
			Instance.Show(alert);
		}

		private static AlertDialogModel Alert(string title, string message, string ok, string cancel)
		{
			AlertDialogModel alert = Instance.Get(Instance.AlertDialog) as AlertDialogModel;
			if (alert == null)
			{
				Debug.LogWarning("DialogManager: no alert dialog in this scene: " + title + ": " + message);
				return null;
			}
			alert.Configure(title, message, ok, cancel, true);
			return alert;
		}

		#endregion

		#region Dialogs

		/// <summary>
		/// The dialog of that prefab, instantiated under this manager the first time, hidden until
		/// shown, and configured (Configure()) for a new showing.
		/// </summary>
		public DialogModel Get(GameObject prefab)
		{
			if (prefab == null)
			{
				return null;
			}
			DialogModel dialog;
			if (!_dialogs.TryGetValue(prefab, out dialog) || dialog == null)
			{
				GameObject go = (GameObject)Instantiate(prefab);
				go.transform.parent = transform;
				dialog = go.GetComponent<DialogModel>();
				if (dialog == null)
				{
					Debug.LogWarning("DialogManager.Get(): " + prefab.name + " holds no dialog.");
					Destroy(go);
					return null;
				}
				_dialogs[prefab] = dialog;
				SetViewsActive(dialog, false);
				dialog.Visible = false;
			}
			dialog.Configure();
			return dialog;
		}

		/// <summary>
		/// Gets the prefab's dialog and shows it.
		/// </summary>
		public bool Show(GameObject prefab)
		{
			return Show(Get(prefab));
		}

		/// <summary>
		/// Shows the dialog, hiding the one showing before; false when there is no dialog.
		/// </summary>
		public bool Show(DialogModel dialog)
		{
			if (dialog == null)
			{
				return false;
			}
			dialog.ShowDialog();
			return true;
		}

		/// <summary>
		/// Shows the dialog; the task completes with the button it reports, or with null when it is
		/// cancelled.
		/// </summary>
		public Task<string> ShowTask(DialogModel dialog)
		{
			TaskCompletionSource<string> tcs = new TaskCompletionSource<string>();
			if (dialog == null)
			{
				tcs.SetResult(null);
				return tcs.Task;
			}
			TaskCompletionSource<string> previous;
			if (_tasks.TryGetValue(dialog, out previous))
			{
				previous.SetResult(null);
			}
			_tasks[dialog] = tcs;
			Show(dialog);
			return tcs.Task;
		}

		/// <summary>
		/// Hides the dialog showing, if any. Its listeners hear nothing but Closed; its one-shot
		/// ButtonClicked / Cancelled are dropped.
		/// </summary>
		public void Close()
		{
			DialogModel dialog = Current;
			if (dialog == null)
			{
				return;
			}
			ButtonClicked = null;
			Cancelled = null;
			Current = null;
			dialog.Visible = false;
			SetViewsActive(dialog, false);
			if (Closed != null)
			{
				Closed(dialog);
			}
		}

		/// <summary>
		/// Raises the dialog layer above the scene's other panels until SendBack.
		/// </summary>
		public void BringForward()
		{
			UIPanel panel = GetComponent<UIPanel>();
			if (panel != null && panel.sortingOrder != ForwardSortingOrder)
			{
				_backSortingOrder = panel.sortingOrder;
				panel.sortingOrder = ForwardSortingOrder;
			}
		}

		public void SendBack()
		{
			UIPanel panel = GetComponent<UIPanel>();
			if (panel != null && panel.sortingOrder == ForwardSortingOrder)
			{
				panel.sortingOrder = _backSortingOrder;
			}
		}

		/// <summary>
		/// DialogModel.Show ends here: the dialog becomes the one showing.
		/// </summary>
		internal void Open(DialogModel dialog)
		{
			if (Current == dialog)
			{
				// Shown again for a new showing: the last showing's one-shot listeners go, as on Close.
				ButtonClicked = null;
				Cancelled = null;
				return;
			}
			Close();
			Current = dialog;
			SetViewsActive(dialog, true);
			dialog.Visible = true;
			if (Opened != null)
			{
				Opened(dialog);
			}
		}

		/// <summary>
		/// SignalClicked / SignalCancelled end here.
		/// </summary>
		internal void Signal(DialogModel dialog, string button, bool clicked)
		{
			Action<string> clickedOnce = ButtonClicked;
			Action cancelledOnce = Cancelled;
			if (Current == dialog)
			{
				Close();
			}
			TaskCompletionSource<string> tcs;
			if (_tasks.TryGetValue(dialog, out tcs))
			{
				_tasks.Remove(dialog);
				tcs.SetResult(clicked ? button : null);
			}
			ButtonClicked = null;
			Cancelled = null;
			if (clicked)
			{
				if (ButtonClickedEvent != null)
				{
					ButtonClickedEvent(button);
				}
				if (clickedOnce != null)
				{
					clickedOnce(button);
				}
			}
			else
			{
				if (CancelledEvent != null)
				{
					CancelledEvent();
				}
				if (cancelledOnce != null)
				{
					cancelledOnce();
				}
			}
		}

		#endregion

		#region Back

		/// <summary>
		/// While a dialog shows, the back button goes to it. The first reader of the button in a
		/// frame gets the press; scenes hold this manager before their screens, so it reads before
		/// the UI controller. When no dialog shows it leaves the button alone.
		/// </summary>
		private void Update()
		{
			if (Showing && AndroidBackButton.Pressed)
			{
				Current.Back();
			}
		}

		#endregion

		/// <summary>
		/// The dialog's views (its NguiRootContexts) are active only while it shows.
		/// </summary>
		private static void SetViewsActive(DialogModel dialog, bool active)
		{
			foreach (NguiRootContext view in dialog.GetComponentsInChildren<NguiRootContext>(true))
			{
				view.gameObject.SetActive(active);
			}
		}
	}
}
