/*
 * Equip screen contract that inherits SlotClicked from ISlotScreenModel and adds character
 * cycling, press/release on the character, an info toggle and choosing the selection.
 */
namespace UI {
    public interface IEquipScreenModel : ISlotScreenModel {
        EquipScreenViewModel ViewModel { get; set; }

        void SelectPreviousCharacter();
        void SelectNextCharacter();
        void CharacterPressed();
        void CharacterReleased();

        void ToggleInfo();

        void ChooseSelected();
    }
}
