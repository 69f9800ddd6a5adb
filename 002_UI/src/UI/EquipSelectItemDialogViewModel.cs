/*
 * Builds an equip item-selection context around the dialog's model, cast to the equip model type.
 */
using UnityEngine;
using EZData;

namespace UI
{
	public class EquipSelectItemDialogViewModel : ItemSelectDialogViewModel
	{
		public EquipSelectItemDialogViewModel()
		{
		}
		
		protected override void CreateContext()
		{
			Context = new EquipSelectItemDialogContext(Model as EquipSelectItemDialogModel);
		}
	}
}
