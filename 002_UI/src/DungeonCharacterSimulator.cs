/*
 * Simulates one dungeon party character in combat: health and defense, incoming attacks and
 * damage, skills and skill actions, tagging in and out, and bench regeneration. AddBoardPoints and
 * AddBoardLoop take board input; they charge SpellContainers, queue melee through SkillQueue and
 * add defense. BeginSkill runs one activeSkill at a time as a child simulator, and OnSkillComplete
 * clears it and asks the queue to continue. Each unpaused Update advances tagging, regeneration,
 * return-to-origin motion and spell container state, in that order. RegisterPlayer must run before
 * Update, Initialize or anything that reads Player, Opponent or IsActive, because those use Player
 * without a null check.
 */
using LitJson;
using Proto;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class DungeonCharacterSimulator : Simulator {

	//**********************************************************************************************
	// Variables

	private const int TagTime = 500;
	/// <summary>
	/// Benched characters sit at this distance from origin. TagIn and TagOut cover it in TagTime,
	/// so the tag motion speed is 5000 / 500 = 10 distance units per time unit.
	/// </summary>
	private const int TagDistance = -5000;
	/// <summary>
	/// Counts down from TagTime by tickDuration on each unpaused Update. Any value above zero means
	/// a tag is in progress.
	/// </summary>
	private int tagTime;

	public enum TagType {
		In,
		Out
	}

	private Fixed health;
	private Fixed defense;
	private TagType tagType;
	/// <summary>
	/// The single running skill. AddSkill replaces it, and RemoveSkill sets it to null whichever
	/// skill is passed.
	/// </summary>
	private SkillSimulator activeSkill;
	/// <summary>
	/// Set between BeginQTE and EndQTE. While it is null, RespondToQTE forwards responses to
	/// activeSkill instead.
	/// </summary>
	private SkillActionQTESimulator activeQTE;

	//**********************************************************************************************
	// Public Event Handlers

	public delegate void CharacterEventHandler(DungeonCharacterSimulator character);
	public event CharacterEventHandler HealthChangedEvent;
	public event CharacterEventHandler DefenseChangedEvent;
	public event CharacterEventHandler DeadEvent;
	public event CharacterEventHandler ActiveActionsChangedEvent;
	public event CharacterEventHandler DeferredActionsChangedEvent;
	public event CharacterEventHandler RevivedEvent;

	public delegate void CharacterTagEventHandler(DungeonCharacterSimulator character, TagType tagType);
	public event CharacterTagEventHandler TagBeginEvent;
	public event CharacterTagEventHandler TagCompleteEvent;

	public delegate void HealEventHandler(DungeonCharacterSimulator character, float amount);
	public event HealEventHandler HealEvent;

	public delegate void AttackEventHandler(AttackResult attackResult, Fixed damage, Element element, Skill.Type skillType);
	public event AttackEventHandler AttackedEvent;

	public delegate void DamageEventHandler(DamageResult damageResult);
	public event DamageEventHandler DamageEvent;

	public delegate void SkillEventHandler(SkillSimulator skill);
	public event SkillEventHandler SkillBeginEvent;
	public event SkillEventHandler SkillCompleteEvent;

	public delegate void SkillActionEventHandler(SkillActionSimulator action);
	public event SkillActionEventHandler SkillActionBeginEvent;

	public delegate void SkillActionDeferredEventHandler(SkillActionDeferred action);
	public event SkillActionDeferredEventHandler DeferredSkillActionAddedEvent;
	public event SkillActionDeferredEventHandler DeferredSkillActionRemovedEvent;

	//**********************************************************************************************
	public DungeonCharacterSimulator(int randomSeed, DungeonCharacterModel model, CharacterPartyMember data) : base (randomSeed) {

		// Data, Model and Stats are assigned first because the Health and Defense setters below
		// read Model and write into Data.
		Data = data.dungeonCharacter;
		Model = model;
		Stats = new DungeonCharacterStats(model);
		
		// Defense & Health
		Health = Model.Hp;
		Defense = Model.Defense;

		// Skill Actions
		ActiveActions = new List<SkillActionSimulator>();
		DeferredActions = new DungeonCharacterDeferredActions();

		// Skill Containers
		SpellContainers = new SkillContainers(Model.Data.Skills, Data.skillContainers);

		// AI
		if (Model.HasAI) {
			AI = new DungeonCharacterAISimulator(GetRandomSeed(), this, model.AI);
			AddChild(AI);
		}

		// Skill Queue
		SkillQueue = new SkillQueueSimulator(this, GetRandomSeed());
		AddChild(SkillQueue);

		// Motion
		Motion = new MotionSimulator(GetRandomSeed(), this);
		AddChild(Motion);
	}

	//**********************************************************************************************
	// Public Properties

	public Proto.DungeonCharacter Data { get; private set; }
	public DungeonCharacterModel Model { get; private set; }
	public DungeonPlayerSimulator Player { get; private set; }
	public DungeonCharacterSimulator Opponent { get { return Player.Opponent == null ? null : Player.Opponent.ActiveCharacter; } }
	public BoardSimulator Board { get; private set; }
	public SkillContainers SpellContainers { get; private set; }
	public DungeonCharacterAISimulator AI { get; private set; }
	public SkillQueueSimulator SkillQueue { get; private set; }
	public MotionSimulator Motion { get; private set; }
	public DungeonCharacterStats Stats { get; private set; }

	public bool IsActive { get { return Player.ActiveCharacter == this; } }
	/// <summary>
	/// The value is clamped to 0..Model.Hp and mirrored, rounded, into Data.health, so the stored
	/// record follows the simulation. The early return skips the event when the requested value
	/// equals the current one.
	/// </summary>
	public Fixed Health {
		get { return health; }
		private set {
			if (Health == value) { return; }
			health = Fixed.Clamp(value, 0, Model.Hp);
			Data.health = Fixed.RoundToInt(health);
			if (HealthChangedEvent != null) { HealthChangedEvent(this); }
		}
	}
	// Normalized between 0 and 1.
	public Fixed NormalizedHealth {	get { return Fixed.Fraction(0, Model.Hp, Health); } }

	/// <summary>
	/// Works the same way as Health, but is clamped to 0..Model.Defense and mirrored into
	/// Data.defense.
	/// </summary>
	public Fixed Defense {
		get { return defense; }
		private set {
			if (Defense == value) { return; }
			defense = Fixed.Clamp(value, 0, Model.Defense);
			Data.defense = Fixed.RoundToInt(defense);
			if (DefenseChangedEvent != null) { DefenseChangedEvent(this);	}
		}
	}
	// Normalized between 0 and 1.
	public Fixed NormalizedDefense { get { return Fixed.Fraction(0, Model.Defense, Defense); } }

	public List<SkillActionSimulator> ActiveActions { get; private set; }
	public DungeonCharacterDeferredActions DeferredActions { get; private set; }
	public bool IsDead { get { return Health <= 0; } }
	public bool IsAlive { get { return Health > 0; } }
	public bool IsStunned { get { return Stats.Stun > 0; } }
	public bool IsShielded { get { return Stats.Shield > 0; } }
	public Fixed Speed { get { return Stats.Speed; } }
	public int DistanceFromOrigin { get; private set; }
	public Fixed DamageBonus { get; private set; }
	public Fixed DefenseBonus { get; private set; }
	public bool IsUsingSkill { get { return activeSkill != null; } }
	public bool IsAttacking { get { return activeSkill != null && (activeSkill.HasImmediateAttack); } }
	public bool IsRetreating { get { return Motion.IsRetreating; } }
	public bool IsTagging { get { return tagTime > 0; } }
	/// <summary>
	/// A character counts as idle when no skill is running and it is neither retreating nor
	/// tagging. Skills that are queued but not started do not count.
	/// </summary>
	public bool IsIdle { get { return !IsUsingSkill && !IsRetreating && !IsTagging; } }
	public bool IsInCombat { get { return Player.IsInCombat; } }
	public int SpellsUsed { get; private set;	}
	public DungeonCharacterSimulator Partner { get { return Player.GetPartner(this); } }

	//**********************************************************************************************
	// Public

	//-------------------------------------------
	public override void Update() {
		// base.Update is called before the paused check, so it runs even while paused; the
		// character's own steps below do not.
		base.Update();
		if (paused) {
			return;
		}

		UpdateTagging();
		UpdateHealth();
		UpdateMotion();
		UpdateSpellContainers();
	}

	//-------------------------------------------
	public void Initialize() {
		// Resets position, spell availability and any running skill for a new combat. RemoveSkill
		// ignores null, so that step does nothing when no skill is running. AI-driven characters
		// follow DisableEnemyDefense, and all others follow DisablePlayerDefense.
		InitializePosition();
		SpellContainers.Active = IsActive && !Player.Dungeon.GameState.DisableSpells;
		RemoveSkill(activeSkill);
		if (Model.HasAI && Player.Dungeon.GameState.DisableEnemyDefense) {
			Defense = 0;
		}
		if (!Model.HasAI && Player.Dungeon.GameState.DisablePlayerDefense) {
			Defense = 0;
		}
	}

	//-------------------------------------------
	public void InitializePosition() {
		// The active character starts at origin, and benched ones start at TagDistance.
		if (IsActive) {
			SetDistanceFromOrigin(0);
		} else {
			SetDistanceFromOrigin(TagDistance);
		}
	}

	//-------------------------------------------
	public void RegisterPlayer(DungeonPlayerSimulator player) {
		Player = player;
	}

	//-------------------------------------------
	public void AddBoardPoints(int elementalPieceCount, Dictionary<Element, int> points) {
		// Spell points are charged before the melee attack is queued.
		SpellContainers.AddBoardPoints(points, Stats.SpellRuneMultiplier);
		MeleeAttack(elementalPieceCount);
	}

	public void AddBoardLoop(int count) {
		if (IsDead) {
			return;
		}
		// Example: a loop of 3 with DefensePerPiece 10 and multiplier 1 adds 30. The setter caps
		// the total at Model.Defense.
		Defense += count * Model.DefensePerPiece * Stats.DefenseRuneMultiplier;
	}

	public void AddDefense(Fixed amount) {
		if (IsDead) {
			return;
		}
		Defense += amount;
	}

	//-------------------------------------------
	public void EndActiveActions(bool allowBuffs = false, bool allowPotions = false) {

		// Get all action sims first to prevent leaking array reference (due to instant completion)
		List<SkillActionSimulator> actionSims = new List<SkillActionSimulator>();
		// Actions are collected first because OnSkillActionComplete removes a completing action
		// from children, which would change the collection mid-enumeration if End were called
		// inside this loop.
		foreach( Simulator child in children ) {
			SkillActionSimulator actionSim = child as SkillActionSimulator;
			// Must not be a skill or null
			if (actionSim == null) {
				continue;
			}
			// Don't end attacks if allowBuffs is true
			if (allowBuffs == true && !actionSim.Model.IsAttack) {
				continue;
			}
			// Don't end potions if allowPotions is true
			if (allowPotions == true && actionSim.SkillType == Skill.Type.Potion) {
				continue;
			}
			actionSims.Add(actionSim);
		}

		foreach (SkillActionSimulator actionSim in actionSims) {
			actionSim.End();
		}
	}

	//-------------------------------------------
	public void TagIn() {
		if (IsDead) { return; }
		// Dead characters cannot tag. The move runs from the current position to distance 0 at
		// speed 10. TagCompleteEvent follows from UpdateTagging once tagTime runs out.
		tagTime = TagTime;
		tagType = TagType.In;
		Fixed motionSpeed = (Fixed)Math.Abs(TagDistance) / TagTime;
		Motion.Move(MotionSimulator.MotionTarget.Origin, 0, motionSpeed);
		SpellContainers.Active = !Player.Dungeon.GameState.DisableSpells;

		if (TagBeginEvent != null) {
			TagBeginEvent(this, tagType);
		}
	}

	public void TagOut() {
		if (IsDead) { return; }
		tagTime = TagTime;
		tagType = TagType.Out;
		// Pending queued skills are dropped so nothing starts while the character leaves, and
		// spell containers are switched off for it.
		SkillQueue.ClearPending();

		Fixed motionSpeed = (Fixed)Math.Abs(TagDistance) / TagTime;
		Motion.Move(MotionSimulator.MotionTarget.Origin, TagDistance, motionSpeed);
		SpellContainers.Active = false;

		if (TagBeginEvent != null) {
			TagBeginEvent(this, tagType);
		}
	}

	//-------------------------------------------
	public void UseSkill(int skillItemId) {
		if (IsDead) { return; }
		
		// Get skill and add to queue
		if (!SpellContainers.States.ContainsKey(skillItemId)) {
			// Unknown item ids are ignored. A known id is queued here rather than started.
			return;
		}
		SkillContainerState state = SpellContainers.States[skillItemId];
		SkillQueue.AddSkillContainer(state);
	}

	public void BeginSkill(SkillSimulator skill) {
		// Skills start only while this character and an opponent are both alive.
		if(IsDead || Opponent == null || Opponent.IsDead) { return; }
        if( skill == null ) { return; }

		Motion.Stop();

		// AddSkill subscribes OnSkillComplete and sets activeSkill before Begin, so a completion
		// raised at any point from Begin onward reaches OnSkillComplete.
		AddSkill(skill);
		if (SkillBeginEvent != null) {
			SkillBeginEvent(skill);
		}
		skill.Begin();

		// Only spells count toward SpellsUsed.
		if (skill.Model.Data.type == Skill.Type.Spell) {
			++SpellsUsed;
		}
	}

	public void BeginSkillAction(SkillActionSimulator action) {
		// Revive actions are the only ones that may begin on a dead character.
		if(IsDead && action.Model.IsRevive == false) { return; }

		// Begin Skill Action
		action.Begin(false);

		// Add to active actions
		if (!action.IsComplete) {
			// An action that finished inside Begin is never tracked. Any other action is listened
			// to, listed if shown, and kept as a child until OnSkillActionComplete removes it.
			action.CompleteEvent += OnSkillActionComplete;
			AddActiveAction(action);
			AddChild(action);
		}

		if (SkillActionBeginEvent != null) {
			SkillActionBeginEvent(action);
		}
	}

	//-------------------------------------------
	public void SetDistanceFromOrigin(int distance) {
		DistanceFromOrigin = distance;
	}

	public void CombatComplete() {
		// Ends every active action except potions, drops deferred actions and pending skills,
		// stops the running skill, then grants the room bonus. Dead calls this too, and there
		// AddBonusHp returns early because the character is dead.
		EndActiveActions(false, true);
		RemoveAllDeferredActions();
		if (AI != null) {
			AI.CombatComplete();
		}
		SkillQueue.ClearPending();
		if (activeSkill != null) {
			activeSkill.Stop();
		}
		AddBonusHp();
	}

	//-------------------------------------------
	public void AddDeferredAction(SkillActionDeferred action) {
		if (IsDead) { return; }
		DeferredActions.Add(action);
		if (DeferredSkillActionAddedEvent != null) {
			DeferredSkillActionAddedEvent(action);
		}
		if (DeferredActionsChangedEvent != null) {
			DeferredActionsChangedEvent(this);
		}
	}

	public void RemoveDeferredActions(List<SkillActionDeferred> deferred) {
		// A removed event fires for every item passed in. The changed event fires once afterwards,
		// even for an empty list.
		foreach(SkillActionDeferred action in deferred) {
			DeferredActions.Remove(action);
			if(DeferredSkillActionRemovedEvent != null) { DeferredSkillActionRemovedEvent(action); }
		}
		if (DeferredActionsChangedEvent != null) { DeferredActionsChangedEvent(this); }
	}

	//-------------------------------------------
	public void ApplyAttack(AttackResult attackResult, Fixed damage, Element element, Skill.Type skillType) {

		// A shield blocks all damage. A melee hit drains Defense by the raw damage, and the damage
		// is reduced by the Defense held before the hit, then by Armor. Example: Defense 30,
		// damage 50 and Armor 5 leave Defense at 0 and deal 50 - 30 - 5 = 15. With Defense 80
		// instead, Defense drops to 30 and no damage passes. Other skill types skip Defense and
		// Armor.
		if (IsShielded) {
			damage = 0;
		}
		else if(skillType == Skill.Type.Melee) {
			Fixed modifiedDefense = Defense;
			Defense -= Fixed.Max(0, damage);
			damage -= modifiedDefense;
			damage = Fixed.Max(0, damage - Stats.Armor);
		}

		AddDamage(damage);

		// Trigger event
		if (AttackedEvent != null) {
			AttackedEvent(attackResult, damage, element, skillType);
		}
	}

	public Fixed GetAppliedDamage(Fixed damage, Skill.Type skillType) {
		// Previews what ApplyAttack would deal without changing Defense, and also clamps the
		// result to current Health. Example: Health 12, damage 50, Defense 30 and Armor 5 give
		// min(15, 12) = 12.
		if (IsShielded) {
			damage = 0;
		} else if (skillType == Skill.Type.Melee) {
			damage -= Defense;
			damage = Fixed.Max(0, damage - Stats.Armor);
		}

		return Fixed.Clamp(damage, 0, Health);
	}

	public void ApplyDamage(DamageResult damageResult) {
		// Applies an already computed amount directly, with no shield, Defense or Armor check.
		AddDamage(damageResult.Damage);
		if(DamageEvent != null) {
			DamageEvent(damageResult);
		}
	}

	public void Heal(Fixed amount) {
		// The heal is capped at missing health: with Hp 100 and Health 90, a heal of 25 applies
		// 10. The event receives the integer part of the applied amount.
		amount = Fixed.Min(amount, Fixed.Max(0,Model.Hp - Health));
		if (IsDead || amount <= 0) { return; }
		Health += amount;

		if (HealEvent != null) {
			HealEvent(this, amount.IntValue);
		}
	}

	public void Revive() {
		// Writes Health directly, bypassing the IsDead guards that block Heal and AddDamage. It
		// also restores full Defense and the starting position.
		Health = Model.Hp;
		Defense = Model.Defense;
		InitializePosition();
		if (RevivedEvent != null) {
			RevivedEvent(this);
		}
	}

	//-------------------------------------------
	public void BeginQTE(SkillActionQTESimulator qte) {
		// Sets combat time to the QTE's time scale. EndQTE sets it back to 1.
		Player.Dungeon.CombatTime.SetTimeScale(qte.QTEModel.TimeScale, 100);
		activeQTE = qte;
	}

	public void EndQTE() {
		Player.Dungeon.CombatTime.SetTimeScale(1, 100);
		activeQTE = null;
	}

	public void RespondToQTE(float result) {

		// Without an active QTE, the response goes to the running skill, if there is one.
		if (activeQTE == null) {
			if (activeSkill != null) {
				activeSkill.RespondToQTE(result);
			}
			return;
		}

		activeQTE.Respond(result);
	}

	//-------------------------------------------
	public Element GetWeakAgainst() {
		// Returns the element this character is weak to: Fire to Water, Water to Light, Light to
		// Nature, Nature to Metal and Metal to Fire. Any other element gets None.
		switch(Model.Element) {
			case Element.Fire: return Element.Water;
			case Element.Water: return Element.Light;
			case Element.Nature: return Element.Metal;
			case Element.Metal: return Element.Fire;
			case Element.Light: return Element.Nature;
		}
		return Element.None;
	}

	//**********************************************************************************************
	// Private

	//-------------------------------------------
	// Event Handlers
	//-------------------------------------------
	private void OnSkillComplete(SkillSimulator skill) {
		// The skill is removed first, so the character no longer reports a running skill by the
		// time ProcessPending is called.
		RemoveSkill(skill);
		// If the opponent died they will not have processed the queue
		if( Opponent == null || Opponent.IsDead ) {
			SkillQueue.ClearPending();
		}
		if (SkillCompleteEvent != null) {
			SkillCompleteEvent(skill);
		}
		SkillQueue.ProcessPending();
	}

	//-------------------------------------------
	private void OnSkillActionComplete(SkillActionSimulator action) {
		// Each tracked action was subscribed exactly once in BeginSkillAction, and that
		// subscription is undone here before removal.
		action.CompleteEvent -= OnSkillActionComplete;
		RemoveActiveAction(action);
		RemoveChild(action);
	}

	private void RemoveAllDeferredActions() {

		// Removed events are raised before RemoveAll, so handlers can still see each action in
		// DeferredActions.
		if (DeferredSkillActionRemovedEvent != null) {
			foreach (SkillActionDeferred trigger in DeferredActions.Actions) {
				DeferredSkillActionRemovedEvent(trigger);
			}
		}

		DeferredActions.RemoveAll();

		if (DeferredActionsChangedEvent != null) {
			DeferredActionsChangedEvent(this);
		}
	}

	//-------------------------------------------
	private void MeleeAttack(int count) {
		// Example: 4 pieces with MeleeRuneMultiplier 1.5 give a counter multiplier of 6. The melee
		// skill is handed to SkillQueue rather than begun here.
		if (Model == null || !Model.HasMelee) { return; }
		if (IsDead || Opponent == null || Opponent.IsDead) { return; }

		if (count <= 0) {
			return;
		}

		// Get simulator to handle melee action
		Fixed counterMultiplier = count * Stats.MeleeRuneMultiplier;	// currently rune multipliers only, excludes affinities
		SkillSimulator melee = Model.Melee.GetSkillSimulator(this, counterMultiplier);
		if(melee == null) { return; }
		SkillQueue.AddSkillSimulator(melee);
	}

	private void AddDefensePieces(List<PieceState> pieces) {

		if(pieces.Count <= 0) {
			return;
		}

		// Defense gained is the piece count times DefensePerPiece times the defense rune
		// multiplier, capped by the setter.
		Defense += pieces.Count * Model.DefensePerPiece * Stats.DefenseRuneMultiplier;
	}

	//-------------------------------------------
	private void UpdateTagging() {
		if (!IsTagging) { return; }

		// TagCompleteEvent fires on the tick when tagTime reaches zero or below. IsTagging is
		// false after that, so the event fires once per tag.
		tagTime -= tickDuration;
		if (tagTime <= 0 && TagCompleteEvent != null) {
			TagCompleteEvent(this, tagType);
		}
	}

	//-------------------------------------------
	private void UpdateHealth() {
		if (IsDead) { return; }

		// Active Player does not regenerate
		if (Player.ActiveCharacter == this || Health >= Model.Hp) {
			return;
		}

		Health += Stats.Regeneration * ((Fixed)tickDuration / 1000);
	}

	//-------------------------------------------
	private void UpdateMotion() {
		if (!IsActive || IsDead) {
			return;
		}

		// An active character with no running skill, no pending skill and no tag in progress is
		// moved back toward origin on every tick.
		if (!IsTagging && !IsUsingSkill && !SkillQueue.HasPending) {
			Motion.Move(MotionSimulator.MotionTarget.Origin, 0, 7);
		}
	}

	//-------------------------------------------
	private void UpdateSpellContainers() {
		// These are recomputed on each unpaused tick, so values set by TagIn, TagOut or Dead last
		// only until the next Update. Containers are disabled while the character is stunned or
		// has no opponent.
		SpellContainers.Active = IsActive && !Player.Dungeon.GameState.DisableSpells;
		SpellContainers.Enabled = Opponent != null && !IsStunned;
	}

	//-------------------------------------------
	private void AddDamage(Fixed amount) {
		// Non-positive amounts are ignored. Health never drops below the floor from GetMinHealth:
		// with a floor of 20 (0.1 of Hp 200), a 500 hit leaves 20 and the character does not die.
		// A floor of -1 leaves only the setter's clamp at 0.
		if (amount <= 0 || IsDead) { return; }

		Fixed minHealth = GetMinHealth();
		Health = Fixed.Max(minHealth, Health - amount);
		if(Health <= 0) {
			Dead();
		}
	}

	//-------------------------------------------
	private void AddBonusHp() {
		if (IsDead) { return; }
		// Only add for players (not stage boss)
		if(AI != null) { return; }
		// The setter caps the bonus at Model.Hp.
		Health += Model.RoomCompleteBonusHp;
	}

	//-------------------------------------------
	private Fixed GetMinHealth() {
		// Returns -1 when there is no floor. A percent above -1 turns the floor on: the enemy
		// setting applies to AI characters and the player setting to all others, as a fraction of
		// Model.Hp.
		GameState model = Player.Dungeon.GameState;
        if( ( model.MinEnemyHealthPercent > -1 && Model.HasAI ) || ( model.MinPlayerHealthPercent > -1 && !Model.HasAI ) ) {
			Fixed normalized = (model.MinEnemyHealthPercent > -1 && Model.HasAI) ? model.MinEnemyHealthNormalized :
								(model.MinPlayerHealthPercent > -1 && !Model.HasAI) ? model.MinPlayerHealthNormalized : -1;
			return normalized > -1 ? normalized * Model.Hp : -1;
        }
		return -1;
	}

	//-------------------------------------------
	private void Dead() {
		// CombatComplete clears actions, deferred actions and the queue. Spell containers stay on
		// only when the whole party is dead.
		CombatComplete();
		Motion.Stop();
		if (!Player.AllCharactersDead) {
			SpellContainers.Active = false;
		}
		if (DeadEvent != null) {
			DeadEvent(this);
		}
	}

	//-------------------------------------------
	private void AddActiveAction(SkillActionSimulator action) {
		// Only actions flagged ShowActive enter ActiveActions. Other actions are still children
		// and still update.
		if (!action.Model.ShowActive) { return; }
		ActiveActions.Add(action);
		if (ActiveActionsChangedEvent != null) {
			ActiveActionsChangedEvent(this);
		}
	}

	private void RemoveActiveAction(SkillActionSimulator action) {
		if (!action.Model.ShowActive) { return; }
		if (!ActiveActions.Contains(action)) { return; }
		ActiveActions.Remove(action);
		if (ActiveActionsChangedEvent != null) {
			ActiveActionsChangedEvent(this);
		}
	}

	//-------------------------------------------
	private void AddSkill(SkillSimulator skill) {
		RegisterWithSkill(skill);
		AddChild(skill);
		activeSkill = skill;
	}

	private void RemoveSkill(SkillSimulator skill) {
		if (skill == null) { return; }
		UnregisterWithSkill(skill);
		RemoveChild(skill);
		activeSkill = null;
	}

	private void RegisterWithSkill(SkillSimulator skill) {
		skill.CompleteEvent += OnSkillComplete;
	}

	private void UnregisterWithSkill(SkillSimulator skill) {
		skill.CompleteEvent -= OnSkillComplete;
	}

	//-------------------------------------------
	public string GetChecksum() {
        // Use simulator values to prevent unnecessary storage of raw data
		StringBuilder buffer = new StringBuilder();
		// Builds JSON from health, speed, stun state and each child skill's own checksum keyed by
		// item id, in children order, then returns its hash from MD5Util. Any difference in these
		// values or in the order of the children changes the result.
		JsonWriter writer = new JsonWriter(buffer);

		writer.WriteObjectStart();
		writer.WritePropertyName("Health");
		writer.Write(Health.IntValue);
		writer.WritePropertyName("Speed");
		writer.Write(Speed.FloatValue);
		writer.WritePropertyName("IsStunned");
		writer.Write(IsStunned);

		// Skills
		writer.WritePropertyName("Skills");
		writer.WriteArrayStart();
		foreach (Simulator sim in children) {
			if (sim is SkillSimulator) {
				SkillSimulator skill = sim as SkillSimulator;
				writer.WriteObjectStart();
				writer.WritePropertyName("" + skill.Model.ItemId);
				writer.Write(skill.GetChecksum());
				writer.WriteObjectEnd();
			}
		}
		writer.WriteArrayEnd();

		writer.WriteObjectEnd();

		return MD5Util.Hash(buffer.ToString());
	}
}
