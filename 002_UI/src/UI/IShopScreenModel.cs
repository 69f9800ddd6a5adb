/*
 * Shop screen contract: SetState switches among UIShopState sections, and WatchPremiumVideo starts
 * a premium video.
 */
namespace UI {
    public interface IShopScreenModel {
        ShopScreenViewModel ViewModel { get; set; }

        void SetState(UIShopState state);

        void WatchPremiumVideo();
    }
}
