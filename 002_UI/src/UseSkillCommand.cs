/// <summary>
/// Command storing a skill id in its proto skill data. Execute passes the id to the player
/// simulator's UseSkill, and ToString appends it after the base text.
/// </summary>
public class UseSkillCommand : Command
{
	public int SkillId { get { return Data.skill.skillId; } set { Data.skill.skillId = value; } }

	public UseSkillCommand() : base()
	{
		Type = Proto.SimulationCommand.Type.Skill;
		Data.skill = new Proto.UseSkillCommand();
	}

	public UseSkillCommand(int skillId) : this()
    {
        SkillId = skillId;
	}

	public override void Execute(DungeonPlayerSimulator player)
	{
		player.UseSkill(SkillId);
	}

	public override string ToString()
	{
		return base.ToString() + ": SkillId: " + SkillId;
	}
}
