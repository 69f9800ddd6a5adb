/*
 * Command that carries a list of board slot indexes and a match source, and passes itself to the
 * player simulator's Match method on Execute. Complete and Success are plain fields outside the
 * proto data, so serialization leaves them out; PlayerTurn.SetComplete sets Complete.
 */
using System.Collections.Generic;

public class MatchCommand : Command
{
	public bool Complete = false;
	public bool Success = false;

    public List<Proto.BoardSlotIndex> SlotIndexes { get { return Data.match.slotIndexes; } }
	public Proto.MatchCommand.MatchSource Source { get { return Data.match.source; } private set { Data.match.source = value; } }

	public MatchCommand() : base()
	{
		Data.match = new Proto.MatchCommand();
		Type = Proto.SimulationCommand.Type.Match;
		Source = Proto.MatchCommand.MatchSource.Auto;
	}
	
	/// <summary>
	/// Chains to the parameterless constructor first, so Data.match exists before the indexes are
	/// appended to it.
	/// </summary>
	public MatchCommand(IEnumerable<Proto.BoardSlotIndex> indexes, Proto.MatchCommand.MatchSource source = Proto.MatchCommand.MatchSource.Auto) : this()
	{
        SlotIndexes.AddRange(indexes);
		Source = source;
	}

	public override void Execute(DungeonPlayerSimulator player)
	{
		player.Match(this);
	}

	public override string ToString()
	{
		string idsString = string.Empty;
        foreach (var id in SlotIndexes)
		{
			if (idsString != string.Empty)
			{
				idsString += " ";
			}
			idsString += id;
		};
		return base.ToString() + ": SlotIndexes: " + idsString;
	}
}
