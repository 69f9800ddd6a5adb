/*
 * Resolves special board pieces. Start subscribes to the matcher, so each confirmed match is
 * remembered in lastMatch. CreateSpecialsFromLastMatch then turns that match into a special on its
 * last slot, chosen by match size. When a special fires, ActivateSpecial dispatches on its type to
 * a destroy or convert routine, and each routine passes its AffectedPieces to RecurseSpecials.
 * RecurseSpecials activates every destroyed piece so specials caught in a blast chain, while an
 * exclusion list stops claimed pieces being processed again. The specials list and its per-type
 * counts decide combination effects.
 */
using System;
using System.Collections.Generic;

public class SpecialSimulator : Simulator
{
	public delegate void PieceHandler(PieceState piece);
	/// <summary>
	/// Raised when a piece is given a special, when a converter claims it, and when its converter
	/// link is cleared.
	/// </summary>
	public event PieceHandler SpecialPieceEvent;

	public BoardSimulator Board { get; private set; }

	/// <summary>
	/// Snapshot of a confirmed match: its slots in piece order, plus the first piece's Loop flag
	/// and type.
	/// </summary>
	protected class LastMatch
	{
		public List<SlotState> Slots;
		public bool Loop;
		public Proto.Element Type;
	}

	/// <summary>
	/// Set only by OnMatchConfirmed, so CreateSpecialsFromLastMatch needs a confirmed match first.
	/// </summary>
	private LastMatch lastMatch;
	private GameState gameState;

	public SpecialSimulator(int randomSeed, BoardSimulator board, GameState gameState) : base(randomSeed)
	{
		Board = board;
		this.gameState = gameState;
	}

	public override void Start()
	{
		base.Start();

		// Until Start runs, no match is recorded and lastMatch stays unset.
		Board.Matcher.MatchConfirmedEvent += OnMatchConfirmed;
	}

	/// <summary>
	/// Counts each special type in specials once, so every nested activation shares the same
	/// counts.
	/// </summary>
	public AffectedPieces ActivateSpecial(PieceState piece, List<PieceState> specials, List<PieceState> excludePieces, PieceState triggeringPiece, Proto.Element? matchType)
	{
		return ActivateSpecial(piece, specials, GetSpecialCounts(specials), excludePieces, triggeringPiece, matchType);
	}

	public AffectedPieces ActivateTypeDestroy(PieceState piece, List<PieceState> specials, List<PieceState> excludePieces, Proto.Element? matchType)
	{
		return ActivateTypeDestroy(piece, specials, GetSpecialCounts(specials), excludePieces, matchType);
	}

	/// <summary>
	/// Undoes combination effects. It drops every Converter link, announcing each, and resets
	/// specials flagged match-dependent (created by neighbour and type chains) to plain pieces.
	/// </summary>
	public void ClearMatchDependentSpecials()
	{
		foreach (List<SlotState> slots in Board.Layout.Slots) {
			foreach (SlotState slot in slots) {
				if (slot.Piece == null) continue;
				if (slot.Piece.Converter != null) {
					slot.Piece.Converter = null;
					if (SpecialPieceEvent != null) SpecialPieceEvent(slot.Piece);
				}
				if (slot.Piece.MatchDependentSpecial) slot.Piece.Special = Proto.BoardPieceState.SpecialType.None;
			}
		}
	}

	private void OnMatchConfirmed(MatchState state)
	{
		// Slots follow the order of state.Pieces, which decides where CreateSpecialsFromLastMatch
		// places the special.
		List<SlotState> slots = new List<SlotState>();
		foreach (PieceState piece in state.Pieces) slots.Add(piece.Slot);
		PieceState lastPiece = state.Pieces[0];
		
		lastMatch = new LastMatch();
		lastMatch.Slots = slots;
		lastMatch.Loop = lastPiece.Loop;
		lastMatch.Type = lastPiece.Type;
	}

