/*
 * Drives the item-picking dialog for one equipment slot. It filters and sorts items for that slot
 * and the selected character, and it labels and enables the main button by whether the selection
 * is already equipped there or could be. It also routes upgrade, salvage and filter cycling.
 * Configure must run before any other use, because it stores the slot and creates the filters that
 * later methods read. When an item cannot be equipped, the dialog is closed to show an alert and
 * is shown again once that alert is dismissed.
 */
using UnityEngine;
using System;
using EZData;
using Photon;
using Service;
using System.Linq;

namespace UI
{
	public class EquipSelectItemDialogModel : ItemSelectDialogModel
	{
		Proto.Slot _slot;
		ItemSelectableFilter _slotFilter;
		ItemSelectableFilter _affinityFilter;
		ItemSelectableFilter _rarityFilter;
		
		protected EquipSelectItemDialogContext EquipContext
		{
			get { return Context as EquipSelectItemDialogContext; }
		}
		
		public EquipSelectItemDialogModel()
		{
		}
		
		/// <summary>
		/// Returns false when the prefab yields no EquipSelectItemDialogModel; otherwise it returns
		/// the result of the manager's Show.
		/// </summary>
		public static bool Show(GameObject prefab, Item item, Proto.Slot slot, Action<Item> action = null, Action<Item> cancelAction = null)
		{
			// Any dialog already showing is closed first, so this one replaces it.
			if (DialogModel.Manager.Showing)
			{
				DialogModel.Manager.Close();
			}
			
			var model = DialogModel.Manager.Get(prefab) as EquipSelectItemDialogModel;
			if (model == null)
			{
				return false;
			}
			
			model.Configure(item, slot, action, cancelAction);
			return DialogModel.Manager.Show(model);
		}
		
		/// <summary>
		/// The slot filter has two choices, a toggle filter bound to this slot and character and an
		/// all filter, and it starts at index 0. The group filter combines it with the affinity,
		/// rarity and non-zero-quantity filters. Filter is set before the three-argument Configure
		/// runs, so it is already in place for that call.
		/// </summary>
		protected void Configure(Item item, Proto.Slot slot, Action<Item> action, Action<Item> cancelAction)
		{
			_slot = slot;
			
			PlayerCharacter character = PersistentSingleton<CharacterManager>.Instance.Selected;
			
			_affinityFilter = new ItemSelectAffinityFilter();
			_rarityFilter = new ItemSelectRarityFilter();
			_slotFilter = new ItemSelectableFilter(
				new IItemFilter[]
				{
					new ItemToggleFilter(slot, character),
					new ItemAllFilter()
				}, 0);
			
			Filter = new ItemGroupFilter(
				new IItemFilter[]
				{
					_slotFilter,
					_affinityFilter,
					_rarityFilter,
					new ItemNonZeroQuantityFilter()
				});
			
			Configure(item, action, cancelAction);
		}
		
		/// <summary>
		/// The selection is cleared whether or not a screen was opened.
		/// </summary>
		public void Upgrade()
		{
			if (Selected != null)
			{
				UpgradeScreenModel.Show(Selected);
			}
			Selected = null;
		}
		
		public void Salvage()
		{
			if (Selected != null)
			{
				SalvageScreenModel.Show(Selected);
			}
			Selected = null;
		}
		
		public void CycleSlotFilter()
		{
			_slotFilter.Next();
			UpdateItemContexts();
		}
		
		public void CycleAffinityFilter()
		{
			_affinityFilter.Next();
			UpdateItemContexts();
		}
		
		public void CycleRarityFilter()
		{
			_rarityFilter.Next();
			UpdateItemContexts();
		}
		
		/// <summary>
		/// Checks run in this order: the item fits the slot, fits the character's class, is not
		/// equipped to the player, and is not equipped. The first check that fails closes the
		/// dialog, subscribes handlers that reopen it, and shows the matching alert. If every check
		/// passes, Back is called.
		/// </summary>
		public void MainButtonDisabledPressed()
		{
			if (Selected == null)
			{
				return;
			}
			
			Item item = Selected;
			
			PlayerCharacter character = PersistentSingleton<CharacterManager>.Instance.Selected;

			if (!item.CanEquipToSlot(_slot))
			{
				Singleton<DialogManager>.Instance.Close();
				DialogManager.ButtonClicked += OnCantEquipClicked;
				DialogManager.Cancelled += OnCantEquipCancelled;
				DialogManager.ShowLocalizedAlert(
					LocalizedTitle("EquipCantEquipToSlotTitle", item),
					LocalizedMessage("EquipCantEquipToSlotMessage", item),
					"EquipCantEquipToSlotOK"
					);
			}
			else if (!item.CanEquipToClass(character.Data.classId))
			{
				Singleton<DialogManager>.Instance.Close();
				DialogManager.ButtonClicked += OnCantEquipClicked;
				DialogManager.Cancelled += OnCantEquipCancelled;
				DialogManager.ShowLocalizedAlert(
					LocalizedTitle("EquipCantEquipToClassTitle", item),
					LocalizedMessage("EquipCantEquipToClassMessage", item),
					"EquipCantEquipToClassOK"
					);
			}
			else if (item.EquippedToPlayer)
			{
				Singleton<DialogManager>.Instance.Close();
				DialogManager.ButtonClicked += OnCantEquipClicked;
				DialogManager.Cancelled += OnCantEquipCancelled;
				DialogManager.ShowLocalizedAlert(
					LocalizedTitle("EquipAlreadyEquippedToPlayerTitle", item),
					LocalizedMessage("EquipAlreadyEquippedToPlayerMessage", item),
					"EquipAlreadyEquippedToPlayerOK"
					);
			}
			else if (item.Equipped)
			{
				Singleton<DialogManager>.Instance.Close();
				DialogManager.ButtonClicked += OnCantEquipClicked;
				DialogManager.Cancelled += OnCantEquipCancelled;
				DialogManager.ShowLocalizedAlert(
					LocalizedTitle("EquipAlreadyEquippedTitle", item),
					LocalizedMessage("EquipAlreadyEquippedMessage", item),
					"EquipAlreadyEquippedOK"
					);
			}
			else
			{
				Back();
			}
		}
		
