/*
 * Wraps one board slot's proto data and keeps its piece in step with that data. It raises events
 * when the piece, Active or IsEven change. Top, Neighbours and NeighbourIndexes are filled in from
 * outside, and Inject must supply the layout before GetNeighbourAdjacency is called.
 */
using UnityEngine;
using System.Collections.Generic;

public class SlotState
{
	public Proto.BoardSlotState Data;
	public PieceState Piece;
	/// <summary>
	/// Column searches follow this link upward; walking downward looks for the neighbour whose Top
	/// is this slot.
	/// </summary>
	public SlotState Top;
	public List<SlotState> Neighbours = new List<SlotState>();
	/// <summary>
	/// Maps a direction index to the neighbour that way, so a straight line is followed by
	/// repeating the same key.
	/// </summary>
	public Dictionary<int, SlotState> NeighbourIndexes = new Dictionary<int, SlotState>();
	private bool _active = true;
	private bool _isEven;
	private BoardLayoutSimulator layout;

	public delegate void PieceChangeHandler(SlotState slot, PieceState oldPiece, PieceState newPiece);
	public event PieceChangeHandler PieceChangeEvent;

	public delegate void SlotEventHandler(SlotState slot);
	public event SlotEventHandler IsEvenChangeEvent;
	public event SlotEventHandler ActiveChangeEvent;

	public SlotState(Proto.BoardSlotState data)
	{
		Data = data;

		if (data.piece != null) {
			PieceState piece = new PieceState(Data.piece);
			SetPiece(piece);
		}
	}

	public Proto.BoardSlotIndex Index {
		get { return Data.index; }
		set { Data.index = value; }
	}

	public bool Active {
		get { return _active; }
		set {
			// Both setters return early on an unchanged value, so their events fire only on real
			// changes.
			if (_active == value) return;
			_active = value;
			if (ActiveChangeEvent != null) ActiveChangeEvent(this);
		}
	}

	public bool IsEven {
		get { return _isEven; }
		set {
			if (_isEven == value) return;
			_isEven = value;
			if (IsEvenChangeEvent != null) IsEvenChangeEvent(this);
		}
	}

	public void Inject(BoardLayoutSimulator Layout)
	{
		layout = Layout;
	}

	public void CreatePiece(Proto.Element type)
	{
		Data.piece = new Proto.BoardPieceState() {
			type = type,
			special = Proto.BoardPieceState.SpecialType.None,
			wildcard = false
		};
		
		PieceState piece = new PieceState(Data.piece);
		SetPiece(piece);
	}

	public void DestroyPiece()
	{
		if (Piece != null) SetPiece(null);
	}

	/// <summary>
	/// Assigning null clears Data.piece and returns before PieceChangeEvent, so removals are not
	/// announced.
	/// </summary>
	public void SetPiece(PieceState value)
	{
		PieceState oldPiece = Piece;
		Piece = value;

		if (value == null) {
			Data.piece = null;
			return;
		}

		Data.piece = value.Data;
		Piece.Slot = this;

		if (PieceChangeEvent != null) PieceChangeEvent(this, oldPiece, value);
	}

	/// <summary>
	/// Linear search that returns -1 when slot is not a neighbour.
	/// </summary>
	public int GetNeighbourIndex(SlotState slot)
	{
		foreach (var pair in NeighbourIndexes) {
			if (pair.Value == slot) return pair.Key;
		}
		return -1;
	}

	public NeighbourAdjacency GetNeighbourAdjacency(SlotState slot)
	{
		if (slot == null) return NeighbourAdjacency.None;
		return layout.GetNeighbourAdjacency(this, slot);
	}
}
