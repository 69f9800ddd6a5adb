/*
 * Turns a MatchCommand of board slot indexes into a timed match. ExecuteCommand resolves the
 * slots, flags loop pieces and activates specials along the path. If the rules accept the path, it
 * stores one pending MatchState and raises the confirmed event. Only one match is pending at a
 * time, and it is finished through CompleteMatch by a new command, a board reshuffle or Update
 * reaching its end time. CompleteMatch converts and removes the match's pieces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Proto;

public class CommandMatcherSimulator : MatcherSimulator
{

    /// <summary>
    /// The single pending match; null when nothing waits to be completed.
    /// </summary>
    private MatchState currentMatch;

	public CommandMatcherSimulator( int randomSeed, BoardMatcher model, BoardSimulator board )
		: base( randomSeed )
	{
		Model = model;
		Board = board;
		board.ReshuffleEvent += OnBoardReshuffle;
	}

	public BoardMatcher Model
	{
		get;
		private set;
	}

	public int MatchDuration
	{
		get
		{
			return Model.matchDuration;
		}
	}

	public BoardSimulator Board
	{
		get;
		private set;
    }

    public override void Update()
    {
        base.Update();

        if ( currentMatch == null )
        {
            return;
        }

        // EndTime is start time plus MatchDuration, so with time 100 and a duration of 30 the
        // match completes on the first Update where time is 130 or more.
        if ( currentMatch.EndTime <= time )
        {
           CompleteMatch();
        }
    }

	public override void ExecuteCommand( MatchCommand command )
    {
        // A pending match is finished before the new one is built, so its conversions and removals
        // run before the new slots are read.
        if ( currentMatch != null )
        {
            CompleteMatch();
        }

		IEnumerable<SlotState> matchSlots = from slotIndex in command.SlotIndexes select Board.Layout.Slots[ slotIndex.i ][ slotIndex.j ];
        var match = matchSlots.ToList();

        var types = Board.Rules.GetMatchTypes( match );
        
		// A path that ends on its starting slot is a loop, e.g. A,B,C,A; every slot's piece, the
		// closing one included, gets the flag.
		var IsLoop = ( match[ 0 ] == match[ match.Count - 1 ] );
		foreach ( var slot in match )
		{
            slot.Piece.Loop = IsLoop;
		}

		// Remove the last one if it is a loop
		var slotCount = match.Count;
		// For a loop the closing slot repeats the first, so only the first Count - 1 slots give
		// pieces: A,B,C,A yields A,B,C.
		if ( match[ 0 ].Piece.Loop )
		{
			slotCount = match.Count - 1;
		}

		var pieces = new List<PieceState>();
		var specials = new List<PieceState>();
		for ( int i = 0; i < slotCount; i++ )
		{
			var slot = match[ i ];
			var piece = slot.Piece;
			pieces.Add( piece );
			if ( piece.Special != BoardPieceState.SpecialType.None )
			{
				specials.Add( piece );
			}
		}

		var affectedPiecesDestroyed = new List<PieceState>();
		var affectedPiecesConverted = new List<PieceState>();

        // Starts with the matched pieces and grows with each special's destroyed pieces, so later
        // ActivateSpecial calls receive what earlier ones already take.
        var finalAffectedDestroyed = new List<PieceState>();
		var finalAffectedDestroyedSpecials = new List<PieceState>();
        finalAffectedDestroyed.AddRange( pieces );

		// Runs over every slot, a loop's closing slot included, recomputing the type runs each
		// step and passing the previous slot's piece and the run type at this index, or null if no
		// run covers it.
		for ( int i = 0; i < match.Count; i++ )
		{
            types = Board.Rules.GetMatchTypes( match );
			var type = MatchType.ForIndex( types, i );

			Element? uniqueType = null;
			if ( type != null )
			{
				uniqueType = type.Type;
			}

            var slot = match[ i ];
			PieceState prevPiece = null;
            if (i > 0)
            {
                prevPiece = match[i - 1].Piece;
            }

			var affectedPieces = Board.Specials.ActivateSpecial( slot.Piece, specials, finalAffectedDestroyed, prevPiece, uniqueType );


		    affectedPiecesDestroyed.AddRange( affectedPieces.Destroy );
            affectedPiecesConverted.AddRange( affectedPieces.Convert );

		    finalAffectedDestroyed.AddRange( affectedPieces.Destroy );

			var piece = slot.Piece;
			finalAffectedDestroyedSpecials.Add( piece );
			finalAffectedDestroyedSpecials.AddRange(affectedPieces.Destroy);
		}

		// Completeness is checked only after specials ran; a rejected path clears match-dependent
		// specials and marks the command complete without setting Success.
		if ( Board.Rules.IsComplete( match ) == false )
		{
			CancelMatch( command );
			return;
		}

        int startTime = time;
		int endTime = startTime + MatchDuration;

        currentMatch = new MatchState( command, match, pieces, affectedPiecesDestroyed, affectedPiecesConverted, startTime, endTime );
        command.Success = true;
        DispatchMatchConfirmed( currentMatch );
    }

    private void OnBoardReshuffle()
    {
        if ( currentMatch != null )
        {
            CompleteMatch();
        }
    }

    private void CancelMatch( MatchCommand command )
	{
		// Clear matchDependentSpecial if there was one from crossed rows etc
		Board.Specials.ClearMatchDependentSpecials();

        command.Complete = true;
	}

    private void CompleteMatch()
    {
        // currentMatch is cleared before any handler runs, so handlers of these events see no
        // pending match.
        var state = currentMatch;
        currentMatch = null;
        DispatchMatchPrecomplete( state );
        
        // Convert them
        foreach ( var piece in state.Convert )
        {
            Board.ConvertPiece( piece );
        }

        // Destroy everything
        foreach ( var piece in state.All )
        {
            Board.RemovePiece( piece );
        }

        Board.Specials.CreateSpecialsFromLastMatch();

        DispatchMatchComplete( state );

        state.Command.Complete = true;
    }
}
