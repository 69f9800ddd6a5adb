/*
 * Quests screen contract: daily-quests and achievements tabs, Back, claiming all achievement
 * rewards, and showing social achievements.
 */
namespace UI {
    public interface IQuestsScreenModel {
        QuestsScreenViewModel ViewModel { get; set; }

        void SelectDailyQuests();
        void SelectAchievements();
        void Back();

        void ClaimAllAchievementRewards();
        void ShowSocialAchievements();
    }
}
