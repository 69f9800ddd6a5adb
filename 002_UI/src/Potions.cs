/*
 * Tracks consumable potions for a battle. Each PotionState pairs a skill model with its player
 * item and a remaining quantity, and Potions indexes those states by item model id and by slot
 * type. Use takes one from the quantity, raises QuantityChangedEvent and returns a skill simulator
 * for the given character.
 */
using System.Collections.Generic;
using Service;

public class PotionState
{
    public SkillModel Model { get; private set; }

    public PlayerItem PlayerItem { get; private set; }

    public int Quantity { get; private set; }

    public PotionState(SkillModel model, PlayerItem playerItem, bool pvp)
    {
        Model = model;
        PlayerItem = playerItem;
        // In PvP every potion starts with a quantity of zero, so Use always returns null there.
        Quantity = pvp ? 0 : playerItem.Data.item.quantity;
    }

    public SkillSimulator Use(DungeonCharacterSimulator character)
    {
        if (Quantity <= 0)
            return null;

        // One use takes one from the quantity, and the event fires after the
        // change.
        Quantity -= 1;

        if (QuantityChangedEvent != null)
            QuantityChangedEvent(this);

        return Model.GetSimulator(character, (Fixed)1, (Fixed)1);
    }

    public event PotionEventHandler QuantityChangedEvent;
    public delegate void PotionEventHandler(PotionState potion);
}

public class Potions
{
    public Dictionary<int, PotionState> States { get; private set; }

    private Dictionary<Proto.Slot.Type, PotionState> slotMap = new Dictionary<Proto.Slot.Type,PotionState>();

    public Potions(List<PlayerItem> playerItems, bool pvp)
    {
        States = new Dictionary<int, PotionState>();
        PopulatePotions(playerItems, pvp);
    }

    public PotionState GetPotionState(Proto.Slot.Type slot)
    {
        if (!slotMap.ContainsKey(slot))
            return null;

        return slotMap[slot];
    }

    private void PopulatePotions(List<PlayerItem> playerItems, bool pvp)
    {
        foreach (PlayerItem element in playerItems)
        {
            Service.Item item = element.Item;

            if (!item.IsPotion)
                continue;

            // Only the first item with a given model id gets a state. Later items with that id are
            // skipped, so their slots stay unmapped and GetPotionState returns null for them.
            if (States.ContainsKey(item.Model.id))
                continue;

            SkillModel skillModel = new SkillModel(item.Model.id, 1, item.Model.skill);
            PotionState state = new PotionState(skillModel, element, pvp);

            // States and slotMap point to the same PotionState object, so a use made through a
            // slot lookup changes the quantity seen through States too.
            States[item.Model.id] = state;
            slotMap[element.Slot.type] = state;
        }
    }
}
