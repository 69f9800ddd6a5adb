/*
 * Skills screen contract: choosing warrior, mage or rogue, unlock and upgrade point info, Upgrade
 * and Unlock, Deselect or Continue, and upgrading crafting or gacha.
 */
namespace UI {
    public interface ISkillsScreenModel {
        SkillsScreenViewModel ViewModel { get; set; }

        void SelectWarrior();
        void SelectMage();
        void SelectRogue();

        void UnlockPointsInfo();
        void UpgradePointsInfo();
        void Upgrade();
        void Unlock();

        void Deselect();
        void Continue();

        void UpgradeCrafting();
        void UpgradeGacha();
    }
}
