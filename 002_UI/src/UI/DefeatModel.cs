/*
 * Drives the defeat screen. After each UI state change it refreshes visibility and, while visible,
 * sets up either a PvE layout (countdown, dungeon title, rewards, revive and retreat costs) or a
 * PvP layout (stats, arena, player cards). PvP setup waits until OnDungeonFailed has stored the
 * result. Actions check that the player can afford the cost before calling DungeonManager, and a
 * shared busy flag blocks a second action until the call fails or the scene changes. When the
 * countdown expires, the rewards are forfeited and the upgrade hint may appear.
 */
using Foundation;
using Proto;
using Service;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dungeons;

namespace UI
{
  public class DefeatModel : UIModel
  {
    public GameObject Rewards;
    public GameObject ItemInfoDialog;
    public GameObject UpgradeHintDialog;

    public DefeatViewModel ViewModel { get; set; }
    public bool Visible { get { return Context.Visible; } set { Context.Visible = value; } }
    protected DefeatContext Context { get { return ViewModel.Context; } }

    /// <summary>
    /// Stored only by OnDungeonFailed during PvP runs; Initialize will not set up the PvP layout
    /// without it.
    /// </summary>
    private PlayerDungeonResult dungeonResult;
    /// <summary>
    /// Created the first time the PvE layout is set up and reset on later entries; it stays null
    /// until then, so Update skips it.
    /// </summary>
    private Countdown countdown;
    /// <summary>
    /// Taken from the value Losses.AddLoss returns each time Initialize gets past its guards.
    /// </summary>
    private bool showUpgradeHint;
    /// <summary>
    /// Set when an action request starts. Revive clears it on any result; the other actions clear
    /// it only on failure, because success changes the scene.
    /// </summary>
    private bool busy;

    public DefeatModel()
        : base()
    {
    }

    protected override void Start()
    {
      base.Start();

      Singleton<DungeonManager>.Instance.DungeonFailedEvent += OnDungeonFailed;

      Singleton<UIController>.Instance.StateChangedEvent += OnUIStateChanged;
      ViewModel.UpdateVisibility();
    }

    protected override void Update()
    {
      base.Update();

      if (countdown != null)
      {
        countdown.Update();
        SetTimeRemaining(countdown.Count);
      }

      // Advances the rewards context by the time of the current frame.
      if (Context.Rewards != null)
        Context.Rewards.Update(Time.deltaTime);
    }

    public void Revive()
    {
      if (busy)
        return;

      // Paused before the cost check so the timer cannot run out while the dialog or the request
      // is open. Both handlers of the can't-afford dialog resume it.
      countdown.Pause();

      if (!PersistentSingleton<PlayerManager>.Instance.LocalPlayer.CanAfford(Currency.HardCurrency, Context.ReviveCost))
      {
        DialogManager.ButtonClicked += OnCantAffordDialogOk;
        DialogManager.Cancelled += OnCantAffordDialogCancelled;
        DialogManager.ShowLocalizedAlert("DefeatReviveCantAffordDialogTitle", "DefeatReviveCantAffordDialogMessage", "DefeatReviveCantAffordDialogOK");
        return;
      }

      busy = true;

      // Revive keeps the run in the same scene, so a success switches the UI back to Dungeon. A
      // failure restarts the countdown.
      Singleton<DungeonManager>.Instance.Revive().ContinueWith(t =>
      {
        busy = false;

        if (t.IsFaulted)
        {
          countdown.Resume();
          return;
        }

        Singleton<UIController>.Instance.SetState(UIState.Dungeon);
      });
    }

    public void Retreat()
    {
      if (busy)
        return;

      countdown.Pause();

      if (!PersistentSingleton<PlayerManager>.Instance.LocalPlayer.CanAfford(Currency.HardCurrency, Context.RetreatCost))
      {
        DialogManager.ButtonClicked += OnCantAffordDialogOk;
        DialogManager.Cancelled += OnCantAffordDialogCancelled;
        DialogManager.ShowLocalizedAlert("DefeatRetreatCantAffordDialogTitle", "DefeatRetreatCantAffordDialogMessage", "DefeatRetreatCantAffordDialogOK");
        return;
      }

      busy = true;

      Singleton<DungeonManager>.Instance.Retreat().ContinueWith(t =>
      {
        if (t.IsFaulted)  // if success, expect a scene change
        {
          busy = false;
          countdown.Resume();
        }
      });
    }

