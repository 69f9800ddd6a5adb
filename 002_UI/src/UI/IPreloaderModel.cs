/*
 * Preloader contract whose only member is a settable PreloaderViewModel.
 */
namespace UI {
    public interface IPreloaderModel {
        PreloaderViewModel ViewModel { get; set; }
    }
}
