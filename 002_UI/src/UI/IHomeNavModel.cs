/*
 * Home navigation contract: a view model plus selectors for inbox, friends, arena and quests.
 */
namespace UI {
    public interface IHomeNavModel {
        HomeNavViewModel ViewModel { get; set; }

        void SelectInbox();
        void SelectFriends();
        void SelectArena();
        void SelectQuests();
    }
}
