using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Foundation;
using Service;
using Proto;
using Player = Service.Player;

namespace UI
{
  /// <summary>
  /// Controls the behavior of the skills screen
  /// </summary>
  public class SkillsScreenModel : MainScreenModel, ISkillsScreenModel
  {
    #region Inspector Data

    // Time to wait before revealing skills in each rarity group
    public const float InitialRevealDelay = 0.5f;

    // The gallery of rarity sounds to play
    public ItemRaritySounds RaritySounds;

    // The item info dialog to use for upgrade spells
    public GameObject ItemInfoDialog;

    // The currency dialog to show newly earned points
    public GameObject CurrencyDialog;

    // The scroll view containing the skills in the current class
    public UIScrollView SkillScrollView;

    #endregion

    #region Member Data

    // The currently selected skill
    SkillContext _selected = null;

    // The warrior skill set context
    SkillSetContext _warrior = null;

    // The rogue skill set context
    SkillSetContext _rogue = null;

    // The mage skill set context
    SkillSetContext _mage = null;

    // True to disable interactibility
    private bool _busy;

    #endregion

    // New points for the dialog when we visit this screen
    int _newUpgrades = 0;
    /// <summary>
    /// Both counters are set by SetNewPoints and cleared to zero once ShowNewPointsDialog has shown
    /// them, so each batch of points is announced once.
    /// </summary>
    int _newUnlocks = 0;

    #region View Model

    /// <summary>
    /// Backing data for the view
    /// </summary>
    public SkillsScreenViewModel ViewModel { get; set; }

    /// <summary>
    /// True if this model represents the current UI state
    /// </summary>
    protected override bool IsCurrent
    {
      get { return ViewModel.IsCurrent; }
    }

    /// <summary>
    /// Shorthand to detect if we're in the home scene
    /// </summary>
    public bool IsHome
    {
      get { return SceneManager.Instance.IsHome; }
    }

    /// <summary>
    /// Shorthand to detect if we're in a dungeon
    /// </summary>
    public bool IsDungeon
    {
      get { return SceneManager.Instance.IsDungeon; }
    }

    /// <summary>
    /// Data context
    /// </summary>
    SkillsScreenContext Context
    {
      get { return ViewModel.Context; }
    }

    // The currently selected skill
    SkillContext Selected
    {
      get
      {
        return _selected;
      }
      // Unregisters the old skill (back handler, highlight) before registering the new one, then
      // mirrors the result into the context. Assigning the same skill again re-registers it and
      // replays its rarity sound.
      set
      {
        // Deselect from current

        if (_selected != null)
        {
          // Must run before _selected is overwritten, because it reads the old skill to remove its
          // back handler and clear its flag.
          UnregisterWithSelected();
        }

        // Make new selection

        _selected = value;

        // Select the new one

        if (_selected != null)
        {
          RegisterWithSelected();
        }

        UpdateSelectionContext();
      }
    }

    /// <summary>
    /// The active skills screen
    /// </summary>
    public static SkillsScreenModel Instance { get; private set; }

    #endregion

    #region Events

    /// <summary>
    /// Called from MonoBehavior start
    /// </summary>
    protected override void Start()
    {
      base.Start();
      // Instance stays null until Start has run on this object.
      Instance = this;

      // Register for change events

      UIController.Instance.StateChangedEvent += OnGuiStateChanged;
      PlayerManager.Instance.PlayerUnseenChangeEvent += OnPlayerUnseenChanged;

      // Initialize visibility

      ViewModel.UpdateVisibility();
    }

    // Called upon destruction
    void OnDestroy()
    {
      // Checked first because PlayerManager may already be gone during teardown. Instance is not
      // touched then.
      if (PlayerManager.HasExistingInstance)
      {
        PlayerManager.Instance.PlayerUnseenChangeEvent -= OnPlayerUnseenChanged;
      }
    }

