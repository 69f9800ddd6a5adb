/*
 * Inbox screen contract: messages and gifts tabs, Back, claiming all gifts, and showing login
 * rewards.
 */
namespace UI {
    public interface IInboxScreenModel {
        InboxScreenViewModel ViewModel { get; set; }

        void SelectMessages();
        void SelectGifts();
        void Back();

        void ClaimAllGifts();
        void ShowLoginRewards();
    }
}
