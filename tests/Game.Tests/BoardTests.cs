using System.Collections.Generic;
using System.Linq;
using Proto;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The match-3 board run headless through its own simulators (BoardSimulator with its hex layout,
	/// rules, matcher and specials), from fixed seeds and boards laid out by hand.
	/// </summary>
	public class BoardTests
	{
		// Plain pieces never neighbour one of their own element: in the hex grid a slot's
		// neighbours are in its own column one row up or down, or in the next columns at most one
		// row away, and Others[(2j + i) % 5] differs across all of those. Fire is placed by hand.
		static readonly Element[] Others = { Element.Metal, Element.Nature, Element.Light, Element.Water, Element.Air };

		static Board Rules()
		{
			return new Board
			{
				rules = new BoardRules { matchMin = 3, allowAngular = true, allowDirectionChange = true, allowLines = true, allowLoops = true },
				matcher = new BoardMatcher { matchDuration = 100 }
			};
		}

		/// <summary>
		/// A rows x columns board of plain pieces with Fire at the given slots; special gives one of
		/// them a special.
		/// </summary>
		static BoardState Layout(int rows, int columns, int[][] fire, int[] special = null, BoardPieceState.SpecialType type = BoardPieceState.SpecialType.NONE)
		{
			var state = new BoardState();
			for (int i = 0; i < rows; i++)
			{
				for (int j = 0; j < columns; j++)
				{
					var piece = new BoardPieceState { type = Others[(2 * j + i) % 5] };
					foreach (var f in fire)
					{
						if (f[0] == i && f[1] == j)
						{
							piece.type = Element.Fire;
						}
					}
					if (special != null && special[0] == i && special[1] == j)
					{
						piece.special = type;
					}
					state.slots.Add(new BoardSlotState { index = new BoardSlotIndex { i = i, j = j }, piece = piece });
				}
			}
			return state;
		}

		static BoardSimulator Create(BoardState state, int seed = 7)
		{
			var board = new BoardSimulator(seed, Rules(), state, new GameState());
			board.Update();
			return board;
		}

		static MatchCommand Match(BoardSimulator board, params int[][] slots)
		{
			var indexes = new List<BoardSlotIndex>();
			foreach (var s in slots)
			{
				indexes.Add(new BoardSlotIndex { i = s[0], j = s[1] });
			}
			var command = new MatchCommand(indexes, Proto.MatchCommand.MatchSource.PLAYER);
			board.Matcher.ExecuteCommand(command);
			for (int i = 0; i < 100 && !command.Complete; i++)
			{
				board.Update();
			}
			Assert.True(command.Complete);
			return command;
		}

		static SlotState Slot(BoardSimulator board, int i, int j)
		{
			return board.Layout.Slots[i][j];
		}

		static int[] At(int i, int j)
		{
			return new[] { i, j };
		}

		[Fact]
		public void ThreeOrMoreOfOneElementMatchAndFewerDoNot()
		{
			var board = Create(Layout(5, 5, new[] { At(0, 0), At(1, 0), At(2, 0) }));
			var chain = new List<SlotState> { Slot(board, 0, 0), Slot(board, 1, 0), Slot(board, 2, 0) };

			Assert.True(board.Rules.IsComplete(chain));
			Assert.False(board.Rules.IsComplete(chain.GetRange(0, 2)));
			// Fire, Fire, then a neighbour of another element.
			Assert.False(board.Rules.IsComplete(new List<SlotState> { Slot(board, 0, 0), Slot(board, 1, 0), Slot(board, 1, 1) }));
			// Three Fire slots that are not a path of neighbours.
			Assert.False(board.Rules.IsComplete(new List<SlotState> { Slot(board, 0, 0), Slot(board, 2, 0), Slot(board, 1, 0), Slot(board, 0, 0) }));

			// The only possible match on this board is the Fire chain, from either end.
			var possible = MatchUtil.FindMatches(board.Layout, board.Rules);
			Assert.Equal(2, possible.Count);
			Assert.All(possible, m => Assert.Equal(3, m.Slots.Count));

			var two = Match(board, At(0, 0), At(1, 0));
			Assert.False(two.Success);
			Assert.Equal(Element.Fire, Slot(board, 0, 0).Piece.Type);

			var three = Match(board, At(0, 0), At(1, 0), At(2, 0));
			Assert.True(three.Success);

			// From the middle of five Fire in a column a chain runs both ways, and both are found.
			board = Create(Layout(5, 5, new[] { At(0, 0), At(1, 0), At(2, 0), At(3, 0), At(4, 0) }));
			possible = MatchUtil.FindMatches(board.Layout, board.Rules);
			Assert.Contains(possible, m => m.Slots.SequenceEqual(new[] { Slot(board, 2, 0), Slot(board, 1, 0), Slot(board, 0, 0) }));
			Assert.Contains(possible, m => m.Slots.SequenceEqual(new[] { Slot(board, 2, 0), Slot(board, 3, 0), Slot(board, 4, 0) }));
		}

		[Fact]
		public void MatchedPiecesAreRemovedScoredAndTheColumnRefills()
		{
			// A second Fire chain in column 4 keeps a match possible afterwards, so no reshuffle
			// moves the pieces.
			var board = Create(Layout(5, 5, new[] { At(2, 0), At(3, 0), At(4, 0), At(0, 4), At(1, 4), At(2, 4) }));
			var matched = new List<PieceState> { Slot(board, 2, 0).Piece, Slot(board, 3, 0).Piece, Slot(board, 4, 0).Piece };
			var above = new List<PieceState> { Slot(board, 0, 0).Piece, Slot(board, 1, 0).Piece };
			var besides = Slot(board, 4, 2).Piece;
			Dictionary<Element, int> points = null;
			int changes = 0;
			board.PointsEvent += (state, p) => points = p;
			board.BoardChangeEvent += () => changes++;

			Assert.True(Match(board, At(2, 0), At(3, 0), At(4, 0)).Success);

			Assert.All(matched, p => Assert.Null(p.Slot));
			Assert.Equal(3, points[Element.Fire]);
			Assert.Single(points);
			Assert.Equal(1, changes);
			// The two pieces above drop three rows, keeping their order; new pieces fill the top.
			Assert.Same(above[0], Slot(board, 3, 0).Piece);
			Assert.Same(above[1], Slot(board, 4, 0).Piece);
			for (int i = 0; i < 3; i++)
			{
				var piece = Slot(board, i, 0).Piece;
				Assert.NotNull(piece);
				Assert.DoesNotContain(piece, matched);
				Assert.DoesNotContain(piece, above);
				Assert.Same(Slot(board, i, 0), piece.Slot);
			}
			// Other columns stay as they were; every active slot holds a piece.
			Assert.Same(besides, Slot(board, 4, 2).Piece);
			foreach (var row in board.Layout.Slots)
			{
				foreach (var slot in row)
				{
					Assert.Equal(slot.Active, slot.Piece != null);
				}
			}
		}

		[Fact]
		public void LongMatchesFormSpecialsAndSpecialsFireWhenMatched()
		{
			// Five in a row make a wildcard on the last matched slot, which then falls with its
			// column.
			var board = Create(Layout(6, 5, new[] { At(1, 0), At(2, 0), At(3, 0), At(4, 0), At(5, 0), At(0, 4), At(1, 4), At(2, 4) }));
			var created = new List<PieceState>();
			board.Specials.SpecialPieceEvent += created.Add;
			Assert.True(Match(board, At(1, 0), At(2, 0), At(3, 0), At(4, 0), At(5, 0)).Success);
			Assert.Single(created);
			Assert.Equal(BoardPieceState.SpecialType.Wildcard, created[0].Special);
			Assert.True(created[0].Wildcard);
			Assert.Same(Slot(board, 5, 0), created[0].Slot);

			// Four make none.
			board = Create(Layout(6, 5, new[] { At(2, 0), At(3, 0), At(4, 0), At(5, 0), At(0, 4), At(1, 4), At(2, 4) }));
			created.Clear();
			board.Specials.SpecialPieceEvent += created.Add;
			Assert.True(Match(board, At(2, 0), At(3, 0), At(4, 0), At(5, 0)).Success);
			Assert.Empty(created);

			// A column special in a match also takes the rest of its column.
			board = Create(Layout(5, 5, new[] { At(0, 2), At(1, 2), At(2, 2) }, At(2, 2), BoardPieceState.SpecialType.Column));
			var below = new List<PieceState> { Slot(board, 3, 2).Piece, Slot(board, 4, 2).Piece };
			var others = Slot(board, 3, 1).Piece;
			MatchState confirmed = null;
			board.Matcher.MatchConfirmedEvent += s => confirmed = s;
			Assert.True(Match(board, At(0, 2), At(1, 2), At(2, 2)).Success);
			Assert.Equal(5, confirmed.All.Count);
			Assert.All(below, p => Assert.Null(p.Slot));
			Assert.NotNull(others.Slot);

			// A neighbour special takes its neighbours.
			board = Create(Layout(5, 5, new[] { At(0, 2), At(1, 2), At(2, 2) }, At(2, 2), BoardPieceState.SpecialType.Neighbour));
			var neighbours = new List<PieceState>();
			foreach (var slot in Slot(board, 2, 2).Neighbours)
			{
				if (slot != Slot(board, 1, 2))
				{
					neighbours.Add(slot.Piece);
				}
			}
			Assert.True(Match(board, At(0, 2), At(1, 2), At(2, 2)).Success);
			Assert.Equal(5, neighbours.Count);
			Assert.All(neighbours, p => Assert.Null(p.Slot));
		}

		[Fact]
		public void BoardWithoutAPossibleMatchIsReshuffled()
		{
			var board = new BoardSimulator(3, Rules(), Layout(5, 5, new int[0][]), new GameState());
			int reshuffles = 0;
			board.ReshuffleEvent += () => reshuffles++;
			board.Update();

			Assert.Equal(1, reshuffles);
			Assert.True(board.HasPossibleMatch());
			// A reshuffle moves the pieces it has; it does not make new ones.
			var counts = new Dictionary<Element, int>();
			foreach (var row in board.Layout.Slots)
			{
				foreach (var slot in row)
				{
					if (slot.Piece != null)
					{
						counts[slot.Piece.Type] = (counts.ContainsKey(slot.Piece.Type) ? counts[slot.Piece.Type] : 0) + 1;
					}
				}
			}
			var expected = new Dictionary<Element, int>();
			foreach (var slot in Layout(5, 5, new int[0][]).slots)
			{
				var index = slot.index;
				// The hex layout turns off the odd columns of the last row.
				if (index.i == 4 && index.j % 2 == 1)
				{
					continue;
				}
				var type = slot.piece.type;
				expected[type] = (expected.ContainsKey(type) ? expected[type] : 0) + 1;
			}
			Assert.Equal(expected, counts);
		}

		[Fact]
		public void SameSeedGivesSameBoard()
		{
			var a = Create(new BoardState(), 42);
			var b = Create(new BoardState(), 42);
			var c = Create(new BoardState(), 43);

			Assert.Equal(BoardSimulator.DefaultRows, a.Layout.Rows);
			Assert.Equal(BoardSimulator.DefaultColumns, a.Layout.Columns);
			Assert.Equal(a.GetChecksum(), b.GetChecksum());
			Assert.NotEqual(a.GetChecksum(), c.GetChecksum());

			// And the same match leaves the same board.
			var path = MatchUtil.FindMatches(a.Layout, a.Rules)[0];
			var indexes = new List<int[]>();
			foreach (var slot in path.Slots)
			{
				indexes.Add(At(slot.Index.i, slot.Index.j));
			}
			Assert.True(Match(a, indexes.ToArray()).Success);
			Assert.True(Match(b, indexes.ToArray()).Success);
			Assert.Equal(a.GetChecksum(), b.GetChecksum());
		}
	}
}