		/// <summary>
		/// UpdateActive refreshes each context for the character and slot before it is ordered.
		/// Because LINQ is deferred, this happens when the result is first enumerated. Togglable
		/// items come first, then items that fit the slot, then higher class, rarity and rating.
		/// Type and Id break any remaining ties in ascending order. For example, two fitting items
		/// of equal class with rarity 3 and rarity 2 list the rarity-3 item first.
		/// </summary>
		protected override IOrderedEnumerable<ItemContext> SortedItemContexts(System.Collections.Generic.IEnumerable<ItemContext> items)
		{
			PlayerCharacter character = PersistentSingleton<CharacterManager>.Instance.Selected;

			return items
				.Select(item => item.UpdateActive(character, _slot))
				.OrderByDescending(item => item.Item.CanToggle(character, _slot))
				.ThenByDescending(item => item.Item.CanEquipToSlot(_slot))
				.ThenByDescending(item => item.Class)
				.ThenByDescending(item => item.Rarity)
				.ThenByDescending(item => item.Rating)
				.ThenBy(item => item.Item.Model.type)
				.ThenBy(item => item.Item.Id);
		}
		
		/// <summary>
		/// Filter names are localization keys and are translated here for display.
		/// </summary>
		protected override void UpdateFiltersContext()
		{
			EquipContext.SlotFilterName = Localization.Get(_slotFilter.Name);
			EquipContext.AffinityFilterName = Localization.Get(_affinityFilter.Name);
			EquipContext.RarityFilterName = Localization.Get(_rarityFilter.Name);
		}
		
		/// <summary>
		/// After the base update, the item context is compared against what is equipped in this
		/// slot. The attributes panel is visible only while something is selected.
		/// </summary>
		protected override void UpdateSelectionContext()
		{
			base.UpdateSelectionContext();
			
			if (Selected != null)
			{
				Context.Item.DeltaToEquipped(_slot);
			}
			UpdateAttributes();
		}
		
		protected override void UpdateButtonsContext()
		{
			base.UpdateButtonsContext();
			
			PlayerCharacter character = PersistentSingleton<CharacterManager>.Instance.Selected;
			
			// An item already in this slot, whether for the character or for the player, turns the
			// main button into an always-enabled remove action.
			if (Selected != null && (Selected.EquippedTo(character, _slot) || Selected.EquippedToPlayerOnSlot(_slot)))
			{
				EquipContext.MainButtonEnabled = true;
				EquipContext.MainButtonLabel = Localization.Get("EquipSelectItemDialogRemove");
			}
			else if (Selected != null)
			{
				// Otherwise the put action is enabled only when the item can be equipped to this
				// character and slot.
				EquipContext.MainButtonEnabled = Selected.CanEquipTo(character, _slot);
				EquipContext.MainButtonLabel = Localization.Get("EquipSelectItemDialogPut");
			}
			else
			{
				// With nothing selected, the button is a plain OK and stays enabled.
				EquipContext.MainButtonEnabled = true;
				EquipContext.MainButtonLabel = Localization.Get("ItemSelectDialogOK");
			}
			
			EquipContext.CraftButtonEnabled = Selected != null;
		}
		
		/// <summary>
		/// The item's type name is inserted into the title format in upper case, and in
		/// LocalizedMessage it is inserted in lower case. For example, a type name "Sword" becomes
		/// "SWORD" in the title and "sword" in the message.
		/// </summary>
		string LocalizedTitle(string key, Item item)
		{
			string title = Localization.Get(key);
			string message = Localization.Get(Item.GetTypeKey(item.Type)).ToUpperInvariant();
			return string.Format(title, message);
		}

		string LocalizedMessage(string key, Item item)
		{
			string message = Localization.Get(key);
			string itemType = Localization.Get(Item.GetTypeKey(item.Type)).ToLowerInvariant();
			return string.Format(message, itemType);
		}
		
		void UpdateAttributes()
		{
			EquipContext.AttributesVisible = Selected != null;
		}

		/// <summary>
		/// Dismissing the alert, by button or cancel, shows this dialog again.
		/// </summary>
		void OnCantEquipClicked(string button)
		{
			this.Show();
		}

		void OnCantEquipCancelled()
		{
			this.Show();
		}
	}
}
