/*
 * Unranked screen contract: Back plus opponents, leaderboard and results tabs, alongside
 * IRankedScreenModel's leagues, leaderboard and results.
 */
namespace UI {
    public interface IUnrankedScreenModel {
        UnrankedScreenViewModel ViewModel { get; set; }

        void Back();
        void SelectOpponents();
        void SelectLeaderboard();
        void SelectResults();
    }
}
