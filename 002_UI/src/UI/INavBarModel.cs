/*
 * Navigation bar contract: a view model and one parameterless action for each of six destinations.
 */
namespace UI {
    public interface INavBarModel {
        NavBarViewModel ViewModel { get; set; }

        void Home();
        void Equip();
        void Skills();
        void Shop();
        void Craft();
        void Map();
    }
}
