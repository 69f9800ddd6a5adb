using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Service;
using UnityEngine;
using Player = Service.Player;

namespace UI
{
  /// <summary>
  /// The friends screen: tab 0 lists the approved allies (view, gift), tab 1 the requests to
  /// approve or refuse and the suggested players to request, tab 2 connects (the player's friend
  /// code, adding a friend by code, Facebook). Every change goes through the search service and
  /// comes back as the updated player. Every user action is ignored while _busy is set.
  /// </summary>
  public class FriendsScreenModel : MainScreenModel, IFriendsScreenModel
  {
    /// <summary>
    /// Seconds between revealed rows.
    /// </summary>
    public const float DelayBetweenItems = 0.1f;

    /// <summary>
    /// Set once the screen has started; other dialogs use it to open a tab.
    /// </summary>
    public static FriendsScreenModel Instance { get; private set; }

    public GameObject CharacterSelectDialog;

    public UIScrollView AlliesScrollView;
    public UIScrollView RequestsScrollView;

    public FriendsScreenViewModel ViewModel { get; set; }

    private bool _busy;

    private List<AllyContext> _allies = new List<AllyContext>();
    private List<AllyContext> _requests = new List<AllyContext>();

    protected override bool IsCurrent
    {
      get { return ViewModel.IsCurrent; }
    }

    private FriendsScreenContext Context
    {
      get { return ViewModel.Context; }
    }

    private bool IsInAlliesTab { get { return Context.TabIndex == 0; } }
    private bool IsInRequestsTab { get { return Context.TabIndex == 1; } }
    private bool IsInConnectTab { get { return Context.TabIndex == 2; } }

    private static SearchService Search
    {
      get { return PersistentSingleton<ServiceManager>.Instance.Search; }
    }

    #region MonoBehaviour

    protected override void Start()
    {
      base.Start();

      Instance = this;

      Singleton<UIController>.Instance.StateChangedEvent += OnGuiStateChanged;

      PersistentSingleton<PlayerManager>.Instance.PlayerChangeEvent += OnPlayerChanged;
      PersistentSingleton<PlayerManager>.Instance.PlayerUnseenChangeEvent += OnPlayerUnseenChanged;

      ViewModel.UpdateVisibility();
    }

    private void OnDestroy()
    {
      if (Instance == this)
      {
        Instance = null;
      }

      if (PersistentSingleton<PlayerManager>.HasExistingInstance)
      {
        PersistentSingleton<PlayerManager>.Instance.PlayerChangeEvent -= OnPlayerChanged;
        PersistentSingleton<PlayerManager>.Instance.PlayerUnseenChangeEvent -= OnPlayerUnseenChanged;
      }
    }

    #endregion

    #region Actions

    public void SelectAllies()
    {
      SelectTab(0);
    }

    public void SelectRequests()
    {
      SelectTab(1);
    }

