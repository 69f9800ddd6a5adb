using System.Collections.Generic;
using System.Text;
using Proto;

/// <summary>
/// One player's match-3 board, with the same behaviour headless (HeadlessBoardManager) and with a
/// view (BoardManager). Its children, in update order, are the layout, the rules, the matcher and
/// the specials. The layout builds its slots on the first Update; empty slots are then filled.
/// After each completed match the board scores it (PointsEvent, and LoopEvent for a loop), the
/// pieces above the emptied slots drop down their columns, the slots left empty at the top get new
/// pieces drawn from the board's random, and when no match is possible any more the board is
/// reshuffled. Every such change ends with BoardChangeEvent.
/// </summary>
public class BoardSimulator : Simulator
{
	/// <summary>
	/// The size of a board whose state has no slots yet.
	/// </summary>
	public const int DefaultRows = 7;
	public const int DefaultColumns = 7;

	/// <summary>
	/// Shuffles tried before the plain pieces are dealt new elements instead.
	/// </summary>
	private const int MaxShuffles = 20;

	/// <summary>
	/// New pieces: the five elements and Air, the defence piece.
	/// </summary>
	private static readonly Element[] PieceTypes = { Element.Fire, Element.Metal, Element.Nature, Element.Light, Element.Water, Element.Air };

	public delegate void BoardEventHandler();
	public event BoardEventHandler BoardChangeEvent;
	/// <summary>
	/// Raised before a reshuffle moves any piece.
	/// </summary>
	public event BoardEventHandler ReshuffleEvent;

	public delegate void LoopEventHandler(PieceState originPiece, int count);
	public event LoopEventHandler LoopEvent;

	public delegate void PointsEventHandler(MatchState match, Dictionary<Element, int> points);
	public event PointsEventHandler PointsEvent;

	/// <summary>
	/// square picks the square layout (the board prototypes); the game's board is hexagonal.
	/// </summary>
	public BoardSimulator(int randomSeed, Board model, BoardState state, GameState gameState, bool square = false)
		: base(randomSeed)
	{
		Model = model;
		State = state;

		int rows;
		int columns;
		CompleteState(state, out rows, out columns);

		if (square)
		{
			Layout = new SquareLayoutSimulator(GetRandomSeed(), null, state);
		}
		else
		{
			Layout = new HexLayoutSimulator(GetRandomSeed(), null, state);
		}
		Layout.SetSize(rows, columns);

		Rules = new MatchRulesSimulator(GetRandomSeed(), model.rules, gameState);
		Matcher = new CommandMatcherSimulator(GetRandomSeed(), model.matcher, this);
		Matcher.MatchCompleteEvent += OnMatchComplete;
		Specials = new SpecialSimulator(GetRandomSeed(), this, gameState);

		AddChild(Layout);
		AddChild(Rules);
		AddChild(Matcher);
		AddChild(Specials);
	}