	private AffectedPieces ActivateSpecial(PieceState piece, List<PieceState> specials, Dictionary<Proto.BoardPieceState.SpecialType, int> specialCounts, List<PieceState> excludePieces, PieceState triggeringPiece, Proto.Element? matchType)
	{
		// A wildcard takes on the matched element before dispatch, which changes which pieces
		// FindType selects.
		if (piece.Wildcard && matchType != null) piece.Type = matchType.Value;

		// Plain pieces and special types without a branch here, such as Wildcard, affect nothing.
		if (piece.Special == Proto.BoardPieceState.SpecialType.None) return new AffectedPieces();
		if (piece.Special == Proto.BoardPieceState.SpecialType.Angle) return ActivateAngleDestroy(piece, specials, specialCounts, excludePieces, triggeringPiece, matchType);
		if (piece.Special == Proto.BoardPieceState.SpecialType.Column) return ActivateColumnDestroy(piece, specials, specialCounts, excludePieces, matchType);
		if (piece.Special == Proto.BoardPieceState.SpecialType.Type) return ActivateTypeDestroy(piece, specials, specialCounts, excludePieces, matchType);
		if (piece.Special == Proto.BoardPieceState.SpecialType.Neighbour) return ActivateNeighbourDestroy(piece, specials, specialCounts, excludePieces, matchType);
		if (piece.Special == Proto.BoardPieceState.SpecialType.Converter) return ActivateConverter(piece, specials, specialCounts, excludePieces, matchType);
		
		return new AffectedPieces();
	}

	public void CreateSpecialsFromLastMatch()
	{
		if (gameState.DisableSpecialPieces) return;

		// Match size picks the special: 5 gives Wildcard, 6 Neighbour, 7 Converter, and 8 or more
		// Type. Smaller matches create nothing. The special lands on the match's last slot and is
		// made a wildcard; a slot with no piece first gets a new Fire piece to carry it.
		if (lastMatch.Slots.Count == 5) {
			SlotState slot = lastMatch.Slots[lastMatch.Slots.Count - 1];
			if (slot.Piece == null) slot.CreatePiece(Proto.Element.Fire);
			PieceState piece = slot.Piece;
			piece.Special = Proto.BoardPieceState.SpecialType.Wildcard;
			piece.Wildcard = true;
			if (SpecialPieceEvent != null) SpecialPieceEvent(piece);
		} else if (lastMatch.Slots.Count == 6) {
			SlotState slot = lastMatch.Slots[lastMatch.Slots.Count - 1];
			if (slot.Piece == null) slot.CreatePiece(Proto.Element.Fire);
			PieceState piece = slot.Piece;
			piece.Special = Proto.BoardPieceState.SpecialType.Neighbour;
			piece.Wildcard = true;
			if (SpecialPieceEvent != null) SpecialPieceEvent(piece);
		} else if (lastMatch.Slots.Count == 7) {
			SlotState slot = lastMatch.Slots[lastMatch.Slots.Count - 1];
			if (slot.Piece == null) slot.CreatePiece(Proto.Element.Fire);
			PieceState piece = slot.Piece;
			piece.Special = Proto.BoardPieceState.SpecialType.Converter;
			piece.Wildcard = true;
			if (SpecialPieceEvent != null) SpecialPieceEvent(piece);
		} else if (lastMatch.Slots.Count >= 8) {
			SlotState slot = lastMatch.Slots[lastMatch.Slots.Count - 1];
			if (slot.Piece == null) slot.CreatePiece(Proto.Element.Fire);
			PieceState piece = slot.Piece;
			piece.Special = Proto.BoardPieceState.SpecialType.Type;
			piece.Wildcard = true;
			if (SpecialPieceEvent != null) SpecialPieceEvent(piece);
		}
	}

	private Proto.BoardPieceState.SpecialType GetRandomSpecialType(Proto.BoardPieceState.SpecialType[] possibleTypes)
	{
		return possibleTypes[random.RangeInclusive(0, possibleTypes.Length - 1)];
	}

