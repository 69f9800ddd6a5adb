/*
 * Drives the end-of-dungeon victory screen: it stores the dungeon result, fills the screen's
 * context once the screen is visible, and handles its buttons. Start hooks dungeon completion and
 * UI state changes, and both paths call Initialize. Initialize fills the context only when the
 * screen is visible and a result is stored, so the two events may arrive in either order. PvE
 * results fill title, completion, stats and animated rewards, while PvP results fill stats, arena
 * data and both player panels. Continue, Rematch, Next and Share share a busy flag that blocks
 * overlapping actions.
 */
using System;
using System.Collections;
using UnityEngine;
using Dungeons;
using Stories;
using Proto;
using Service;
using Foundation;
using Player = Service.Player;

namespace UI
{
	public class VictoryModel : UIModel
	{
		/// <summary>
		/// Forwards to the context obtained through ViewModel, so ViewModel must be assigned before
		/// any read.
		/// </summary>
		public bool Visible
		{
			get{ return Context.Visible; }
			set{ Context.Visible = value; }
		}

		public VictoryViewModel ViewModel
		{
			get;
			set;
		}
		
		protected VictoryContext Context
		{
			get { return ViewModel.Context; }
		}
		
		protected override void Start()
		{
			base.Start();
			
			Singleton<DungeonManager>.Instance.DungeonCompleteEvent += OnDungeonComplete;
			Singleton<UIController>.Instance.StateChangedEvent += OnUIStateChanged;

			// ViewModel must already be set here, since Start calls UpdateVisibility on it.
			ViewModel.UpdateVisibility();
		}

		protected override void Update()
		{
			base.Update();

			// Rewards is only created for PvE results, so PvP screens skip this tick.
			if (Context.Rewards != null)
			{
				Context.Rewards.Update(Time.deltaTime);
			}
		}

		#region Public Methods
		
		public void Continue()
		{
			// The first matching branch wins: a level up, then an unfinished character-creation
			// section, then a story page, then the map. busy is never cleared in this method, so
			// later presses are ignored.
			if (busy) return;
			busy = true;

			if (levelUp)
			{				
				Singleton<UIController>.Instance.SetState(UIState.LevelUp);
			}
			else if (Singleton<StoryManager>.Instance.CharacterCreationSection != null && 
			         !Singleton<StoryManager>.Instance.CharacterCreationSection.PreviouslyCompleted)
			{
				Singleton<UIController>.Instance.SetState(UIState.Character);
			}
			else if (Singleton<StoryManager>.Instance.ShowPageAfterVictory)
			{
				Singleton<UIController>.Instance.SetState(UIState.Story);
				// Subscribed before the story event is sent, so a completion raised during
				// SendStoryEvent still reaches the handler, which unsubscribes itself after one
				// call.
				Singleton<StoryManager>.Instance.SectionCompleteEvent += OnStorySectionComplete;				
				Singleton<StoryManager>.Instance.SendStoryEvent("VictoryContinue");
			}
			else
			{
				ContinueToMap();
			}
		}
		
		public void Rematch()
		{
			if (busy) return;

			Player player = PersistentSingleton<PlayerManager>.Instance.LocalPlayer;
			int replayCost = Context.ReplayCost;
			// The cost is the location's energy cost stored during initialization. If the player
			// cannot afford it, an alert is shown and busy stays false.
			bool canAfford = player.CanAfford(Currency.CurrencyEnergy, replayCost);
			if (canAfford == false)
			{
				DialogManager.ShowLocalizedAlert("VictoryRematchCantAffordDialogTitle", "VictoryRematchCantAffordDialogMessage", "VictoryRematchCantAffordDialogOK");
				return;
			}
			
			busy = true;
			// busy is released only if the replay task faults, so the player can try again after a
			// failed request.
			Replay().ContinueWith(t =>
			{
				if (t.IsFaulted) busy = false;
			});
		}
		
		public void Next()
		{
			// Same flow as Rematch apart from the alert text keys.
			if (busy) return;

			Player player = PersistentSingleton<PlayerManager>.Instance.LocalPlayer;
			int replayCost = Context.ReplayCost;
			bool canAfford = player.CanAfford(Currency.CurrencyEnergy, replayCost);
			if (canAfford == false)
			{
				DialogManager.ShowLocalizedAlert("VictoryNextCantAffordDialogTitle", "VictoryNextCantAffordDialogMessage", "VictoryNextCantAffordDialogOK");
				return;
			}
			
			busy = true;
			Replay().ContinueWith(t =>
			{
				if (t.IsFaulted) busy = false;
			});
		}

