/*
 * Arena screen contract: a settable view model, Back, and actions that show the leaders, ranked,
 * unranked or coming-soon views.
 */
namespace UI {
    public interface IArenaScreenModel {
        ArenaScreenViewModel ViewModel { get; set; }

        void Back();
        void ShowLeaders();
        void ShowRanked();
        void ShowUnranked();
        void ShowComingSoon();
    }
}
