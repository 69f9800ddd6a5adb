/*
 * Holds one confirmed match: the path slots, its pieces, the pieces destroyed and converted by
 * specials, and its start and end times. The constructor fills All as pieces plus specials. It
 * then derives the loop flag and the elemental and defense subsets.
 */
using System;
using System.Collections.Generic;
using Proto;

public class MatchState
{
    public List<PieceState> Pieces = new List<PieceState>();
    public List<PieceState> ElementalPieces = new List<PieceState>();
    public List<PieceState> DefensePieces = new List<PieceState>();
	public List<PieceState> Specials = new List<PieceState>();
	public List<PieceState> Convert = new List<PieceState>();
    public List<PieceState> All = new List<PieceState>();
    public List<SlotState> Match = new List<SlotState>();

    public MatchState( MatchCommand command, List<SlotState> match, List<PieceState> pieces, List<PieceState> specials, List<PieceState> convert, int startTime, int endTime )
    {
        Command = command;
        Match.AddRange( match );
        Pieces.AddRange( pieces );
        Specials.AddRange( specials );
		Convert.AddRange( convert );
        All.AddRange( pieces );
        All.AddRange( specials );
        StartTime = startTime;
        EndTime = endTime;
        UpdateLoopState();
		UpdateElementalPieces();
		UpdateDefensePieces();
    }

    public MatchCommand Command
    {
        get;
        private set;
    }

    public int StartTime
    {
        get;
        private set;
    }

    public int EndTime
    {
        get;
        private set;
    }

    public bool IsLoop
    {
        get
        {
            // A loop needs at least two entries with the first slot repeated at the end.
            return Match.Count > 1 && Match[ 0 ] == Match[ Match.Count - 1 ];
        }
    }

    private void UpdateLoopState()
    {
        foreach ( var piece in Pieces )
        {
            piece.Loop = IsLoop;
        }
    }

	private void UpdateElementalPieces() {
		foreach (var piece in Pieces) {
			// Elemental pieces come only from Pieces and leave out None and Air; Air pieces from
			// All, specials included, become DefensePieces instead.
			if (piece.Type != Element.None && piece.Type != Element.Air) {
				ElementalPieces.Add (piece);
			}
		}
	}

	private void UpdateDefensePieces()
	{
		foreach (var piece in All) {
			if (piece.Type == Element.Air)
			{
				DefensePieces.Add(piece);
			}
		}
	}
}

public class MatchType
{
	public Element Type;
	public int StartIndex;
	public int Length;

	public MatchType()
	{
		
	}

	/// <summary>
	/// Returns the run covering index, e.g. runs Fire at 0 length 2 and Water at 2 length 2 give
	/// Water for index 3; null if none covers it.
	/// </summary>
	public static MatchType ForIndex( List<MatchType> types, int index )
	{
		foreach ( var type in types )
		{
			if ( index >= type.StartIndex && index < type.StartIndex + type.Length )
			{
				return type;
			}
		}

		return null;
	}
}
