/*
 * Runs the pause dialog during a dungeon run. The static Show closes any open dialog, fetches this
 * dialog from its prefab, then calls Configure (syncs the sound settings and pauses the UI),
 * SetDungeonContext (copies characters, time, potions, skill actions, spells and a side-by-side
 * attribute table into the PausedDialogContext), and finally Show, which subscribes to the dialog
 * manager's Closed event. While the dialog is open, the selection handlers keep one potion and at
 * most one action selected and record the chosen spell. Exit goes through a confirmation alert
 * that either forfeits the run or reopens this dialog. When the manager reports this dialog
 * closed, the setup event hooks are removed and the UI and game time resume.
 */
using UI;
using UnityEngine;
using Dungeons;
using Service;
using EZData;
using System.Linq;

namespace UI
{
/// <summary>
/// Holds one row of the comparison table: a localized attribute name plus preformatted left and
/// right value strings, all set at construction.
/// </summary>
public class CompareAttributeContext : Context
{
	readonly Property<string> _NameProperty = new Property<string>();
	public Property<string> NameProperty { get { return _NameProperty; } }

	public string Name
	{
		get { return _NameProperty.GetValue(); }
		set { _NameProperty.SetValue(value); }
	}
	readonly Property<string> _LeftValueProperty = new Property<string>();
	public Property<string> LeftValueProperty { get { return _LeftValueProperty; } }

	public string LeftValue
	{
		get { return _LeftValueProperty.GetValue(); }
		set { _LeftValueProperty.SetValue(value); }
	}
	readonly Property<string> _RightValueProperty = new Property<string>();
	public Property<string> RightValueProperty { get { return _RightValueProperty; } }

	public string RightValue
	{
		get { return _RightValueProperty.GetValue(); }
		set { _RightValueProperty.SetValue(value); }
	}

	public CompareAttributeContext(string name, string leftValue, string rightValue)
	{
		Name = name;
		LeftValue = leftValue;
		RightValue = rightValue;
	}
}

/// Model component for the dungeon paused dialog
public class PausedDialogModel : DialogModel
{
	/// <summary>
	/// Caps how many skill actions each side shows. A character with three actions shows only the
	/// first two.
	/// </summary>
	const int MaxSkillActions = 2;

	public UIScrollView CharacterAttributesScrollView;

	/// <summary>
	/// Resolved through ViewModel on every access, so it is unusable until
	/// PausedDialogViewModel.Awake has set Model.ViewModel.
	/// </summary>
	protected PausedDialogContext Context { get { return ViewModel.Context; } }

	/// <summary>
	/// Read from the settings singleton on every access, so the toggles change the shared settings
	/// object directly.
	/// </summary>
	Settings Settings { get { return PersistentSingleton<SettingsManager>.Instance.Settings; } }

	public PausedDialogViewModel ViewModel
	{
		get; set;
	}

	/// <summary>
	/// Visibility is stored on the context, so the bound view follows it.
	/// </summary>
	public override bool Visible
	{
		get { return Context.Visible; }
		set { Context.Visible = value; }
	}

	public static void Show(GameObject prefab, DungeonContext dungeonContext)
	{
		if(DialogModel.Manager.Showing == true)
		{
			DialogModel.Manager.Close();
		}

		PausedDialogModel dialog = DialogModel.Manager.Get(prefab) as PausedDialogModel;
		// The `as` cast yields null for a missing or mismatched dialog. In that case nothing is
		// shown and the game is not paused.
		if (dialog == null)
		{
			return;
		}

		// Configure pauses the UI first, SetDungeonContext fills the context, and Show comes last
		// so the Closed subscription exists only once the dialog is populated.
		dialog.Configure();
		dialog.SetDungeonContext(dungeonContext);
		dialog.Show();
	}

	public override void Configure()
	{
		UpdateViewModel();

		UIController.Instance.Pause();
	}

