using EZData;
using Service;
using LitJson;

namespace UI
{
	/// <summary>
	/// Bindable state for the equip item-selection dialog: craft-button and attributes-panel flags,
	/// plus the display names of the slot, affinity and rarity filters, which the model fills in.
	/// Each action method forwards to the model, read as the equip model type.
	/// </summary>
	public class EquipSelectItemDialogContext : ItemSelectDialogContext
	{
		private readonly Property<bool> _privateCraftButtonEnabledProperty = new Property<bool>();
		public Property<bool> CraftButtonEnabledProperty { get { return _privateCraftButtonEnabledProperty; } }
		public bool CraftButtonEnabled
		{
			get { return CraftButtonEnabledProperty.GetValue(); }
			set { CraftButtonEnabledProperty.SetValue(value); }
		}
		private readonly Property<bool> _privateAttributesVisibleProperty = new Property<bool>();
		public Property<bool> AttributesVisibleProperty { get { return _privateAttributesVisibleProperty; } }
		public bool AttributesVisible
		{
			get { return AttributesVisibleProperty.GetValue(); }
			set { AttributesVisibleProperty.SetValue(value); }
		}
		private readonly Property<string> _privateSlotFilterNameProperty = new Property<string>();
		public Property<string> SlotFilterNameProperty { get { return _privateSlotFilterNameProperty; } }
		public string SlotFilterName
		{
			get { return SlotFilterNameProperty.GetValue(); }
			set { SlotFilterNameProperty.SetValue(value); }
		}
		private readonly Property<string> _privateAffinityFilterNameProperty = new Property<string>();
		public Property<string> AffinityFilterNameProperty { get { return _privateAffinityFilterNameProperty; } }
		public string AffinityFilterName
		{
			get { return AffinityFilterNameProperty.GetValue(); }
			set { AffinityFilterNameProperty.SetValue(value); }
		}
		private readonly Property<string> _privateRarityFilterNameProperty = new Property<string>();
		public Property<string> RarityFilterNameProperty { get { return _privateRarityFilterNameProperty; } }
		public string RarityFilterName
		{
			get { return RarityFilterNameProperty.GetValue(); }
			set { RarityFilterNameProperty.SetValue(value); }
		}
/// <summary>
/// Reads the base context's Model through an as cast. The constructor accepts only an
/// EquipSelectItemDialogModel and passes it to the base, which is the type this cast expects.
/// </summary>
public EquipSelectItemDialogModel EquipModel
		{
			get { return Model as EquipSelectItemDialogModel; }
		}
		
		public EquipSelectItemDialogContext(EquipSelectItemDialogModel model) : base(model)
		{
		}
		
		/// <summary>
		/// Upgrade and Salvage open their screens for the selected item, if there is one, and the
		/// model then clears the selection.
		/// </summary>
		public void Upgrade()
		{
			EquipModel.Upgrade();
		}
		
		public void Salvage()
		{
			EquipModel.Salvage();
		}

		/// <summary>
		/// Each cycle call makes the model advance that filter to its next choice and rebuild the
		/// listed items.
		/// </summary>
		public void CycleSlotFilter()
		{
			EquipModel.CycleSlotFilter();
		}

		public void CycleAffinityFilter()
		{
			EquipModel.CycleAffinityFilter();
		}
		
		public void CycleRarityFilter()
		{
			EquipModel.CycleRarityFilter();
		}

		/// <summary>
		/// The model either shows an alert explaining why the selected item cannot be equipped, or
		/// goes back when no rule blocks it.
		/// </summary>
		public void MainButtonDisabledPressed()
		{
			EquipModel.MainButtonDisabledPressed();
		}
	}
}