    /// <summary>
    /// Called before we transition to this page
    /// </summary>
    public void SetNewPoints(int upgrades, int unlocks)
    {
      // Only stored here. The dialog appears on the next InitializeViewModel, when this screen
      // becomes current.
      _newUpgrades = upgrades;
      _newUnlocks = unlocks;
    }

    /// <summary>
    /// Called when rarity unlock point info was requested
    /// </summary>
    public void UnlockPointsInfo()
    {
      // _busy is true while a service request or the map transition is pending. Every user action
      // on this model returns early then.
      if (_busy)
      {
        return;
      }

      DialogManager.ShowLocalizedAlert("SkillsUnlockPointsInfoTitle", "SkillsUnlockPointsInfoMessage", "SkillsUnlockPointsInfoOK");
    }

    /// <summary>
    /// Called when rarity upgrade point info was requested
    /// </summary>
    public void UpgradePointsInfo()
    {
      if (_busy)
      {
        return;
      }

      DialogManager.ShowLocalizedAlert("SkillsUpgradePointsInfoTitle", "SkillsUpgradePointsInfoMessage", "SkillsUpgradePointsInfoOK");
    }

    /// <summary>
    /// called when user clicks a character tab
    /// </summary>
    public void SelectWarrior()
    {
      if (_busy)
      {
        return;
      }

      if (_warrior == null)
      {
        // Class ids 1, 2 and 3 are warrior, mage and rogue, as in HasCharacterWithClass. Each set
        // is created on first selection and reused, which SelectSet relies on to compare by
        // reference.
        _warrior = new SkillSetContext(this, 1);
      }

      SelectSet(_warrior);
    }

    /// <summary>
    /// called when user clicks a character tab
    /// </summary>
    public void SelectMage()
    {
      if (_busy)
      {
        return;
      }

      if (_mage == null)
      {
        _mage = new SkillSetContext(this, 2);
      }

      SelectSet(_mage);
    }

    /// <summary>
    /// called when user clicks a character tab
    /// </summary>
    public void SelectRogue()
    {
      if (_busy)
      {
        return;
      }

      if (_rogue == null)
      {
        _rogue = new SkillSetContext(this, 3);
      }

      SelectSet(_rogue);
    }

    /// <summary>
    /// Called when the user taps a skill
    /// </summary>
    /// <param name="skill"></param>
    public void Select(SkillContext skill)
    {
      if (_busy)
      {
        return;
      }

      // Clearing first hides the previous skill while the request below is in flight. The new
      // skill is selected only once its item is known.
      Selected = null;

      if (skill.Owned != null)
      {
        SelectUpgrade(skill);
      }
      else
      {
        SelectUnlock(skill);
      }
    }

    /// <summary>
    /// Called when the user taps a skill that can be upgraded
    /// </summary>
    public void SelectUpgrade(SkillContext skill)
    {
      if (_busy)
      {
        return;
      }

      // If the skill cannot be upgraded, display its current state

      if (skill.Upgradeable == false)
      {
        // Not upgradeable, so the owned item is shown as is and no request is made.
        skill.Item = skill.Owned;

        Selected = skill;
      }

      // Load the next upgrade if we can

      else
      {
        SetBusy(true);

        // Asks the service for the next-level spec of the owned item.
        ServiceManager.Instance.Spell
          .SpecUpgrade(skill.Owned.Item.Id)
          .ContinueWith(t =>
          {
            // Cleared on both outcomes, so a failed request does not leave the screen locked.
            SetBusy(false);

            // Display an error if we couldn't get the spec

            if (t.IsFaulted || t.Result.upgradedItem == null)
            {
              // A faulted task and a reply without upgradedItem both count as failure. t.Result is
              // only read when the task did not fault.
              UpgradeSpecFailed();
            }

            // Otherwise, show the updated item for this skill

            else
            {
              skill.Item = CreateItemContext(t.Result.upgradedItem);
              // Records the difference from the owned item for display.
              skill.Item.DeltaToItem(skill.Owned.Item);
              Selected = skill;
            }
          });
      }
    }