	public void SetDungeonContext(DungeonContext dungeonContext)
	{
		Context.ActiveCharacterLeft = dungeonContext.ActiveCharacterLeft;
		Context.InactiveCharacterLeft = dungeonContext.InactiveCharacterLeft;
		Context.ActiveCharacterRight = dungeonContext.ActiveCharacterRight;
		Context.InactiveCharacterRight = dungeonContext.InactiveCharacterRight;
		Context.HasSecondCharacterLeft = dungeonContext.HasSecondCharacterLeft;
		Context.HasSecondCharacterRight = dungeonContext.HasSecondCharacterRight;
		Context.AutoMatchAvailable = dungeonContext.AutoMatchAvailable;
		// Any positive AutoMatchState counts as enabled. Zero or a negative value counts as
		// disabled.
		Context.AutoMatchEnabled = dungeonContext.AutoMatchState > 0;

		int timeSeconds = DungeonManager.Instance.Simulator.TimeSeconds;
		Context.Time = Localize.TimeSpan("TimeSpanClockFormat", System.TimeSpan.FromSeconds(timeSeconds));
		// Overtime applies only outside PvP and only strictly past the limit. With a limit of 180,
		// 180 seconds is not overtime but 181 is.
		Context.Overtime = dungeonContext.IsPvP == false && timeSeconds > DungeonManager.Instance.Location.timeLimit;

		// These calls read ActiveCharacterLeft and ActiveCharacterRight, so they must follow the
		// assignments above.
		InitializePotions(dungeonContext);
		InitializeActions(Context.LeftActions, Context.ActiveCharacterLeft);
		InitializeActions(Context.RightActions, Context.ActiveCharacterRight);
		InitializeSpells();
		PopulateCompareAttributes();
		SelectCharacters();
	}

	public void Exit()
	{
		// Removing the Closed handler before closing means closing for the alert does not run
		// OnDialogManagerClosed. The game therefore stays paused while the confirmation is up.
		DialogManager.Instance.Closed -= OnDialogManagerClosed;
		DialogModel.Manager.Close();
		DialogManager.Instance.ButtonClickedEvent += OnExitDialogClicked;
		DialogManager.Instance.CancelledEvent += OnExitDialogCancelled;
		DialogManager.ShowLocalizedAlert("PausedDialogConfirmExitTitle", "PausedDialogConfirmExitMessage", "PausedDialogConfirmExitYes", "PausedDialogConfirmExitNo");
	}

	public void Resume()
	{
		Back();
	}

	public void ToggleSound()
	{
		// UpdateViewModel afterwards refreshes Sound, Music and MusicEnabled, because MusicEnabled
		// follows Sound.
		Settings.Sound = !Settings.Sound;
		UpdateViewModel();
	}

	public void ToggleMusic()
	{
		// Music cannot be toggled while sound is off, which matches MusicEnabled being bound to
		// Sound.
		if(Settings.Sound == false)
		{
			return;
		}

		Settings.Music = !Settings.Music;
		UpdateViewModel();
	}

	public void SelectCharacters()
	{
		Context.CharactersSelected = true;
		Context.ActionSelected = false;
		DeselectActions();
	}

	void OnExitDialogClicked(string button)
	{
		// Both alert handlers are removed whichever one fires, so a later alert does not call back
		// into this dialog.
		DialogManager.Instance.ButtonClickedEvent -= OnExitDialogClicked;
		DialogManager.Instance.CancelledEvent -= OnExitDialogCancelled;

		if(button == "Positive")
		{
			UIController.Instance.SetState(UIState.Loading);

			// The simulation is paused while the forfeit is pending. If the forfeit fails, the
			// simulation resumes, the dungeon state returns and the pause dialog reopens; on
			// success this continuation does nothing further.
			DungeonManager.Instance.PauseSimulation();
			DungeonManager.Instance.Forfeit().ContinueWith(t =>
			{
				if(t.IsFaulted == true)
				{
					DungeonManager.Instance.ResumeSimulation();
					UIController.Instance.SetState(UIState.Dungeon);
					Show();
				}
			});
		}
		else
		{
			// Show subscribes to Closed again, which Exit removed.
			Show();
		}
	}

	void OnExitDialogCancelled()
	{
		DialogManager.Instance.ButtonClickedEvent -= OnExitDialogClicked;
		DialogManager.Instance.CancelledEvent -= OnExitDialogCancelled;
		Show();
	}

