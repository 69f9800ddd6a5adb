using UnityEngine;

namespace UI
{
	/// <summary>
	/// Base of the dialogs. A dialog is a prefab the DialogManager instantiates once (Manager.Get)
	/// and shows one at a time. A button press ends in SignalClicked, a back or close in
	/// SignalCancelled: both close the dialog and tell the manager's listeners.
	/// </summary>
	public class DialogModel : MonoBehaviour
	{
		/// <summary>
		/// The button names SignalClicked reports for an alert's right (confirm) and left button.
		/// </summary>
		public const string PositiveButton = "Positive";
		public const string NegativeButton = "Negative";

		/// <summary>
		/// Set in the prefab; the story hears "dialog opened/closed" events under this name.
		/// </summary>
		public string Name;

		public static DialogManager Manager
		{
			get { return Singleton<DialogManager>.Instance; }
		}

		/// <summary>
		/// Subclasses bind this to their context's Visible.
		/// </summary>
		public virtual bool Visible { get; set; }

		/// <summary>
		/// Fills the view for a showing. Manager.Get calls it each time it hands out the dialog;
		/// the Show helpers of the subclasses call their own Configure overloads after it.
		/// </summary>
		public virtual void Configure()
		{
		}

		/// <summary>
		/// A back press or close button: the dialog is cancelled.
		/// </summary>
		public virtual void Back()
		{
			SignalCancelled();
		}

		/// <summary>
		/// Shows this dialog again, replacing any other.
		/// </summary>
		protected virtual void Show()
		{
			Manager.Open(this);
		}

		internal void ShowDialog()
		{
			Show();
		}

		protected virtual void SignalClicked(string button)
		{
			Manager.Signal(this, button, true);
		}

		protected virtual void SignalCancelled()
		{
			Manager.Signal(this, null, false);
		}
	}
}