    /// <summary>
    /// Called when the user taps a skill that is locked
    /// </summary>
    public void SelectUnlock(SkillContext skill)
    {
      if (_busy)
      {
        return;
      }

      // Load the item for this skill

      SetBusy(true);

      // A locked skill has no owned item id yet, so it is looked up by model id.
      ServiceManager.Instance.Spell.SpecUnlock(skill.Model.id)
        .ContinueWith(t =>
        {
          SetBusy(false);

          // Show error feedback if we couldn't load the item

          if (t.IsFaulted || t.Result == null)
          {
            // A null result is treated the same as a fault.
            UnlockSpecFailed();
          }

          // Otherwise, show the updated item for this skill

          else
          {
            skill.Item = CreateItemContext(t.Result);
            Selected = skill;
          }
        });
    }

    /// <summary>
    /// Called when the user taps the upgrade button
    /// </summary>
    public void Upgrade()
    {
      if (_busy)
      {
        return;
      }

      // Show feedback as to why we can't upgrade

      if (Selected.Upgradeable == false)
      {
        UpgradeDisabledFeedback();
      }

      // Trigger current upgrade

      else
      {
        // Track the upgrade

        string characterClass = "Unknown";

        // The analytics label comes from whichever tab flag is set. It stays "Unknown" if none is.
        if (Context.WarriorSelected)
        {
          characterClass = "Warrior";
        }
        else if (Context.MageSelected)
        {
          characterClass = "Mage";
        }
        else if (Context.RogueSelected)
        {
          characterClass = "Rogue";
        }

        // Tracked before the request is sent, so the event is recorded even if the upgrade then
        // fails.
        TrackUpgrade(characterClass, Selected.Item.Item.Data.modelId);

        SetBusy(true);

        ServiceManager.Instance.Spell
          .Upgrade(Selected.Item.Item.Id)
          .ContinueWith(t =>
          {
            SetBusy(false);

            if (t.IsFaulted)
            {
              UpgradeFailed();
            }
            else
            {
              // Player data from the reply replaces the local copy before the view refresh below,
              // so balances and ownership are current.
              PlayerManager.Instance.UpdatePlayer(t.Result);

              // Update the upgraded flag to allow unseen to be set

              Selected.Item.Upgraded = true;

              // Uses Selected.Item, so it must come before Selected is cleared below.
              ItemInfoDialogModel.Show(ItemInfoDialog, Selected.Item, true);

              // Update the status of all spells

              UpdateViewModel();

              // Deselect the spell

              Selected = null;
            }
          });
      }
    }

    /// <summary>
    /// Called when the user taps the unlock button
    /// </summary>
    public void Unlock()
    {
      if (_busy)
      {
        return;
      }

      // Show feedback as to why we can't unlock

      if (Selected.Unlockable == false)
      {
        UnlockDisabledFeedback();
      }
      else
      {
        // Unlock tracking sends the numeric class id of the open set, while Upgrade sends the
        // class name.
        int characterClassId = Context.SkillSet.CharacterClass.id;
        TrackUnlock(characterClassId.ToString(), Selected.Item.Item.Data.modelId);

        SetBusy(true);

        ServiceManager.Instance.Spell
          .Unlock(Selected.Model.id)
          .ContinueWith(t =>
          {
            SetBusy(false);

            if (t.IsFaulted)
            {
              UnlockFailed();
            }
            else
            {
              // The unlock reply carries the player in playerOrPatch.
              PlayerManager.Instance.UpdatePlayer(t.Result.playerOrPatch);

              // Update the unlocked flag to allow unseen to be set

              Selected.Item.Unlocked = true;

              // Uses Selected.Item, so it must come before Selected is cleared below.
              ItemInfoDialogModel.Show(ItemInfoDialog, Selected.Item, true);

              // Update all spells

              UpdateViewModel();

              // Deselect the spell

              Selected = null;
            }
          });
      }
    }

