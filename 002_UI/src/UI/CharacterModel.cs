/*
 * Runs the character-creation screen: it keeps the class, gender and name choices in a bindable
 * context, fills in random names and looks, and submits the new character. The context's button
 * callbacks call into the model, which writes the results back into the same context for the view
 * to show. Each time the UI enters this screen, SetDefaults resets the choices from the local
 * player's existing characters. Create sends the character by completing the character-creation
 * story section, then moves on to equipment, sometimes by way of a story page first.
 */
using Foundation;
using Proto;
using Service;
using Stories;
using System;
using System.Collections;
using System.Collections.Generic;
using UI;
using UnityEngine;
using StorySection = Stories.StorySection;
using Color = Proto.Color;

namespace UI
{
  public class CharacterModel : UIModel
  {
    /// <summary>
    /// Assigned by CharacterViewModel.Awake; Context and every method that touches it need this set
    /// first.
    /// </summary>
    public CharacterViewModel ViewModel { get; set; }
    /// <summary>
    /// Shared state: the model and the view read and write the same context object.
    /// </summary>
    protected CharacterCreateContext Context { get { return ViewModel.Context; } }
    /// <summary>
    /// Looked up from the ContentManager singleton on each access rather than cached.
    /// </summary>
    private Service.Content Content { get { return PersistentSingleton<ContentManager>.Instance.Content; } }
    /// <summary>
    /// Its Data.id tells StoryManager which section Create completes.
    /// </summary>
    public StorySection StorySection { get { return Singleton<StoryManager>.Instance.CharacterCreationSection; } }
    public bool Visible { get { return Context.Visible; } set { Context.Visible = value; } }

    public CharacterModel()
        : base()
    {
    }

    protected override void Start()
    {
      base.Start();

      // Every UI state change refreshes visibility and, when this screen becomes current, resets
      // its defaults.
      Singleton<UIController>.Instance.StateChangedEvent += OnUIStateChanged;
      ViewModel.UpdateVisibility();
    }

    /// <summary>
    /// Called from the context's callback or from SetDefaults; it does nothing for a class that
    /// SetDefaults has disabled.
    /// </summary>
    public void SelectWarrior()
    {
      if (!Context.WarriorEnabled)
        return;

      // All three flags are written so that exactly one class stays selected.
      Context.WarriorSelected = true;
      Context.MageSelected = false;
      Context.RogueSelected = false;

      // Refreshes the localized name and description of the class just chosen.
      UpdateSelectedClass();
    }

    public void SelectMage()
    {
      if (!Context.MageEnabled)
        return;

      Context.WarriorSelected = false;
      Context.MageSelected = true;
      Context.RogueSelected = false;

      UpdateSelectedClass();
    }

    public void SelectRogue()
    {
      if (!Context.RougeEnabled)
        return;

      Context.WarriorSelected = false;
      Context.MageSelected = false;
      Context.RogueSelected = true;

      UpdateSelectedClass();
    }

    /// <summary>
    /// Sets both gender flags so only one is true, then rerolls the names, because the first-name
    /// list depends on gender.
    /// </summary>
    public void SelectMale()
    {
      Context.MaleSelected = true;
      Context.FemaleSelected = false;
      RandomizeFirstName();
      // Has no effect when the last name is locked to the player's name; RandomizeLastName checks
      // that itself.
      RandomizeLastName();
    }

    public void SelectFemale()
    {
      Context.MaleSelected = false;
      Context.FemaleSelected = true;
      RandomizeFirstName();
      RandomizeLastName();
    }

    /// <summary>
    /// Picks a first name from the content's female list when FemaleSelected is true, and from the
    /// male list in every other case, including when neither flag is set.
    /// </summary>
    public void RandomizeFirstName()
    {
      List<string> firstNames;
      if (Context.FemaleSelected)
        firstNames = Content.GetStringArrayConstant("FEMALE_FIRST_NAMES", null);
      else
        firstNames = Content.GetStringArrayConstant("MALE_FIRST_NAMES", null);

      Context.FirstName = SelectRandomString(firstNames);
    }

    public void RandomizeLastName()
    {
      // A locked last name is kept, so the player's account name is never replaced by a random
      // one.
      if (!Context.LastNameEditable)
        return;

      List<string> lastNames = Content.GetStringArrayConstant("LAST_NAMES", null);
      Context.LastName = SelectRandomString(lastNames);
    }