	/// <summary>
	/// The board fills its empty slots once its layout has built them. It listens from its first
	/// Update, after a view layout (HexLayout listens from its Start), so the view has its slots
	/// and pieces before the first BoardChangeEvent.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		Layout.CreationCompleteEvent += OnLayoutCreationComplete;
	}

	public Board Model { get; private set; }
	public BoardState State { get; private set; }
	public BoardLayoutSimulator Layout { get; private set; }
	public MatchRulesSimulator Rules { get; private set; }
	public MatcherSimulator Matcher { get; private set; }
	public SpecialSimulator Specials { get; private set; }

	/// <summary>
	/// Whether the player may match; off until combat starts.
	/// </summary>
	public bool Enabled { get; set; }

	/// <summary>
	/// Makes a piece keep the element its converter gave it.
	/// </summary>
	public void ConvertPiece(PieceState piece)
	{
		var type = piece.Type;
		piece.Type = type;
		piece.Converter = null;
	}

	/// <summary>
	/// Takes the piece off the board; its Slot becomes null. A piece that is already gone (matches
	/// can list a piece twice) is left alone.
	/// </summary>
	public void RemovePiece(PieceState piece)
	{
		var slot = piece.Slot;
		if (slot != null && slot.Piece == piece)
		{
			slot.DestroyPiece();
		}
		piece.Slot = null;
	}

	public bool HasPossibleMatch()
	{
		return MatchUtil.FindMatches(Layout, Rules).Count > 0;
	}

	/// <summary>
	/// Moves the pieces to other active slots at random until a match is possible. A pending match
	/// completes first (ReshuffleEvent). Should no order give a match, the plain pieces are dealt
	/// new elements until one does (both tried MaxShuffles times at most).
	/// </summary>
	public void Reshuffle()
	{
		if (Layout.Slots == null)
		{
			return;
		}

		if (ReshuffleEvent != null)
		{
			ReshuffleEvent();
		}

		var slots = new List<SlotState>();
		var pieces = new List<PieceState>();
		foreach (var row in Layout.Slots)
		{
			foreach (var slot in row)
			{
				if (slot.Active && slot.Piece != null)
				{
					slots.Add(slot);
					pieces.Add(slot.Piece);
				}
			}
		}

		for (int attempt = 0; attempt < MaxShuffles; attempt++)
		{
			for (int i = pieces.Count - 1; i > 0; i--)
			{
				int j = random.RangeInclusive(0, i);
				var piece = pieces[i];
				pieces[i] = pieces[j];
				pieces[j] = piece;
			}
			for (int i = 0; i < slots.Count; i++)
			{
				slots[i].SetPiece(pieces[i]);
			}
			if (HasPossibleMatch())
			{
				DispatchBoardChange();
				return;
			}
		}

		for (int attempt = 0; attempt < MaxShuffles; attempt++)
		{
			foreach (var piece in pieces)
			{
				if (piece.Special == BoardPieceState.SpecialType.None && !piece.Wildcard)
				{
					piece.Type = NextPieceType();
				}
			}
			if (HasPossibleMatch())
			{
				break;
			}
		}

		DispatchBoardChange();
	}

	/// <summary>
	/// The pieces of every slot in row order, with the tick, as an MD5 hex string; equal boards on
	/// two machines give equal checksums.
	/// </summary>
	public string GetChecksum()
	{
		var text = new StringBuilder();
		text.Append(tick).Append(':');
		if (Layout.Slots != null)
		{
			foreach (var row in Layout.Slots)
			{
				foreach (var slot in row)
				{
					var piece = slot.Piece;
					if (piece == null)
					{
						text.Append("-;");
					}
					else
					{
						text.Append((int)piece.Type).Append(',').Append((int)piece.Special).Append(',').Append(piece.Wildcard ? 1 : 0).Append(';');
					}
				}
			}
		}

		return MD5Util.Hash(text.ToString());
	}

	private void OnLayoutCreationComplete()
	{
		Settle();
	}

	private void OnMatchComplete(MatchState state)
	{
		var points = new Dictionary<Element, int>();
		var counted = new HashSet<PieceState>();
		foreach (var piece in state.All)
		{
			if (!counted.Add(piece) || piece.Type == Element.None)
			{
				continue;
			}
			int count;
			points.TryGetValue(piece.Type, out count);
			points[piece.Type] = count + 1;
		}

		if (state.IsLoop && LoopEvent != null)
		{
			LoopEvent(state.Pieces[0], state.Pieces.Count);
		}

		if (PointsEvent != null)
		{
			PointsEvent(state, points);
		}

		Settle();
	}

	/// <summary>
	/// Fills the empty slots, then reshuffles when no match is possible; either way the board
	/// ends with one BoardChangeEvent.
	/// </summary>
	private void Settle()
	{
		Refill();
		if (!HasPossibleMatch())
		{
			Reshuffle();
			return;
		}
		DispatchBoardChange();
	}

	/// <summary>
	/// Column by column, left to right: the pieces drop to the lowest active slots, keeping their
	/// order, and the active slots left above them get new pieces, bottom first.
	/// </summary>
	private void Refill()
	{
		for (int j = 0; j < Layout.Columns; j++)
		{
			var column = new List<SlotState>();
			var pieces = new List<PieceState>();
			for (int i = Layout.Rows - 1; i >= 0; i--)
			{
				var slot = Layout.Slots[i][j];
				if (!slot.Active)
				{
					continue;
				}
				column.Add(slot);
				if (slot.Piece != null)
				{
					pieces.Add(slot.Piece);
				}
			}

			if (pieces.Count == column.Count)
			{
				continue;
			}

			for (int k = 0; k < column.Count; k++)
			{
				var slot = column[k];
				if (k < pieces.Count)
				{
					if (slot.Piece != pieces[k])
					{
						slot.SetPiece(pieces[k]);
					}
				}
				else
				{
					slot.CreatePiece(NextPieceType());
				}
			}
		}
	}

	private Element NextPieceType()
	{
		return PieceTypes[random.Range(0, PieceTypes.Length)];
	}

	private void DispatchBoardChange()
	{
		if (BoardChangeEvent != null)
		{
			BoardChangeEvent();
		}
	}

	/// <summary>
	/// The layouts need a slot for every index of the grid: the size is the largest index in the
	/// state (or the default size for an empty state) and missing slots are added empty.
	/// </summary>
	private static void CompleteState(BoardState state, out int rows, out int columns)
	{
		rows = 0;
		columns = 0;
		var present = new HashSet<long>();
		foreach (var slot in state.slots)
		{
			rows = System.Math.Max(rows, slot.index.i + 1);
			columns = System.Math.Max(columns, slot.index.j + 1);
			present.Add(((long)slot.index.i << 32) | (uint)slot.index.j);
		}

		if (state.slots.Count == 0)
		{
			rows = DefaultRows;
			columns = DefaultColumns;
		}

		for (int i = 0; i < rows; i++)
		{
			for (int j = 0; j < columns; j++)
			{
				if (!present.Contains(((long)i << 32) | (uint)j))
				{
					state.slots.Add(new BoardSlotState { index = new BoardSlotIndex { i = i, j = j } });
				}
			}
		}
	}
}
