/*
 * Holds an alert dialog's bindable state as EZData properties. Each is exposed both as a Property
 * for the view to bind and as a plain value that AlertDialogModel writes through Configure and
 * Visible. The view's button and back commands call straight into the model, which turns them into
 * SignalClicked or Back, so the DialogManager closes the dialog and reports the answer.
 */
using EZData;

namespace UI
{
	/// <summary>
	/// Binding surface of an alert dialog: its texts and buttons, and the button commands, which
	/// forward to the model.
	/// </summary>
	public class AlertDialogContext : Context
	{
		/// <summary>
		/// Receives every button and back command. It is set once, by the constructor, which
		/// AlertDialogViewModel.CreateContext calls from Awake.
		/// </summary>
		public AlertDialogModel Model;

		private readonly Property<bool> _privateVisibleProperty = new Property<bool>();
		private readonly Property<string> _privateTitleProperty = new Property<string>();
		private readonly Property<string> _privateMessageProperty = new Property<string>();
		private readonly Property<string> _privateLeftButtonLabelProperty = new Property<string>();
		/// <summary>
		/// Both button flags start true. AlertDialogModel.Configure rewrites them, hiding a button
		/// whose label is null or empty.
		/// </summary>
		private readonly Property<bool> _privateLeftButtonVisibleProperty = new Property<bool>(true);
		private readonly Property<string> _privateRightButtonLabelProperty = new Property<string>();
		private readonly Property<bool> _privateRightButtonVisibleProperty = new Property<bool>(true);
		private readonly Property<bool> _privateSpinnerProperty = new Property<bool>();

		/// <summary>
		/// Shown while the manager shows the dialog.
		/// </summary>
		public Property<bool> VisibleProperty
		{
			get { return _privateVisibleProperty; }
		}

		public bool Visible
		{
			get { return VisibleProperty.GetValue(); }
			// AlertDialogModel.Visible writes through here, so DialogManager showing the dialog
			// (Open) or hiding it (Get, Close) ends in this property.
			set { VisibleProperty.SetValue(value); }
		}

		public Property<string> TitleProperty
		{
			get { return _privateTitleProperty; }
		}

		public string Title
		{
			get { return TitleProperty.GetValue(); }
			set { TitleProperty.SetValue(value); }
		}

		public Property<string> MessageProperty
		{
			get { return _privateMessageProperty; }
		}

		public string Message
		{
			get { return MessageProperty.GetValue(); }
			set { MessageProperty.SetValue(value); }
		}

		public Property<string> LeftButtonLabelProperty
		{
			get { return _privateLeftButtonLabelProperty; }
		}

		public string LeftButtonLabel
		{
			get { return LeftButtonLabelProperty.GetValue(); }
			set { LeftButtonLabelProperty.SetValue(value); }
		}

		public Property<bool> LeftButtonVisibleProperty
		{
			get { return _privateLeftButtonVisibleProperty; }
		}

		public bool LeftButtonVisible
		{
			get { return LeftButtonVisibleProperty.GetValue(); }
			set { LeftButtonVisibleProperty.SetValue(value); }
		}

		public Property<string> RightButtonLabelProperty
		{
			get { return _privateRightButtonLabelProperty; }
		}

		public string RightButtonLabel
		{
			get { return RightButtonLabelProperty.GetValue(); }
			set { RightButtonLabelProperty.SetValue(value); }
		}

		public Property<bool> RightButtonVisibleProperty
		{
			get { return _privateRightButtonVisibleProperty; }
		}

		public bool RightButtonVisible
		{
			get { return RightButtonVisibleProperty.GetValue(); }
			set { RightButtonVisibleProperty.SetValue(value); }
		}

		/// <summary>
		/// True for a spinner alert (no buttons).
		/// </summary>
		public Property<bool> SpinnerProperty
		{
			get { return _privateSpinnerProperty; }
		}

		/// <summary>
		/// ConfigureSpinner sets it to true after calling Configure, which first resets it to
		/// false.
		/// </summary>
		public bool Spinner
		{
			get { return SpinnerProperty.GetValue(); }
			set { SpinnerProperty.SetValue(value); }
		}

		public AlertDialogContext(AlertDialogModel model)
		{
			Model = model;
		}

		/// <summary>
		/// Goes to the model's LeftButtonPressed, which by default signals NegativeButton; the
		/// manager then closes the dialog and reports the press.
		/// </summary>
		public void LeftButtonPressed()
		{
			Model.LeftButtonPressed();
		}

		public void RightButtonPressed()
		{
			Model.RightButtonPressed();
		}

		/// <summary>
		/// A dialog configured as not cancelable ignores this, and so does a spinner alert.
		/// </summary>
		public void Back()
		{
			Model.Back();
		}
	}
}