    /// <summary>
    /// Called when deselecting a skill
    /// </summary>
    public void Deselect()
    {
      if (_busy)
      {
        return;
      }

      Selected = null;
    }

    /// <summary>
    /// Called when the user closes this screen from dungeon
    /// </summary>
    public void Continue()
    {
      if (_busy)
      {
        return;
      }

      Player player = PlayerManager.Instance.LocalPlayer;

      // Any unspent point of either kind asks for confirmation first. With both at zero the screen
      // leaves at once.
      if (player.UnlockPoints > 0 || player.UpgradePoints > 0)
      {
        ContinueConfirm();
      }
      else
      {
        ContinueExecute();
      }
    }

    /// <summary>
    /// Opens crafting for the skill
    /// </summary>
    public void UpgradeCrafting()
    {
      // Only owned skills go to crafting. Nothing happens with no selection or with a locked
      // skill.
      if (Selected != null && Selected.Owned != null)
      {
        UpgradeScreenModel.Show(Selected.Owned.Item);
      }
    }

    /// <summary>
    /// Opens gacha to rarity probability upgrade
    /// </summary>
    public void UpgradeGacha()
    {
      ShopScreenModel.Instance.SetState(UIShopState.Gacha);
    }

    /// <summary>
    /// Called when the UI state changes
    /// </summary>
    private void OnGuiStateChanged(UIController controller)
    {
      // Refresh visibility when showing or leaving this page

      ViewModel.UpdateVisibility();

      // Cleanup if we previously left off on any selection

      if (ViewModel.IsCurrent == true)
      {
        // Entering refreshes data and shows any pending points dialog. Leaving clears the
        // selection, so its back handler does not stay registered.
        InitializeViewModel();
      }
      else
      {
        CleanupViewModel();
      }

      // Scroll to the top

      ScrollToTop(SkillScrollView);
    }

    public void OnPlayerUnseenChanged(Player player)
    {
      UpdateUnseenContext();
    }

    /// <summary>
    /// Called when the content story ends after completing the dungeon
    /// </summary>
    void OnStorySectionComplete()
    {
      // Unregister
      
      Stories.StoryManager.Instance.SectionCompleteEvent -= OnStorySectionComplete;

      // Continue

      TaskManager.StartRoutine(ContinueFromStory());
    }

    #endregion

    #region Implementation

    /// <summary>
    /// Called to confirm that we want to continue with unspent points available
    /// </summary>
    private void ContinueConfirm()
    {
      // Unlock points take precedence. Example: 1 unlock and 3 upgrades give the prefix
      // "SkillsContinueUnspentUnlock", and from it keys such as "SkillsContinueUnspentUnlockTitle"
      // and "SkillsContinueUnspentUnlockYes".
      string keyKind = Context.UnlockPoints > 0 ? "Unlock" : "Upgrade";
      string keyStart = "SkillsContinueUnspent" + keyKind;

      DialogManager.ShowLocalizedAlert(keyStart + "Title", keyStart + "Message", keyStart + "Yes", keyStart + "No");

      DialogManager.ButtonClicked += button =>
      {
        // Only the positive button continues. Any other button leaves the player on this screen.
        if (button == "Positive")
        {
          ContinueExecute();
        }
      };
    }