    public void Retry()
    {
      if (busy)
        return;

      countdown.Pause();

      // Retry is paid in Energy at the location's replay cost, while revive and retreat are paid
      // in hard currency.
      if (!PersistentSingleton<PlayerManager>.Instance.LocalPlayer.CanAfford(Currency.Energy, Context.ReplayCost))
      {
        DialogManager.ButtonClicked += OnCantAffordDialogOk;
        DialogManager.Cancelled += OnCantAffordDialogCancelled;
        DialogManager.ShowLocalizedAlert("DefeatRetryCantAffordDialogTitle", "DefeatRetryCantAffordDialogMessage", "DefeatRetryCantAffordDialogOK");
        return;
      }

      busy = true;

      Singleton<DungeonManager>.Instance.Retry().ContinueWith(t =>
      {
        if (t.IsFaulted)  // if success, expect a scene change
        {
          busy = false;
          countdown.Resume();
        }
      });
    }

    public void Rematch()
    {
      if (busy)
        return;

      // Rematch and Next check the replay cost in VideoEnergy, and unlike the PvE actions they do
      // not pause the countdown.
      if (!PersistentSingleton<PlayerManager>.Instance.LocalPlayer.CanAfford(Currency.VideoEnergy, Context.ReplayCost))
      {
        DialogManager.ShowLocalizedAlert("DefeatRematchCantAffordDialogTitle", "DefeatRematchCantAffordDialogMessage", "DefeatRematchCantAffordDialogOK");
        return;
      }

      busy = true;

      // The replay task faults only when re-entering the dungeon fails, so busy is released only
      // in that case.
      Replay().ContinueWith(t =>
      {
        if (t.IsFaulted)
          busy = false;
      });
    }

    public void Next()
    {
      if (busy)
        return;

      if (!PersistentSingleton<PlayerManager>.Instance.LocalPlayer.CanAfford(Currency.VideoEnergy, Context.ReplayCost))
      {
        DialogManager.ShowLocalizedAlert("DefeatNextCantAffordDialogTitle", "DefeatNextCantAffordDialogMessage", "DefeatNextCantAffordDialogOK");
        return;
      }

      busy = true;

      Replay().ContinueWith(t =>
      {
        if (t.IsFaulted)
          busy = false;
      });
    }

    public void Abandon()
    {
      if (busy)
        return;

      countdown.Pause();
      busy = true;

      // Abandon has no cost check; it pauses the timer and sends the request straight away.
      Singleton<DungeonManager>.Instance.Abandon(UIState.None).ContinueWith(t =>
        {
          if (t.IsFaulted)    // if success, expect a scene change
          {
            busy = false;
            countdown.Resume();
          }
        });
    }

    /// <summary>
    /// Continue shows the upgrade hint if this loss triggered it, and otherwise leaves the dungeon.
    /// </summary>
    public void Continue()
    {
      if (showUpgradeHint)
        UpgradeHintDialogModel.Show(UpgradeHintDialog, true);
      else
        Singleton<SceneManager>.Instance.ExitDungeon();
    }

    private void OnCantAffordDialogOk(string button)
    {
      countdown.Resume();
    }

    private void OnCantAffordDialogCancelled()
    {
      countdown.Resume();
    }

    private void OnUIStateChanged(UIController controller)
    {
      ViewModel.UpdateVisibility();

      if (Visible)
        Singleton<DialogManager>.Instance.Close();

      // Initialize returns at once when the screen is hidden, so only changes that leave it
      // visible rebuild the layout.
      Initialize();
    }

    private void OnDungeonFailed(PlayerDungeonResult result)
    {
      // Only PvP results are kept; PvE setup does not need them.
      if (!Singleton<DungeonManager>.Instance.Simulator.IsPvP)
        return;

      dungeonResult = result;
      // Either this event or the state change can arrive second, and whichever does completes the
      // PvP setup.
      Initialize();
    }