    public void SelectConnect()
    {
      SelectTab(2);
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
    /// Approves every request listed in the requests tab.
    /// </summary>
    public void ApproveAllAllies()
    {
      Send(SentRequestIds(), Search.ApproveAllies, "AllyApproveAllFailed");
    }

    /// <summary>
    /// Refuses every request listed in the requests tab.
    /// </summary>
    public void RefuseAllAllies()
    {
      Send(SentRequestIds(), Search.RefuseAllies, "AllyRefuseAllFailed");
    }

    /// <summary>
    /// Sends a gift to every ally whose gift is ready.
    /// </summary>
    public void GiftAllAllies()
    {
      var ids = _allies.Where(context => context.CanGift).Select(context => context.Ally.playerId).ToList();
      Send(ids, Search.GiftToAllies, "AllyGiftAllFailed");
    }

    public void CopyFriendCode()
    {
      if (string.IsNullOrEmpty(Context.FriendCode))
      {
        return;
      }

      UniPasteBoard.SetClipBoardString(Context.FriendCode);
      DialogManager.ShowLocalizedOk("FriendsCodeCopied");
    }

    public void AddFriendWithCode()
    {
      string code = Context.EnteredCode == null ? string.Empty : Context.EnteredCode.Trim();
      if (_busy || code.Length == 0)
      {
        return;
      }

      // The player's own code requests nobody.
      if (code == Context.FriendCode)
      {
        DialogManager.ShowLocalizedAlert("FriendsCodeOwnTitle", "FriendsCodeOwnMessage", "FriendsCodeOwnOK");
        return;
      }

      SetBusy(true);
      Search.RequestAllyWithCode(code).ContinueWith(t =>
      {
        SetBusy(false);
        if (!t.IsSuccess)
        {
          DialogManager.ShowLocalizedAlert("FriendsCodeFailedTitle", "FriendsCodeFailedMessage", "FriendsCodeFailedOK");
          return;
        }

        if (t.Result.playerOrPatch != null)
        {
          PersistentSingleton<PlayerManager>.Instance.UpdatePlayer(t.Result.playerOrPatch);
        }

        if (t.Result.validCode)
        {
          Context.EnteredCode = string.Empty;
          DialogManager.ShowLocalizedAlert("FriendsCodeSentTitle", "FriendsCodeSentMessage", "FriendsCodeSentOK");
        }
        else
        {
          DialogManager.ShowLocalizedAlert("FriendsCodeInvalidTitle", "FriendsCodeInvalidMessage", "FriendsCodeInvalidOK");
        }
      });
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
    /// A new player (a poll, or the reply to this screen's own request) rebuilds the shown tab
    /// when the allies changed.
    /// </summary>
    private void OnPlayerChanged(Player old, Player current)
    {
      if (!ViewModel.IsCurrent || _busy || current == null)
      {
        return;
      }

      if (old != null && AlliesKey(old) == AlliesKey(current))
      {
        return;
      }

      UpdateViewModel();
    }

    private void OnPlayerUnseenChanged(Player player)
    {
      UpdateUnseenContext();
    }

    private void OnView(AllyContext ally)
    {
      if (_busy)
      {
        return;
      }

      SetBusy(true);
      PersistentSingleton<PlayerManager>.Instance.LoadAlly(ally.Ally).ContinueWith(t =>
      {
        SetBusy(false);
        if (t.IsSuccess)
        {
          ally.SetPlayer(t.Result);
          CharacterSelectDialogModel.Show(CharacterSelectDialog, ally.Player);
        }
        else
        {
          DialogManager.ShowLocalizedAlert("AllyViewFailedTitle", "AllyViewFailedMessage", "AllyViewFailedOK");
        }
      });
    }

    private void OnGift(AllyContext ally)
    {
      if (!ally.CanGift)
      {
        return;
      }

      Send(new List<string> { ally.Ally.playerId }, Search.GiftToAllies, "AllyGiftFailed");
    }

    private void OnRequestAdd(AllyContext ally)
    {
      Send(new List<string> { ally.Ally.playerId }, Search.RequestAllies, "AllyRequestFailed");
    }

    private void OnRequestApprove(AllyContext ally)
    {
      Send(new List<string> { ally.Ally.playerId }, Search.ApproveAllies, "AllyApproveFailed");
    }

    private void OnRequestRefuse(AllyContext ally)
    {
      Send(new List<string> { ally.Ally.playerId }, Search.RefuseAllies, "AllyRefuseFailed");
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

    /// <summary>
    /// One search request for the given players; the reply is the updated player. The alert keys
    /// are the prefix followed by Title, Message and OK.
    /// </summary>
    private void Send(List<string> playerIds, System.Func<IEnumerable<string>, Foundation.Task<Proto.PlayerOrPatch>> request, string failedPrefix)
    {
      // With nobody to send to no request is made.
      if (_busy || playerIds.Count == 0)
      {
        return;
      }

      SetBusy(true);
      request(playerIds).ContinueWith(t =>
      {
        SetBusy(false);
        if (t.IsSuccess)
        {
          // The player change event rebuilds the tab.
          PersistentSingleton<PlayerManager>.Instance.UpdatePlayer(t.Result);
        }
        else
        {
          DialogManager.ShowLocalizedAlert(failedPrefix + "Title", failedPrefix + "Message", failedPrefix + "OK");
        }
      });
    }

    /// <summary>
    /// The players whose requests the requests tab lists (not the suggested ones).
    /// </summary>
    private List<string> SentRequestIds()
    {
      return _requests.Where(context => context.Ally.status == Proto.Ally.Status.Sent).Select(context => context.Ally.playerId).ToList();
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

      Context.FriendCode = player.Id;

      if (IsInAlliesTab)
      {
        UpdateAlliesTab(player);
      }
      else if (IsInRequestsTab)
      {
        UpdateRequestsTab(player);
      }
      else if (IsInConnectTab)
      {
        StartCoroutine(UpdateFacebookRoutine());
      }

      UpdateUnseenContext();
    }

    private void CleanupViewModel()
    {
      Singleton<UIController>.Instance.RemoveBackHandler(OnCustomBack);

      Context.Allies.Clear();
      Context.Requests.Clear();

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

      Context.AlliesCounter = player.UnseenApprovedAllies.Count();
      Context.RequestsCounter = player.UnseenRequestedAllies.Count();

      foreach (var context in _allies)
      {
        context.UpdateUnseen();
      }

      foreach (var context in _requests)
      {
        context.UpdateUnseen();
      }
    }

    private void SetBusy(bool value)
    {
      _busy = value;
      Singleton<UIController>.Instance.SetBusy(this, value);
    }

    /// <summary>
    /// What the lists show of each ally, so an unrelated player change does not restart them.
    /// </summary>
    private static string AlliesKey(Player player)
    {
      return string.Join(";", player.Data.allies.Select(a => a.playerId + ":" + a.status + ":" + a.nextGiftTime + ":" + a.nextUseTime).ToArray());
    }

    #endregion

    #region Allies Tab

    private void UpdateAlliesTab(Player player)
    {
      ScrollToTop(AlliesScrollView);

      foreach (var context in _allies)
      {
        context.Cleanup();
      }

      // Unseen first, then those with a gift ready, then by level and name.
      _allies = player.ApprovedAllies
        .Select(ally => new AllyContext(ally))
        .OrderByDescending(context => context.IsUnseen)
        .ThenByDescending(context => context.CanGift)
        .ThenByDescending(context => context.Level)
        .ThenBy(context => context.Name)
        .ToList();

      foreach (var context in _allies)
      {
        context.OnView += OnView;
        context.OnGift += OnGift;
      }

      Context.HasAllies = _allies.Count > 0;
      Context.CanGiftAll = _allies.Any(context => context.CanGift);

      StartCoroutine(RevealRoutine(_allies, Context.Allies));
    }

    #endregion

    #region Requests Tab

    private void UpdateRequestsTab(Player player)
    {
      ScrollToTop(RequestsScrollView);

      foreach (var context in _requests)
      {
        context.Cleanup();
      }

      var requests = player.RequestedAllies
        .Select(ally => new AllyContext(ally))
        .OrderByDescending(context => context.IsUnseen)
        .ThenBy(context => context.Name);
      var suggested = player.SuggestedAllies
        .Select(ally => new AllyContext(ally))
        .OrderByDescending(context => context.Level)
        .ThenBy(context => context.Name);
      _requests = requests.Concat(suggested).ToList();

      foreach (var context in _requests)
      {
        context.OnView += OnView;
        context.OnRequestAdd += OnRequestAdd;
        context.OnRequestApprove += OnRequestApprove;
        context.OnRequestRefuse += OnRequestRefuse;
      }

      Context.HasRequests = player.RequestedAllies.Any();

      StartCoroutine(RevealRoutine(_requests, Context.Requests));
    }

    #endregion

    /// <summary>
    /// Empties the bound list, then adds one row every DelayBetweenItems seconds.
    /// </summary>
    private IEnumerator RevealRoutine(List<AllyContext> contexts, EZData.Collection<AllyContext> target)
    {
      target.Clear();

      var wait = new WaitForSeconds(DelayBetweenItems);
      foreach (var context in contexts)
      {
        target.Add(context);
        yield return wait;
      }
    }

    /// <summary>
    /// The connect tab follows the Facebook session at once, then twice a second.
    /// </summary>
    private IEnumerator UpdateFacebookRoutine()
    {
      var wait = new WaitForSeconds(0.5f);
      while (true)
      {
        Context.Facebook.UpdateContext();
        yield return wait;
      }
    }
  }
}