	void OnDialogManagerClosed(DialogModel dialog)
	{
		// Closed is raised for any dialog, so events for other dialogs are ignored.
		if(dialog != this)
		{
			return;
		}

		DialogManager.Instance.Closed -= OnDialogManagerClosed;
		// This unhooks the same objects that InitializePotions, InitializeActions and
		// InitializeSpells hooked, by walking the context's current collections.
		Context.ActiveCharacterLeft.SkillContainerSelectedEvent -= OnSkillContainerSelected;

		foreach(PotionContext context in Context.Potions.Items)
		{
			context.SelectedEvent -= OnPotionSelected;
		}

		foreach(SkillActionContext context in Context.LeftActions.Items)
		{
			context.SelectedEvent -= OnActionSelected;
		}

		foreach(SkillActionContext context in Context.RightActions.Items)
		{
			context.SelectedEvent -= OnActionSelected;
		}

		UIController.Instance.Resume();

		// In combat the UI moves to the countdown state instead of resuming time directly. Outside
		// combat, the time manager resumes immediately.
		if(DungeonManager.Instance.InCombat == true)
		{
			UIController.Instance.SetState(UIState.Countdown);
		}
		else
		{
			TimeManager.Instance.Resume();
		}
	}

	void OnSkillContainerSelected(SkillContainerContext context)
	{
		Context.SelectedSpell = context;
	}

	void OnPotionSelected(PotionContext context)
	{
		// Every other potion is deselected, and the chosen one is left as it is.
		foreach(PotionContext item in Context.Potions.Items)
		{
			if(item != context)
			{
				item.Selected = false;
			}
		}

		Context.SelectedPotion = context;
	}

	void OnActionSelected(SkillActionContext context)
	{
		// Switches the panel from characters to action. DeselectActions clears both sides first,
		// so at most one action across left and right stays selected.
		Context.CharactersSelected = false;
		Context.ActionSelected = true;
		DeselectActions();
		context.Selected = true;
		Context.SelectedAction = context;
	}

	protected override void Show()
	{
		base.Show();
		// Subscribes on every Show. Exit and OnDialogManagerClosed remove the subscription again.
		DialogManager.Instance.Closed += OnDialogManagerClosed;
	}

	void DeselectActions()
	{
		foreach(SkillActionContext context in Context.LeftActions.Items)
		{
			context.Selected = false;
		}

		foreach(SkillActionContext context in Context.RightActions.Items)
		{
			context.Selected = false;
		}
	}

	void InitializePotions(DungeonContext dungeonContext)
	{
		// Rebuilds the list from the dungeon's own PotionContext objects and attaches this
		// dialog's handler to each one. With no potions, SelectedPotion is cleared explicitly.
		Context.Potions.Clear();

		foreach(PotionContext context in dungeonContext.Potions.Items)
		{
			context.SelectedEvent += OnPotionSelected;
			Context.Potions.Add(context);
		}

		if(Context.Potions.Count > 0)
		{
			Context.Potions.Items.First().Select();
		}
		else
		{
			Context.SelectedPotion = null;
		}
	}

	void InitializeActions(Collection<SkillActionContext> collection, DungeonCharacterContext character)
	{
		collection.Clear();
		// Limits the count to the smaller of the cap and the actual number of actions, so
		// characters with zero or one action add only those.
		int limit = Mathf.Min(MaxSkillActions, character.Actions.Count);

		for(int i = 0; i < limit; i++)
		{
			SkillActionContext context = character.Actions.Items.ElementAt(i);
			context.SelectedEvent += OnActionSelected;
			collection.Add(context);
		}
	}

	void InitializeSpells()
	{
		// Only the left active character's spells are offered and hooked.
		Context.ActiveCharacterLeft.SkillContainerSelectedEvent += OnSkillContainerSelected;

		if(Context.ActiveCharacterLeft.SkillContainers.Count > 0)
		{
			Context.ActiveCharacterLeft.SkillContainers.Items.First().Select();
		}
		else
		{
			Context.SelectedSpell = null;
		}
	}

