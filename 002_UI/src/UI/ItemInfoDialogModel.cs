/*
 * Dialog model showing details for one item. Show closes any dialog already open, fetches this
 * model for the prefab from the manager, configures it and displays it. Configure stores the item
 * and the callbacks, fills the bound context and plays the sounds for the item's kind. The OK
 * button runs the OK callback, and Back or Close runs the cancel callback.
 */
using System;
using UnityEngine;
using EZData;
using UI;

namespace UI
{
	public class ItemInfoDialogModel : DialogModel
	{
		public static bool Show(GameObject prefab, ItemContext item, bool effects, Action<Service.Item> okAction = null, Action<Service.Item> cancelAction = null)
		{	
			if (DialogModel.Manager.Showing)
			{
				DialogModel.Manager.Close();
			}
			
			// The "as" cast yields null if the prefab's model is of another type, and the
			// Configure call on the next line would then throw.
			var model = DialogModel.Manager.Get(prefab) as ItemInfoDialogModel;
			
			model.Configure(item, effects, okAction, cancelAction);
			
			return DialogModel.Manager.Show(model);
		}
		
		/// <summary>
		/// The parameterless override does nothing; all setup happens in the overload below.
		/// </summary>
		public override void Configure()
		{			
		}
				
		public void Configure(ItemContext itemContext, bool effects, Action<Service.Item> okAction, Action<Service.Item> cancelAction)
		{
			_item = itemContext.Item;
			_okAction = okAction;
			_cancelAction = cancelAction;
			
			Context.Item = itemContext;
			Service.Item item = itemContext.Item;
			
			Context.AttributesVisible = item.Model.type == Proto.ItemModel.Type.Equipment;
			Context.DetailsVisible = item.Model.type == Proto.ItemModel.Type.Skill;
			Context.MainButtonLabel = Localization.Get("ItemInfoDialogOK");

			Context.ShowEffects = effects;

			// Equipment plays its rarity sound, a substance plays its affinity sound, and any
			// other type plays its type sound.
			if (item.Type == Proto.ItemModel.Type.Equipment)
			{
				RaritySounds.PlayRaritySound(item.Rarity);
			}
			else if (item.Type == Proto.ItemModel.Type.Substance)
			{
				AffinitySounds.PlayAffinitySound(item.Model.affinity);
			}
			else
			{
				TypeSounds.PlayTypeSound(item.Type);
			}

			// The armor and weapon clips play in addition to the sound chosen above.
			if (item.IsArmor)
			{
				NGUITools.PlaySound(ArmorSound);
			}

			if (item.IsWeapon)
			{
				NGUITools.PlaySound(WeaponSound);
			}
		}
		
		public void MainButtonPressed()
		{
			SignalClicked("ItemInfoDialogOK");

			if (_okAction != null)
			{
				_okAction(_item);
			}
		}

		public void CloseButtonPressed()
		{
			Back();
		}

		public override void Back()
		{
			// The base Back runs before the cancel callback.
			base.Back();

			if (_cancelAction != null)
			{
				_cancelAction(_item);
			}
		}
		
		public ItemInfoDialogViewModel ViewModel { get; set; }
		/// <summary>
		/// ViewModel is set in ItemInfoDialogViewModel.Awake, so reading Context or Visible before
		/// then throws.
		/// </summary>
		protected ItemInfoDialogContext Context { get { return ViewModel.Context; } }
		public override bool Visible { get { return Context.Visible; } set { Context.Visible = value; } }
		
		public ItemRaritySounds RaritySounds;
		public ItemAffinitySounds AffinitySounds;
		public ItemTypeSounds TypeSounds;
        public AudioClip ArmorSound;
        public AudioClip WeaponSound;
		private Service.Item _item;
		private Action<Service.Item> _okAction;
		private Action<Service.Item> _cancelAction;
	}
}
