using System.Collections.Generic;
using Dungeons;
using Proto;
using Service;
using UnityEngine;
using DungeonPlayer = Dungeons.DungeonPlayer;

/// <summary>
/// The visible board of a player: the twin of HeadlessBoardManager, with the view components on the
/// same object (a BoardLayout, a Matcher such as SwipeMatcher, MatchRules, SpecialController).
/// Init builds the BoardSimulator; once the view layout has created its slots, this keeps one
/// Piece (from PiecePrefabs, matched by element and wildcard) on every slot that holds a piece, and
/// moves, replaces and removes them as the simulator's pieces change.
/// </summary>
public class BoardManager : MonoBehaviour
{
	public delegate void BoardChangeHandler();
	public event BoardChangeHandler BoardChangeEvent;

	/// <summary>
	/// One prefab per element; a prefab with Wildcard set is used for wildcard pieces.
	/// </summary>
	public List<Piece> PiecePrefabs = new List<Piece>();

	/// <summary>
	/// New pieces start this far above their slot and fall into it.
	/// </summary>
	public float SpawnHeight = 1.0f;

	private readonly Dictionary<PieceState, Piece> pieceDictionary = new Dictionary<PieceState, Piece>();
	private readonly Dictionary<Piece, Piece> piecePrefab = new Dictionary<Piece, Piece>();

	public DungeonPlayer Player { get; private set; }
	public BoardSimulator Simulator { get; private set; }
	public BoardLayout Layout { get; private set; }
	public Matcher Matcher { get; private set; }
	public SwipeMatcher SwipeMatcher { get; private set; }
	public MatchRules Rules { get; private set; }
	public Dictionary<PieceState, Piece> PieceDictionary { get { return pieceDictionary; } }

	/// <summary>
	/// True once the view layout has created its slots and their pieces.
	/// </summary>
	public bool LayoutComplete { get; private set; }

	/// <summary>
	/// True while a swipe is open or a swiped match is still being played.
	/// </summary>
	public bool IsMatching
	{
		get { return SwipeMatcher != null && SwipeMatcher.IsMatching; }
	}

	void Awake()
	{
		Layout = GetComponent<BoardLayout>();
		Matcher = GetComponent<Matcher>();
		SwipeMatcher = GetComponent<SwipeMatcher>();
		Rules = GetComponent<MatchRules>();

		Layout.CreationCompleteEvent += OnLayoutCreationComplete;
	}

	/// <summary>
	/// Same wiring as HeadlessBoardManager.Init: the content's board, the player's board state, the
	/// dungeon's game state and the player's seed.
	/// </summary>
	public void Init(DungeonPlayer dungeonPlayer)
	{
		Board board = PersistentSingleton<ContentManager>.Instance.Content.Data.board;
		BoardState boardState = dungeonPlayer.Simulator.Data.board;
		GameState gameState = Singleton<DungeonManager>.Instance.Simulator.GameState;

		Simulator = new BoardSimulator(dungeonPlayer.Simulator.GetRandomSeed(), board, boardState, gameState, Layout is SquareLayout);
		Simulator.BoardChangeEvent += OnBoardChange;
		Simulator.Specials.SpecialPieceEvent += OnSpecialPiece;
		SetPlayer(dungeonPlayer);
	}

	public void SetPlayer(DungeonPlayer value)
	{
		Player = value;
	}

	/// <summary>
	/// A disabled board takes no matches and its pieces are faded.
	/// </summary>
	public void SetEnabled(bool enabled)
	{
		Simulator.Enabled = enabled;
		foreach (var piece in pieceDictionary.Values)
		{
			piece.VisualState.Fade = !enabled;
		}
		if (!enabled)
		{
			RemoveHighlight();
		}
	}

	public void SetRandomSeed(int seed)
	{
		Simulator.SetRandomSeed(seed);
	}

	public void Reshuffle()
	{
		Simulator.Reshuffle();
	}

	/// <summary>
	/// Highlights every piece of the element being matched (wildcards join any match), apart from
	/// the pieces already in the match.
	/// </summary>
	public void HighlightType(Element type, SwipeMatcher.MatchData match)
	{
		foreach (var pair in pieceDictionary)
		{
			var state = pair.Key;
			bool inMatch = match != null && match.MatchPieces.Contains(state);
			pair.Value.VisualState.Highlight = !inMatch && (state.Wildcard || state.Type == type);
		}
	}