    /// <summary>
    /// Called to continue to the map
    /// </summary>
    private void ContinueExecute()
    {
      // Checked in order: an uncompleted character-creation section first, then the victory story,
      // otherwise straight to the map.
      Stories.StorySection storySection = Stories.StoryManager.Instance.CharacterCreationSection;

      // First we show the character creation if it hasn't been seen yet
      // This usually only triggers the first time the user gets stat points

      if (storySection != null && storySection.PreviouslyCompleted == false)
      {
        UIController.Instance.SetState(UIState.Character);
      }
      else if (Stories.StoryManager.Instance.ShowPageAfterVictory == true)
      {
        // Show the story after victory

        UIController.Instance.SetState(UIState.Story);

        // Subscribed before the event is sent, so the completion cannot be missed.
        // OnStorySectionComplete unsubscribes itself, so it fires once per continue.
        Stories.StoryManager.Instance.SectionCompleteEvent += OnStorySectionComplete;
        Stories.StoryManager.Instance.SendStoryEvent("VictoryContinue");
      }
      else
      {
        ContinueToMap();
      }
    }

    /// <summary>
    /// Called after we finish reading the victory story and are loading the next dungeon
    /// </summary>
    IEnumerator ContinueFromStory()
    {
      // Show the loading screen while we wait for the dungeon to load

      UIController.Instance.SetState(UIState.Loading);

      // Wait for the content message to fade away

      while (Stories.StoryManager.Instance.Busy)
      {
        // Polls once per frame until the story manager is idle.
        yield return null;
      }

      ContinueToMap();
    }

    /// <summary>
    /// Continues to the map
    /// </summary>
    private void ContinueToMap()
    {
      // Break in to the world early since we're already visible
      // by setting state directly

      UIController.Instance.SetState(UIState.Loading);

      // Check if we want to play an ad since we are transitioning to the Map Scene

      SceneManager.Instance.CheckForAds();

      // Exit the dungeon

      SceneManager.Instance.ExitDungeon();

      // Show the loading overlay while the map composes

      Context.Loading = true;

      // Prevent buffered clicks or other operations while loading

      SetBusy(true);
    }

    /// <summary>
    /// Called when we go to the skills page 
    /// </summary>
    private void InitializeViewModel()
    {
      // Show latest data 

      UpdateViewModel();

      // Show the level up dialog if the user had any new points

      ShowNewPointsDialog();
    }

    /// <summary>
    /// Refreshes all of the local dependencies of this screen
    /// </summary>
    private void UpdateViewModel()
    {
      // Restore page context

      Context.IsHome = IsHome;
      Context.IsDungeon = IsDungeon;

      // Display classes to the user

      UpdateClassesContext();

      // If we don't know the current skillset, take it from the available characters if possible

      if (Context.SkillSet == null)
      {
        // Relies on the class flags set just above. With no character of any class, the rogue set
        // is chosen.
        SelectInitialClass();
      }
      else
      {
        // Keeps the set the user last viewed and only refreshes it.
        UpdateSkillSet(Context.SkillSet);
      }

      // Clear any skill that got deleted

      UpdateSelectionContext();

      // Show point balance

      UpdateBalanceContext();

      // Show new items

      UpdateUnseenContext();
    }

    /// <summary>
    /// Called when leaving the skill screen
    /// </summary>
    private void CleanupViewModel()
    {
      // Remove the selection on exit

      Selected = null;
    }

    /// <summary>
    /// Dispalys the level up dialog if we got new spell points since the last time this page was accessed
    /// </summary>
    private void ShowNewPointsDialog()
    {
      // With no dialog prefab, both counters are left unchanged.
      if (CurrencyDialog == null)
      {
        return;
      }

      // Exit early if the user didn't get new points

      if (_newUnlocks <= 0 && _newUpgrades <= 0)
      {
        return;
      }

      // Select the currency icon

      var newCurrency = _newUnlocks > 0 ?
        new CurrencyAmount { currency = Currency.UNLOCK_POINT, value = _newUnlocks } :
        new CurrencyAmount { currency = Currency.UPGRADE_POINT, value = _newUpgrades };

      // Select a plural vs. singular message

      string message =
        _newUnlocks > 1 ? "SkillsNewUnlockPointsMessage" :
        _newUnlocks > 0 ? "SkillsNewUnlockPointMessage" :
        _newUpgrades > 1 ? "SkillsNewUpgradePointsMessage" : "SkillsNewUpgradePointMessage";

      // Update the dialog

      CurrencyDialogModel.ShowLocalized(CurrencyDialog, newCurrency, true, "SkillsNewPointsTitle", message, "SkillsNewPointsOK");

      // Clear the new points

      _newUnlocks = 0;
      // Both counters are cleared even though only one currency was shown. Example: 2 new unlocks
      // and 1 new upgrade show 2 unlock points with "SkillsNewUnlockPointsMessage", then both
      // counters return to 0.
      _newUpgrades = 0;
    }