    /// <summary>
    /// Turns the current choices into a PlayerCharacterCreate request and submits it through the
    /// story section. The face, skin, hair and hair color are not chosen in the UI; they are drawn
    /// at random from the options for that gender and class.
    /// </summary>
    public void Create()
    {
      // Blocks a second request while one is pending. The flag is cleared only on failure, so
      // after a successful create the button stays inert.
      if (Context.Creating)
        return;

      Gender gender = Context.FemaleSelected ? Gender.Female : Gender.Male;
      // Uses the same class ids as UpdateSelectedClass: 1 for warrior, 2 for mage, and 3 for any
      // other case.
      int classId = Context.WarriorSelected ? 1 : Context.MageSelected ? 2 : 3;
      // The key joins the enum name to the class id; for example, Female with mage gives
      // "Female2".
      string optionsId = gender.ToString() + classId;
      CharacterOptions options = Content.CharacterOptions[optionsId];
      // Each draw picks one entry from the option list with SelectRandomInt or SelectRandomColor,
      // so every list must hold at least one entry.
      int faceAssetId = SelectRandomInt(options.faceAssetIds);
      Color skinColor = SelectRandomColor(options.skinColors);
      int hairAssetId = SelectRandomInt(options.hairAssetIds);
      Color hairColor = SelectRandomColor(options.hairColors);

      PlayerCharacterCreate create = new PlayerCharacterCreate() {
        gender = gender,
        classId = classId,
        faceAssetId = faceAssetId,
        skinColorId = skinColor.id,
        hairAssetId = hairAssetId,
        hairColorId = hairColor.id,
        name = Context.FirstName,
        playerName = Context.LastName
      };

      // Set before the request starts so that a click arriving during the call is ignored.
      Context.Creating = true;
      Singleton<StoryManager>.Instance.CompleteStorySection(StorySection.Data.id, new CompleteStorySection() { character = create }).ContinueWith(t => {
        // On failure the flag is released so the player can try again with the same choices.
        if (t.IsFaulted) {
          Context.Creating = false;
          return;
        }

        // Makes the newly created character the selected one before moving on.
        PersistentSingleton<CharacterManager>.Instance.SelectLast();

        if (Singleton<StoryManager>.Instance.ShowPageAfterVictory) {
          Singleton<UIController>.Instance.SetState(UIState.Story);
          // The handler is subscribed before the story event is sent, so it is in place before the
          // story can react. OnStorySectionComplete later takes over the move to equipment.
          Singleton<StoryManager>.Instance.SectionCompleteEvent += OnStorySectionComplete;
          Singleton<StoryManager>.Instance.SendStoryEvent("VictoryContinue");
        }
        else {
          // With no story page to show, the flow goes straight to loading and equipment.
          ContinueToEquip();
        }
      });
    }

    /// <summary>
    /// Runs on every UI state change, not just the ones that involve this screen.
    /// </summary>
    private void OnUIStateChanged(UIController controller)
    {
      ViewModel.UpdateVisibility();

      // Only on entry to this screen are open dialogs closed and the choices reset, so the fields
      // from an earlier visit do not carry over.
      if (ViewModel.IsCurrent)
      {
        Singleton<DialogManager>.Instance.Close();
        SetDefaults();
      }
    }

    private void OnStorySectionComplete()
    {
      // Unsubscribes first, so the handler runs only once for each creation.
      Singleton<StoryManager>.Instance.SectionCompleteEvent -= OnStorySectionComplete;
      TaskManager.StartRoutine(ContinueFromStory());
    }

    /*
     * Private Methods
     */

    private void SetDefaults()
    {
      // A class is offered only if the local player has no character of that class id yet.
      Context.WarriorEnabled = !PersistentSingleton<PlayerManager>.Instance.LocalPlayer.CharactersByClass.ContainsKey(1);
      Context.MageEnabled = !PersistentSingleton<PlayerManager>.Instance.LocalPlayer.CharactersByClass.ContainsKey(2);
      Context.RougeEnabled = !PersistentSingleton<PlayerManager>.Instance.LocalPlayer.CharactersByClass.ContainsKey(3);

      // The enable flags are set above before this selection, because each Select method returns
      // early for a disabled class. The first free class wins, in the order warrior, mage, rogue;
      // for example, a player with only a warrior gets mage selected.
      if (Context.WarriorEnabled)
        SelectWarrior();
      else if (Context.MageEnabled)
        SelectMage();
      else if (Context.RougeEnabled)
        SelectRogue();
      else
      {
        // A player who already has all three classes gets them all enabled again, with warrior
        // selected.
        Context.WarriorEnabled = true;
        Context.MageEnabled = true;
        Context.RougeEnabled = true;
        SelectWarrior();
      }

      // A non-empty player name becomes the fixed last name. Otherwise the last name stays
      // editable and random.
      if (!string.IsNullOrEmpty(PersistentSingleton<PlayerManager>.Instance.LocalPlayer.Data.name))
      {
        Context.LastName = PersistentSingleton<PlayerManager>.Instance.LocalPlayer.Data.name;
        Context.LastNameEditable = false;
      }
      else
        Context.LastNameEditable = true;

      // Must come after LastNameEditable is set: SelectMale rerolls both names, and only the
      // editable check keeps the fixed last name.
      SelectMale();
    }

