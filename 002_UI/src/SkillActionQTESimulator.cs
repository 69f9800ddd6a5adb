using UnityEngine;

public class SkillActionQTESimulator : SkillActionSimulator
{
    public SkillActionQTESimulator(int randomSeed, SkillActionQTEModel model, SkillPhaseSimulator phase, DungeonCharacterSimulator target) : base(randomSeed, model, phase, target)
	{
		QTEModel = model;
	}
	
	public SkillActionQTEModel QTEModel { get; private set; }
	
	/// <summary>
	/// The player's result goes to the phase before the action completes.
	/// </summary>
	public void Respond(float result)
	{
		Phase.RespondToQTE(result);
		Complete();
	}

	public override void Begin(bool ignoreAttackResult = false)
	{
		base.Begin();
        // Duration is in seconds and time is in milliseconds, e.g. 1.5 gives 1500. The cast
        // truncates. Set here and not in Awake, which runs only on the first Update, after Begin.
        endTime = (int)(QTEModel.QTEData.duration * 1000d);
        // Zero or negative duration, or an AI-controlled target, skips the prompt and completes at
        // once.
        if(endTime <= 0 || target.Player.AI != null)
        {
            Complete();
        }
        else
        {
            SetTickDurationLocked(true);
            target.BeginQTE(this);
            Phase.BeginQTE();
        }
	}
	
	/// <summary>
	/// Ends the QTE on target and phase on every completion, including the skip path where BeginQTE
	/// was never called.
	/// </summary>
	protected override void Complete()
	{
		base.Complete();
		target.EndQTE();
		Phase.EndQTE();
	}
}
