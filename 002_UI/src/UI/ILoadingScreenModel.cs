/*
 * Loading-screen contract whose only member is a settable LoadingScreenViewModel.
 */
namespace UI {
    public interface ILoadingScreenModel {
        LoadingScreenViewModel ViewModel { get; set; }
    }
}
