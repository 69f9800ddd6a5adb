/*
 * Abstract base for one action of a skill phase, holding its proto data and owning phase model;
 * each subclass builds its own simulator through GetSimulator and may override the virtual flags,
 * which default to false.
 */
using UnityEngine;

public abstract class SkillActionModel
{
    public abstract SkillActionSimulator GetSimulator(SkillPhaseSimulator phase, DungeonCharacterSimulator target);

    protected SkillActionModel(Proto.SkillAction proto, SkillPhaseModel phaseModel)
    {
        Data = proto;
        PhaseModel = phaseModel;
    }

    public Proto.SkillAction Data { get; private set; }
    public string Name { get { return Data.name; } }
    /// <summary>
    /// The element is taken from the owning phase, not from the action's own data.
    /// </summary>
    public Proto.Element Element { get { return PhaseModel.Element; } }
    public SkillPhaseModel PhaseModel { get; private set; }
    public bool ShowActive { get; protected set; }

    public bool IsInstant { get { return Data.type == Proto.SkillAction.Type.Instant; } }
    public bool IsAttack
    {
        get
        {
            // Any of the three opponent target kinds makes the action an attack; IsImmediateAttack
            // also needs Immediate activation.
            return Data.target == Proto.SkillAction.Target.Opponent
                || Data.target == Proto.SkillAction.Target.OpponentFull
                || Data.target == Proto.SkillAction.Target.OpponentRandom;
        }
    }

    public virtual bool IsHeal { get { return false; } }
    public bool IsImmediateAttack { get { return IsAttack && Data.activation == Proto.SkillAction.Activation.Immediate; } }
    public bool IsFirstAttack { get; private set; }
    public virtual bool IsStun { get { return false; } }
    public virtual bool IsSlow { get { return false; } }
    public virtual bool IsRevive { get { return false; } }

    public virtual bool AffectsOpponent { get { return IsAttack; } }

    /// <summary>
    /// Once set, IsFirstAttack stays true; nothing here clears it.
    /// </summary>
    public void SetAsFirstAttack()
    {
        IsFirstAttack = true;
    }
}
