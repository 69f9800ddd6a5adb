/*
 * Connecting-screen contract whose only member is a settable ConnectingViewModel.
 */
namespace UI {
    public interface IConnectingModel {
        ConnectingViewModel ViewModel { get; set; }
    }
}
