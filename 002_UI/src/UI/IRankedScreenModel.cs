/*
 * Ranked screen contract: Back, leagues, leaderboard and results tabs, Fight, and adding energy
 * currency or a shield.
 */
namespace UI {
    public interface IRankedScreenModel {
        RankedScreenViewModel ViewModel { get; set; }

        void Back();
        void SelectLeagues();
        void SelectLeaderboard();
        void SelectResults();
        void Fight();
        void AddEnergyCurrency();
        void AddShield();
    }
}
