using Proto;
using Service;

namespace UI {
    public interface ISlotScreenModel {
        /// <summary>
        /// Takes the clicked item together with its slot; nothing is returned to report the
        /// outcome.
        /// </summary>
        void SlotClicked(Item item, Slot slot);
    }
}
