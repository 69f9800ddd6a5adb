/*
 * Drives an AI-controlled dungeon character by its own clock. Update advances currentTime by the
 * tick scaled by character speed, but only while the character is active, in combat and allowed to
 * use skills, so the timers pause otherwise. Start sets a skill-group deadline and a defense
 * deadline. When the group deadline passes with nothing queued or active, a skill is drawn from
 * the current group and held as pendingSkill until its own interval elapses. Firing it queues a
 * SkillSimulator on the character, moves to the next group and clears the pending skill; skill
 * completion re-arms the group timer, while defense runs on its own schedule.
 */
using Outsmart;
public class DungeonCharacterAISimulator : Simulator
{
    public delegate void DungeonCharacterAIEventHandler(DungeonCharacterAISimulator ai);

    private DungeonCharacterSimulator character;
    private Proto.CharacterAISkill pendingSkill;
    private bool skillActive;
    private int currentTime;
    private int skillGroupTime;
    private int skillTime;
    private int defenseTime;
    private int skillGroupInterval;
    private int skillInterval;
    private int skillGroupIndex;

    public DungeonCharacterAIModel Model { get; private set; }

    public Fixed NormalizedTimeUntilSkillUse
    {
        get
        {
            // Each remaining time is passed to Fixed.Fraction together with its own interval, and
            // the larger of the two results is reported.
            var skillGroupValue = Fixed.Fraction(0, skillGroupInterval, skillGroupTime - currentTime);
            var skillValue = Fixed.Fraction(0, skillInterval, skillTime - currentTime);

            return Fixed.Max(skillGroupValue, skillValue);
        }
    }

    private bool queuedSkillPending { get { return this.character.SkillQueue.HasPending; } }

    public DungeonCharacterAISimulator(int randomSeed, DungeonCharacterSimulator character, DungeonCharacterAIModel model) : base(randomSeed)
    {
        this.character = character;
        this.Model = model;
        // Character-level skill completion also clears skillActive and re-arms the group timer
        // through OnSkillComplete.
        this.character.SkillCompleteEvent += this.OnSkillComplete;
    }

    public event DungeonCharacterAIEventHandler TimeUntilSkillUseChangedEvent;

    public override void Start()
    {
        base.Start();
        this.ScheduleSkillGroup();
        this.ScheduleDefense();
    }

    public override void Update()
    {
        base.Update();

        if (!this.character.IsActive || !this.character.IsInCombat)
            return;

        if (!this.character.Player.CanUseSkills)
            return;

        // Captured before time advances, so the change event fires on the tick a deadline is
        // crossed and stops once both deadlines are in the past.
        var checkForChanges = (this.currentTime <= this.skillGroupTime || this.currentTime <= this.skillTime);
        // Example: a tick of 100 at speed 1.5 adds 150.
        this.currentTime += Fixed.RoundToInt((Fixed)this.tickDuration * this.character.Speed);

        if (checkForChanges && TimeUntilSkillUseChangedEvent != null && !character.Player.Dungeon.GameState.DisableEnemyAttack)
            TimeUntilSkillUseChangedEvent(this);

        this.UpdateSkillGroup();
        this.UpdateSkill();
        this.UpdateDefense();
    }

    /// <summary>
    /// Zeroes the clock and every timer, goes back to the first group and drops any pending skill.
    /// It then draws fresh deadlines, so the next fight starts as it would after Start.
    /// </summary>
    public void CombatComplete()
    {
        this.currentTime = 0;
        this.defenseTime = 0;
        this.skillTime = 0;
        this.skillInterval = 0;
        this.skillGroupTime = 0;
        this.skillGroupIndex = 0;
        this.skillGroupInterval = 0;
        this.skillActive = false;
        this.pendingSkill = null;
        this.ScheduleSkillGroup();
        this.ScheduleDefense();
    }

    private void OnSkillBegin(SkillSimulator skill)
    {
        this.skillActive = true;
    }

