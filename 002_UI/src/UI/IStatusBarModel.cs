/*
 * Status bar contract: a view model and actions that add energy, soft or hard currency, and
 * rating.
 */
namespace UI {
    public interface IStatusBarModel {
        StatusBarViewModel ViewModel { get; set; }

        void AddEnergyCurrency();
        void AddSoftCurrency();
        void AddHardCurrency();
        void AddRating();
    }
}