    /// <summary>
    /// Turns the selection flags into a class id, looks up that class in the content, and shows its
    /// localized name and description.
    /// </summary>
    private void UpdateSelectedClass()
    {
      // Warrior is the default when neither mage nor rogue is selected.
      int classId = 1;
      if (Context.MageSelected)
        classId = 2;
      else if (Context.RogueSelected)
        classId = 3;
      var characterClass = Content.Classes[classId];
      Context.SelectedClassName = Localization.Get(characterClass.name);
      Context.SelectedClassDescription = Localization.Get(characterClass.description);
    }

    private string SelectRandomString(List<string> strings)
    {
      // Unity's integer Random.Range excludes its maximum, so a list of 4 gives an index from 0 to
      // 3. An empty list gives index 0, which is out of range.
      return strings[UnityEngine.Random.Range(0, strings.Count)];
    }

    private int SelectRandomInt(List<int> values)
    {
      return values[UnityEngine.Random.Range(0, values.Count)];
    }

    private Color SelectRandomColor(List<Color> values)
    {
      return values[UnityEngine.Random.Range(0, values.Count)];
    }

    /// <summary>
    /// Coroutine started when the story section completes. It shows the loading state and then
    /// waits before going on to equipment.
    /// </summary>
    private IEnumerator ContinueFromStory()
    {
      Singleton<UIController>.Instance.SetState(UIState.Loading);

      // Checks StoryManager.Busy once per frame until the story work ends.
      while (Singleton<StoryManager>.Instance.Busy)
        yield return null;

      ContinueToEquip();
    }

    /// <summary>
    /// Shared end of both Create paths: show loading, check for ads, then go to equipment.
    /// </summary>
    private void ContinueToEquip()
    {
      Singleton<UIController>.Instance.SetState(UIState.Loading);

      // check for popups and ads
      Singleton<SceneManager>.Instance.CheckForAds();
      Singleton<SceneManager>.Instance.Equip();
    }
  }

  /// <summary>
  /// Bindable state for the character-creation view, plus the callbacks the view invokes. Each
  /// value sits in an EZData.Property, exposed both as the property object for binding and as a
  /// plain get/set wrapper.
  /// </summary>
  public class CharacterCreateContext : UIRootContext
  {
    #region Properties

    /// <summary>
    /// Both this flag and the two flags for mage and rogue are written by SetDefaults; the matching
    /// Select method checks it.
    /// </summary>
    private readonly EZData.Property<bool> _privateWarriorEnabledProperty = new EZData.Property<bool>();
    /// <summary>Provides details for the <see cref="WarriorEnabled" /> property.</summary>
    public EZData.Property<bool> WarriorEnabledProperty
    {
      get
      {
        return this._privateWarriorEnabledProperty;
      }
    }
    /// <summary>The context's WarriorEnabled property. Also see <see cref="WarriorEnabledProperty" />.</summary>
    public bool WarriorEnabled
    {
      get
      {
        return this.WarriorEnabledProperty.GetValue();
      }
      set
      {
        this.WarriorEnabledProperty.SetValue(value);
      }
    }

    private readonly EZData.Property<bool> _privateWarriorSelectedProperty = new EZData.Property<bool>();
    /// <summary>Provides details for the <see cref="WarriorSelected" /> property.</summary>
    public EZData.Property<bool> WarriorSelectedProperty
    {
      get
      {
        return this._privateWarriorSelectedProperty;
      }
    }
    /// <summary>The context's WarriorSelected property. Also see <see cref="WarriorSelectedProperty" />.</summary>
    public bool WarriorSelected
    {
      get
      {
        return this.WarriorSelectedProperty.GetValue();
      }
      set
      {
        this.WarriorSelectedProperty.SetValue(value);
      }
    }

