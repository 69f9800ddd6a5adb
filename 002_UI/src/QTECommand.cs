/// <summary>
/// Command holding one float QTE result in its proto data and passing it to the player simulator's
/// RespondToQTE on Execute.
/// </summary>
public class QTECommand : Command
{
	private float result { get { return Data.qte.result; } set { Data.qte.result = value; } }

	public QTECommand() : base()
	{
		Type = Proto.SimulationCommand.Type.QTE;
		Data.qte = new Proto.QTECommand();
	}

	public QTECommand(float result) : this()
    {
        this.result = result;
	}

	public override void Execute(DungeonPlayerSimulator player)
	{
		player.RespondToQTE(result);
	}
}
