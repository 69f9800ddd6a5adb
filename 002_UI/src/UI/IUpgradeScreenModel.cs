/*
 * Upgrade screen contract: item selection, Upgrade, switching to salvage, Back, press/release
 * input, getting more substances or money, and substance and recipe clicks.
 */
using Service;

namespace UI {
    public interface IUpgradeScreenModel {
        UpgradeScreenViewModel ViewModel { get; set; }        

        void SelectItem();
        void Upgrade();
        void SelectSalvage();
        void Back();

        void Pressed();
        void Released();
        void GetMoreSubstances();
        void GetMoreMoney();

        void SubstanceClicked();
        void RecipeClicked();
    }
}
