/*
 * Salvage screen contract: item selection, salvage and reset, switching to upgrade, Back,
 * press/release input, and getting more money.
 */
namespace UI {
    public interface ISalvageScreenModel {
        SalvageScreenViewModel ViewModel { get; set; }

        void SelectItem();
        void Salvage();
        void Reset();
        void SelectUpgrade();
        void Back();

        void Pressed();
        void Released();
        void GetMoreMoney();
    }
}
