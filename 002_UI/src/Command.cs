/// <summary>
/// Base class for simulation commands. Its Type, Index and TurnIndex properties read and write a
/// Proto.SimulationCommand. Subclasses override Execute to act on a player simulator.
/// </summary>
public class Command
{
	protected Proto.SimulationCommand.Type Type { get { return Data.type; } set { Data.type = value; } }
	public int Index { get { return Data.index; } set { Data.index = value; } }
	public int TurnIndex { get { return Data.turnIndex; } set { Data.turnIndex = value; } }
	public Proto.SimulationCommand Data = new Proto.SimulationCommand();

	public virtual void Execute(DungeonPlayerSimulator player)
	{
	}

	public override string ToString()
	{
		return base.ToString() + ": Index: " + Index;
	}
}