	public void RemoveHighlight()
	{
		foreach (var piece in pieceDictionary.Values)
		{
			piece.VisualState.Highlight = false;
		}
	}

	void OnLayoutCreationComplete()
	{
		foreach (var row in Layout.Slots)
		{
			foreach (var slot in row)
			{
				slot.State.PieceChangeEvent += OnSlotPieceChange;
				if (slot.State.Piece != null)
				{
					CreatePiece(slot, slot.State.Piece, false);
				}
			}
		}
		LayoutComplete = true;
	}

	void OnBoardChange()
	{
		if (BoardChangeEvent != null)
		{
			BoardChangeEvent();
		}
	}

	/// <summary>
	/// A piece already shown moves to its new slot; a new one is created above the slot and falls.
	/// </summary>
	void OnSlotPieceChange(SlotState slotState, PieceState oldPiece, PieceState newPiece)
	{
		var slot = Layout.SlotDictionary[slotState];
		Piece piece;
		if (pieceDictionary.TryGetValue(newPiece, out piece))
		{
			var previous = piece.Slot;
			if (previous != null && previous != slot && previous.Piece == piece)
			{
				previous.SetPiece(null);
			}
			slot.SetPiece(piece);
			return;
		}
		CreatePiece(slot, newPiece, true);
	}

	/// <summary>
	/// A piece that left the board (its Slot became null) is removed from its slot and pooled.
	/// </summary>
	void OnPieceSlotChange(PieceState state)
	{
		if (state.Slot != null)
		{
			return;
		}
		Piece piece;
		if (!pieceDictionary.TryGetValue(state, out piece))
		{
			return;
		}
		RemovePiece(state, piece);
	}

	/// <summary>
	/// A converted piece or a new wildcard may need another prefab.
	/// </summary>
	void OnPieceTypeConvertion(PieceState state)
	{
		RefreshPiece(state);
	}

	void OnSpecialPiece(PieceState state)
	{
		RefreshPiece(state);
	}

	void RefreshPiece(PieceState state)
	{
		Piece piece;
		if (!pieceDictionary.TryGetValue(state, out piece) || piece.Slot == null)
		{
			return;
		}
		if (piecePrefab[piece] == FindPrefab(state))
		{
			return;
		}
		var slot = piece.Slot;
		var position = piece.transform.position;
		RemovePiece(state, piece);
		var replacement = CreatePiece(slot, state, false);
		replacement.transform.position = position;
	}

	Piece CreatePiece(Slot slot, PieceState state, bool fall)
	{
		var prefab = FindPrefab(state);
		var visualState = new PieceVisualState();
		visualState.Board = this;
		visualState._fade = Simulator != null && !Simulator.Enabled;

		var position = slot.transform.position;
		if (fall)
		{
			position += Vector3.up * SpawnHeight;
		}
		var piece = slot.CreatePiece(prefab, position, state, visualState);
		if (!fall)
		{
			piece.SnapPosition();
		}

		pieceDictionary[state] = piece;
		piecePrefab[piece] = prefab;
		state.SlotChangeEvent += OnPieceSlotChange;
		state.TypeConvertionEvent += OnPieceTypeConvertion;
		return piece;
	}

	void RemovePiece(PieceState state, Piece piece)
	{
		state.SlotChangeEvent -= OnPieceSlotChange;
		state.TypeConvertionEvent -= OnPieceTypeConvertion;
		pieceDictionary.Remove(state);
		piecePrefab.Remove(piece);

		var slot = piece.Slot;
		if (slot != null && slot.Piece == piece)
		{
			slot.DestroyPiece();
		}
		else
		{
			Singleton<ObjectPool>.Instance.ReturnObject(piece.gameObject);
			piece.Destory();
		}
	}

	/// <summary>
	/// The prefab of the piece's element, or the wildcard prefab for a wildcard; the first prefab
	/// when none fits.
	/// </summary>
	Piece FindPrefab(PieceState state)
	{
		foreach (var prefab in PiecePrefabs)
		{
			if (prefab.Wildcard == state.Wildcard && (state.Wildcard || prefab.Type == state.Type))
			{
				return prefab;
			}
		}
		foreach (var prefab in PiecePrefabs)
		{
			if (prefab.Type == state.Type)
			{
				return prefab;
			}
		}
		return PiecePrefabs[0];
	}
}