		public void Share()
		{
			if (busy) return;

			// Sharing does nothing until the sharing service reports it is initialized.
			if (PersistentSingleton<FacebookManager>.Instance.Initialized == false) return;
			
			// Build the parameters to the dialog.
			string link = Localization.Get("VictoryShareFacebookLinkUrl");
			string linkName = Localization.Get("VictoryShareFacebookLinkName");
			string linkCaption = Localization.Get("VictoryShareFacebookLinkCaption");
			// The description names Player2, which only the PvP path fills.
			string linkDescription = Localization.Format("VictoryShareFacebookLinkDescriptionFormat", Context.Player2.Name);
			string picture = Localization.Get("VictoryShareFacebookPictureUrl");
			
			// And show the feed dialog.
			busy = true;
			PersistentSingleton<FacebookManager>.Instance.Post(link, linkName, linkCaption, linkDescription, picture, string.Empty)
				.ContinueWith(t =>
				{
					// busy is cleared on every outcome. A fault logs out and shows an alert, and a
					// true result disables sharing so the button cannot post again.
					busy = false;
					if (t.IsFaulted)
					{
						PersistentSingleton<FacebookManager>.Instance.Logout();
						DialogManager.ShowLocalizedAlert("VictoryShareFacebookFailedTitle", "VictoryShareFacebookFailedMessage", "VictoryShareFacebookFailedOK");
					} 
					else if (t.Result)
					{
						Context.ShareEnabled = false;
					}
				});
		}

		#endregion		
		
		#region Private Methods		
		
		private void OnUIStateChanged(UIController controller)
		{
			ViewModel.UpdateVisibility();

			// When the screen becomes visible, any open dialog is closed. Initialize then reruns
			// on each state change while the screen is visible and a result is stored.
			if (Visible == true)
			{
				Singleton<DialogManager>.Instance.Close();
			}

			Initialize();
		}

		private void OnDungeonComplete(PlayerDungeonResult result)
		{
			// The result is kept so that a later state change can still initialize the screen if
			// it is not visible yet.
			dungeonResult = result;
			Initialize();
		}

		private void OnRewardItemClicked(ItemContext itemContext)
		{
			ItemInfoDialogModel.Show(ItemInfoDialog, itemContext, true);
		}
		
		private void OnStorySectionComplete()
		{
			Singleton<StoryManager>.Instance.SectionCompleteEvent -= OnStorySectionComplete;			
			TaskManager.StartRoutine(ContinueFromStory());
		}

		private void Initialize()
		{		
			if (Visible == false || dungeonResult == null) return;
			
			Context.IsPvP = Singleton<DungeonManager>.Instance.Simulator.IsPvP;
			// A victory resets the consecutive-loss count.
			Singleton<DungeonManager>.Instance.Losses.ResetConsecutiveLosses();
			
			if (Context.IsPvP)
			{
				InitializePvP(); 
			}
			else
			{
				InitializePvE();
			}
		}

		private void InitializePvE()
		{
			// InitializeCompletion must run before InitializeRewards, because the reward delays
			// count its completion flags.
			InitializeDungeon();
			InitializeCompletion();
			InitializeStats();
			InitializeRewards();
		}
		
		private void InitializePvP()
		{
			// InitializeArena runs before InitializePlayers because the player panels read
			// IsRanked.
			InitializeStats();
			InitializeArena();
			InitializePlayers();
		}
		
		private void InitializeArena()
		{
			// Get the dungeon data.
			Service.Content content = PersistentSingleton<ContentManager>.Instance.Content;
			MapLocation location = content.DungeonLocations[Singleton<DungeonManager>.Instance.LocationId];
			
			Context.ReplayCost = location.energyCost;
			Context.IsRanked = location.arenaType == MapLocation.ArenaType.ARENA_RANKED;
			Context.Title = Context.IsRanked ? Localization.Get("VictoryLeagueMatch") : Localization.Get("VictoryCasualMatch");
		}
		
