/*
 * Extends ItemContext for a potion slot. It mirrors the potion's quantity, answers clicks by
 * queueing a use command in the dungeon simulator, and raises SelectedEvent when selected. A
 * failed use is signalled through the bindable UseFailed flag.
 */
using EZData;
using Dungeons;

namespace UI
{
	public class PotionContext : ItemContext
	{
		private PotionState potionState;
		
		public delegate void PotionContextEvent(PotionContext context);

		public event PotionContextEvent SelectedEvent;
		
		public PotionContext()
		{
		}
		
		/// <summary>
		/// Subscribes to quantity changes so the shown Quantity follows the potion state.
		/// </summary>
		public PotionContext(PotionState potionState) : base(potionState.PlayerItem.Item)
		{
			this.potionState = potionState;
			potionState.QuantityChangedEvent += OnQuantityChanged;

			HasPotion = true;
			Description = Localization.Get(potionState.PlayerItem.Item.Model.description);
			Quantity = potionState.Quantity;
		}

		private readonly Property<bool> _privateUseFailedProperty = new Property<bool>();

		public Property<bool> UseFailedProperty
		{
			get { return _privateUseFailedProperty; }
		}
		
		public bool UseFailed
		{
			get { return this.UseFailedProperty.GetValue(); }
			set { this.UseFailedProperty.SetValue(value); }
		}

		private readonly Property<bool> _privateHasPotionProperty = new Property<bool>();

		public Property<bool> HasPotionProperty
		{
			get { return _privateHasPotionProperty; }
		}
		
		public bool HasPotion
		{
			get { return this.HasPotionProperty.GetValue(); }
			set { this.HasPotionProperty.SetValue(value); }
		}

		private void OnQuantityChanged(PotionState potionState)
		{
			Quantity = potionState.Quantity;
		}
		
		public override void Click()
		{
			base.Click();

			// A use is refused outside combat, with no potions left, or for a revive potion while
			// every character on the left side is alive.
			if (!DungeonManager.Instance.InCombat || // Only allow using potions while in combat
				Quantity <= 0 || // Only allow using potions if you have some
				(potionState.Model.HasRevive && DungeonManager.Instance.LeftPlayer.AllCharactersAlive)) // Only allow using revive potions if a character is dead
			{
				UsePotionFailed();
				return;
			}
			
			string playerId = DungeonManager.Instance.LeftPlayer.Simulator.PlayerId;

			// The potion is not applied here; the command is added to the simulator's turns for
			// the left player's id.
			UsePotionCommand usePotion = new UsePotionCommand(potionState.Model.ItemId);

			DungeonManager.Instance.Simulator.Turns.AddCommand(playerId, usePotion);
		}

		public void Select()
		{
			// Empty slots cannot be selected and raise no event.
			if (Item == null)
			{
				return;
			}

			Selected = true;

			if (SelectedEvent != null)
			{
				SelectedEvent(this);
			}
		}

		private void UsePotionFailed()
		{
			// Resetting to false before setting true makes the value change on each failure, even
			// when it was already true, so anything that reacts to the change sees every failed
			// use.
			UseFailed = false;
			UseFailed = true;
		}
	}
}
