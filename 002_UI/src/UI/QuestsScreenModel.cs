using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Service;
using UnityEngine;
using Player = Service.Player;
using PlayerAchievement = Service.PlayerAchievement;

namespace UI
{
  /// <summary>
  /// The quests screen: tab 0 lists today's quests, tab 1 the achievements, both from the content
  /// and the player's progress. A completed one is claimed through the item service and its
  /// rewards are shown one by one. Every user action is ignored while _busy is set.
  /// </summary>
  public class QuestsScreenModel : MainScreenModel, IQuestsScreenModel
  {
    /// <summary>
    /// Seconds between revealed rows.
    /// </summary>
    public const float DelayBetweenItems = 0.1f;

    public UIScrollView QuestsScrollView;
    public UIScrollView AchievementsScrollView;

    public QuestsScreenViewModel ViewModel { get; set; }

    private bool _busy;
    private int _lastBusyChange = -1;

    private List<AchievementContext> _quests = new List<AchievementContext>();
    private List<AchievementContext> _achievements = new List<AchievementContext>();

    protected override bool IsCurrent
    {
      get { return ViewModel.IsCurrent; }
    }

    private QuestsScreenContext Context
    {
      get { return ViewModel.Context; }
    }

    private bool IsInQuestsTab { get { return Context.TabIndex == 0; } }
    private bool IsInAchievementsTab { get { return Context.TabIndex == 1; } }

    #region MonoBehaviour

    protected override void Start()
    {
      base.Start();

      Singleton<UIController>.Instance.StateChangedEvent += OnGuiStateChanged;

      PersistentSingleton<PlayerManager>.Instance.PlayerChangeEvent += OnPlayerChanged;
      PersistentSingleton<PlayerManager>.Instance.PlayerUnseenChangeEvent += OnPlayerUnseenChanged;

      ViewModel.UpdateVisibility();
    }

    private void OnDestroy()
    {
      if (PersistentSingleton<PlayerManager>.HasExistingInstance)
      {
        PersistentSingleton<PlayerManager>.Instance.PlayerChangeEvent -= OnPlayerChanged;
        PersistentSingleton<PlayerManager>.Instance.PlayerUnseenChangeEvent -= OnPlayerUnseenChanged;
      }
    }

    #endregion

    #region Actions

    public void SelectDailyQuests()
    {
      SelectTab(0);
    }

    public void SelectAchievements()
    {
      SelectTab(1);
    }

    public void Back()
    {
      if (_busy)
      {
        return;
      }

      Singleton<UIController>.Instance.SetState(UIState.Home);
    }

    /// <summary>
    /// Claims every reward ready in the shown tab, in one request.
    /// </summary>
    public void ClaimAllAchievementRewards()
    {
      var shown = IsInQuestsTab ? _quests : _achievements;
      Claim(shown.Where(context => context.CanClaimReward).ToList());
    }

    /// <summary>
    /// The platform's achievements (Game Center, Google Play games) need its sign-in; without it
    /// the player is told so.
    /// </summary>
    public void ShowSocialAchievements()
    {
      if (_busy)
      {
        return;
      }

      SocialManager social = PersistentSingleton<SocialManager>.Instance;
      if (!social.Authenticated)
      {
        social.SignIn();
      }

      if (!social.Authenticated)
      {
        DialogManager.ShowLocalizedAlert("QuestsSocialUnavailableTitle", "QuestsSocialUnavailableMessage", "QuestsSocialUnavailableOK");
      }
    }

    #endregion

    #region Event Handlers

    private void OnGuiStateChanged(UIController controller)
    {
      ViewModel.UpdateVisibility();
      if (ViewModel.IsCurrent)
      {
        UpdateViewModel();
      }
      else
      {
        CleanupViewModel();
      }
    }

    /// <summary>
    /// A player change in the same frame as a busy toggle is the reply to this screen's claim:
    /// the view is rebuilt once the rewards have been shown instead.
    /// </summary>
    private void OnPlayerChanged(Player old, Player current)
    {
      if (!ViewModel.IsCurrent || _busy || _lastBusyChange == Time.frameCount)
      {
        return;
      }

      UpdateViewModel();
    }

    private void OnPlayerUnseenChanged(Player player)
    {
      UpdateUnseenContext();
    }

    private void OnClaimReward(AchievementContext context)
    {
      if (!context.CanClaimReward)
      {
        return;
      }

      Claim(new List<AchievementContext> { context });
    }

    #endregion

    #region View Model

    private void SelectTab(int index)
    {
      if (_busy)
      {
        return;
      }

      Context.TabIndex = index;
      UpdateViewModel();
    }

