namespace UI
{
	/// <summary>
	/// A dialog with a title, a message and up to two buttons: the right one is the positive
	/// (confirm) button, the left one the negative. Without buttons it is a spinner alert that only
	/// its caller closes. The base of the terms dialog and the other alert-style dialogs.
	/// </summary>
	public class AlertDialogModel : DialogModel
	{
		private bool _cancelable = true;

		public AlertDialogViewModel ViewModel { get; set; }

		private AlertDialogContext Context
		{
			get { return ViewModel.context; }
		}

		public override bool Visible
		{
			get { return Context.Visible; }
			set { Context.Visible = value; }
		}

		public virtual void LeftButtonPressed()
		{
			SignalClicked(NegativeButton);
		}

		public virtual void RightButtonPressed()
		{
			SignalClicked(PositiveButton);
		}

		/// <summary>
		/// A dialog configured as not cancelable ignores back presses.
		/// </summary>
		public override void Back()
		{
			if (_cancelable)
			{
				base.Back();
			}
		}

		public void Configure(string title, string message, string positiveButton, bool cancelable)
		{
			Configure(title, message, positiveButton, null, cancelable);
		}

		/// <summary>
		/// Texts are shown as given (the localized helpers of DialogManager translate them first). A
		/// null or empty button label hides that button.
		/// </summary>
		public void Configure(string title, string message, string positiveButton, string negativeButton, bool cancelable)
		{
			_cancelable = cancelable;
			Context.Title = title;
			Context.Message = message;
			Context.RightButtonLabel = positiveButton;
			Context.RightButtonVisible = !string.IsNullOrEmpty(positiveButton);
			Context.LeftButtonLabel = negativeButton;
			Context.LeftButtonVisible = !string.IsNullOrEmpty(negativeButton);
			Context.Spinner = false;
		}

		/// <summary>
		/// No buttons and no cancel: the alert shows a spinner until its caller closes it.
		/// </summary>
		public void ConfigureSpinner(string title, string message)
		{
			Configure(title, message, null, null, false);
			Context.Spinner = true;
		}
	}
}
