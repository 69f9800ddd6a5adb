/*
 * Tracks the charge of a skill held in a slot, stored in the slot's proto data and capped at the
 * skill's MaxCharge, and raises events when charge, active, enabled or queue state change.
 * AddPoints fills the charge and returns what did not fit. Use empties a full, active slot into a
 * new skill simulator.
 */
using Proto;
using System;

public class SkillContainerState
{
    public SkillContainerState(SkillModel model, Proto.SkillContainerState data, Proto.Slot.Type slot)
    {
        Model = model;
        Data = data;
        Slot = slot;
    }

    public event SkillContainerEventHandler LevelChangedEvent;
    public event SkillContainerEventHandler ActiveChangedEvent;
    public event SkillContainerEventHandler EnabledChangedEvent;
    public event SkillContainerEventHandler QueueIndexChangedEvent;
    public event SkillContainerEventHandler FullEvent;
    public delegate void SkillContainerEventHandler(SkillContainerState skillContainer);

    public Proto.SkillContainerState Data { get; private set; }
    public SkillModel Model { get; private set; }
    public Proto.Slot.Type Slot { get; private set; }

    private bool active = true;
    private bool enabled = true;

    public int Charge
    {
        get { return Data.level; }
        set
        {
            var wasFull = Full;
            // Only the upper bound is clamped; LevelChangedEvent fires on every set, FullEvent
            // only on the step from not full to full.
            Data.level = Math.Min(value, Model.MaxCharge);
            LevelChanged();
            if(!wasFull && Full && FullEvent != null) FullEvent(this);
        }
    }
	public Fixed NormalizedCharge { get { return (Fixed)Charge / Model.MaxCharge; } }
	public bool Full { get { return Charge >= Model.MaxCharge; } }
	public bool Empty { get { return Charge <= 0; } }
    /// <summary>
    /// These setters raise their event even when the value is unchanged.
    /// </summary>
    public bool Active { get { return active; } set { active = value; if(ActiveChangedEvent != null) ActiveChangedEvent(this); } }
    public bool Enabled { get { return enabled; } set { enabled = value; if(EnabledChangedEvent != null) EnabledChangedEvent(this); } }
	public int QueueIndex { get; private set; }
    /// <summary>
    /// A queue index of 0 or less means not queued.
    /// </summary>
    public bool IsQueued { get { return QueueIndex > 0; } }

    public int AddPoints(int amount)
    {
        // An inactive slot keeps nothing and hands back the whole amount.
        if(!active) return amount;

        // Overflow is worked out before adding, e.g. MaxCharge 10, charge 7 and amount 5 give
        // overflow 2 and charge 10.
        var overflow = Math.Max(0, amount - (Model.MaxCharge - Charge));
        Charge += amount;
        return overflow;
    }

    public SkillSimulator Use(DungeonCharacterSimulator character)
    {
        if(!CanUseSkill(character)) return null;
		// Charge is emptied before the simulator is built, which raises LevelChangedEvent.
		Charge = 0;
		return Model.GetSimulator(character, character.Model.SpellPowerMultiplier, character.Model.SpellDurationMultiplier);
	}
       
    public void SetQueueIndex(int index)
    {
        QueueIndex = index;
        if(QueueIndexChangedEvent != null) QueueIndexChangedEvent(this);
    }

	private bool CanUseSkill(DungeonCharacterSimulator character)
	{
		if (!character.IsAlive || !character.IsInCombat) return false;
        // Enabled is not part of this check; only Full and Active gate use.
        if (!Full || !Active) return false;
		return true;
	}

	private void LevelChanged()
	{
        if(LevelChangedEvent != null) LevelChangedEvent(this);
	}
}