		private void InitializePlayers()
		{
			// Populate the players.
			Context.Player1 = new AllyContext(dungeonResult.arenaResult.opponentArenaResult.opponent, Context.IsRanked);
			// Player1 is built from the opponent entry of the opponent's arena result, and Player2
			// from the opponent entry of the local result.
			Context.Player2 = new AllyContext(dungeonResult.arenaResult.arenaResult.opponent, Context.IsRanked);
			// Any outcome other than LOSE marks Player1 as the victor, and Player2 gets the
			// opposite; sharing is offered only when Player1 won.
			Context.Player1.Victory = dungeonResult.arenaResult.arenaResult.outcome != ArenaResult.Outcome.LOSE;
			Context.Player2.Victory = !Context.Player1.Victory;
			Context.ShareEnabled = Context.Player1.Victory;

			if (Context.IsRanked)
			{
				int points1 = dungeonResult.arenaResult.arenaResult.points;
				int points2 = dungeonResult.arenaResult.opponentArenaResult.points;
				// The total is read before Player1's RankingPoints is overwritten with the change.
				// Example: 1200 + 15 shows 1215 with a colored (+15) suffix. 20 - 30 clamps to 0
				// with no suffix, since only positive changes get one.
				int rankingPoints = Mathf.Max(0, Context.Player1.RankingPoints + points1);
				Context.RankingPoints = rankingPoints + (points1 > 0 ? " [00FF00](+" + points1 + ")[-]" : string.Empty);
				// From here on, both player panels hold the point change rather than a total.
				Context.Player1.RankingPoints = points1;
				Context.Player2.RankingPoints = points2;
			}
			else
			{
				// Casual matches show the outcome instead of points.
				Context.Player1.ShowOutcome = true;
				Context.Player2.ShowOutcome = true;
			}
			
			Context.Player1.OnShow();
			Context.Player2.OnShow();
		}
		
		private void InitializeDungeon()
		{
			// Get the dungeon data.
			Service.Content content = PersistentSingleton<ContentManager>.Instance.Content;
			MapLocation location = content.DungeonLocations[Singleton<DungeonManager>.Instance.LocationId];
			Context.Title = Localization.Get(location.name);
			Context.DungeonAffinity = (int)location.affinity;
			Context.ShowDungeonAffinity = true;
			Context.ReplayCost = location.energyCost;
		}

		private void InitializeRewards()
		{
			RewardsContext rewardsContext = new RewardsContext(Rewards, false);
			
			Context.Rewards = rewardsContext;
			Context.Rewards.InventoryFull = PersistentSingleton<PlayerManager>.Instance.LocalPlayer.InventoryFull;
			rewardsContext.RewardItemClickedEvent += OnRewardItemClicked;
			rewardsContext.Active = true;
			rewardsContext.ShowXp = true;
			rewardsContext.ShowRewardsPanel();

			// Old values come from the local player's stored data and new values from the result.
			// levelUp compares the two levels and later steers Continue.
			int oldXp = PersistentSingleton<PlayerManager>.Instance.LocalPlayer.Data.xp;
			int oldRequiredXp = PersistentSingleton<PlayerManager>.Instance.LocalPlayer.Data.requiredXP;
			int newXp = dungeonResult.xp;
			int newRequiredXp = dungeonResult.requiredXp;
			int oldLevel = PersistentSingleton<PlayerManager>.Instance.LocalPlayer.Data.level;
			int newLevel = dungeonResult.newLevel;
			levelUp = newLevel > oldLevel;

			// Add delays for the number of completions
			float completionDelay = 1f + GetCompletionCount() * 0.5f;
			rewardsContext.SetXPDelay(completionDelay);
			rewardsContext.SetItemDelay(completionDelay + (newLevel - oldLevel) + 0.5f);

			UIPanel panel = rewardsContext.Panel.GetComponent<UIPanel>();
			panel.sortingOrder = 2; 
			
			// Rewards and XP are added after both delays are set.
			rewardsContext.AddRewards(dungeonResult.rewards);
			rewardsContext.AddXp(oldXp, oldRequiredXp, newXp, newRequiredXp, oldLevel, newLevel);
		}
		
