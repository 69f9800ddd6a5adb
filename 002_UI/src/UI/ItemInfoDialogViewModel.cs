/*
 * On Awake it creates the dialog context from Model, binds the context to View, and gives Model a
 * reference to itself, which the model needs to reach the context.
 */
using EZData;
using UnityEngine;

namespace UI
{
	public class ItemInfoDialogViewModel : MonoBehaviour
	{
		public ItemInfoDialogContext Context { get; protected set; }
		public ItemInfoDialogModel Model;
		public NguiRootContext View;
		
		private void Awake()
		{
			CreateContext();
			View.SetContext(Context);
			Model.ViewModel = this;
		}
		
		/// <summary>
		/// Must assign Context, because Awake passes it to View right afterwards.
		/// </summary>
		protected virtual void CreateContext()
		{
			Context = new ItemInfoDialogContext(Model);
		}
	}
}