    /// <summary>
    /// Selects a character class skillset
    /// </summary>
    private void SelectSet(SkillSetContext skillSet)
    {
      // Update the screen title to show the class name

      string titleFormat = Localization.Get("SkillsTitleFormat");
      // The class name fills the localized format and is upper-cased culture-invariantly, so the
      // result does not depend on device locale.
      string name = skillSet.Name.ToUpperInvariant();
      Context.Title = string.Format(titleFormat, name);

      // Update the set context

      Context.SkillSet = skillSet;
      // The tab flags compare by reference against the cached sets, so exactly one of them is
      // true.
      Context.WarriorSelected = skillSet == _warrior;
      Context.MageSelected = skillSet == _mage;
      Context.RogueSelected = skillSet == _rogue;

      // Refresh the display

      UpdateSkillSet(skillSet);
    }

    /// <summary>
    /// Updates context based on data in the skillset
    /// </summary>
    private void UpdateSkillSet(SkillSetContext skillSet)
    {
      skillSet.UpdateContext();

      // Replace any previous skill set presentation

      StopAllCoroutines();
      // Stopping first cancels a reveal still running for a previous set, so only the latest set
      // animates. This also stops every other coroutine on this object.
      StartCoroutine(UpdateRoutine());
    }

    /// <summary>
    /// Refreshes model anchors and layouts
    /// Puts a delay before revealing the skill since the effect doesn't work
    /// properly when the skills are visible right after the screen transition effect
    /// </summary>
    public IEnumerator UpdateRoutine()
    {
      // Wait until screen transitions are complete

      ScrollToTop(SkillScrollView);

      // Rarity groups reveal one after another, each waiting for the previous one to finish.
      yield return new WaitForSeconds(InitialRevealDelay);

      // Update each rarity group

      foreach (SkillRaritySetContext context in Context.SkillSet.Rarities.Items)
      {
        yield return StartCoroutine(context.UpdateRoutine());
      }
    }

    /// <summary>
    /// Disables all interactible child elements
    /// </summary>
    void SetBusy(bool value)
    {
      _busy = value;
      // _busy only guards this model's methods. The same value is passed to UIController with this
      // model as owner.
      UIController.Instance.SetBusy(this, value);
    }

    /// <summary>
    /// Configures the current artifact
    /// </summary>
    void RegisterWithSelected()
    {
      // Plays the rarity sound and pushes a back handler. UnregisterWithSelected removes that same
      // handler, so the two must stay paired.
      RaritySounds.PlayRaritySound(_selected.Skill.rarity);
      UIController.Instance.AddBackHandler(OnSelectedBack);
      _selected.Selected = true;
    }

    /// <summary>
    /// Configures the current artifact
    /// </summary>
    void UnregisterWithSelected()
    {
      UIController.Instance.RemoveBackHandler(OnSelectedBack);
      _selected.Selected = false;
    }

    /// <summary>
    /// Called when BACK is pressed with an article selected and details showing
    /// Consumes the BACK event, and deselects
    /// </summary>
    bool OnSelectedBack(UIController ui)
    {
      // Reports whether a skill was selected even while busy, when the selection is kept but the
      // press still counts as handled.
      bool wasSelected = Selected != null;

      // Deselect if the back button was allowed

      if (_busy == false)
      {
        Selected = null;
      }

      return wasSelected;
    }

