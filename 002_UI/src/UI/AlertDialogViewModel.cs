using UnityEngine;

namespace UI
{
	/// <summary>
	/// Builds an alert dialog's context, binds it to the view and links the model, in Awake, which
	/// runs when the dialog manager instantiates the prefab. Subclasses override CreateContext to
	/// build their own context.
	/// </summary>
	public class AlertDialogViewModel : MonoBehaviour
	{
		public AlertDialogModel Model;
		public NguiRootContext View;

		/// <summary>
		/// The models read it as ViewModel.context and cast it to their own context class.
		/// </summary>
		public AlertDialogContext context;

		protected virtual void Awake()
		{
			CreateContext();
			View.SetContext(context);
			Model.ViewModel = this;
		}

		protected virtual void CreateContext()
		{
			context = new AlertDialogContext(Model);
		}
	}
}
