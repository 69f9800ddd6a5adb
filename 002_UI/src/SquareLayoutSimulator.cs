/*
 * Builds a rectangular grid of slots from the saved board state and links each slot to its up to
 * eight surrounding slots. Awake runs the base setup, then CreateSlots, then announces creation.
 * CreateSlots creates every slot and assigns indexes, and only then links neighbours, since
 * linking reads slots anywhere in the grid.
 */
using System;
using System.Collections.Generic;
using Proto;

public class SquareLayoutSimulator : BoardLayoutSimulator
{

	public SquareLayoutSimulator( int randomSeed, BoardLayout model, BoardState state )
		: base( randomSeed, model )
	{
		State = state;
	}

	public BoardState State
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

	public void CreateSlots()
	{
        // State contains the piece data. Columns and Rows do not matter, as they are driven by the Model
        // Not all slots in State need to be populated (or even used) for the board to work. Changing
        // the number of columns in the Model might do strange things.
        var stateMap = new Dictionary<int, Dictionary<int, BoardSlotState>>();
        // Indexes the saved slots by row i then column j; a later entry with the same i and j
        // replaces the earlier one.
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
            var row = new List<SlotState>();
            slots.Add( row );
            for ( int j = 0; j < Columns; j++ )
            {
                // Every cell up to Rows by Columns must be in the saved state; a missing row or
                // column makes the dictionary lookup throw KeyNotFoundException.
                var slot = CreateSlot( stateMap[ i ][ j ] );
                row.Add( slot );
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
				// Neighbours go in as left column top to bottom, then above and below, then right
				// column, e.g. corner slot 0,0 gets only 1,0, then 0,1, then 1,1, and no Top.
				var slot = slots[ i ][ j ];
                // Cleared first so calling this again does not add neighbours twice.
                slot.Neighbours.Clear();

				// Column to the left
				AddNeighbourIfValid( slot, i - 1, j - 1 );
				AddNeighbourIfValid( slot, i, j - 1 );
				AddNeighbourIfValid( slot, i + 1, j - 1 );

				// Same column
				var neighbour = AddNeighbourIfValid( slot, i - 1, j );
				if ( neighbour != null )
				{
					slot.Top = neighbour;
				}
				AddNeighbourIfValid( slot, i + 1, j );

				// Column to the right
                AddNeighbourIfValid( slot, i - 1, j + 1 );
                AddNeighbourIfValid( slot, i, j + 1 );
                AddNeighbourIfValid( slot, i + 1, j + 1 );
			}
		}
	}

	private SlotState AddNeighbourIfValid( SlotState slot, int nRow, int nColumn )
	{
		if ( IsValidSlot( nRow, nColumn ) )
		{
			var neighbour = slots[ nRow ][ nColumn ];
			slot.Neighbours.Add( neighbour );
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
		// The column limit comes from the first row, so all rows are taken to have the same
		// length.
		if ( row > slots.Count - 1 || column > slots[ 0 ].Count - 1 )
		{
			return false;
		}
		return true;
	}
}
