/*
 * Recomputes the dimmer's visibility whenever the DialogManager opens or closes a dialog, and once
 * at Start for the state already in place.
 */
namespace UI
{
	/// <summary>
	/// Dims the screen behind the dialog showing.
	/// </summary>
	public class DimmerModel : UIModel, IDimmerModel
	{
		public DimmerViewModel ViewModel { get; set; }

		protected override void Start()
		{
			base.Start();
			Singleton<DialogManager>.Instance.Opened += OnDialogChanged;
			Singleton<DialogManager>.Instance.Closed += OnDialogChanged;
			ViewModel.UpdateVisibility();
		}

		private void OnDestroy()
		{
			// Unsubscribes only while a DialogManager instance still exists, since during scene
			// teardown it may already be gone.
			if (DialogManager.HasExistingInstance)
			{
				DialogManager.Instance.Opened -= OnDialogChanged;
				DialogManager.Instance.Closed -= OnDialogChanged;
			}
		}

		private void OnDialogChanged(DialogModel dialog)
		{
			ViewModel.UpdateVisibility();
		}
	}
}