    private readonly EZData.Property<bool> _privateMageEnabledProperty = new EZData.Property<bool>();
    /// <summary>Provides details for the <see cref="MageEnabled" /> property.</summary>
    public EZData.Property<bool> MageEnabledProperty
    {
      get
      {
        return this._privateMageEnabledProperty;
      }
    }
    /// <summary>The context's MageEnabled property. Also see <see cref="MageEnabledProperty" />.</summary>
    public bool MageEnabled
    {
      get
      {
        return this.MageEnabledProperty.GetValue();
      }
      set
      {
        this.MageEnabledProperty.SetValue(value);
      }
    }
    
    private readonly EZData.Property<bool> _privateMageSelectedProperty = new EZData.Property<bool>();
    /// <summary>Provides details for the <see cref="MageSelected" /> property.</summary>
    public EZData.Property<bool> MageSelectedProperty
    {
      get
      {
        return this._privateMageSelectedProperty;
      }
    }
    /// <summary>The context's MageSelected property. Also see <see cref="MageSelectedProperty" />.</summary>
    public bool MageSelected
    {
      get
      {
        return this.MageSelectedProperty.GetValue();
      }
      set
      {
        this.MageSelectedProperty.SetValue(value);
      }
    }

    private readonly EZData.Property<bool> _privateRogueSelectedProperty = new EZData.Property<bool>();
    /// <summary>Provides details for the <see cref="RogueSelected" /> property.</summary>
    public EZData.Property<bool> RogueSelectedProperty
    {
      get
      {
        return this._privateRogueSelectedProperty;
      }
    }
    /// <summary>The context's RogueSelected property. Also see <see cref="RogueSelectedProperty" />.</summary>
    public bool RogueSelected
    {
      get
      {
        return this.RogueSelectedProperty.GetValue();
      }
      set
      {
        this.RogueSelectedProperty.SetValue(value);
      }
    }

    private readonly EZData.Property<bool> _privateRougeEnabledProperty = new EZData.Property<bool>();
    /// <summary>Provides details for the <see cref="RougeEnabled" /> property.</summary>
    public EZData.Property<bool> RougeEnabledProperty
    {
      get
      {
        return this._privateRougeEnabledProperty;
      }
    }
    /// <summary>The context's RougeEnabled property. Also see <see cref="RougeEnabledProperty" />.</summary>
    public bool RougeEnabled
    {
      get
      {
        return this.RougeEnabledProperty.GetValue();
      }
      set
      {
        this.RougeEnabledProperty.SetValue(value);
      }
    }

    private readonly EZData.Property<bool> _privateMaleSelectedProperty = new EZData.Property<bool>();
    /// <summary>Provides details for the <see cref="MaleSelected" /> property.</summary>
    public EZData.Property<bool> MaleSelectedProperty
    {
      get
      {
        return this._privateMaleSelectedProperty;
      }
    }
    /// <summary>The context's MaleSelected property. Also see <see cref="MaleSelectedProperty" />.</summary>
    public bool MaleSelected
    {
      get
      {
        return this.MaleSelectedProperty.GetValue();
      }
      set
      {
        this.MaleSelectedProperty.SetValue(value);
      }
    }

    private readonly EZData.Property<bool> _privateFemaleSelectedProperty = new EZData.Property<bool>();
    /// <summary>Provides details for the <see cref="FemaleSelected" /> property.</summary>
    public EZData.Property<bool> FemaleSelectedProperty
    {
      get
      {
        return this._privateFemaleSelectedProperty;
      }
    }
    /// <summary>The context's FemaleSelected property. Also see <see cref="FemaleSelectedProperty" />.</summary>
    public bool FemaleSelected
    {
      get
      {
        return this.FemaleSelectedProperty.GetValue();
      }
      set
      {
        this.FemaleSelectedProperty.SetValue(value);
      }
    }

    private readonly EZData.Property<string> _privateFirstNameProperty = new EZData.Property<string>();
    /// <summary>Provides details for the <see cref="FirstName" /> property.</summary>
    public EZData.Property<string> FirstNameProperty
    {
      get
      {
        return this._privateFirstNameProperty;
      }
    }
    /// <summary>The context's FirstName property. Also see <see cref="FirstNameProperty" />.</summary>
    public string FirstName
    {
      get
      {
        return this.FirstNameProperty.GetValue();
      }
      set
      {
        this.FirstNameProperty.SetValue(value);
      }
    }

