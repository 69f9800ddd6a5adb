/// <summary>
/// Command with no payload that calls the player simulator's TagCharacter on Execute.
/// </summary>
public class TagCommand : Command
{
	public TagCommand() : base()
	{
		Type = Proto.SimulationCommand.Type.Tag;
	}

	public override void Execute(DungeonPlayerSimulator player)
	{
		player.TagCharacter();
	}
}
