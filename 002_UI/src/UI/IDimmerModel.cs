/*
 * Dimmer contract whose only member is a settable DimmerViewModel.
 */
namespace UI {
    public interface IDimmerModel {
        DimmerViewModel ViewModel { get; set; }
    }
}
