/*
 * Base for every skill action simulator: Begin locks the tick duration and raises BeginEvent,
 * Update raises TimeRemainingChangedEvent and completes the action once time reaches endTime, and
 * Complete marks it done and raises CompleteEvent. An endTime of -1 means no timed end, so actions
 * that never call SetDuration finish only through Complete, End or Reset.
 */
using Outsmart;
using System.Text;
using UnityEngine;

public class SkillActionSimulator : Simulator
{
    public event SkillActionEventHandler BeginEvent;
    public event SkillActionEventHandler CompleteEvent;
    public event SkillActionEventHandler TimeRemainingChangedEvent;
    public delegate void SkillActionEventHandler(SkillActionSimulator action);

    protected DungeonCharacterSimulator target;
    protected int endTime = -1;

    public SkillActionSimulator(int randomSeed, SkillActionModel model, SkillPhaseSimulator phase, DungeonCharacterSimulator target) : base(randomSeed)
    {
        Model = model;
        Phase = phase;
        this.target = target;
    }

    public SkillActionModel Model { get; private set; }
    public SkillPhaseSimulator Phase { get; private set; }
    public int TimeRemaining { get { return endTime - time; } }
    /// <summary>
    /// Fraction of the total duration left, e.g. 1500 left of 6000 gives 0.25.
    /// </summary>
    public float NormalizedTimeRemaining { get { return (float)(endTime - time)/(float)endTime; } }
    public bool IsComplete { get; private set; }
    public Proto.Skill.Type SkillType { get { return Model.PhaseModel.SkillModel.Data.type; } }
    public Fixed Damage { get; protected set; }
    public int Duration { get { return endTime; } }

    public override void Reset()
    {
        base.Reset();

        End();
    }

    public override void Update()
    {
        base.Update();

        if(TimeRemainingChangedEvent != null) TimeRemainingChangedEvent(this);
        if(endTime > -1 && time >= endTime)
        {
            Complete();
        }
    }

	public virtual void Begin(bool ignoreAttackResult = false)
	{
		IsComplete = false;
        SetTickDurationLocked(true);
        if(BeginEvent != null) BeginEvent(this);
	}
	
	public void End()
	{
		Complete();
	}

    public void SetPhase(SkillPhaseSimulator phase)
    {
        Phase = phase;
    }

    protected void SetDuration(Fixed duration)
    {
        // Seconds become milliseconds after bonuses: 4 with an elemental multiplier of 0.5 becomes
        // 6, times a skill multiplier of 1.25 gives 7.5, and endTime is 7500.
        duration += GetElementalDuration(duration);
        duration *= Phase.Skill.DurationMultiplier;
        endTime = Fixed.RoundToInt(duration * 1000);
    }

	protected virtual void Complete()
	{
		// IsComplete is not checked first, so each call raises CompleteEvent again.
		IsComplete = true;
        if(CompleteEvent != null) CompleteEvent(this);
	}

    private Fixed GetElementalDuration(Fixed duration)
    {
        if (!Phase.Skill.Character.Model.UseElementalBonus) return 0;
        // Extra duration applies only to Magic attack skills whose element beats the target's,
        // with elemental bonuses enabled.
        if (!Model.IsAttack) return 0;
        if (Model.PhaseModel.SkillModel.Data.type != Proto.Skill.Type.Magic) return 0;
        if (!AttackResult.ElementBeats(Model.PhaseModel.SkillModel.Element, target.Model.Element)) return 0;
        return duration * Phase.Skill.Character.Model.StrongElementDurationMultiplier;
    }

    public string GetChecksum()
    {
        StringBuilder sb = new StringBuilder();
        // Serializes only the current tick, e.g. {"Tick":42}.
        LitJson.JsonWriter json = new LitJson.JsonWriter(sb);
        json.WriteObjectStart ();
        json.WritePropertyName("Tick");
        json.Write(tick);
        json.WriteObjectEnd();
        return sb.ToString();
    }
}
