/// <summary>
/// Turns a Proto.SimulationCommand type into a new, empty command object. Unknown types give null.
/// PlayerTurn.Deserialize then attaches the received proto data to that object.
/// </summary>
public class CommandFactory
{
	public static Command CreateCommand(Proto.SimulationCommand.Type type)
	{
		switch (type)
		{
			case Proto.SimulationCommand.Type.Skill: return new UseSkillCommand();
			case Proto.SimulationCommand.Type.QTE: return new QTECommand();
			case Proto.SimulationCommand.Type.Match: return new MatchCommand();
			case Proto.SimulationCommand.Type.Potion: return new UsePotionCommand();
			case Proto.SimulationCommand.Type.Tag: return new TagCommand();
			default: return null;
		}
	}
}
