/*
 * A candidate path of slots; a loop needs at least four entries, first repeated last.
 */
using System.Collections.Generic;

public class PossibleMatch
{
	public List<SlotState> Slots = new List<SlotState>();

	public PossibleMatch()
	{
        
	}

	public bool IsLoop
	{
		get
		{
			return Slots[ 0 ] == Slots[ Slots.Count - 1 ] && Slots.Count > 3;
		}
	}
}