    private void OnSkillComplete(SkillSimulator skill)
    {
        this.skillActive = false;
        this.ScheduleSkillGroup();
    }

    private void UpdateSkillGroup()
    {
        // Requires that no AI skill is pending, so a skill already drawn waits for UpdateSkill
        // instead of being redrawn.
        if (this.currentTime >= this.skillGroupTime && !this.queuedSkillPending && !this.skillActive && this.pendingSkill == null)
            this.UseSkill();
    }

    private void UpdateSkill()
    {
        if (this.currentTime >= this.skillTime && !this.queuedSkillPending && !this.skillActive && this.pendingSkill != null)
            this.UseSkill(this.pendingSkill);
    }

    private void UpdateDefense()
    {
        if (this.character.Player.Dungeon.GameState.DisableEnemyDefense)
            return;

        if (this.currentTime < this.defenseTime)
            return;

        if (!this.Model.HasDefense)
            return;

        // Example: a character Defense of 200 and a drawn 5 add 10 defense.
        var percentDefensePerPiece = this.Model.GetRandomDefenseAmount(this.random);
        var defensePerPiece = this.character.Model.Defense * (percentDefensePerPiece / 100);

        this.character.AddDefense(defensePerPiece);
        // Reschedules from the current time after adding, so defense repeats once per drawn
        // interval.
        this.ScheduleDefense();
    }

    private void ScheduleSkillGroup()
    {
        if (this.Model.Data.skillGroups.Count <= 0)
            return;

        // The interval is drawn from the current group's range, so each group can have its own
        // pace.
        this.skillGroupInterval = this.Model.GetRandomSkillGroupInterval(this.skillGroupIndex, this.random);
        this.skillGroupTime = this.currentTime + this.skillGroupInterval;
    }

    private void ScheduleDefense()
    {
        if (!this.Model.HasDefense)
            return;

        this.defenseTime = this.currentTime + this.Model.GetRandomDefenseInterval(this.random);
    }

    private void UseSkill()
    {
        if (this.character.IsDead)
            return;

        var skill = this.Model.GetRandomSkill(this.skillGroupIndex, this.random);

        if (skill == null)
            return;

        this.skillInterval = this.Model.GetRandomSkillInterval(skill, this.random);
        this.pendingSkill = skill;

        // An interval of 0 or less, including one from a missing range, fires the skill in the
        // same tick.
        if (this.skillInterval <= 0)
        {
            this.UseSkill(skill);
        }
        else
        {
            this.skillTime = this.currentTime + this.skillInterval;
        }
    }

    private void UseSkill(Proto.CharacterAISkill skill)
    {
        // Returning here leaves pendingSkill set, so UpdateSkill retries it on each later tick
        // until attacks are allowed.
        if (this.character.Player.Dungeon.GameState.DisableEnemyAttack)
            return;

        var skillModel = this.Model.SkillModels[skill.itemModelId];
        var percentDamage = (Fixed)skill.damageMultiplier;
        // Spells are scaled by the character's spell duration and spell power. Other skill types
        // keep duration 1 and the raw damage multiplier.
        var spellDurationMultiplier = (skillModel.Data.type == Proto.Skill.Type.SPELL) ? this.character.Model.SpellDurationMultiplier : (Fixed)1;
        var damageMultiplier = (skillModel.Data.type == Proto.Skill.Type.SPELL) ? percentDamage * this.character.Model.SpellPowerMultiplier : percentDamage;

        var skillSim = skillModel.GetSimulator(this.character, damageMultiplier, spellDurationMultiplier);
        skillSim.BeginEvent += this.OnSkillBegin;
        skillSim.CompleteEvent += this.OnSkillComplete;
        this.character.SkillQueue.AddSkillSimulator(skillSim);

        // The group advances when the skill is queued, not when it completes, so the next draw
        // comes from the following group.
        this.skillGroupIndex = this.Model.GetNextSkillGroupIndex(this.skillGroupIndex);
        this.pendingSkill = null;
    }
}
