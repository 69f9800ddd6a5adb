/*
 * Leaders screen contract: Back plus switching between top-ranked and top-rated lists.
 */
namespace UI {
    public interface ILeadersScreenModel {
        LeadersScreenViewModel ViewModel { get; set; }

        void Back();
        void SelectTopRanked();
        void SelectTopRated();
    }
}