    private readonly EZData.Property<string> _privateLastNameProperty = new EZData.Property<string>();
    /// <summary>Provides details for the <see cref="LastName" /> property.</summary>
    public EZData.Property<string> LastNameProperty
    {
      get
      {
        return this._privateLastNameProperty;
      }
    }
    /// <summary>The context's LastName property. Also see <see cref="LastNameProperty" />.</summary>
    public string LastName
    {
      get
      {
        return this.LastNameProperty.GetValue();
      }
      set
      {
        this.LastNameProperty.SetValue(value);
      }
    }

    private readonly EZData.Property<bool> _privateLastNameEditableProperty = new EZData.Property<bool>();
    /// <summary>Provides details for the <see cref="LastNameEditable" /> property.</summary>
    public EZData.Property<bool> LastNameEditableProperty
    {
      get
      {
        return this._privateLastNameEditableProperty;
      }
    }
    /// <summary>The context's LastNameEditable property. Also see <see cref="LastNameEditableProperty" />.</summary>
    public bool LastNameEditable
    {
      get
      {
        return this.LastNameEditableProperty.GetValue();
      }
      set
      {
        this.LastNameEditableProperty.SetValue(value);
      }
    }

    /// <summary>
    /// Set by Create while a request is pending, and cleared only if that request fails.
    /// </summary>
    private readonly EZData.Property<bool> _privateCreatingProperty = new EZData.Property<bool>();
    /// <summary>Provides details for the <see cref="Creating" /> property.</summary>
    public EZData.Property<bool> CreatingProperty
    {
      get
      {
        return this._privateCreatingProperty;
      }
    }
    /// <summary>The context's Creating property. Also see <see cref="CreatingProperty" />.</summary>
    public bool Creating
    {
      get
      {
        return this.CreatingProperty.GetValue();
      }
      set
      {
        this.CreatingProperty.SetValue(value);
      }
    }

    /// <summary>
    /// Filled by UpdateSelectedClass from localized content, never typed by the user.
    /// </summary>
    private readonly EZData.Property<string> _privateSelectedClassNameProperty = new EZData.Property<string>();
    /// <summary>Provides details for the <see cref="SelectedClassName" /> property.</summary>
    public EZData.Property<string> SelectedClassNameProperty
    {
      get
      {
        return this._privateSelectedClassNameProperty;
      }
    }
    /// <summary>The context's SelectedClassName property. Also see <see cref="SelectedClassNameProperty" />.</summary>
    public string SelectedClassName
    {
      get
      {
        return this.SelectedClassNameProperty.GetValue();
      }
      set
      {
        this.SelectedClassNameProperty.SetValue(value);
      }
    }

    private readonly EZData.Property<string> _privateSelectedClassDescriptionProperty = new EZData.Property<string>();
    /// <summary>Provides details for the <see cref="SelectedClassDescription" /> property.</summary>
    public EZData.Property<string> SelectedClassDescriptionProperty
    {
      get
      {
        return this._privateSelectedClassDescriptionProperty;
      }
    }
    /// <summary>The context's SelectedClassDescription property. Also see <see cref="SelectedClassDescriptionProperty" />.</summary>
    public string SelectedClassDescription
    {
      get
      {
        return this.SelectedClassDescriptionProperty.GetValue();
      }
      set
      {
        this.SelectedClassDescriptionProperty.SetValue(value);
      }
    }

    #endregion
    #region Callbacks

    /// <summary>
    /// The model that every callback forwards to; it is set once in the constructor.
    /// </summary>
    private CharacterModel model;
    
    public CharacterCreateContext(CharacterModel model)
    {
      this.model = model;
    }

    /// <summary>
    /// The guard skips the call when the class is already selected, which avoids a needless
    /// refresh.
    /// </summary>
    public void SelectWarrior()
    {
      if (!WarriorSelected)
        model.SelectWarrior();
    }

    public void SelectMage()
    {
      if (!MageSelected)
        model.SelectMage();
    }

    public void SelectRogue()
    {
      if (!RogueSelected)
        model.SelectRogue();
    }

    /// <summary>
    /// The guard matters here: SelectMale rerolls both names, so tapping the gender that is already
    /// selected leaves the names alone.
    /// </summary>
    public void SelectMale()
    {
      if (!MaleSelected)
        model.SelectMale();
    }

    public void SelectFemale()
    {
      if (!FemaleSelected)
        model.SelectFemale();
    }

    /// <summary>
    /// Runs every time with no guard, so each tap gives a new name.
    /// </summary>
    public void RandomizeFirstName()
    {
      model.RandomizeFirstName();
    }

    public void RandomizeLastName()
    {
      model.RandomizeLastName();
    }

    public void Create()
    {
      model.Create();
    }

    #endregion
  }
}