    private void OnCountdownComplete()
    {
      if (Context.Rewards != null)
        Context.Rewards.ForfeitRewards();

      if (showUpgradeHint)
        UpgradeHintDialogModel.Show(UpgradeHintDialog, false);
    }

    /// <summary>
    /// The timer stays paused while item details are open; both the confirm and the cancel
    /// callbacks resume it.
    /// </summary>
    private void OnRewardItemClicked(ItemContext itemContext)
    {
      countdown.Pause();
      ItemInfoDialogModel.Show(ItemInfoDialog, itemContext, true, (item) =>
      {
        countdown.Resume();
      }, (item) =>
      {
        countdown.Resume();
      });
    }

    private void Initialize()
    {
      if (!Visible)
        return;

      Context.IsPvP = Singleton<DungeonManager>.Instance.Simulator.IsPvP;

      // In PvP, setup stops here until OnDungeonFailed supplies the result and calls Initialize
      // again.
      if (Context.IsPvP && dungeonResult == null)
        return;

      // Counts a loss on every initialization that gets this far.
      showUpgradeHint = Singleton<DungeonManager>.Instance.Losses.AddLoss();

      if (Context.IsPvP)
        InitializePvP();
      else
        InitializePvE();
    }

    private void InitializePvE()
    {
      InitializeCountdown();
      InitializeDungeon();
      InitializeRewards();

      var content = PersistentSingleton<ContentManager>.Instance.Content;
      // The numeric constants are cast to int, so any fraction is dropped.
      Context.ReviveCost = (int)content.GetNumericConstant("REVIVE_HARD_CURRENCY_COST");
      Context.RetreatCost = (int)content.GetNumericConstant("RETREAT_HARD_CURRENCY_COST");
    }

    private void InitializePvP()
    {
      InitializeStats();
      InitializeArena();
      InitializePlayers();
      // PvP has no countdown, so the time shown is fixed at 1.
      SetTimeRemaining(1);
    }

    private void InitializeArena()
    {
      var content = PersistentSingleton<ContentManager>.Instance.Content;
      var location = content.DungeonLocations[Singleton<DungeonManager>.Instance.LocationId];
      Context.ReplayCost = location.energyCost;
      Context.IsRanked = location.arenaType == MapLocation.ArenaType.Ranked;
      Context.Title = Context.IsRanked ? Localization.Get("VictoryLeagueMatch") : Localization.Get("VictoryCasualMatch");
    }

    private void InitializePlayers()
    {
      // Player1 is built from opponentArenaResult.opponent and Player2 from arenaResult.opponent,
      // in that order.
      Context.Player1 = new AllyContext(dungeonResult.arenaResult.opponentArenaResult.opponent, Context.IsRanked);
      Context.Player2 = new AllyContext(dungeonResult.arenaResult.arenaResult.opponent, Context.IsRanked);

      // Player1 counts as the winner for every outcome other than LOSE, and Player2 always gets
      // the opposite.
      Context.Player1.Victory = dungeonResult.arenaResult.arenaResult.outcome != ArenaResult.Outcome.LOSE;
      Context.Player2.Victory = !Context.Player1.Victory;

      if (Context.IsRanked)
      {
        int points = dungeonResult.arenaResult.arenaResult.points;
        int oppPoints = dungeonResult.arenaResult.opponentArenaResult.points;

        // Reads Player1's current points before the next line replaces them with the change. For
        // example, 120 and -30 give "90" followed by "(-30)" in color markup; 20 and -30 are
        // clamped to 0.
        int total = Mathf.Max(0, Context.Player1.RankingPoints + points);
        Context.RankingPoints = total + (points < 0 ? " [FF0000](" + points + ")[-]" : string.Empty);
        Context.Player1.RankingPoints = points;
        Context.Player2.RankingPoints = oppPoints;
      }
      else
      {
        // only show player outcomes in Friendly matches, the big label will show the match outcome
        Context.Player1.ShowOutcome = true;
        Context.Player2.ShowOutcome = true;
      }

      Context.Player1.OnShow();
      Context.Player2.OnShow();
    }

