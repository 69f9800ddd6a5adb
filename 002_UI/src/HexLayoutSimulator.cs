using System;
using System.Collections.Generic;
using System.Linq;
using Proto;

/// <summary>
/// Hex grid made of offset columns. From the neighbour pattern below, odd columns sit half a row
/// lower than even columns.
/// </summary>
public class HexLayoutSimulator : BoardLayoutSimulator
{
	public enum Side
	{
		Top,
		TopRight,
		BottomRight,
		Bottom,
		BottomLeft,
		TopLeft
	}

	public HexLayoutSimulator( int randomSeed, BoardLayout model, BoardState state )
		: base( randomSeed, model )
	{
		State = state;
		VerticalSymmetry = true;
	}

	public BoardState State
	{
		get;
		private set;
	}

	public bool VerticalSymmetry
	{
		get;
		private set;
	}

	public bool EvenOddRows
	{
		get;
		private set;
	}

    public override void Awake()
    {
        base.Awake();

        CreateSlots();
        DispatchCreationComplete();
    }

	/// <summary>
	/// Top and Bottom give Vertical. TopLeft and BottomRight lie on one diagonal and give
	/// AngularLeft. TopRight and BottomLeft give AngularRight. Moving back along the same axis
	/// therefore does not count as a direction change.
	/// </summary>
	public override NeighbourAdjacency GetNeighbourAdjacency( SlotState fromSlot, SlotState toSlot )
	{
		// First make sure that they are actually neighbours
		if ( fromSlot.Neighbours.Contains( toSlot ) == false )
		{
			return NeighbourAdjacency.None;
		}

		// Get the side of the neigbour that the toSlot is on.
		var toSide = ( Side ) fromSlot.GetNeighbourIndex( toSlot );

		if ( toSide == Side.Bottom || toSide == Side.Top )
		{
			return NeighbourAdjacency.Vertical;
		}
			
		if ( toSide == Side.TopLeft || toSide == Side.BottomRight )
		{
			return NeighbourAdjacency.AngularLeft;
		}
		else
		{
			// Has to be an AngularRight, as it is a neighbour on one of the remaining sides
			return NeighbourAdjacency.AngularRight; 
		}

	}

	public void CreateSlots()
	{
        // State contains the piece data. Columns and Rows do not matter, as they are driven by the Model
        // Not all slots in State need to be populated (or even used) for the board to work. Changing
        // the number of columns in the Model might do strange things.
        var stateMap = new Dictionary<int, Dictionary<int, BoardSlotState>>();
        foreach ( var slotState in State.slots )
        {
            var i = slotState.index.i;
            Dictionary<int, BoardSlotState> row;
            if ( stateMap.ContainsKey( i ) )
            {
                row = stateMap[ i ];
            }
            else
            {
                row = new Dictionary<int, BoardSlotState>();
                stateMap[ i ] = row;
            }
            row[ slotState.index.j ] = slotState;
        }

		slots = new List<List<SlotState>>( Rows );

		for ( int i = 0; i < Rows; i++ )
		{
            var row = new List<SlotState>( Columns );
            slots.Add( row );
			for ( int j = 0; j < Columns; j++ )
			{
				// As on the square board, every index in Rows x Columns must exist in State.slots.
				var slot = CreateSlot( stateMap[ i ][ j ] );
                row.Add( slot );
			}
		}

		// Odd columns sit half a row lower, so their last slot would stick out below the even
		// columns. With Columns = 5, columns 1 and 3 of the last row are deactivated and their
		// pieces destroyed.
		if ( VerticalSymmetry )
		{
            var lastRow = slots[ Rows - 1 ];
			for ( int i = 0; i < Columns; i++ )
			{
				// Disable all odd columns on last row
				if ( i % 2 != 0 )
				{
					var slot = lastRow[ i ];
					slot.Active = false;
					slot.DestroyPiece();
				}
			}
		}

		if ( EvenOddRows )
		{
			for ( int i = 0; i < Rows; i++ )
			{
				for ( int j = 0; j < Columns; j++ )
				{
					var slot = slots[ i ][ j ];
					slot.IsEven = !( i % 2 == 0 );
				}
			}
		}

		for ( int i = 0; i < Rows; i++ )
		{
			for ( int j = 0; j < Columns; j++ )
			{
				var slot = slots[ i ][ j ];
				var index = new BoardSlotIndex();
				index.i = i;
				index.j = j;
				slot.Index = index;
			}
		}

		// Deactivated slots are still linked as neighbours. Inactivity is rejected later, in
		// MatchRulesSimulator.IsMatch.
		UpdateSlotNeighbours();
	}

    private SlotState CreateSlot( BoardSlotState data )
    {
        var slot = new SlotState( data );
        slot.Inject( this );
        return slot;
    }

	private void UpdateSlotNeighbours()
	{
		for ( int i = 0; i < Rows; i++ )
		{
			for ( int j = 0; j < Columns; j++ )
			{
				var slot = slots[ i ][ j ];
				slot.Neighbours.Clear();

				// An odd column sits lower, so its left and right neighbours are in rows i and i +
				// 1. For an even column they are in rows i - 1 and i.
				if ( j % 2 != 0 ) // Uneven columns
				{
					// Column to the left
					AddNeighbourIfValid( slot, i, j - 1, Side.TopLeft );
					AddNeighbourIfValid( slot, i + 1, j - 1, Side.BottomLeft );

					// Same column
					var neighbour = AddNeighbourIfValid( slot, i - 1, j, Side.Top );
					if ( neighbour != null )
					{
						slot.Top = neighbour;
					}
					AddNeighbourIfValid( slot, i + 1, j, Side.Bottom );

					// Column to the right
					AddNeighbourIfValid( slot, i, j + 1, Side.TopRight );
					AddNeighbourIfValid( slot, i + 1, j + 1, Side.BottomRight );
				}
				else // Even columns
				{
					// Column to the left
					AddNeighbourIfValid( slot, i - 1, j - 1, Side.TopLeft );
					AddNeighbourIfValid( slot, i, j - 1, Side.BottomLeft );

					// Same column
					var neighbour = AddNeighbourIfValid( slot, i - 1, j, Side.Top );
					if ( neighbour != null )
					{
						slot.Top = neighbour;
					}
					AddNeighbourIfValid( slot, i + 1, j, Side.Bottom );

					// Column to the right
					AddNeighbourIfValid( slot, i - 1, j + 1, Side.TopRight );
					AddNeighbourIfValid( slot, i, j + 1, Side.BottomRight );
				}
			}
		}
	}

	private SlotState AddNeighbourIfValid( SlotState slot, int nRow, int nColumn, Side side )
	{
		if ( IsValidSlot( nRow, nColumn ) )
		{
			var neighbour = slots[ nRow ][ nColumn ];
			slot.Neighbours.Add( neighbour );
			slot.NeighbourIndexes.Add( ( int ) side, neighbour );
			return neighbour;
		}
		return null;
	}

	private bool IsValidSlot( int row, int column )
	{
		if ( row < 0 || column < 0 )
		{
			return false;
		}
		if ( row > slots.Count - 1 || column > slots[ 0 ].Count - 1 )
		{
			return false;
		}
		return true;
	}
}