	void PopulateCompareAttributes()
	{
		DungeonCharacterSimulator leftSimulator = DungeonManager.Instance.LeftPlayer.ActiveCharacter.Simulator;
		DungeonCharacterSimulator rightSimulator = DungeonManager.Instance.RightPlayer.ActiveCharacter.Simulator;

		PlayerPerformanceSet leftPerformance = leftSimulator.Player.Performance.CurrentSet;
		PlayerPerformanceSet rightPerformance = rightSimulator.Player.Performance.CurrentSet;

		Context.CompareAttributes.Clear();

		// The left model's UseElementalBonus flag decides whether the weakness row appears for
		// both sides.
		if(leftSimulator.Model.UseElementalBonus == true)
		{
			AddWeakToCompareAttribute("AttributeWeakTo", leftSimulator.GetWeakAgainst(), rightSimulator.GetWeakAgainst());
		}

		bool isPvP = DungeonManager.Instance.Simulator.IsPvP;
		// Level is shown in PvP, or in PvE when the content constant PVE_PAUSED_SHOW_LEVEL is set,
		// which defaults to false.
		bool showAllStats = isPvP || ContentManager.Instance.Content.GetBoolConstant("PVE_PAUSED_SHOW_LEVEL", false);

		if(showAllStats == true)
		{
			AddTotalCompareAttribute("AttributeLevelShort", leftSimulator.Model.Level, rightSimulator.Model.Level, false);
		}

		if(isPvP == true)
		{
			AddTotalCompareAttribute("AttributeGearRatingShort", leftSimulator.Model.Rating, rightSimulator.Model.Rating, false);
			AddTotalCompareAttribute("AttributeDamagePerSecondShort", leftPerformance.GetDamagePerSecond(), rightPerformance.GetDamagePerSecond(), false);
		}

		// Hit points and defense appear as current over total, using the simulator's live value
		// against the model's base value.
		AddCurrentCompareAttribute("AttributeHitPointsShort", leftSimulator.Health, leftSimulator.Model.Hp, rightSimulator.Health, rightSimulator.Model.Hp, false);
		AddCurrentCompareAttribute("AttributeDefenseShort", leftSimulator.Defense, leftSimulator.Model.Defense, rightSimulator.Defense, rightSimulator.Model.Defense, false);
		AddTotalCompareAttribute("AttributeArmorShort", leftSimulator.Model.Armor, rightSimulator.Model.Armor, false);
		AddTotalCompareAttribute("AttributeDamageShort", leftSimulator.Model.Damage, rightSimulator.Model.Damage, false);

		if(isPvP == true)
		{
			AddTotalCompareAttribute("AttributeRegenerationShort", leftSimulator.Model.Regeneration, rightSimulator.Model.Regeneration, false);
			AddTotalCompareAttribute("AttributeCriticalShort", leftSimulator.Model.Critical, rightSimulator.Model.Critical, true);
			AddTotalCompareAttribute("AttributeDodgeShort", leftSimulator.Model.Dodge, rightSimulator.Model.Dodge, true);
			AddTotalCompareAttribute("AttributeSpellCriticalShort", leftSimulator.Model.SpellCritical, rightSimulator.Model.SpellCritical, true);
			AddTotalCompareAttribute("AttributeSpellDodgeShort", leftSimulator.Model.SpellDodge, rightSimulator.Model.SpellDodge, true);

			if(leftSimulator.Model.UseElementalBonus == true)
			{
				AddTotalCompareAttribute("AttributeFireAffinityShort", leftSimulator.Model.FireAffinity, rightSimulator.Model.FireAffinity, false);
				AddTotalCompareAttribute("AttributeMetalAffinityShort", leftSimulator.Model.MetalAffinity, rightSimulator.Model.MetalAffinity, false);
				AddTotalCompareAttribute("AttributeNatureAffinityShort", leftSimulator.Model.NatureAffinity, rightSimulator.Model.NatureAffinity, false);
				AddTotalCompareAttribute("AttributeLightAffinityShort", leftSimulator.Model.LightAffinity, rightSimulator.Model.LightAffinity, false);
				AddTotalCompareAttribute("AttributeWaterAffinityShort", leftSimulator.Model.WaterAffinity, rightSimulator.Model.WaterAffinity, false);
			}
		}

		// Resets the scroll view to the start after the rows are rebuilt.
		CharacterAttributesScrollView.transform.localPosition = Vector3.zero;
		CharacterAttributesScrollView.MoveLocal(new Vector3(0.0f, 0.0f, 0.0f));
	}