    /// <summary>
    /// Creates an item context for artifact item with no delta
    /// </summary>
    ItemContext CreateItemContext(Proto.Item item)
    {
      // Each call builds a new Service.Item from the proto item and the loaded content.
      return new ItemContext(new Service.Item(item, ContentManager.Instance.Content));
    }

    /// <summary>
    /// Updates the display of available character classes
    /// </summary>
    void UpdateClassesContext()
    {
      // Enable only classes for which player has a character

      Context.HasWarrior = HasCharacterWithClass(1);
      Context.HasMage = HasCharacterWithClass(2);
      Context.HasRogue = HasCharacterWithClass(3);
    }

    /// <summary>
    /// Returns true if the player has a character with a given class
    /// </summary>
    bool HasCharacterWithClass(int classId)
    {
      Player player = PlayerManager.Instance.LocalPlayer;

      // False for an empty character list.
      return player.Characters.Exists(c => c.Data.classId == classId);
    }

    /// <summary>
    /// Selects the first class for which the player has a character,
    /// otherwise the rogue
    /// </summary>
    void SelectInitialClass()
    {
      if (Context.HasWarrior == true)
      {
        SelectWarrior();
      }
      else if (Context.HasMage == true)
      {
        SelectMage();
      }
      else
      {
        SelectRogue();
      }
    }

    /// <summary>
    /// Updates the current selection
    /// </summary>
    void UpdateSelectionContext()
    {
      // HasSelected and Selected are set together so bindings never see a mismatched pair.
      Context.HasSelected = Selected != null;
      Context.Selected = Selected;
    }

    /// <summary>
    /// Display balance of points
    /// </summary>
    void UpdateBalanceContext()
    {
      Player player = PlayerManager.Instance.LocalPlayer;

      int unlocks = player.UnlockPoints;
      int upgrades = player.UpgradePoints;

      // Point balance

      string balanceKey = "SkillPointsBalanceNoneFormat";

      // The key depends on which balances are positive. Every format gets upgrades as {0} and
      // unlocks as {1}. Example: 0 unlocks and 3 upgrades use
      // "SkillPointsBalanceUpgradeOnlyFormat" with 3 and 0.
      if (unlocks > 0 && upgrades > 0)
      {
        balanceKey = "SkillPointsBalanceFormat";
      }
      else if (upgrades > 0)
      {
        balanceKey = "SkillPointsBalanceUpgradeOnlyFormat";
      }
      else if (unlocks > 0)
      {
        balanceKey = "SkillPointsBalanceUnlockOnlyFormat";
      }

      string balanceFormat = Localization.Get(balanceKey);
      Context.Balance = string.Format(balanceFormat, upgrades, unlocks);
      // ContinueConfirm reads these counts to pick its wording.
      Context.UnlockPoints = unlocks;
      Context.UpgradePoints = upgrades;
    }

    /// <summary>
    /// Updates unseen flags
    /// </summary>
    void UpdateUnseenContext()
    {
    }

    /// <summary>
    /// Shows feedback to the user as to why the skill can't be unlocked
    /// </summary>
    void UnlockDisabledFeedback()
    {
      Player player = PlayerManager.Instance.LocalPlayer;

      CharacterClass characterClass = Selected.RaritySet.Set.CharacterClass;

      bool hasCharacter = player.HasCharacterWithClass(characterClass);

      string unlockPointsNeeded = Localization.Get("SkillUnlockPointsNeeded");

      // Reasons in priority order: no character of the class, then a locked rarity section,
      // otherwise not enough unlock points.
      if (hasCharacter == false)
      {
        unlockPointsNeeded = Localization.Get("SkillUnlockNeedClass");
      }
      else if (Selected.RaritySet.Locked == true)
      {
        unlockPointsNeeded = Localization.Get("SkillUnlockSectionLocked");
      }

      DialogManager.ShowLocalizedAlert("SkillUnlockDisabledTitle", unlockPointsNeeded, "SkillUnlockDisabledOK");
    }

