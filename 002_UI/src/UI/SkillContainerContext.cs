/*
 * Mirrors one skill slot's state into bindable properties for a view and turns game events into
 * property changes. The constructor copies the container's current values, then subscribes to its
 * state events and to the dungeon manager's right player. Later changes arrive through the private
 * handlers, which recompute derived flags such as ShowEffects, Full and StrongAgainst. Several
 * flags are pulsed false then true so that each event produces a fresh rise. UseSkill and Select
 * are the inputs from the view, and CleanUp removes the subscriptions the constructor added,
 * including the one on whichever player is currently on the right.
 */
using EZData;
using Dungeons;
using UnityEngine;
using Skills;

namespace UI
{
	/// <summary>
	/// Bindable view-model for one skill slot; a null container gives an empty slot with no
	/// subscriptions.
	/// </summary>
	public class SkillContainerContext : Context
	{
		#region Constructor

		public SkillContainerContext(SkillContainer skillContainer)
		{
			// Stored before the null check so that UseSkill, Select and CleanUp can see the null
			// and return early.
			this.skillContainer = skillContainer;
			// With no container, no property is set and no event is hooked, so HasSkill keeps its
			// default.
			if (skillContainer == null) return;

			Skill skill = skillContainer.Skill;
			HasSkill = true;
			Name = Localization.Get(skillContainer.Name);
			Description = Localization.Get(skillContainer.Description);
			// The element enum is stored as its integer value for binding, and ElementColor
			// carries the matching affinity color.
			Element = (int)skill.Model.Element;
			ElementColor = Colors.GetAffinityColor(skill.Model.Element);
			Details = GetDetails();
			Icon = skillContainer.Icon.Icon;
			// Level and LevelTweened start at the same normalized charge; afterwards only Level
			// follows charge changes in this class.
			Level = skillContainer.State.NormalizedCharge.FloatValue;
			LevelTweened = skillContainer.State.NormalizedCharge.FloatValue;
			Active = skillContainer.State.Active;
			Enabled = skillContainer.State.Enabled;
			// Effects show only when the slot is both enabled and active, and Full is masked by
			// that, so a full but inactive slot reports Full as false.
			ShowEffects = skillContainer.State.Enabled && skillContainer.State.Active;
			Full = skillContainer.State.Full && ShowEffects;

			// From here on, changes to the container reach the view only through these handlers.
			skillContainer.State.LevelChangedEvent += OnSkillLevelChanged;
			skillContainer.State.ActiveChangedEvent += OnActiveChanged;
			skillContainer.State.EnabledChangedEvent += OnEnabledChanged;
			skillContainer.State.QueueIndexChangedEvent += OnQueueIndexChanged;
			skillContainer.PointsAddedEvent += OnPointsAdded;
			skillContainer.UseFailedEvent += OnUseFailed;

			// OnRightPlayerChanged moves the tag subscription from player to player, and CleanUp
			// removes it from whoever is the right player at that moment.
			Singleton<DungeonManager>.Instance.RightPlayerChangedEvent += OnRightPlayerChanged;
			if (Singleton<DungeonManager>.Instance.RightPlayer != null)
			{
				Singleton<DungeonManager>.Instance.RightPlayer.CharacterTaggedEvent += OnRightCharacterTagged;
			}

			// Runs after Active is set, because the result is ANDed with Active.
			UpdateStrongAgainst();
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Each value below pairs a readonly Property&lt;T&gt; that views bind to with a plain
		/// accessor that reads and writes through GetValue and SetValue.
		/// </summary>
		private readonly Property<string> _privateNameProperty = new Property<string>();
		public Property<string> NameProperty
		{
			get{ return _privateNameProperty; }
		}
		public string Name
		{
			get{ return NameProperty.GetValue(); }
			set{ NameProperty.SetValue(value); }
		}
		
		private readonly Property<string> _privateDescriptionProperty = new Property<string>();
		public Property<string> DescriptionProperty
		{
			get{ return _privateDescriptionProperty; }
		}
		public string Description
		{
			get{ return DescriptionProperty.GetValue(); }
			set{ DescriptionProperty.SetValue(value); }
		}
		
		private readonly Property<int> _privateElementProperty = new Property<int>();
		public Property<int> ElementProperty
		{
			get{ return _privateElementProperty; }
		}
		public int Element
		{
			get{ return ElementProperty.GetValue(); }
			set{ ElementProperty.SetValue(value); }
		}
		
		private readonly Property<Color> _privateElementColorProperty = new Property<Color>();
		public Property<Color> ElementColorProperty
		{
			get{ return _privateElementColorProperty; }
		}
		public Color ElementColor
		{
			get{ return ElementColorProperty.GetValue(); }
			set{ ElementColorProperty.SetValue(value); }
		}
		
		private readonly Property<string> _privateDetailsProperty = new Property<string>();
		public Property<string> DetailsProperty
		{
			get{ return _privateDetailsProperty; }
		}
		public string Details
		{
			get{ return DetailsProperty.GetValue(); }
			set{ DetailsProperty.SetValue(value); }
		}
		
		private readonly Property<Texture2D> _privateIconProperty = new Property<Texture2D>();
		public Property<Texture2D> IconProperty
		{
			get{ return _privateIconProperty; }
		}
		public Texture2D Icon
		{
			get{ return IconProperty.GetValue(); }
			set{ IconProperty.SetValue(value); }
		}
		
		private readonly Property<float> _privateLevelProperty = new Property<float>();
		public Property<float> LevelProperty
		{
			get{ return _privateLevelProperty; }
		}
		public float Level
		{
			get{ return LevelProperty.GetValue(); }
			set{ LevelProperty.SetValue(value); }
		}

		private readonly Property<float> _privateLevelTweenedProperty = new Property<float>();
		public Property<float> LevelTweenedProperty
		{
			get{ return _privateLevelTweenedProperty; }
		}
		public float LevelTweened
		{
			get{ return LevelTweenedProperty.GetValue(); }
			set{ LevelTweenedProperty.SetValue(value); }
		}

		private readonly Property<bool> _privateLevelTweeningProperty = new Property<bool>();
		public Property<bool> LevelTweeningProperty
		{
			get{ return _privateLevelTweeningProperty; }
		}
		public bool LevelTweening
		{
			get{ return LevelTweeningProperty.GetValue(); }
			set{ LevelTweeningProperty.SetValue(value); }
		}
		
		private readonly Property<int> _privateLevelPointsProperty = new Property<int>();
		public Property<int> LevelPointsProperty
		{
			get{ return _privateLevelPointsProperty; }
		}
		public int LevelPoints
		{
			get{ return LevelPointsProperty.GetValue(); }
			set{ LevelPointsProperty.SetValue(value); }
		}
		
		private readonly Property<bool> _privateLevelPointsChangeProperty = new Property<bool>();
		public Property<bool> LevelPointsChangeProperty
		{
			get{ return _privateLevelPointsChangeProperty; }
		}
		public bool LevelPointsChange
		{
			get{ return LevelPointsChangeProperty.GetValue(); }
			set{ LevelPointsChangeProperty.SetValue(value); }
		}
		
		private readonly Property<bool> _privateFullProperty = new Property<bool>();
		public Property<bool> FullProperty
		{
			get{ return _privateFullProperty; }
		}
		public bool Full
		{
			get{ return FullProperty.GetValue(); }
			set{ FullProperty.SetValue(value); }
		}
		
		private readonly Property<bool> _privateBecomeFullProperty = new Property<bool>();
		public Property<bool> BecomeFullProperty
		{
			get{ return _privateBecomeFullProperty; }
		}
		public bool BecomeFull
		{
			get{ return BecomeFullProperty.GetValue(); }
			set{ BecomeFullProperty.SetValue(value); }
		}
		
		private readonly Property<bool> _privateActiveProperty = new Property<bool>();
		public Property<bool> ActiveProperty
		{
			get{ return _privateActiveProperty; }
		}
		public bool Active
		{
			get{ return ActiveProperty.GetValue(); }
			set{ ActiveProperty.SetValue(value); }
		}

		private readonly Property<bool> _privateBecomeActiveProperty = new Property<bool>();
		public Property<bool> BecomeActiveProperty
		{
			get{ return _privateBecomeActiveProperty; }
		}
		public bool BecomeActive
		{
			get{ return BecomeActiveProperty.GetValue(); }
			set{ BecomeActiveProperty.SetValue(value); }
		}

		private readonly Property<bool> _privateEnabledProperty = new Property<bool>();
		public Property<bool> EnabledProperty
		{
			get{ return _privateEnabledProperty; }
		}
		public bool Enabled
		{
			get{ return EnabledProperty.GetValue(); }
			set{ EnabledProperty.SetValue(value); }
		}

		private readonly Property<bool> _privateUseProperty = new Property<bool>();
		public Property<bool> UseProperty
		{
			get{ return _privateUseProperty; }
		}
		public bool Use
		{
			get{ return UseProperty.GetValue(); }
			set{ UseProperty.SetValue(value); }
		}

		private readonly Property<bool> _privateShowEffectsProperty = new Property<bool>();
		public Property<bool> ShowEffectsProperty
		{
			get{ return _privateShowEffectsProperty; }
		}
		public bool ShowEffects
		{
			get{ return ShowEffectsProperty.GetValue(); }
			set{ ShowEffectsProperty.SetValue(value); }
		}
		
		private readonly Property<int> _privateQueueIndexProperty = new Property<int>();
		public Property<int> QueueIndexProperty
		{
			get{ return _privateQueueIndexProperty; }
		}
		public int QueueIndex
		{
			get{ return QueueIndexProperty.GetValue(); }
			set{ QueueIndexProperty.SetValue(value); }
		}

		private readonly Property<bool> _privateStrongAgainstProperty = new Property<bool>();
		public Property<bool> StrongAgainstProperty
		{
			get{ return _privateStrongAgainstProperty; }
		}
		public bool StrongAgainst
		{
			get{ return StrongAgainstProperty.GetValue(); }
			set{ StrongAgainstProperty.SetValue(value); }
		}

		private readonly Property<bool> _privateUseFailedProperty = new Property<bool>();
		public Property<bool> UseFailedProperty
		{
			get{ return _privateUseFailedProperty; }
		}
		public bool UseFailed
		{
			get{ return UseFailedProperty.GetValue(); }
			set{ UseFailedProperty.SetValue(value); }
		}

		private readonly Property<bool> _privateSelectedProperty = new Property<bool>();
		public Property<bool> SelectedProperty
		{
			get{ return _privateSelectedProperty; }
		}
		public bool Selected
		{
			get{ return SelectedProperty.GetValue(); }
			set{ SelectedProperty.SetValue(value); }
		}

		private readonly Property<bool> _privateHasSkillProperty = new Property<bool>();
		public Property<bool> HasSkillProperty
		{
			get{ return _privateHasSkillProperty; }
		}
		public bool HasSkill
		{
			get{ return HasSkillProperty.GetValue(); }
			set{ HasSkillProperty.SetValue(value); }
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Use is pulsed only when the container reports a successful use; a failed use arrives
		/// separately through UseFailedEvent.
		/// </summary>
		public void UseSkill()
		{
			if (skillContainer != null && skillContainer.Use())
			{
				// Resetting to false first means every successful use produces a false-to-true
				// change, even if Use was left true by the previous use.
				Use = false;
				Use = true;
			}
		}
		
		/// <summary>
		/// Unhooks what the constructor hooked; the character context calls it when it is dropped.
		/// </summary>
		public void CleanUp()
		{
			if (skillContainer == null) return;

			skillContainer.State.LevelChangedEvent -= OnSkillLevelChanged;
			skillContainer.State.ActiveChangedEvent -= OnActiveChanged;
			skillContainer.State.EnabledChangedEvent -= OnEnabledChanged;
			skillContainer.State.QueueIndexChangedEvent -= OnQueueIndexChanged;
			skillContainer.PointsAddedEvent -= OnPointsAdded;
			skillContainer.UseFailedEvent -= OnUseFailed;

			Singleton<DungeonManager>.Instance.RightPlayerChangedEvent -= OnRightPlayerChanged;
			if (Singleton<DungeonManager>.Instance.RightPlayer != null)
			{
				Singleton<DungeonManager>.Instance.RightPlayer.CharacterTaggedEvent -= OnRightCharacterTagged;
			}
		}

		/// <summary>
		/// Selected is only ever set to true in this class; the event passes this context so a
		/// listener can tell which slot was chosen.
		/// </summary>
		public void Select()
		{
			if (skillContainer == null) return;
			
			Selected = true;
			
			if (SelectedEvent != null)
			{
				SelectedEvent(this);
			}
		}

		#endregion

		#region Events

		public delegate void SkillContainerContextEvent(SkillContainerContext context);
		public event SkillContainerContextEvent SelectedEvent;

		#endregion

		#region Private Methods

		/// <summary>
		/// Runs on every charge change and refreshes the level bar and the full flags.
		/// </summary>
		private void OnSkillLevelChanged(SkillContainerState state)
		{
			Level = state.NormalizedCharge.FloatValue;

			// BecomeFull is computed from the old Full before Full is overwritten. Example: Full
			// false and state.Full true gives BecomeFull true. A second call with the state still
			// full then sees Full true and gives false.
			BecomeFull = false;
			BecomeFull = !Full && state.Full;
			Full = state.Full && ShowEffects;
		}

		/// <summary>
		/// BecomeActive compares the previous Active with the new state before Active is updated,
		/// using the same false-then-true pulse.
		/// </summary>
		private void OnActiveChanged(SkillContainerState state)
		{
			BecomeActive = false;
			BecomeActive = !Active && state.Active;
			Active = state.Active;
			// ShowEffects is set before Full because Full depends on the new ShowEffects.
			ShowEffects = state.Enabled && state.Active;
			Full = state.Full && ShowEffects;

			// Activation changes StrongAgainst, since that result requires Active.
			UpdateStrongAgainst();
		}

		private void OnEnabledChanged(SkillContainerState state)
		{
			// Enabling or disabling changes ShowEffects and therefore Full, but StrongAgainst does
			// not read Enabled.
			Enabled = state.Enabled;
			ShowEffects = state.Enabled && state.Active;
			Full = state.Full && ShowEffects;
		}

		private void OnQueueIndexChanged(SkillContainerState state)
		{
			QueueIndex = state.QueueIndex;
		}
		
		private void OnPointsAdded(Skills.SkillContainer container, int points)
		{
			// LevelPoints holds the amount from the latest event, not a running total.
			// LevelPointsChange is pulsed so the view reacts even when the same amount arrives
			// twice.
			LevelPoints = points;
			LevelPointsChange = false;
			LevelPointsChange = true;
		}		

		private void OnUseFailed(Skills.SkillContainer container)
		{
			// Pulsed so that repeated failures each give the view a fresh rise.
			UseFailed = false;
			UseFailed = true;
		}

		/// <summary>
		/// Moves the tag subscription from the old right player to the new one; either argument may
		/// be null.
		/// </summary>
		private void OnRightPlayerChanged(DungeonPlayer previousPlayer, DungeonPlayer currentPlayer)
		{
			if (previousPlayer != null)
			{
				previousPlayer.CharacterTaggedEvent -= OnRightCharacterTagged;
			}
			if (currentPlayer != null)
			{
				currentPlayer.CharacterTaggedEvent += OnRightCharacterTagged;
			}

			UpdateStrongAgainst();
		}

		/// <summary>
		/// A tag can change which character is active on the right, and that character's element
		/// decides StrongAgainst.
		/// </summary>
		private void OnRightCharacterTagged(DungeonPlayer player, DungeonCharacter taggedIn, DungeonCharacter taggedOut)
		{
			UpdateStrongAgainst();
		}

		/// <summary>
		/// Builds two segments, each a bracketed hex color followed by italic localized text, and
		/// passes both to a localized format string. The element here is read from State.Model,
		/// while the constructor reads it from Skill.Model.
		/// </summary>
		private string GetDetails()
		{
			// Get the rarity.
			string rarityKey = Service.Item.GetRarityKey(skillContainer.Rarity);
			Color rarityColor = Colors.GetRarityColor(skillContainer.Rarity);
			string rarity = "[" + ColorUtils.ColorToHexRGB(rarityColor) + "][i]" + Localization.Get(rarityKey) + "[/i]";

			// Get the affinity.
			string affinityKey = Service.Item.GetAffinityKey(skillContainer.State.Model.Element);
			Color affinityColor = Colors.GetAffinityColor(skillContainer.State.Model.Element);
			string affinity = "[" + ColorUtils.ColorToHexRGB(affinityColor) + "][i]" + Localization.Get(affinityKey) + "[/i]";
			
			// Return the combined details.
			return Localization.Format("PausedDialogSpellDetailsFormat", rarity, affinity);
		}

		private void UpdateStrongAgainst()
		{
			// Each check below can force false: the simulator's elemental bonus must be on, the
			// skill must affect the opponent, a right player with an active character must exist,
			// and the skill's element must beat that character's element.
			bool elementalBonusEnabled = skillContainer.Character.Simulator.Model.UseElementalBonus;
			if (!elementalBonusEnabled)
			{
				StrongAgainst = false;
				return;
			}

			bool affectOpponent = skillContainer.State.Model.AffectsOpponent;
			if (affectOpponent == false)
			{
				StrongAgainst = false;
				return;
			}

			// With no right player there is no opponent, which makes the result false.
			DungeonCharacter opponent = Singleton<DungeonManager>.Instance.RightPlayer != null
				? Singleton<DungeonManager>.Instance.RightPlayer.ActiveCharacter : null;
			bool strongAgainst = opponent != null && AttackResult.ElementBeats(skillContainer.State.Model.Element, opponent.Model.Element);
			// Example: bonus on, the skill affects the opponent and its element beats the
			// opponent's, but the slot is inactive, so the result is false. Only all four checks
			// plus Active give true.
			StrongAgainst = strongAgainst && Active;
		}

		#endregion

		/// <summary>
		/// Null for an empty slot. The handlers and UpdateStrongAgainst dereference it, and they
		/// run only when it was non-null, because nothing is hooked otherwise.
		/// </summary>
		private SkillContainer skillContainer;
	}
}