		private void InitializeCompletion()
		{
			// Completion1 is always true on this screen; the other two flags come from the dungeon
			// result.
			Context.Completion1 = true;
			Context.Completion2 = dungeonResult.dungeon.heroesSurvived;
			Context.Completion3 = dungeonResult.dungeon.timeMet;
			Context.BonusGold = dungeonResult.bonusGold;
			Context.BonusXp = dungeonResult.bonusXP;
		}
		
		private void InitializeStats()
		{
			Context.SpellsUsed = Singleton<DungeonManager>.Instance.LeftPlayer.SpellsUsed;
			Context.DamagePerSecond = Singleton<DungeonManager>.Instance.LeftPlayer.Simulator.GetDamagePerSecond();
			// The highest damage is a fixed-point value rounded to an integer for display.
			Context.BiggestHit = Fixed.RoundToInt(Singleton<DungeonManager>.Instance.LeftPlayer.Simulator.HighestAppliedDamage);
			
			int seconds = Singleton<DungeonManager>.Instance.Simulator.TimeSeconds;
			Context.TimeTaken = Localize.TimeSpan("TimeSpanMinutesFormat", TimeSpan.FromSeconds(seconds));
		}
		
		/// <summary>
		/// Returns 0 to 3, counting one for each completion flag set.
		/// </summary>
		private int GetCompletionCount()
		{
			int count = 0;
			count += Context.Completion1 ? 1 : 0;
			count += Context.Completion2 ? 1 : 0;
			count += Context.Completion3 ? 1 : 0;
			
			return count;
		}

		/// <summary>
		/// Shows the loading state and waits frame by frame until the story manager is no longer
		/// busy, then leaves for the map.
		/// </summary>
		private IEnumerator ContinueFromStory()
		{
			Singleton<UIController>.Instance.SetState(UIState.Loading);

			while (Singleton<StoryManager>.Instance.Busy)
			{
				yield return null;
			}
			
			ContinueToMap();
		}
		
		private void ContinueToMap()
		{
			Singleton<UIController>.Instance.SetState(UIState.Loading);
			Singleton<SceneManager>.Instance.CheckForAds();
			Singleton<SceneManager>.Instance.ExitDungeon();
		}
		
		/// <summary>
		/// Wraps the replay coroutine in a task so callers can react to a fault; the routine sets
		/// an exception only when re-entering the dungeon fails.
		/// </summary>
		private Task<bool> Replay()
		{
			TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
			StartCoroutine(ReplayRoutine(tcs));
			return tcs.Task;
		}
		
		private IEnumerator ReplayRoutine(TaskCompletionSource<bool> tcs)
		{
			// Get the dungeon again.
			Task<PlayerOrPatch> enter = PersistentSingleton<ServiceManager>.Instance.Campaign.ReEnterDungeon();
			// Polls at each frame end until the request completes.
			while (enter.IsCompleted == false)
			{
				yield return new WaitForEndOfFrame();
			}
			if (enter.IsFaulted) 
			{
				// Faulting the task is what lets Rematch or Next release busy.
				tcs.SetException(enter.Exception);
				yield break;
			}

			// Also update the player as for PvP the heroes are cached in the player.
			Task updatePlayerTask = PersistentSingleton<PlayerManager>.Instance.UpdatePlayer(enter.Result);
			while (updatePlayerTask.IsCompleted == false)
			{
				yield return new WaitForEndOfFrame();
			}

			// Reloads the dungeon once the player update has finished.
			Singleton<SceneManager>.Instance.Replay();
		}
		
		#endregion
		

		/// <summary>
		/// Object handed to each new RewardsContext; ItemInfoDialog is the dialog opened when a
		/// reward item is clicked.
		/// </summary>
		public GameObject Rewards;
		public GameObject ItemInfoDialog;

		/// <summary>
		/// Null until a dungeon completes, which keeps Initialize from filling the context.
		/// </summary>
		private PlayerDungeonResult dungeonResult;
		/// <summary>
		/// Set only by InitializeRewards, so a PvP result leaves it at its previous value.
		/// </summary>
		private bool levelUp;
		/// <summary>
		/// Guards all four actions: Continue never clears it, Rematch and Next clear it only on
		/// failure, and Share clears it on every completion.
		/// </summary>
		private bool busy;
	}
}
