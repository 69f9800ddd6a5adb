/*
 * Friends screen contract with allies, requests and connect tabs, Back, bulk approve/refuse/gift
 * on allies, and copying or adding a friend code.
 */
namespace UI {
    public interface IFriendsScreenModel {
        FriendsScreenViewModel ViewModel { get; set; }

        void SelectAllies();
        void SelectRequests();
        void SelectConnect();
        void Back();

        /// <summary>
        /// These bulk actions take no arguments, so the implementation decides which allies each
        /// one covers.
        /// </summary>
        void ApproveAllAllies();
        void RefuseAllAllies();
        void GiftAllAllies();

        void CopyFriendCode();
        void AddFriendWithCode();
    }
}
