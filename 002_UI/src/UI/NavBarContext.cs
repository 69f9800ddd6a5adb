/*
 * Bindable state for the navigation bar: the selected tab, whether the buttons respond, whether
 * crafting is unlocked, and counters and alert flags for each tab. NavBarModel writes these values
 * in response to player and UI-controller events. Each button method here forwards the tap to the
 * INavBarModel given to the constructor, so the view holds no logic of its own.
 */
using EZData;
using Service;

namespace UI
{
	public class NavBarContext : UIRootContext
	{
		private INavBarModel model;


		/// <summary>
		/// Set by NavBarModel: 0 for the Home group of states, 1 Equip, 2 Spells, 3 Shop or Gacha,
		/// 4 Craft, 5 Map, and -1 for any other state.
		/// </summary>
		public Property<int> SelectedIndexProperty
		{
			get { return this._privateSelectedIndexProperty; }
		}
		private readonly Property<int> _privateSelectedIndexProperty = new Property<int>();
		public int SelectedIndex
		{
			get { return this.SelectedIndexProperty.GetValue(); }
			set { this.SelectedIndexProperty.SetValue(value); }
		}

		public Property<bool> EnabledProperty
		{
			get { return this._privateEnabledProperty; }
		}
		/// <summary>
		/// Starts true. NavBarModel clears it after each navigation and restores it 0.5 seconds
		/// later; taps in between are ignored.
		/// </summary>
		private readonly Property<bool> _privateEnabledProperty = new Property<bool>(true);
		public bool Enabled
		{
			get { return this.EnabledProperty.GetValue(); }
			set { this.EnabledProperty.SetValue(value); }
		}

		public Property<bool> CraftEnabledProperty
		{
			get { return this._privateCraftEnabledProperty; }
		}
		/// <summary>
		/// Starts true until NavBarModel copies the player's CraftingUnlocked. While it is false,
		/// Craft shows a locked notice instead of navigating.
		/// </summary>
		private readonly Property<bool> _privateCraftEnabledProperty = new Property<bool>(true);
		public bool CraftEnabled
		{
			get { return this.CraftEnabledProperty.GetValue(); }
			set { this.CraftEnabledProperty.SetValue(value); }
		}

		public Property<int> HomeCounterProperty
		{
			get { return this._privateHomeCounterProperty; }
		}
		/// <summary>
		/// Sum of unseen messages, achievements and quests, login rewards and allies, plus 1 while
		/// Facebook is not logged in.
		/// </summary>
		private readonly Property<int> _privateHomeCounterProperty = new Property<int>();
		public int HomeCounter
		{
			get { return this.HomeCounterProperty.GetValue(); }
			set { this.HomeCounterProperty.SetValue(value); }
		}

		public Property<int> EquipCounterProperty
		{
			get { return this._privateEquipCounterProperty; }
		}
		private readonly Property<int> _privateEquipCounterProperty = new Property<int>();
		public int EquipCounter
		{
			get { return this.EquipCounterProperty.GetValue(); }
			set { this.EquipCounterProperty.SetValue(value); }
		}

		public Property<bool> EquipAlertProperty
		{
			get { return this._privateEquipAlertProperty; }
		}
		private readonly Property<bool> _privateEquipAlertProperty = new Property<bool>();
		public bool EquipAlert
		{
			get { return this.EquipAlertProperty.GetValue(); }
			set { this.EquipAlertProperty.SetValue(value); }
		}

		public Property<int> SkillsCounterProperty
		{
			get { return this._privateSkillsCounterProperty; }
		}
		private readonly Property<int> _privateSkillsCounterProperty = new Property<int>();
		public int SkillsCounter
		{
			get { return this.SkillsCounterProperty.GetValue(); }
			set { this.SkillsCounterProperty.SetValue(value); }
		}

		public Property<bool> SkillsAlertProperty
		{
			get { return this._privateSkillsAlertProperty; }
		}
		/// <summary>
		/// True when the player has any unlock points or upgrade points.
		/// </summary>
		private readonly Property<bool> _privateSkillsAlertProperty = new Property<bool>();
		public bool SkillsAlert
		{
			get { return this.SkillsAlertProperty.GetValue(); }
			set { this.SkillsAlertProperty.SetValue(value); }
		}

		public Property<int> ShopCounterProperty
		{
			get { return this._privateShopCounterProperty; }
		}
		private readonly Property<int> _privateShopCounterProperty = new Property<int>();
		public int ShopCounter
		{
			get { return this.ShopCounterProperty.GetValue(); }
			set { this.ShopCounterProperty.SetValue(value); }
		}

		public Property<int> MapCounterProperty
		{
			get { return this._privateMapCounterProperty; }
		}
		/// <summary>
		/// Count of unseen entries whose type is MAP or PARTY_BOSS.
		/// </summary>
		private readonly Property<int> _privateMapCounterProperty = new Property<int>();
		public int MapCounter
		{
			get { return this.MapCounterProperty.GetValue(); }
			set { this.MapCounterProperty.SetValue(value); }
		}

		/// <summary>
		/// This model receives every button tap.
		/// </summary>
		public NavBarContext(INavBarModel model)
		{
			this.model = model;
		}

		public void Home()
		{
			this.model.Home();
		}

		public void Equip()
		{
			this.model.Equip();
		}

		public void Skills()
		{
			this.model.Skills();
		}

		public void Shop()
		{
			this.model.Shop();
		}

		public void Craft()
		{
			this.model.Craft();
		}

		public void Map()
		{
			this.model.Map();
		}
	}
}