    private void InitializeCountdown()
    {
      // The countdown is created once, with its duration taken from content (0 if the constant is
      // missing), and its completion handler is attached only that one time.
      if (countdown == null)
      {
        var content = PersistentSingleton<ContentManager>.Instance.Content;
        float duration = (float)content.GetNumericConstant("DUNGEON_DEFEAT_COUNTDOWN_DURATION", 0);
        countdown = new Countdown(duration);
        countdown.CompleteEvent += OnCountdownComplete;
      }
      else
        countdown.Reset();

      SetTimeRemaining(countdown.Count);
    }

    private void InitializeDungeon()
    {
      var content = PersistentSingleton<ContentManager>.Instance.Content;
      var location = content.DungeonLocations[Singleton<DungeonManager>.Instance.LocationId];

      Context.Title = Localization.Get(location.name);
      // The affinity is passed to the context as an int.
      Context.DungeonAffinity = (int)location.affinity;
      Context.ShowDungeonAffinity = true;
      Context.ReplayCost = location.energyCost;
    }

    private void InitializeStats()
    {
      Context.SpellsUsed = Singleton<DungeonManager>.Instance.LeftPlayer.SpellsUsed;
      Context.DamagePerSecond = Singleton<DungeonManager>.Instance.LeftPlayer.Simulator.GetDamagePerSecond();
      // The highest damage dealt is rounded to a whole number for display.
      Context.BiggestHit = Singleton<DungeonManager>.Instance.LeftPlayer.Simulator.HighestAppliedDamage.RoundToInt();
    }

    private void InitializeRewards()
    {
      // Built once and reused. Its click handler and its InventoryFull flag are therefore set only
      // on the first defeat.
      if (Context.Rewards == null)
      {
        Context.Rewards = new RewardsContext(Rewards, false);
        Context.Rewards.RewardItemClickedEvent += OnRewardItemClicked;
        Context.Rewards.InventoryFull = PersistentSingleton<PlayerManager>.Instance.LocalPlayer.InventoryFull;
      }

      var rewards = Context.Rewards;
      rewards.Active = true;
      rewards.ShowCurrency = false;
      rewards.SetItemDelay(0.5f);
      rewards.ShowLooting = false;
      rewards.ShowRewardsPanel();

      UIPanel panel = rewards.Panel.GetComponent<UIPanel>();
      panel.sortingOrder = 2;

      // Cleared before refilling, so a reused context shows only the current dungeon's rewards.
      rewards.Clear();
      rewards.AddRewards(Singleton<DungeonManager>.Instance.Rewards);
    }

    private void SetTimeRemaining(int time)
    {
      ViewModel.Context.TimeRemaining = time;
      // The value is in seconds; for example, 75 becomes a TimeSpan of 1 minute 15 seconds, which
      // is formatted with the localized clock format.
      ViewModel.Context.TimeRemainingLabel = Localize.TimeSpan("TimeSpanClockFormat", TimeSpan.FromSeconds(time));
    }

    /// <summary>
    /// Wraps ReplayRoutine in a task: the coroutine completes the source, and callers attach
    /// continuations to it.
    /// </summary>
    private Task<bool> Replay()
    {
      TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
      StartCoroutine(ReplayRoutine(tcs));
      return tcs.Task;
    }

    private IEnumerator ReplayRoutine(TaskCompletionSource<bool> tcs)
    {
      Task<PlayerOrPatch> enter = PersistentSingleton<ServiceManager>.Instance.Campaign.ReEnterDungeon();
      // Polls once per frame, at the end of the frame, until re-entry finishes.
      while (!enter.IsCompleted)
        yield return new WaitForEndOfFrame();

      if (enter.IsFaulted)
      {
        // A failed re-entry faults the returned task, which lets Rematch or Next release busy.
        tcs.SetException(enter.Exception);
        yield break;
      }

      // The player data from re-entry is applied before the replay begins.
      Task updatePlayerTask = PersistentSingleton<PlayerManager>.Instance.UpdatePlayer(enter.Result);
      while (!updatePlayerTask.IsCompleted)
        yield return new WaitForEndOfFrame();

      Singleton<SceneManager>.Instance.Replay();
    }
  }
}
