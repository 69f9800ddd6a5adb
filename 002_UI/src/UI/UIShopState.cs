/*
 * Shop sections that IShopScreenModel.SetState switches between, with Default first.
 */
namespace UI {
    public enum UIShopState {
        Default,
        Gacha,
        Currency,
        Items,
        Packages
    }
}