	void AddWeakToCompareAttribute(string key, Proto.Element leftElement, Proto.Element rightElement)
	{
		string attributeName = Localization.Get(key);
		string attributeLeftValue = Localization.Get(Service.Item.GetAffinityKey(leftElement));
		string attributeRightValue = Localization.Get(Service.Item.GetAffinityKey(rightElement));

		Color leftColor = Colors.GetAffinityColor(leftElement);
		Color rightColor = Colors.GetAffinityColor(rightElement);

		// Wraps each element name in an NGUI color tag, [hex]text[-], using that element's
		// affinity color.
		attributeLeftValue = "[" + ColorUtils.ColorToHexRGB(leftColor) + "]" + attributeLeftValue + "[-]";
		attributeRightValue = "[" + ColorUtils.ColorToHexRGB(rightColor) + "]" + attributeRightValue + "[-]";

		attributeLeftValue = Localization.Format("AttributeFormatTotal", attributeLeftValue);
		attributeRightValue = Localization.Format("AttributeFormatTotal", attributeRightValue);

		Context.CompareAttributes.Add(new CompareAttributeContext(attributeName, attributeLeftValue, attributeRightValue));
	}

	void AddTotalCompareAttribute(string key, Fixed leftValue, Fixed rightValue, bool percent)
	{
		// A total-only row passes 0 as its current values and turns useCurrent off.
		AddCompareAttribute(key, 0, leftValue, 0, rightValue, false, percent);
	}

	void AddCurrentCompareAttribute(string key, Fixed leftCurrentValue, Fixed leftTotalValue, Fixed rightCurrentValue, Fixed rightTotalValue, bool percent)
	{
		AddCompareAttribute(key, leftCurrentValue, leftTotalValue, rightCurrentValue, rightTotalValue, true, percent);
	}

	void AddCompareAttribute(string key, Fixed leftCurrentValue, Fixed leftTotalValue, Fixed rightCurrentValue, Fixed rightTotalValue, bool useCurrent, bool percent)
	{
		string attributeName = Localization.Get(key);

		int lCur = Fixed.RoundToInt(leftCurrentValue);
		int rCur = Fixed.RoundToInt(rightCurrentValue);
		int lTotal = Fixed.RoundToInt(leftTotalValue);
		int rTotal = Fixed.RoundToInt(rightTotalValue);

		// The comparison uses rounded totals, and a tie marks neither side better. For example,
		// 12.4 against 12.6 rounds to 12 and 13, so the right side is better.
		bool leftBetter = lTotal > rTotal;
		bool rightBetter = rTotal > lTotal;

		string attributeLeftValue = GetAttributeString(lCur, lTotal, useCurrent, percent, leftBetter);
		string attributeRightValue = GetAttributeString(rCur, rTotal, useCurrent, percent, rightBetter);

		Context.CompareAttributes.Add(new CompareAttributeContext(attributeName, attributeLeftValue, attributeRightValue));
	}

	static string GetAttributeString(int currentValue, int totalValue, bool useCurrent, bool percent, bool better)
	{
		var value = useCurrent == true ? Localization.Format("AttributeFormatCurrent", currentValue, totalValue) : Localization.Format("AttributeFormatTotal", totalValue);

		// Outside PvP the better flag is dropped, so every row uses the "worse" format.
		if(DungeonManager.Instance.Simulator.IsPvP == false)
		{
			better = false;
		}

		if(percent == true)
		{
			return better == true ? Localization.Format("AttributeFormatPercentBetter", value) : Localization.Format("AttributeFormatPercentWorse", value);
		}
		else
		{
			return better == true ? Localization.Format("AttributeFormatBetter", value) : Localization.Format("AttributeFormatWorse", value);
		}
	}

	void UpdateViewModel()
	{
		var settings = PersistentSingleton<SettingsManager>.Instance.Settings;
		Context.Sound = settings.Sound;
		Context.Music = settings.Music;
		Context.MusicEnabled = settings.Sound;
		// Single-button mode is set when the local player has no character.
		Context.SingleButton = PersistentSingleton<PlayerManager>.Instance.LocalPlayer.HasCharacter == false;
	}
}
}
