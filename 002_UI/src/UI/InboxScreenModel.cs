/*
 * Drives the inbox screen: it rebuilds the gift or message list for the selected tab, reveals the
 * entries one by one, claims gifts through the item service and keeps the unseen counters current.
 * Start subscribes to UI state changes and player events. When this screen becomes the current
 * state, the list is rebuilt and a back handler is added; when it stops being current, the bound
 * lists are cleared and the handler removed. A shared _busy flag, held around each server claim
 * and reward display, makes tab switches, back, viewing and claiming do nothing until that work
 * ends, after which the tab is rebuilt from the updated player.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Proto;
using Service;
using UnityEngine;
using Player = Service.Player;

namespace UI
{
  public class InboxScreenModel : MainScreenModel, IInboxScreenModel
  {
    public const float InitialRevealDelay = 0.5f;
    /// <summary>
    /// Seconds between adding consecutive entries to a bound collection; at 0.1, a list of 20
    /// entries takes about 2 seconds to appear in full.
    /// </summary>
    public const float DelayBetweenItems = 0.1f;

    public GameObject MessageDialog;
    public GameObject LoginRewardsDialog;

    public UIScrollView MessagesScrollView;
    public UIScrollView GiftsScrollView;

    public InboxScreenViewModel ViewModel { get; set; }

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
      // Unsubscribes from the player events only while a PlayerManager instance still exists.
      if (PersistentSingleton<PlayerManager>.HasExistingInstance)
      {
        PersistentSingleton<PlayerManager>.Instance.PlayerChangeEvent -= OnPlayerChanged;
        PersistentSingleton<PlayerManager>.Instance.PlayerUnseenChangeEvent -= OnPlayerUnseenChanged;
      }
    }

    protected override bool IsCurrent
    {
      get { return ViewModel.IsCurrent; }
    }

    private InboxScreenContext Context
    {
      get { return ViewModel.Context; }
    }

    private bool _busy = false;
    /// <summary>
    /// Frame number of the last SetBusy call. OnPlayerChanged ignores player changes made in that
    /// same frame, such as the UpdatePlayer that directly follows a claim, because the reward flow
    /// rebuilds the view itself afterwards.
    /// </summary>
    private int _lastBusyChange = -1;

    /// <summary>
    /// Any index other than 0 or 1 matches neither tab, so UpdateViewModel would then refresh only
    /// the counters.
    /// </summary>
    private bool IsInGiftsTab { get { return Context.TabIndex == 0; } }
    private bool IsInMessagesTab { get { return Context.TabIndex == 1; } }

    public void SelectGifts()
    {
      if (_busy)
      {
        return;
      }

      Context.TabIndex = 0;
      UpdateViewModel();
    }

    public void SelectMessages()
    {
      if (_busy)
      {
        return;
      }

      Context.TabIndex = 1;
      UpdateViewModel();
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
    /// Claims every gift in the current _gifts list with a single request; with no gifts, nothing
    /// is sent and busy is never set.
    /// </summary>
    public void ClaimAllGifts()
    {
      if (_busy)
      {
        return;
      }

      var codes = _gifts.Select(a => a.Message.id).ToList();
      if (codes.Count == 0)
      {
        return;
      }

      SetBusy(true);
      PersistentSingleton<ServiceManager>.Instance.Item.ClaimMessages(codes)
        .ContinueWith(t =>
        {
          // Busy is cleared before the result is handled; on success OpenRewards sets it again
          // until the reward display has finished.
          SetBusy(false);
          if (t.IsSuccess)
          {
            PersistentSingleton<PlayerManager>.Instance.UpdatePlayer(t.Result.playerOrPatch);
            OpenRewards(t.Result, "GiftClaimedMessageFormat", "GiftClaimedTitle", "GiftClaimedOK");
          }
          else
          {
            DialogManager.ShowLocalizedAlert("AllyClaimAllGiftsFailedTitle",
                                             "AllyClaimAllGiftsFailedMessage",
                                             "AllyClaimAllGiftsFailedOK");
          }
        });
    }

    /// <summary>
    /// Not guarded by _busy. The full-inventory check comes first, so a full inventory shows its
    /// own message even when no rewards are waiting.
    /// </summary>
    public void ShowLoginRewards()
    {
      var player = PersistentSingleton<PlayerManager>.Instance.LocalPlayer;
      if (player.InventoryFull)
      {
        DialogManager.ShowLocalizedOk("LoginRewardsInventoryFull");
        return;
      }

      if (!player.LoginRewards.Any())
      {
        DialogManager.ShowLocalizedOk("LoginRewardsNone");
        return;
      }

      LoginRewardDialogModel.Show(LoginRewardsDialog);
    }

    /// <summary>
    /// Rebuilds the current tab whenever any UI state change leaves this screen current, and clears
    /// the lists whenever it does not.
    /// </summary>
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
    /// Rebuilds only when the unseen count changed for the tab on display; for example, a new gift
    /// arriving while the messages tab is shown causes no rebuild here.
    /// </summary>
    private void OnPlayerChanged(Player old, Player current)
    {
      var changedThisFrame = _lastBusyChange == Time.frameCount;
      if (!ViewModel.IsCurrent || changedThisFrame) { return; }

      var giftChanged = (old.UnseenGiftMessages.Count() != current.UnseenGiftMessages.Count());
      var inboxChanged = (old.UnseenInboxMessages.Count() != current.UnseenInboxMessages.Count());

      if (giftChanged && IsInGiftsTab)
      {
        UpdateViewModel();
      }
      else if (inboxChanged && IsInMessagesTab)
      {
        UpdateViewModel();
      }
    }

    private void OnPlayerUnseenChanged(Player player)
    {
      UpdateUnseenContext();
    }

    private void OnViewMessage(MessageContext context)
    {
      if (_busy) { return; }

      MessageDialogModel.Show(MessageDialog, context.Message);
    }

    /// <summary>
    /// The Claimed check stops a second request for the same entry; Claimed is set only when the
    /// server call succeeds.
    /// </summary>
    private void OnClaimGift(MessageContext context)
    {
      if (_busy || context.Claimed) { return; }

      SetBusy(true);

      var codes = new[] { context.Message.id };
      PersistentSingleton<ServiceManager>.Instance.Item.ClaimMessages(codes.ToList())
        .ContinueWith(t =>
        {
          SetBusy(false);
          if (t.IsSuccess)
          {
            PersistentSingleton<PlayerManager>.Instance.UpdatePlayer(t.Result.playerOrPatch);
            context.Claimed = true;
            OpenRewards(t.Result, "GiftClaimedMessageFormat", "GiftClaimedTitle", "GiftClaimedOK");
          }
          else
          {
            DialogManager.ShowLocalizedAlert("AllyClaimGiftFailedTitle",
                                             "AllyClaimGiftFailedMessage",
                                             "AllyClaimGiftFailedOK");
          }
        });
    }

    /// <summary>
    /// StopAllCoroutines halts any reveal still in progress, so entries from an older list are not
    /// added after the new one starts.
    /// </summary>
    private void UpdateViewModel()
    {
      Singleton<UIController>.Instance.AddBackHandler(OnCustomBack);
      StopAllCoroutines();

      if (IsInGiftsTab)
      {
        UpdateGiftsTab();
      }
      else if (IsInMessagesTab)
      {
        UpdateMessagesTab();
      }

      UpdateUnseenContext();
    }

    /// <summary>
    /// Only the bound collections are cleared; _gifts, _messages and their handlers stay in place
    /// until the next rebuild replaces them.
    /// </summary>
    private void CleanupViewModel()
    {
      Singleton<UIController>.Instance.RemoveBackHandler(OnCustomBack);

      Context.Gifts.Clear();
      Context.Messages.Clear();

      StopAllCoroutines();
    }

    /// <summary>
    /// Returns false while busy, so the back press is reported as not handled here.
    /// </summary>
    private bool OnCustomBack(UIController controller)
    {
      if (_busy) { return false; }

      Back();
      return true;
    }

    /// <summary>
    /// The gifts counter includes login rewards: 2 unseen gifts and 1 unseen login reward give
    /// LoginRewardsCounter 1 and GiftsCounter 3.
    /// </summary>
    private void UpdateUnseenContext()
    {
      var player = PersistentSingleton<PlayerManager>.Instance.LocalPlayer;
      if (player == null) { return; }

      Context.LoginRewardsCounter = player.UnseenLoginRewards.Count();
      Context.GiftsCounter = player.UnseenGiftMessages.Count() + Context.LoginRewardsCounter;
      Context.MessagesCounter = player.UnseenInboxMessages.Count();

      foreach (var item in _gifts)
      {
        item.UpdateUnseen();
      }

      foreach (var item in _messages)
      {
        item.UpdateUnseen();
      }
    }

    /// <summary>
    /// Records the frame of the change for OnPlayerChanged and reports the busy state to the
    /// UIController under this model.
    /// </summary>
    private void SetBusy(bool value)
    {
      _busy = value;
      _lastBusyChange = Time.frameCount;

      Singleton<UIController>.Instance.SetBusy(this, value);
    }

    private List<MessageContext> _gifts = new List<MessageContext>();
    /// <summary>
    /// Gifts are sorted oldest first by Sent, while messages are sorted newest first. The handlers
    /// on the old contexts are cleared before the list is replaced, so stale entries no longer call
    /// back into this model.
    /// </summary>
    private void UpdateGiftsTab()
    {
      ScrollToTop(GiftsScrollView);

      foreach (var item in _gifts) { UnregisterMessageContext(item); }

      var player = PersistentSingleton<PlayerManager>.Instance.LocalPlayer;
      _gifts = player.Gifts
        .Select(gift => new MessageContext(gift))
        .OrderBy((context) => context.Sent)
        .ToList();

      Context.HasGifts = _gifts.Count > 0;

      foreach (var item in _gifts)
      {
        RegisterMessageContext(item);
      }

      // The routine is started by name so that it can be stopped by the same name, which ends an
      // earlier reveal of this tab before the new one begins.
      StopCoroutine("UpdateGiftsTabRoutine");
      StartCoroutine("UpdateGiftsTabRoutine");
    }

    /// <summary>
    /// Clears the bound list, then adds one entry per DelayBetweenItems wait, in the order already
    /// set in _gifts.
    /// </summary>
    private IEnumerator UpdateGiftsTabRoutine()
    {
      Context.Gifts.Clear();

      var wait = new WaitForSeconds(DelayBetweenItems);
      foreach (var context in _gifts)
      {
        Context.Gifts.Add(context);
        yield return wait;
      }
    }

    private List<MessageContext> _messages = new List<MessageContext>();
    private void UpdateMessagesTab()
    {
      ScrollToTop(MessagesScrollView);

      foreach (var item in _messages) { UnregisterMessageContext(item); }

      var player = PersistentSingleton<PlayerManager>.Instance.LocalPlayer;
      _messages = player.Messages
        .Select(message => new MessageContext(message))
        .OrderByDescending((context) => context.Sent)
        .ToList();

      Context.HasMessages = _messages.Count > 0;

      foreach (var item in _messages)
      {
        RegisterMessageContext(item);
      }

      StopCoroutine("UpdateMessagesTabRoutine");
      StartCoroutine("UpdateMessagesTabRoutine");
    }

    private IEnumerator UpdateMessagesTabRoutine()
    {
      Context.Messages.Clear();

      var wait = new WaitForSeconds(DelayBetweenItems);
      foreach (var context in _messages)
      {
        Context.Messages.Add(context);
        yield return wait;
      }
    }

    private void RegisterMessageContext(MessageContext context)
    {
      context.OnView += OnViewMessage;
      context.OnClaimGift += OnClaimGift;
    }

    /// <summary>
    /// Assigning null removes every subscriber of these delegates, not only the ones that
    /// RegisterMessageContext added.
    /// </summary>
    private void UnregisterMessageContext(MessageContext context)
    {
      context.OnView = null;
      context.OnClaimGift = null;
    }

    /// <summary>
    /// Keeps the screen busy for the whole reward display, then rebuilds the current tab whatever
    /// the outcome of the reward task, so claimed gifts drop out of the list.
    /// </summary>
    private void OpenRewards(PlayerPackOpenResult result, string format, string title, string ok)
    {
      SetBusy(true);
      Singleton<RewardManager>.Instance.OpenRewards(
        result.rewards,
        format,
        title,
        ok)
        .ContinueWith(t =>
        {
          SetBusy(false);

          UpdateViewModel();
        });
    }
  }
}
