/*
 * Makes an AI player use skills on a timer. After a start delay it samples a wait, and when that
 * wait expires it casts a random full skill container of the active character by queuing a command
 * in every turns simulator. When a skill completes, the in-use flag clears and the next wait is
 * sampled. Tag events move the completion subscription to whichever character is tagged in. A
 * second timer, nextInterruptTime, casts any non-empty container when it is reached and is then
 * reset. Listeners are notified on each update while a wait is counting down.
 */
using Proto;
using System;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class AISkillUserSimulator : Simulator
{
    public delegate void AISkillUserEventHandler(AISkillUserSimulator aiSkillUser);
    public event AISkillUserEventHandler TimeUntilSkillUseChangedEvent;

    public AISkillUserModel Model;

    private List<TurnsSimulator> turnsList;
    private DungeonPlayerSimulator player;

    /// <summary>
    /// Length of the current wait, kept so NormalizedTimeUntilSkillUse can scale the remaining time
    /// against it.
    /// </summary>
    private int nextSkillUseDuration;
    private bool usingSkill;
    /// <summary>
    /// int.MaxValue means no skill use or interrupt is scheduled.
    /// </summary>
    private int nextSkillUseTime = int.MaxValue;
    private int nextInterruptTime = int.MaxValue;
    /// <summary>
    /// No skill use is scheduled until time passes this delay.
    /// </summary>
    private int startDelay = 6000;

    public AISkillUserSimulator(int randomSeed)
        : base(randomSeed)
    {

    }

    public Fixed NormalizedTimeUntilSkillUse
    {
        get { return Fixed.Fraction(0, nextSkillUseDuration, nextSkillUseTime - time); }
    }

    private DungeonCharacterSimulator character
    {
        get { return player.ActiveCharacter; }
    }

    public void Inject(DungeonPlayerSimulator player, List<TurnsSimulator> turnsList)
    {
        this.turnsList = turnsList;
        this.player = player;

        player.CharacterTaggedEvent += OnCharacterTagged;
        // Only the character active at injection is subscribed here; OnCharacterTagged moves the
        // subscription on later swaps.
        player.ActiveCharacter.SkillCompleteEvent += OnSkillComplete;
    }

    public override void Update()
    {
        base.Update();

        if (character.IsDead || character.Opponent == null || character.Opponent.IsDead)
            return;

        // Skips the update only when skills are blocked and the active character is not mid-skill.
        if (!player.CanUseSkills && !player.ActiveCharacter.IsUsingSkill)
            return;

        // The first wait is sampled only when nothing is scheduled and the start delay has passed.
        if (nextSkillUseTime == Int32.MaxValue & time > startDelay)
            SetNextSkillUseTime();

        // Raised on each update while a scheduled countdown has not yet run out.
        if (time <= nextSkillUseTime && nextSkillUseTime < Int32.MaxValue)
        {
            if (TimeUntilSkillUseChangedEvent != null)
                TimeUntilSkillUseChangedEvent.Invoke(this);
        }

        UpdateInterrupt();

        // Once due, a full skill is cast only if none is in progress. The due time stays unchanged
        // until OnSkillComplete reschedules it, so an update with no full container retries on the
        // next one.
        if (time >= nextSkillUseTime)
        {
            if (!usingSkill)
                UseFullSkill();
        }
        else if (time >= nextInterruptTime)
        {
            UseAnySkill();

            ResetInterruptTime();
        }
    }

    private void OnCharacterTagged(DungeonPlayerSimulator player, DungeonCharacterSimulator taggedIn, DungeonCharacterSimulator taggedOut)
    {
        taggedOut.SkillCompleteEvent -= OnSkillComplete;
        taggedIn.SkillCompleteEvent += OnSkillComplete;
    }

    private void OnSkillComplete(SkillSimulator skill)
    {
        // The next wait starts from the moment the skill finishes, not from when it was cast.
        usingSkill = false;
        SetNextSkillUseTime();
    }

    private void UpdateInterrupt()
    {
    }

    private void SetNextSkillUseTime()
    {
        nextSkillUseDuration = Model.Stats.SkillUseInterval.Sample(random);
        nextSkillUseTime = time + nextSkillUseDuration;
    }

    private void SetNextInterruptTime()
    {
        nextInterruptTime = time + Model.Stats.InterruptInterval.Sample(random);
    }

    private void ResetInterruptTime()
    {
        nextInterruptTime = int.MaxValue;
    }

    private void UseFullSkill()
    {
        List<SkillContainerState> fullSkills = FindFullSkills();
        if (fullSkills.Count == 0)
            return;

        SkillContainerState skill = ChooseRandomSkill(fullSkills);
        UseSkill(skill);
    }

    private void UseAnySkill()
    {
        List<SkillContainerState> anySkills = FindUsableSkills();
        if (anySkills.Count == 0)
            return;

        SkillContainerState skill = ChooseRandomSkill(anySkills);
        UseSkill(skill);
    }

    private List<SkillContainerState> FindFullSkills()
    {
        List<SkillContainerState> all = player.ActiveCharacter.SpellContainers.GetAll();
        List<SkillContainerState> full = new List<SkillContainerState>();
        foreach (SkillContainerState container in all)
        {
            if (container.Full)
                full.Add(container);
        }
        return full;
    }

    private List<SkillContainerState> FindUsableSkills()
    {
        List<SkillContainerState> containers = player.ActiveCharacter.SpellContainers.GetAll();
        List<SkillContainerState> usable = new List<SkillContainerState>();
        foreach (SkillContainerState skill in containers)
        {
            if (!skill.Empty)
                usable.Add(skill);
        }
        return usable;
    }

    private SkillContainerState ChooseRandomSkill(List<SkillContainerState> skills)
    {
        int index = random.Range(0, skills.Count);
        return skills[index];
    }

    private void UseSkill(SkillContainerState container)
    {
        // Checked again because Update can continue while a skill is running even though
        // CanUseSkills is false.
        if (!player.CanUseSkills)
            return;

        UseSkillCommand command = new UseSkillCommand(container.Model.ItemId);
        foreach (TurnsSimulator turns in turnsList)
        {
            turns.AddCommand(player.PlayerId, command);
        }
        // Blocks further full-skill casts until OnSkillComplete fires.
        usingSkill = true;
    }
}
