/*
 * Craft screen contract: a view model, switching to upgrade or salvage, and paired
 * Pressed/Released input.
 */
namespace UI {
    public interface ICraftScreenModel {
        CraftScreenViewModel ViewModel { get; set; }

        void SelectUpgrade();
        void SelectSalvage();

        void Pressed();
        void Released();
    }
}