	private AffectedPieces ActivateNeighbourDestroy(PieceState piece, List<PieceState> specials, Dictionary<Proto.BoardPieceState.SpecialType, int> specialCounts, List<PieceState> excludePieces, Proto.Element? matchType)
	{
		// Destroys every neighbour's piece that is not excluded. If this piece is in specials and
		// there is more than one Neighbour special, plain neighbours are promoted to
		// match-dependent Neighbour specials, so the recursion fires them too. Promoted pieces are
		// not in specials, so they destroy their own neighbours without promoting further.
		List<SlotState> matchSlots = piece.Slot.Neighbours;
		AffectedPieces affected = new AffectedPieces();
		foreach (SlotState slot in matchSlots) {
			if (slot.Piece == null) continue;
			if (excludePieces.Contains(slot.Piece)) continue;
			if ((slot.Piece.Special == Proto.BoardPieceState.SpecialType.None) && specials.Contains(piece) && specialCounts.ContainsKey(Proto.BoardPieceState.SpecialType.Neighbour) && specialCounts[Proto.BoardPieceState.SpecialType.Neighbour] > 1) {
				slot.Piece.Special = Proto.BoardPieceState.SpecialType.Neighbour;
				slot.Piece.MatchDependentSpecial = true;
				if (SpecialPieceEvent != null) SpecialPieceEvent(slot.Piece);
			}
			affected.Destroy.Add(slot.Piece);
		}
		
		return RecurseSpecials(affected, specials, specialCounts, excludePieces, piece, matchType);
	}

	/// <summary>
	/// Selects every non-wildcard piece of the same element anywhere on the board, which can
	/// include the activating piece itself.
	/// </summary>
	private List<SlotState> FindType(PieceState piece)
	{
		List<SlotState> matchSlots = new List<SlotState>();
		foreach (List<SlotState> slots in Board.Layout.Slots) {
			foreach (SlotState slot in slots) {
				if (slot.Piece == null) continue;
				if (slot.Piece.Wildcard) continue;
				if (slot.Piece.Type == piece.Type) matchSlots.Add(slot);
			}
		}
		return matchSlots;
	}

	private AffectedPieces ActivateAngleDestroy(PieceState piece, List<PieceState> specials, Dictionary<Proto.BoardPieceState.SpecialType, int> specialCounts, List<PieceState> excludePieces, PieceState triggeringPiece, Proto.Element? matchType)
	{
		// Without an adjacent triggering piece there is no direction, so the angle special acts as
		// a column special.
		if (triggeringPiece == null || !triggeringPiece.Slot.Neighbours.Contains(piece.Slot)) {
			return ActivateColumnDestroy(piece, specials, specialCounts, excludePieces, matchType);
		}

		List<SlotState> matchSlots = FindInLine(piece.Slot, triggeringPiece.Slot);
		AffectedPieces affected = new AffectedPieces();
		foreach (SlotState slot in matchSlots) {
			if (slot.Piece == null) continue;
			if (excludePieces.Contains(slot.Piece)) continue;
			affected.Destroy.Add(slot.Piece);
		}
		
		return RecurseSpecials(affected, specials, specialCounts, excludePieces, piece, matchType);
	}

	private AffectedPieces ActivateColumnDestroy(PieceState piece, List<PieceState> specials, Dictionary<Proto.BoardPieceState.SpecialType, int> specialCounts, List<PieceState> excludePieces, Proto.Element? matchType)
	{
		List<SlotState> matchSlots = FindColumn(piece.Slot);
		AffectedPieces affected = new AffectedPieces();
		foreach (SlotState slot in matchSlots) {
			if (slot.Piece == null) continue;
			if (excludePieces.Contains(slot.Piece)) continue;
			affected.Destroy.Add(slot.Piece);
		}
		
		return RecurseSpecials(affected, specials, specialCounts, excludePieces, piece, matchType);
	}

