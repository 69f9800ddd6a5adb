using UnityEngine;

/// <summary>
/// Performs a different behavior based on whether the source is strong against the target
/// Used for skill phase effects like hit reactions
/// </summary>
public class SkillStrongAgainstBehavior : GroupBehavior
{ 
    public Behavior Strong;
    public Behavior Weak;

    private SkillPhaseSimulator phaseSimulator;

    public override void SetSkillPhaseSimulator(SkillPhaseSimulator phaseSimulator)
    {
        base.SetSkillPhaseSimulator(phaseSimulator);

        this.phaseSimulator = phaseSimulator;
    }

    public override void SetSkillActionSimulator(SkillActionSimulator actionSimulator)
    {
        base.SetSkillActionSimulator(actionSimulator);

        // The action path resolves to the phase that owns the action.
        this.phaseSimulator = actionSimulator.Phase;
    }

    public override void Begin()
    {
        base.Begin();

        if (phaseSimulator.Skill.StrongAgainstOpponent) BeginChild(Strong);
        else BeginChild(Weak);
    }

    protected override void BeginChild(Behavior behavior, bool endOthers = true)
    {
        base.BeginChild(behavior, endOthers);

        // An empty branch completes at once; otherwise nothing would ever finish the group.
        if (behavior == null) Complete();
    }

    protected override void OnChildComplete(Behavior behavior)
    {
        base.OnChildComplete(behavior);

        // Only one branch runs, so its completion finishes the group.
        End();
        Complete();
    }
}
