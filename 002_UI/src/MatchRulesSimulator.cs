using System.Collections.Generic;
using Proto;

/// <summary>
/// Match rules.
/// </summary>
public class MatchRulesSimulator : Simulator
{
	private GameState gameState;

	public MatchRulesSimulator( int randomSeed, BoardRules model, GameState gameState ) : base( randomSeed )
	{
		Model = model;
		this.gameState = gameState;
	}

	/// <summary>
	/// The model we are using.
	/// </summary>
	public BoardRules Model
	{
		get;
		private set;
	}

	/// <summary>
	/// Requirement for number of pieces for a match.
	/// </summary>
	public int MatchMin
	{
		get
		{
			// Any value above -1 overrides the model, including 0. A value of -1 falls back to
			// Model.matchMin.
			if (gameState.MinMatch > -1)
			{
				return gameState.MinMatch;
			}

			return Model.matchMin;
		}
	}

	/// <summary>
	/// Allow diagonal direction.
	/// </summary>
	public bool AllowAngular
	{
		get
		{
			return Model.allowAngular;
		}
	}

	/// <summary>
	/// Allow direction change.
	/// </summary>
	public bool AllowDirectionChange
	{
		get
		{
			return Model.allowDirectionChange;
		}
	}

	/// <summary>
	/// Allow looping
	/// </summary>
	public bool AllowLoops
	{
		get
		{
			return Model.allowLoops;
		}
	}

	// For Cascade Elements.
	public bool AllowLines
	{
		get
		{
			return Model.allowLines;
		}
	}

	// Constantly reused to validate match.
	private HashSet<SlotState> uniqueSlots = new HashSet<SlotState>();
	private List<SlotState> validated = new List<SlotState>();