	/// <summary>
	/// Neighbours are only recorded for conversion, never destroyed. Nothing is converted without a
	/// match type, and wildcards are skipped. The event fires only when a piece's converter
	/// actually changes. Since Destroy stays empty, RecurseSpecials adds nothing here.
	/// </summary>
	private AffectedPieces ActivateConverter(PieceState piece, List<PieceState> specials, Dictionary<Proto.BoardPieceState.SpecialType, int> specialCounts, List<PieceState> excludePieces, Proto.Element? matchType)
	{
		List<SlotState> matchSlots = piece.Slot.Neighbours;
		AffectedPieces affected = new AffectedPieces();
		foreach (SlotState slot in matchSlots) {
			if (slot.Piece == null) continue;
			if (matchType == null) continue;
			if (slot.Piece.Wildcard) continue;
			affected.Convert.Add(slot.Piece);
			if (slot.Piece.Converter == piece) continue;
			slot.Piece.Converter = piece;
			if (SpecialPieceEvent != null) SpecialPieceEvent(slot.Piece);
		}
		
		return RecurseSpecials(affected, specials, specialCounts, excludePieces, piece, matchType);
	}

	private AffectedPieces RecurseSpecials(AffectedPieces affected, List<PieceState> specials, Dictionary<Proto.BoardPieceState.SpecialType, int> specialCounts, List<PieceState> excludePieces, PieceState triggeringPiece, Proto.Element? matchType)
	{
		// The exclusion list holds this level's destroyed pieces plus inherited exclusions before
		// any chained activation, so deeper levels cannot claim these pieces again. Plain pieces
		// return empty results, and recursion ends once a level destroys nothing new.
		List<PieceState> exclude = new List<PieceState>();
		exclude.AddRange(affected.Destroy);
		exclude.AddRange(excludePieces);

		AffectedPieces result = new AffectedPieces();
		foreach (PieceState piece in affected.Destroy) {
			AffectedPieces piecesAffected = ActivateSpecial(piece, specials, specialCounts, exclude, triggeringPiece, matchType);
			result.Convert.AddRange(piecesAffected.Convert);
			result.Destroy.AddRange(piecesAffected.Destroy);
		}

		// Chained results are appended to the caller's set, so the returned lists cover the whole
		// chain.
		affected.Destroy.AddRange(result.Destroy);
		affected.Convert.AddRange(result.Convert);
		exclude.AddRange(result.Destroy);

		return affected;
	}

	/// <summary>
	/// Example: if B is at index 2 from A and A is at index 5 from B, the list holds B and
	/// everything further along 2 from A. It then holds A and everything further along 5 from B,
	/// giving the full line through both slots.
	/// </summary>
	private List<SlotState> FindInLine(SlotState slot1, SlotState slot2)
	{
		List<SlotState> slots = new List<SlotState>();

		int index = slot1.GetNeighbourIndex(slot2);
		if (index > -1) AddAlongIndex(slot1, slots, index);
		
		int index2 = slot2.GetNeighbourIndex(slot1);
		if (index2 > -1) AddAlongIndex(slot2, slots, index2);

		return slots;
	}

	/// <summary>
	/// Each step repeats the same key, and the walk stops at the first slot lacking it. The
	/// starting slot itself is never added.
	/// </summary>
	private void AddAlongIndex(SlotState slot, List<SlotState> list, int index)
	{
		if (slot.NeighbourIndexes.ContainsKey(index)) {
			SlotState nextInLine = slot.NeighbourIndexes[index];
			list.Add(nextInLine);
			AddAlongIndex(nextInLine, list, index);
		}
	}

	/// <summary>
	/// Upward uses Top links; downward takes the first neighbour whose Top is the current slot. The
	/// starting slot is not included.
	/// </summary>
	private List<SlotState> FindColumn(SlotState slot)
	{
		List<SlotState> slots = new List<SlotState>();
		AddTop(slot, slots);
		AddBottom(slot, slots);
		return slots;
	}

