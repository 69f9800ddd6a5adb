using System.Collections.Generic;

/// <summary>
/// Base of the board layouts (HexLayoutSimulator, SquareLayoutSimulator). A subclass builds slots,
/// indexed [row][column] with row 0 at the top, in its Awake and then raises CreationCompleteEvent;
/// until then Slots is null. The size is set by the board before the first Update.
/// </summary>
public class BoardLayoutSimulator : Simulator
{
	public delegate void CompleteHandler();
	public event CompleteHandler CreationCompleteEvent;

	protected List<List<SlotState>> slots;

	public BoardLayoutSimulator(int randomSeed, BoardLayout model) : base(randomSeed)
	{
		Model = model;
	}

	/// <summary>
	/// The view layout, where there is one; a headless board has none.
	/// </summary>
	public BoardLayout Model { get; private set; }

	public List<List<SlotState>> Slots { get { return slots; } }
	public int Rows { get; private set; }
	public int Columns { get; private set; }

	public void SetSize(int rows, int columns)
	{
		Rows = rows;
		Columns = columns;
	}

	/// <summary>
	/// Square grid rule, from the slot indexes: same row is Horizontal, same column Vertical, a
	/// diagonal going down to the right (or up to the left) AngularLeft, the other AngularRight.
	/// </summary>
	public virtual NeighbourAdjacency GetNeighbourAdjacency(SlotState fromSlot, SlotState toSlot)
	{
		if (!fromSlot.Neighbours.Contains(toSlot))
		{
			return NeighbourAdjacency.None;
		}

		int di = toSlot.Index.i - fromSlot.Index.i;
		int dj = toSlot.Index.j - fromSlot.Index.j;

		if (di == 0)
		{
			return NeighbourAdjacency.Horizontal;
		}
		if (dj == 0)
		{
			return NeighbourAdjacency.Vertical;
		}
		return (di > 0) == (dj > 0) ? NeighbourAdjacency.AngularLeft : NeighbourAdjacency.AngularRight;
	}

	protected void DispatchCreationComplete()
	{
		if (CreationCompleteEvent != null)
		{
			CreationCompleteEvent();
		}
	}
}
