/*
 * Searches a board for match paths and picks among them. FindMatches starts a path at each filled,
 * non-wildcard slot, and AddMatches grows it neighbour by neighbour with the rules. AddMatches
 * records paths that cannot grow further and pass IsComplete. FilterMatches then keeps the longest
 * paths or the loops. FindConvertorMatches builds a path around each converter piece.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Proto;

public class MatchUtil
{
	public static List<PossibleMatch> FilterMatches( List<PossibleMatch> matches, MatchSelectionType type )
	{
		switch ( type )
		{
			case MatchSelectionType.Biggest:
				return FindBiggestMatches( matches );
			// With no loop found, Loop selection falls back to the longest paths.
			case MatchSelectionType.Loop:
				var loops = FindLoopMatches( matches );
				if ( loops.Count > 0 )
				{
					return loops;
				}
				else
				{
					return FindBiggestMatches( matches );
				}
			case MatchSelectionType.Random:
				return matches;
		}

		return matches;
	}

	public static List<PossibleMatch> FindMatches( BoardLayoutSimulator layout, MatchRulesSimulator rules )
	{
		var matches = new List<PossibleMatch>();

		for ( int i = 0; i < layout.Slots.Count; i++ )
		{
			var row = layout.Slots[ i ];
			for ( int j = 0; j < row.Count; j++ )
			{
				var slot = row[ j ];
				if ( slot.Piece == null )
				{
					continue;
				}
				if ( slot.Piece.Wildcard )
				{
					continue;
				}

				var match = new PossibleMatch();
				match.Slots.Add( slot );
				AddMatches( rules, matches, match );
			}
		}

		return matches;
	}

    public static List<PossibleMatch> FindConvertorMatches( BoardLayoutSimulator layout, MatchRulesSimulator rules )
    {
        var matches = new List<PossibleMatch>();

        for ( int i = 0; i < layout.Slots.Count; i++ )
        {
            var row = layout.Slots[ i ];
            for ( int j = 0; j < row.Count; j++ )
            {
                var slot = row[ j ];
                if ( slot.Piece == null)
                {
                    continue;
                }
                if (slot.Piece.Special == BoardPieceState.SpecialType.Converter)
                {
                    var match = new PossibleMatch();
                    match.Slots.Add( slot );

					SlotState prev = null;
                    // A neighbour joins only if it is active and, after the first, adjacent to the
                    // neighbour added before it, so the path follows a chain around the converter
                    // in Neighbours order.
                    foreach(var neighbour in slot.Neighbours)
                    {
                        if(!neighbour.Active)
                        {
                        }
                        else
                        {
                            if(prev == null || prev.Neighbours.Contains(neighbour))
                            {
                                match.Slots.Add( neighbour );
                                prev = neighbour;
                            }
                        }
                    }
                    matches.Add( match );
                }
            }
        }

        return matches;
    }

	static void AddMatches( MatchRulesSimulator rules, List<PossibleMatch> matches, PossibleMatch match )
	{
		// A closed loop cannot grow further; it is kept only if complete.
		if ( match.IsLoop )
		{
			if ( rules.IsComplete( match.Slots ) )
			{
				matches.Add( match );
			}
			return;
		}
		var last = match.Slots[ match.Slots.Count - 1 ];
		var possible = new List<SlotState>();
		for ( int j = 0; j < last.Neighbours.Count; j++ )
		{
			var neighbour = last.Neighbours[ j ];
			// Each candidate is appended, checked with IsValid on the whole path and removed
			// again, leaving match unchanged.
			if ( rules.IsMatch( match.Slots, last, neighbour ) )
			{
				match.Slots.Add( neighbour );

				if ( rules.IsValid( match.Slots ) )
				{
					possible.Add( neighbour );
				}

				match.Slots.RemoveAt( match.Slots.Count - 1 );
			}
		}
		// Only paths that can no longer be extended are recorded; their shorter prefixes are not.
		if ( possible.Count == 0 )
		{
			if ( rules.IsComplete( match.Slots ) )
			{
				matches.Add( match );
			}
			return;
		}
		// A single option extends the same object rather than copying it.
		if ( possible.Count == 1 )
		{
			match.Slots.Add( possible[ 0 ] );
			AddMatches( rules, matches, match );
			return;
		}
		// Copied before any branch is added, because the first branch reuses and extends match
		// itself while each later branch starts from a fresh copy of this prefix.
		var baseSlots = match.Slots.ToList();
		for ( int j = 0; j < possible.Count; j++ )
		{
			PossibleMatch nextMatch;
			if ( j > 0 )
			{
				nextMatch = new PossibleMatch();
				nextMatch.Slots.AddRange( baseSlots );
			}
			else
			{
				nextMatch = match;
			}
			var next = possible[ j ];
			nextMatch.Slots.Add( next );
			AddMatches( rules, matches, nextMatch );
		}
	}

	static List<PossibleMatch> FindBiggestMatches( List<PossibleMatch> matches )
	{
		// Keeps every path tied for the longest length; an empty input gives an empty result.
		int biggestMatch = 0;
		for ( int i = 0; i < matches.Count; i++ )
		{
			var match = matches[ i ];
			if ( match.Slots.Count > biggestMatch )
			{
				biggestMatch = match.Slots.Count;
			}
		}

		var results = new List<PossibleMatch>();
		for ( int i = 0; i < matches.Count; i++ )
		{
			var match = matches[ i ];
			if ( match.Slots.Count == biggestMatch )
			{
				results.Add( match );
			}
		}
		return results;
	}

	static List<PossibleMatch> FindLoopMatches( List<PossibleMatch> matches )
	{
		var results = new List<PossibleMatch>();
		for ( int i = 0; i < matches.Count; i++ )
		{
			var match = matches[ i ];
			if ( match.IsLoop )
			{
				results.Add( match );
			}
		}
		return results;
	}
}