	/// <summary>
	/// Checks the rules to see if a match is valid.
	/// </summary>
	/// <param name="matches">The currently matched slots (fromBoardState)</param>
	/// <param name="fromSlot">The slot we are currently matching from.</param>
	/// <param name="slot">The slot we are matching too.</param> 
	public bool IsMatch( List<SlotState> matches, SlotState fromSlot, SlotState slot )
	{
		// If either is inactive then fail.
		if ( !fromSlot.Active || !slot.Active )
		{
			return false;
		}

		SlotState before;

		// Get the last piece we matched so we can check direction changes.
		SlotState last = fromSlot;
		NeighbourAdjacency lastNeighbour = last.GetNeighbourAdjacency( slot );

		// Get the second to last piece from static matches so we can compare the change of direction.
		before = null;
		 
		// If there are no matches then there is no before.
		SlotState first = matches.Count == 0 ? null : matches[0];

		// Check to see if this is a dirction change.
		bool isDirectionChange = false;
		// A direction change needs two slots already matched. It compares the step before ->
		// fromSlot with fromSlot -> slot. fromSlot is expected to be the last entry of matches.
		if ( matches.Count > 1 )
		{
			before = matches[matches.Count - 2];
			isDirectionChange = before.GetNeighbourAdjacency( last ) != lastNeighbour;
		}

		// Check to see if our logic is denying this match.
		if ( slot == null || slot.Piece == null || ( !AllowAngular && ( lastNeighbour == NeighbourAdjacency.AngularRight || lastNeighbour == NeighbourAdjacency.AngularLeft ) ) || 
			( !AllowDirectionChange && isDirectionChange ) || lastNeighbour == NeighbourAdjacency.None || 
			( ( !AllowLoops || slot != first || matches.Count <= 1 ) && matches.Contains(slot) ) )
		{
			return false;
		}
		
		// Validate this list to see if the types are exclusively the same.
		// Min and max logic is done when the selection is cleared.

		var potentialMatches = new List<SlotState>( matches.Count + 1 );
		potentialMatches.AddRange( matches );
		potentialMatches.Add( slot );
		if ( IsTypeValid( potentialMatches ) == false )
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Checks run cheapest first. When AllowLines is false, only closed loops can complete.
	/// </summary>
	public bool IsComplete( List<SlotState> matches )
	{
		if ( matches.Count == 0 )
		{
			return false;
		}

		if ( matches.Count < MatchMin )
		{
			return false;
		}

		if ( matches[ 0 ].Piece == null )
		{
			return false;
		}

		if ( IsValid( matches ) == false )
		{
			return false;
		}

		if ( AllowLines == false && IsLoop( matches ) == false )
		{
			return false;
		}

		// The type list is empty when every piece is a wildcard.
		if ( GetMatchTypes( matches ).Count == 0 )
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Checks to see if matches is valid or not.
	/// </summary>
	/// <returns><c>true</c>, if valid, <c>false</c> otherwise.</returns>
	/// <param name="matches">Matches.</param>
	public bool IsValid( List<SlotState> matches )
	{
		if ( matches.Count == 0 )
		{
			return false;
		}

		foreach ( var slot in matches )
		{
			if ( slot.Piece == null )
			{
				return false;
			}
		}

		if ( IsTypeValid( matches ) == false )
		{
			return false;
		}

		validated.Clear();
		validated.Add( matches[ 0 ] );
		// The whole path is replayed one step at a time, so adjacency, direction and loop rules
		// apply to every step, not only the last.
		for ( int i = 1; i < matches.Count; i++ )
		{
			if ( IsMatch( validated, validated[ i - 1 ], matches[ i ] ) == false )
			{
				return false;
			}
			validated.Add( matches[ i ] );
		}

		uniqueSlots.Clear();
		for ( int i = 0; i < matches.Count; i++ )
		{
			var slot = matches[ i ];
			if ( uniqueSlots.Contains( slot ) )
			{
                // Allow 1 duplicate slot (first/last in loop)
				if ( i != matches.Count - 1 || slot != matches[ 0 ] || matches.Count <= 3 )
				{
                    return false;
				}
			}
			uniqueSlots.Add( slot );
		}

		return true;
	}

	/// <summary>
	/// Return a list of unique types and their range in the match list.
	/// </summary>
	/// <returns>The match types.</returns>
	/// <param name="matches">Matches.</param>
	public List<MatchType> GetMatchTypes( List<SlotState> matches )
	{
		// Groups consecutive pieces of one type into runs. Wildcards are skipped but still count
		// in run lengths. Fire,Fire,Water,Wild,Water gives Fire (start 0, length 2) and Water
		// (start 2, length 3).
		var results = new List<MatchType>();

		Element? currentType = null;
		for ( int i = 0; i < matches.Count; i++ )
		{
			var slot = matches[ i ];

			// Check for first index wildcard.
			if ( i == 0 && slot.Piece.Wildcard )
			{
				for ( int j = 1; j < matches.Count; j++ )
				{
					var nextSlot = matches[ j ];
					if ( !nextSlot.Piece.Wildcard )
					{
						currentType = nextSlot.Piece.Type;
						break;
					}
				}

				if ( currentType.HasValue )
				{
					var matchType = new MatchType();
					matchType.Type = currentType.Value;
					matchType.StartIndex = i;
					results.Add( matchType );
				}

				continue;
			}

			// Wildcards should not count in typecast (swirls with anything).
			if ( slot.Piece.Wildcard )
				continue; 

			if ( currentType != slot.Piece.Type || !currentType.HasValue )
			{
				if ( currentType.HasValue )
				{
					var last = results[ results.Count - 1 ];
					last.Length = i - last.StartIndex;
				}
				currentType = slot.Piece.Type;
				var matchType = new MatchType();
				matchType.Type = currentType.Value;
				matchType.StartIndex = i;
				results.Add( matchType );
			}
		}

		if ( results.Count > 0 )
		{
			var last = results[ results.Count - 1 ];
			last.Length = matches.Count - last.StartIndex;
		}

		return results;
	}

	/// <summary>
	/// Unlike the slot overload, leading wildcards get no run. Wild,Fire gives Fire (start 1,
	/// length 1), so ForIndex returns null for index 0.
	/// </summary>
	public List<MatchType> GetMatchTypes( List<PieceState> matches )
	{
		var results = new List<MatchType>();

		Element? currentType = null;
		for ( int i = 0; i < matches.Count; i++ )
		{
			var piece = matches[ i ];
			if ( piece.Wildcard )
				continue; // Wildcards should not count in typecast (swirls with anything)

			if ( currentType != piece.Type || !currentType.HasValue )
			{
				if ( currentType.HasValue )
				{
					var last = results[ results.Count - 1 ];
					last.Length = i - last.StartIndex;
				}
				currentType = piece.Type;
				var matchType = new MatchType();
				matchType.Type = currentType.Value;
				matchType.StartIndex = i;
				results.Add( matchType );
			}
		}

		if ( results.Count > 0 )
		{
			var last = results[ results.Count - 1 ];
			last.Length = matches.Count - last.StartIndex;
		}

		return results;
	}



	/// <summary>
	/// Check to see if the current slots in matches passes the criteria.
	/// </summary>
	/// <returns><c>true</c>, if type passes, <c>false</c> otherwise.</returns>
	/// <param name="matches">Matches.</param>
    private bool IsTypeValid(List<SlotState> matches)
	{
        var defensives = new List<Element>();

        Element? currentType = null;
        bool isLoop = IsLoop(matches);

        for ( int i = 0; i < matches.Count; i++ )
        {
            var slot = matches[ i ];

            // Walks back over wildcards and Lock specials until it reaches another piece. Index 0
            // is never examined. Every Lock found resets currentType to this slot's type and
            // records that type as defensive.
            for ( int j = i - 1; j > 0; j-- )
            {
                var first = matches[ j ].Piece;

                if ( first.Special == BoardPieceState.SpecialType.Lock)
                {
                    currentType = slot.Piece.Type;
                    defensives.Add( currentType.Value );
                }
                else if ( first.Wildcard == false )
                {
                    break;
                }
            }

            if ( slot.Piece.Wildcard == false )
            {
                if ( currentType == null )
                {
                    currentType = slot.Piece.Type;
                    defensives.Add( currentType.Value );
                }
                else
                {
                    // If loop then allow defensive pieces e.g. flower lock
                    if ( isLoop && defensives.Contains( currentType.Value ) )
                    {
                        continue;
                    }
                    if ( currentType != slot.Piece.Type || currentType == null )
                    {
                        return false;
                    }
                }
            }
        }
		return true;
	}

	private bool IsLoop( List<SlotState> matches )
	{
		int c = matches.Count;
		// At least 3 entries are needed here. IsValid and PossibleMatch.IsLoop need more than 3.
		if ( c <= 2 )
		{
			return false;
		}
		return matches[ 0 ] == matches[ c - 1 ];
	}
}
