/*
 * Runs one skill phase for a character: moving into range, rolling the attack, and starting the
 * phase's actions as its progress advances. Initialize asks the character's motion to reach the
 * phase range, then begins the phase at once or when the motion's CompleteEvent fires. BeginPhase
 * rolls AttackResult, with status actions applied only for the roll, and sets begun; subclasses
 * then advance progress in Update and call Changed or Complete, and each Changed starts every
 * action whose startPercent has been reached.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class SkillPhaseSimulator : Simulator
{
  /// <summary>
  /// SkillPhaseSimulatorEventHandler
  /// </summary>
  public delegate void SkillPhaseSimulatorEventHandler (SkillPhaseSimulator phase);

  /// <summary>
  /// InitializeEvent
  /// </summary>
  public event SkillPhaseSimulatorEventHandler InitializeEvent;

  /// <summary>
  /// BeginEvent
  /// </summary>
  public event SkillPhaseSimulatorEventHandler BeginEvent;

  /// <summary>
  /// ChangedEvent
  /// </summary>
  public event SkillPhaseSimulatorEventHandler ChangedEvent;

  /// <summary>
  /// InterruptedEvent
  /// </summary>
  public event SkillPhaseSimulatorEventHandler InterruptedEvent;

  /// <summary>
  /// CompleteEvent
  /// </summary>
  public event SkillPhaseSimulatorEventHandler CompleteEvent;

  /// <summary>
  /// Gets the model.
  /// </summary>
  public SkillPhaseModel Model { get; private set; }

  /// <summary>
  /// Gets the skill simulator.
  /// </summary>
  public SkillSimulator Skill { get; private set; }

  /// <summary>
  /// Gets the skill type.
  /// </summary>
  public Proto.Skill.Type SkillType
  {
    get { return Model.SkillModel.Data.type; }
  }

  /// <summary>
  /// Gets the attack result.
  /// </summary>
  public AttackResult AttackResult { get; private set; }

  /// <summary>
  /// Gets the duration in seconds.
  /// </summary>
  public virtual float DurationSeconds { get { return 0f; } }

  /// <summary>
  /// Gets the normalized time fixed.
  /// </summary>
  public virtual Fixed NormalizedTimeFixed { get { return 0; } }

  /// <summary>
  /// Gets the percent complete.
  /// </summary>
  public Fixed PercentComplete { get { return NormalizedTimeFixed*100; } }

  /// <summary>
  /// Gets the normalized time.
  /// </summary>
  public float NormalizedTime { get { return NormalizedTimeFixed.FloatValue; } }

  /// <summary>
  /// Gets the combatant speed.
  /// </summary>
  public Fixed CombatantSpeed { get { return character.Speed; } }

  /// <summary>
  /// Gets a value indicating whether this phase has begun.
  /// </summary>
  public bool HasBegun { get { return begun; } }

  /// <summary>
  /// Gets a value indicating whether this <see cref="SkillPhaseSimulator"/> is complete.
  /// </summary>
  public bool IsComplete { get; protected set; }

  /// <summary>
  /// Gets a value indicating whether we're waiting for QTE response.
  /// </summary>
  public bool WaitingForQTEResponse { get; private set; }

  /// <summary>
  /// Gets the character.
  /// </summary>
  protected DungeonCharacterSimulator character { get { return Skill.Character; } }

  /// <summary>
  /// Gets the opponent.
  /// </summary>
  protected DungeonCharacterSimulator opponent { get { return character.Opponent; } }

  /// <summary>
  /// Set by BeginPhase; subclasses ignore Update ticks until it is true.
  /// </summary>
  protected bool begun = false;

  /// <summary>
  /// One flag per entry of Model.Actions, by index, so each action starts at most once; sized in
  /// the constructor, so the action list must not change afterwards.
  /// </summary>
  private bool[] actionsStarted;

  /// <summary>
  /// Constructor
  /// </summary>
  public SkillPhaseSimulator (int randomSeed, SkillPhaseModel model, SkillSimulator skill)
    : base (randomSeed)
  {
    this.Model = model;
    this.Skill = skill;
    this.actionsStarted = new bool[model.Actions.Count];
  }

  /// <summary>
  /// Initialize this instance.
  /// </summary>
  public virtual void Initialize ()
  {
    // Move returns whether the character is already in range; if not, the phase begins later from
    // OnMoveComplete.
    bool begin = MoveToRange ();

    // Fires before BeginEvent when the phase begins at once.
    if (InitializeEvent != null)
    {
      InitializeEvent.Invoke (this);
    }

    if (begin)
    {
      BeginPhase ();
    }
  }

  /// <summary>
  /// Interrupt this phase.
  /// </summary>
  public virtual void Interrupt ()
  {
    // Drops the pending move callback so an interrupted phase does not begin once the motion
    // completes.
    character.Motion.CompleteEvent -= OnMoveComplete;

    if (InterruptedEvent != null)
    {
      InterruptedEvent.Invoke (this);
    }
  }

  /// <summary>
  /// Begins the QTE phase
  /// </summary>
  public void BeginQTE ()
  {
    // While set, each action started calls AttackResult.Miss() when a result exists, so attacks
    // started before RespondToQTE miss.
    this.WaitingForQTEResponse = true;
  }

  /// <summary>
  /// Ends the QTE phase
  /// </summary>
  public void EndQTE ()
  {

  }

  /// <summary>
  /// Responds to QTE.
  /// </summary>
  public void RespondToQTE (float result)
  {
    this.WaitingForQTEResponse = false;
  }

  /// <summary>
  /// Sets as changed and alerts listeners
  /// </summary>
  protected virtual void Changed ()
  {
    // Runs before listeners are told, so ChangedEvent sees the actions already started for this
    // progress.
    BeginActions ();

    if (ChangedEvent != null)
    {
      ChangedEvent.Invoke (this);
    }
  }

  /// <summary>
  /// Sets as complete and alerts listeners
  /// </summary>
  protected virtual void Complete ()
  {
    // Set before Changed so ChangedEvent listeners already see IsComplete; Changed also starts any
    // action reached only at full progress.
    IsComplete = true;
		Changed ();

    if (CompleteEvent != null)
    {
      CompleteEvent.Invoke (this);
    }
  }

  /// <summary>
  /// Called when movement completes
  /// </summary>
  void OnMoveComplete (MotionSimulator motion)
  {
    // Unsubscribes first so a later move by the same motion simulator does not begin this phase
    // again.
    motion.CompleteEvent -= OnMoveComplete;
    BeginPhase ();
  }

  /// <summary>
  /// Move to the range required by this phase model
  /// </summary>
  bool MoveToRange ()
  {
    bool complete = true;

    // Range goes to Motion.Move in thousandths, e.g. a range of 1.5 becomes 1500.
    var range = (int)(Model.Data.range * 1000);
    var speed = (Fixed)Model.Data.speed;

    // Other motion targets leave complete true, so the phase begins without moving.
    switch (Model.Data.motionTarget)
    {
      case Proto.SkillPhase.MotionTarget.Opponent:
        complete = character.Motion.Move (MotionSimulator.MotionTarget.Opponent, range, speed);
        break;
      case Proto.SkillPhase.MotionTarget.Origin:
        complete = character.Motion.Move (MotionSimulator.MotionTarget.Origin, range, speed);
        break;
    }

    if (!complete)
    {
      character.Motion.CompleteEvent += OnMoveComplete;
    }
    
    return complete;
  }

  /// <summary>
  /// Starts this phase
  /// </summary>
  void BeginPhase ()
  {
    // Rolled before begun is set, so AttackResult is fixed before any Update can start actions.
    GenerateAttackResult ();

    begun = true;

    if (BeginEvent != null)
    {
      BeginEvent.Invoke (this);
    }
  }

  void GenerateAttackResult ()
  {
    // Phases with no attack leave AttackResult unset.
    if (!Model.HasAttack)
    {
      return;
    }

    // Status actions of this phase and stored status effects are begun directly on their
    // simulators, not through targets, so AttackTable.Generate sees their effect; EndActions ends
    // them right after the roll.
    var statusActions = BeginStatusActions ();
    var table = AttackTable.Generate (character, opponent, this);
    AttackResult = table.Evaluate (random);
    EndActions (statusActions);

    // Divide damage among all attacks.
    // This prevents damage from stacking e.g. 50(20+20+10).
    var totalAttacks = Skill.Model.AttackCount;
    // Only Active skills split damage, and the count comes from the whole skill model, not this
    // phase.
    if (totalAttacks > 0 && Skill.Model.Data.type == Proto.Skill.Type.Active)
    {
      AttackResult.DivideDamage (totalAttacks);
    }
  }

  void BeginActions ()
  {
    // Skip all actions if stunned.
    var stunned = character.IsStunned && Model.SkillModel.Data.type != Proto.Skill.Type.Passive;

    // Returning without marking any action leaves them pending, so they may start on a later
    // Changed call once the condition clears.
    if (stunned || character.IsDead || character.Opponent.IsDead)
    {
      return;
    }

    for (int i = 0; i < Model.Actions.Count; i++)
    {
      // Don't allow repeats.
      if (actionsStarted[i])
      {
        continue;
      }

      SkillActionModel actionModel = Model.Actions[i];

      // Start the phase at beginning.
      if (PercentComplete >= (Fixed)actionModel.Data.startPercent)
      {
        actionsStarted[i] = true;
        // Stored deferred effects run before this action's own effect.
        BeginDeferredActions (actionModel);
        BeginOrDeferAction (actionModel);
      }
    }
  }

  void BeginOrDeferAction (SkillActionModel actionModel)
  {
    // Non-immediate actions are queued on the player as SkillActionDeferred, keeping this phase as
    // their source.
    if (actionModel.Data.activation == Proto.SkillAction.Activation.Immediate)
    {
      BeginAction (actionModel, this);
    }
    else
    {
      character.Player.AddDeferredAction (new SkillActionDeferred (actionModel, this));
    }
  }

  void BeginDeferredActions (SkillActionModel actionModel)
  {
    // Stored deferred effects fire only when a successful attack action starts.
    if (!actionModel.IsAttack || !AttackResult.Success) return;

    var deferred = GetDeferredActions ();

    if (deferred == null || deferred.Count <= 0) return;

    BeginDeferredActions (deferred, true, false);
    // Removed from the player after running so each stored effect fires once.
    character.Player.RemoveDeferredActions(deferred);
  }

  List<SkillActionSimulator> BeginStatusActions ()
  {
    var statusActions = GetStatusActions ();
    var deferredStatus = GetDeferredStatusActions ();

    var act = BeginActions (statusActions, false);
    var def = BeginDeferredActions (deferredStatus, false);

    // Either list may be null when there is nothing to run; the result is null only when both are.
    if (def != null)
    {
      if (act == null)
      {
        act = def;
      }
      else
      {
        act.AddRange (def);
      }
    }

    return act;
  }

  List<SkillActionSimulator> BeginActions (List<SkillActionModel> actionModels, bool onTarget = true, bool returnSimulators = true)
  {
    // Returns null for null or empty input, and the result is also null when returnSimulators is
    // false.
    if (actionModels == null || actionModels.Count <= 0)
    {
      return null;
    }

    var simulators = returnSimulators ? new List<SkillActionSimulator>() : null;
    
    foreach (var actionModel in actionModels)
    {
      var sims = BeginAction (actionModel, this, onTarget, returnSimulators);

      if (sims != null)
      {
        simulators.AddRange (sims);
      }
    }

    return simulators;
  }

  List<SkillActionSimulator> BeginDeferredActions (List<SkillActionDeferred> deferred, bool onTarget = true, bool returnSimulators = true)
  {
    if (deferred == null || deferred.Count <= 0)
    {
      return null;
    }

    var actions = returnSimulators ? new List<SkillActionSimulator>() : null;

    foreach (var action in deferred)
    {
      // Each deferred action starts with the phase that queued it, not this one.
      var simulators = BeginAction (action.Model, action.Phase, onTarget, returnSimulators);

      if (simulators != null)
      {
        actions.AddRange (simulators);
      }
    }

    return actions;
  }

  List<SkillActionSimulator> BeginAction(SkillActionModel actionModel, SkillPhaseSimulator phase, bool onTarget = true, bool returnSimulators = true)
  {
    var simulators = returnSimulators ? new List<SkillActionSimulator>() : null;
    var targets = GetActionTargets (actionModel);

    foreach (var target in targets)
    {
      // Dead targets are skipped unless the action revives.
      if (target.IsDead && !actionModel.IsRevive)
      {
        continue;
      }

      var simulator = actionModel.GetSimulator (phase, target);

      // A pending QTE response turns the attack into a miss before the action starts.
      if (AttackResult != null && WaitingForQTEResponse)
      {
        AttackResult.Miss ();
      }

      // Start this skill action
      if (onTarget)
      {
        target.BeginSkillAction (simulator);
      }
      else
      {
        simulator.Begin (true);
      }

      if (returnSimulators)
      {
        simulators.Add (simulator);
      }
    }

    return simulators;
  }

  void EndActions (List<SkillActionSimulator> actions)
  {
    if (actions == null)
    {
      return;
    }

    for (int i = 0; i < actions.Count; i++)
    {
      var action = actions[i];
      action.End ();
    }
  }

  List<SkillActionDeferred> GetDeferredActions ()
  {
    List<SkillActionDeferred> actions = null;

    // Active skills pull AtHit effects and Power skills AtCritical ones; any other skill type gets
    // null.
    if (Skill.Model.Data.type == Proto.Skill.Type.Active)
    {
      actions = character.DeferredActions.Get (Proto.SkillAction.Activation.AtHit);
    }
    else if (Skill.Model.Data.type == Proto.Skill.Type.Power)
    {
      actions = character.DeferredActions.Get (Proto.SkillAction.Activation.AtCritical);
    }

    return actions;
  }

  List<SkillActionDeferred> GetDeferredStatusActions ()
  {
    var actions = GetDeferredActions ();
    // Null when nothing is stored or for other skill types; otherwise only Status-type entries,
    // possibly an empty list.
    return actions == null || actions.Count <= 0 ? null : actions.Where (m => m.Model.Data.type == Proto.SkillAction.Type.Status).ToList ();
  }

  List<SkillActionModel> GetStatusActions ()
  {
    return Model.Actions.Where (m => m.Data.type == Proto.SkillAction.Type.Status).ToList ();
  }

  /// <summary>
  /// Target kinds outside these cases give an empty list, and null characters, such as a missing
  /// partner, are dropped by AddTarget.
  /// </summary>
  List<DungeonCharacterSimulator> GetActionTargets (SkillActionModel actionModel)
  {
    var list = new List<DungeonCharacterSimulator>();

    switch (actionModel.Data.target)
    {
      case Proto.SkillAction.Target.Self:
        AddTarget (list, character);
        break;
      case Proto.SkillAction.Target.Opponent:
        AddTarget (list, opponent);
        break;
      case Proto.SkillAction.Target.SelfPartner:
        AddTarget (list, character.Partner);
        break;
      case Proto.SkillAction.Target.OpponentPartner:
        AddTarget (list, opponent.Partner);
        break;
      case Proto.SkillAction.Target.SelfRoster:
        AddTargets (list, character.Player.Characters);
        break;
      case Proto.SkillAction.Target.OpponentRoster:
        AddTargets (list, opponent.Player.Characters);
        break;
    }

    return list;
  }

  void AddTargets (List<DungeonCharacterSimulator> targetList, List<DungeonCharacterSimulator> targets)
  {
    foreach (var target in targets)
    {
      AddTarget (targetList, target);
    }
  }

  void AddTarget (List<DungeonCharacterSimulator> targetList, DungeonCharacterSimulator target)
  {
    if (target == null)
    {
      return;
    }

    targetList.Add (target);
  }
}