	private void AddTop(SlotState slot, List<SlotState> list)
	{
		if (slot.Top == null) return;
		list.Add(slot.Top);
		AddTop(slot.Top, list);
	}

	private void AddBottom(SlotState slot, List<SlotState> list)
	{
		foreach (SlotState neighbour in slot.Neighbours) {
			if (neighbour.Top == slot) {
				list.Add(neighbour);
				AddBottom(neighbour, list);
				break;
			}
		}
	}

	/// <summary>
	/// Counts pieces per special type; a None entry appears if plain pieces are passed.
	/// </summary>
	private Dictionary<Proto.BoardPieceState.SpecialType, int> GetSpecialCounts(List<PieceState> specials)
	{
		Dictionary<Proto.BoardPieceState.SpecialType, int> counts = new Dictionary<Proto.BoardPieceState.SpecialType, int>();
		foreach (PieceState piece in specials) {
			if (counts.ContainsKey(piece.Special)) {
				counts[piece.Special]++;
			} else {
				counts[piece.Special] = 1;
			}
		}
		return counts;
	}

	private AffectedPieces ActivateTypeDestroy(PieceState piece, List<PieceState> specials, Dictionary<Proto.BoardPieceState.SpecialType, int> specialCounts, List<PieceState> excludePieces, Proto.Element? matchType)
	{
		// Two or more Type specials in the set clear the whole board instead.
		if (specials.Contains(piece) && specialCounts.ContainsKey(Proto.BoardPieceState.SpecialType.Type) && specialCounts[Proto.BoardPieceState.SpecialType.Type] > 1) {
			return ActivateDestroyAll(piece, specials, specialCounts, excludePieces, matchType);
		}

		List<SlotState> matchSlots = FindType(piece);
		AffectedPieces affected = new AffectedPieces();
		foreach (SlotState slot in matchSlots) {
			if (slot.Piece == null) continue;
			if (excludePieces.Contains(slot.Piece)) continue;
			// Here a single Neighbour special in the set is enough to promote plain matching
			// pieces, which the recursion then fires as neighbour blasts.
			if ((slot.Piece.Special == Proto.BoardPieceState.SpecialType.None) && specials.Contains(piece) && specialCounts.ContainsKey(Proto.BoardPieceState.SpecialType.Neighbour) && specialCounts[Proto.BoardPieceState.SpecialType.Neighbour] > 0) {
				slot.Piece.Special = Proto.BoardPieceState.SpecialType.Neighbour;
				slot.Piece.MatchDependentSpecial = true;
				if (SpecialPieceEvent != null) SpecialPieceEvent(slot.Piece);
			}
			affected.Destroy.Add(slot.Piece);
		}
		
		return RecurseSpecials(affected, specials, specialCounts, excludePieces, piece, matchType);
	}

	/// <summary>
	/// Takes every piece on the board without consulting exclusions, and returns without recursing.
	/// </summary>
	private AffectedPieces ActivateDestroyAll(PieceState piece, List<PieceState> specials, Dictionary<Proto.BoardPieceState.SpecialType, int> specialCounts, List<PieceState> excludePieces, Proto.Element? matchType)
	{
		AffectedPieces affected = new AffectedPieces();
		foreach (List<SlotState> slots in Board.Layout.Slots) {
			foreach (SlotState slot in slots) {
				if (slot.Piece == null) continue;
				affected.Destroy.Add(slot.Piece);
			}
		}
		return affected;
	}

	/// <summary>
	/// Result of an activation: pieces to remove and pieces to convert.
	/// </summary>
	public class AffectedPieces
	{
		public List<PieceState> Destroy = new List<PieceState>();
		public List<PieceState> Convert = new List<PieceState>();
	}
}
