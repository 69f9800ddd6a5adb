/*
 * On Awake, creates the equip screen context from the assigned Model, binds it to the view and
 * links the model back. On destroy, it calls OnDestroy on every slot context.
 */
using UnityEngine;
using EZData;
using Service;
using Photon;

namespace UI
{
	public class EquipScreenViewModel : UIViewModel
	{
		public EquipScreenModel Model;

		public EquipScreenViewModel()
		{
		}

		public EquipScreenContext Context
		{
			get { return (EquipScreenContext)context; }
		}

		private void Awake()
		{
			state = UIState.Equip;
			context = new EquipScreenContext(Model);
			View.SetContext(context);
			Model.ViewModel = this;
		}

		private void OnDestroy()
		{
			Context.Slots.ForEach(slot => slot.OnDestroy());
		}
	}
}
