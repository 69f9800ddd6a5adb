/*
 * Slot-click contract extended by IEquipScreenModel, with aliases that bind Item to Service.Item
 * and Slot to Proto.Slot.
 */
using Proto;
using Service;
using Item = Service.Item;

namespace UI {
    using Slot = Proto.Slot;

    public interface ISlotScreenModel {
        void SlotClicked(Item item, Slot slot);
    }
}