    private void Claim(List<AchievementContext> contexts)
    {
      // With nothing to claim no request is sent.
      if (_busy || contexts.Count == 0)
      {
        return;
      }

      var ids = contexts.Select(context => context.PlayerAchievement.AchievementData.id.ToString()).ToList();

      SetBusy(true);
      PersistentSingleton<ServiceManager>.Instance.Item.ClaimAchievementRewards(ids).ContinueWith(t =>
      {
        SetBusy(false);
        if (!t.IsSuccess)
        {
          DialogManager.ShowLocalizedAlert("AchievementClaimFailedTitle", "AchievementClaimFailedMessage", "AchievementClaimFailedOK");
          return;
        }

        if (t.Result.playerOrPatch != null)
        {
          PersistentSingleton<PlayerManager>.Instance.UpdatePlayer(t.Result.playerOrPatch);
        }

        foreach (var context in contexts)
        {
          context.CanClaimReward = false;
          context.Complete = true;
        }

        OpenRewards(t.Result);
      });
    }

    /// <summary>
    /// Busy stays set while the rewards show; the view is rebuilt after them.
    /// </summary>
    private void OpenRewards(Proto.PlayerPackOpenResult result)
    {
      SetBusy(true);
      Singleton<RewardManager>.Instance.OpenRewards(result.rewards, "AchievementClaimed").ContinueWith(t =>
      {
        SetBusy(false);
        UpdateViewModel();
      });
    }

    private void UpdateViewModel()
    {
      Singleton<UIController>.Instance.AddBackHandler(OnCustomBack);
      StopAllCoroutines();

      var player = PersistentSingleton<PlayerManager>.Instance.LocalPlayer;
      if (player == null)
      {
        return;
      }

      if (IsInQuestsTab)
      {
        UpdateQuestsTab(player);
      }
      else if (IsInAchievementsTab)
      {
        UpdateAchievementsTab(player);
      }

      UpdateUnseenContext();
    }

    private void CleanupViewModel()
    {
      Singleton<UIController>.Instance.RemoveBackHandler(OnCustomBack);

      Context.Quests.Clear();
      Context.Achievements.Clear();

      StopAllCoroutines();
    }

    private bool OnCustomBack(UIController controller)
    {
      if (_busy)
      {
        return false;
      }

      Back();
      return true;
    }

    private void UpdateUnseenContext()
    {
      var player = PersistentSingleton<PlayerManager>.Instance.LocalPlayer;
      if (player == null)
      {
        return;
      }

      Context.QuestsCounter = player.UnseenQuests.Count();
      Context.AchievementsCounter = player.UnseenAchievements.Count();

      foreach (var context in _quests)
      {
        context.UpdateUnseen();
      }

      foreach (var context in _achievements)
      {
        context.UpdateUnseen();
      }
    }

    private void SetBusy(bool value)
    {
      _busy = value;
      _lastBusyChange = Time.frameCount;
      Singleton<UIController>.Instance.SetBusy(this, value);
    }

    /// <summary>
    /// The rows of a tab, replacing the shown ones (which stop claiming): ready to claim first,
    /// then those in progress, then the claimed ones; within each the content's order.
    /// </summary>
    private List<AchievementContext> ReplaceContexts(List<AchievementContext> shown, IEnumerable<PlayerAchievement> achievements)
    {
      foreach (var context in shown)
      {
        context.ClaimRewardEvent = null;
      }

      var contexts = achievements
        .Where(achievement => !achievement.Data.hidden)
        .Select(achievement => new AchievementContext(achievement))
        .OrderByDescending(context => context.CanClaimReward)
        .ThenBy(context => context.Complete)
        .ToList();
      foreach (var context in contexts)
      {
        context.ClaimRewardEvent += OnClaimReward;
      }

      return contexts;
    }

    #endregion

    #region Quests Tab

    private void UpdateQuestsTab(Player player)
    {
      ScrollToTop(QuestsScrollView);

      // Today's quests are the ones the player's quest lists; with no list, every quest.
      Proto.PlayerQuest quest = player.Data.quest;
      var quests = player.Achievements.Where(achievement => achievement.AchievementData.isQuest);
      if (quest != null && quest.achievementIds.Count > 0)
      {
        quests = quests.Where(achievement => quest.achievementIds.Contains(achievement.AchievementData.id));
      }

      _quests = ReplaceContexts(_quests, quests);

      Context.HasQuests = _quests.Count > 0;
      Context.CanClaimAll = _quests.Any(context => context.CanClaimReward);

      StartCoroutine(RevealRoutine(_quests, Context.Quests));
    }

    #endregion

    #region Achievements Tab

    private void UpdateAchievementsTab(Player player)
    {
      ScrollToTop(AchievementsScrollView);

      _achievements = ReplaceContexts(_achievements, player.Achievements.Where(achievement => !achievement.AchievementData.isQuest));

      Context.HasAchievements = _achievements.Count > 0;
      Context.CanClaimAll = _achievements.Any(context => context.CanClaimReward);

      StartCoroutine(RevealRoutine(_achievements, Context.Achievements));
    }

    #endregion

    /// <summary>
    /// Empties the bound list, then adds one row every DelayBetweenItems seconds; each row loads
    /// its icons as it appears.
    /// </summary>
    private IEnumerator RevealRoutine(List<AchievementContext> contexts, EZData.Collection<AchievementContext> target)
    {
      target.Clear();

      var wait = new WaitForSeconds(DelayBetweenItems);
      foreach (var context in contexts)
      {
        target.Add(context);
        context.OnShow();
        yield return wait;
      }
    }
  }
}