    /// <summary>
    /// Shows feedback to the user as to why the skill can't be upgraded
    /// </summary>
    void UpgradeDisabledFeedback()
    {
      // CanCraft tells the two cases apart: short on points, or already at the maximum.
      string skillUpgradeMessage = Localization.Get(Selected.Owned.Item.CanCraft ? "SkillUpgradePointsNeeded" : "SkillUpgradeMaxed");
      DialogManager.ShowLocalizedAlert("SkillUpgradeDisabledTitle", skillUpgradeMessage, "SkillUpgradeDisabledOK");
    }

    /// <summary>
    /// Called when we could not fetch the unlock spec
    /// </summary>
    void UnlockSpecFailed()
    {
      DialogManager.ShowLocalizedAlert("SkillUnlockSpecFailedTitle", "SkillUnlockSpecFailedMessage", "SkillUnlockSpecFailedOK");
    }

    /// <summary>
    /// Displays a generic alert that unlocking failed
    /// </summary>
    void UnlockFailed()
    {
      DialogManager.ShowLocalizedAlert("SkillUnlockFailedTitle", "SkillUnlockFailedMessage", "SkillUnlockFailedOK");
    }

    /// <summary>
    /// Called when we could not fetch the upgrade spec
    /// </summary>
    void UpgradeSpecFailed()
    {
      DialogManager.ShowLocalizedAlert("SkillUpgradeSpecFailedTitle", "SkillUpgradeSpecFailedMessage", "SkillUpgradeSpecFailedOK");
    }

    /// <summary>
    /// Displays a generic alert that upgrading failed
    /// </summary>
    void UpgradeFailed()
    {
      DialogManager.ShowLocalizedAlert("SkillUpgradeFailedTitle", "SkillUpgradeFailedMessage", "SkillUpgradeFailedOK");
    }

    /// <summary>
    /// Track a skill unlock
    /// </summary>
    private void TrackUnlock(string characterClassId, int itemModelId)
    {
      // Every value is sent as a string. Class and item id are tagged as categories, player level
      // is not.
      PersistentSingleton<AnalyticsManager>.Instance.CustomEvent("Player", "UnlockSkill", new AnalyticsParameter
      {
        Name = "PlayerLevel",
        Value = PlayerManager.Instance.LocalPlayer.Data.level.ToString(),
        UnityAnalytics = true
      }, new AnalyticsParameter
      {
        Name = "CharacterClassId",
        Value = characterClassId,
        Type = AnalyticsParameter.ParameterType.CATEGORY,
        UnityAnalytics = true
      }, new AnalyticsParameter
      {
        Name = "ItemModelId",
        Value = itemModelId.ToString(),
        Type = AnalyticsParameter.ParameterType.CATEGORY,
        UnityAnalytics = true
      });
    }

    /// <summary>
    /// Track a skill upgrade
    /// </summary>
    private void TrackUpgrade(string characterClass, int itemModelId)
    {
      PersistentSingleton<AnalyticsManager>.Instance.CustomEvent("Player", "UpgradeSkill", new AnalyticsParameter
      {
        Name = "PlayerLevel",
        Value = PlayerManager.Instance.LocalPlayer.Data.level.ToString(),
        UnityAnalytics = true
      }, new AnalyticsParameter
      {
        Name = "CharacterClass",
        Value = characterClass,
        Type = AnalyticsParameter.ParameterType.CATEGORY,
        UnityAnalytics = true
      }, new AnalyticsParameter
      {
        Name = "ItemModelId",
        Value = itemModelId.ToString(),
        Type = AnalyticsParameter.ParameterType.CATEGORY,
        UnityAnalytics = true
      });
    }
    #endregion
  }
}
