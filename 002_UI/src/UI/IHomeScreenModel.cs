/*
 * Home screen contract: settings, credits and profile, Play, and the inbox, friends and arena
 * selectors that IHomeNavModel also declares.
 */
namespace UI {
    public interface IHomeScreenModel {
        HomeScreenViewModel ViewModel { get; set; }

        void Settings();
        void Credits();        
        void Profile();
        void SelectInbox();
        void SelectFriends();
        void SelectArena();
        void Play();
    }
}
