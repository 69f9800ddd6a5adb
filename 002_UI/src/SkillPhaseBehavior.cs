using UnityEngine;
using Proto;
using System.Collections.Generic;

/// <summary>
/// Manages a behavior tree that performs a skill action phase
/// </summary>
public class SkillPhaseBehavior : GroupBehavior {

    public Behavior InitializeBehavior;
    public Behavior BeginBehavior;
    public SkillPhaseAnimationBehavior AttackBehavior;
    public StrikeBehavior HitBehavior;
    public SkillPhaseAnimationBehavior BlockBehavior;
    public AnimateBehavior DodgeBehavior;

    private SkillPhaseSimulator phaseSimulator;
    private Skills.DeferredSkillActions deferredActions;
    private List<Behavior> deferredAttacks;

    /// <summary>
    /// Sets the attack associated with the phase
    /// </summary>
    public void SetAttack(Avatars.AvatarAttack attack)
    {
        // With no attack, the triggers configured on the children stay as they are.
        if (attack == null) return;

        if (AttackBehavior) AttackBehavior.Trigger = attack.Attack;
        if (BlockBehavior) BlockBehavior.Trigger = attack.GetBlock();
        if (DodgeBehavior) DodgeBehavior.Trigger = attack.GetDodge();
        if (HitBehavior) HitBehavior.SetAttack(attack);
    }

    public void SetDeferredActions(Skills.DeferredSkillActions deferredActions)
    {
        this.deferredActions = deferredActions;
    }

    public override void Begin()
    {
        base.Begin();

        // perform initialization behavior
        // the initialization behavior is for actions that take 
        // no time in the simulation, such as adding effects 
        // and creating projectiles
        BeginChild(InitializeBehavior, true);
    }

    public override void SetSkillPhaseSimulator(SkillPhaseSimulator phaseSimulator)
    {
        base.SetSkillPhaseSimulator(phaseSimulator);

        this.phaseSimulator = phaseSimulator;

        // wait for phase to begin
        if (!phaseSimulator.HasBegun)
        {
            // Only subscribes if the phase has not begun yet. If it has already begun,
            // BeginBehavior is not started from here.
            phaseSimulator.BeginEvent += OnPhaseBegin;
        }

        // watch the phase simulation for completion
        // that should be the end of the behavior
        if (!phaseSimulator.IsComplete)
        {
            // Either the phase or the whole skill finishing ends this behavior. Complete detaches
            // both handlers, and removing a handler that was never added is harmless.
            phaseSimulator.CompleteEvent += OnPhaseComplete;
            phaseSimulator.Skill.CompleteEvent += OnSkillComplete;
        }
    }

    protected override void Complete()
    {
        base.Complete();

        phaseSimulator.CompleteEvent -= OnPhaseComplete;
        phaseSimulator.Skill.CompleteEvent -= OnSkillComplete;

        // Runs on every completion path, so deferred attacks never stay in the parallel group past
        // this phase.
        RemoveDeferredAttacks();
    }

    private void OnPhaseBegin(SkillPhaseSimulator phaseSimulator)
    {
        // One-shot: the handler detaches itself before doing anything else.
        phaseSimulator.BeginEvent -= OnPhaseBegin;

        // no behavior to perform at the beginning of the phase
        if (BeginBehavior == null) return;

        // all this extra to support deferred attacks for the finish offense
        AddDeferredAttacks();

        // Deferred attacks are added first so they start together with the rest of the parallel
        // group.
        BeginChild(BeginBehavior, true);
    }

    private void OnPhaseComplete(SkillPhaseSimulator phaseSimulator)
    {
        Complete();
    }

    private void OnSkillComplete(SkillSimulator skillSimulator)
    {
        // cleanup
        if (!IsActive) return;

        // Skill completion can arrive after this behavior has already finished.
        Complete();
    }

    private void AddDeferredAttacks()
    {
        if (deferredActions == null) return;

        deferredAttacks = deferredActions.GetAttackBehaviors(phaseSimulator);

        if (deferredAttacks == null || deferredAttacks.Count <= 0) return;

        ParallelBehavior parallel = BeginBehavior as ParallelBehavior;

        if (!parallel)
        {
            // Clearing makes the later removal a no-op, because only a ParallelBehavior can hold
            // them.
            deferredAttacks.Clear();
            
            Debug.LogWarning("Unable to add deferred attacks in " + name + " - begin behavior must be a ParallelBehavior.");
            return;
        }

        parallel.AddChildren(deferredAttacks);
    }

    private void RemoveDeferredAttacks()
    {
        if (deferredAttacks == null || deferredAttacks.Count <= 0) return;

        ParallelBehavior parallel = BeginBehavior as ParallelBehavior;

        if (!parallel) return;

        // Detached from the group before going back to the pool, so the group holds no pooled
        // objects.
        parallel.RemoveChildren(deferredAttacks);

        foreach (Behavior deferredAttack in deferredAttacks)
        {
            Singleton<ObjectPool>.Instance.ReturnObject(deferredAttack.gameObject, false);
        }

        deferredAttacks.Clear();
        // Nulled so that a repeated Complete finds nothing to remove.
        deferredAttacks = null;
    }
}
