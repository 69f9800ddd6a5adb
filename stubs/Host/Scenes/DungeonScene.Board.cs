// The host plays Unity's part: the dungeon scene's match-3 board: the board factory (Boards) with its
// board prefab, and the board's own camera, an NGUI event camera over the lower half of the screen,
// so that touches and swipes there reach the slots. The board prefab holds the view components on
// one object (BoardManager with a piece prefab per element and a wildcard, HexLayout with its slot
// prefab, MatchRules, SpecialController, SwipeMatcher with its connector prefabs, MatchAnimator,
// MatchHighlighter, LocalBoardManager, the low-health overlay); a slot is a hexagon with a sphere
// collider over it.
using Proto;
using UnityEngine;

namespace Host
{
	static partial class DungeonScene
	{
		/// <summary>Where the boards sit, away from the dungeon's rooms.</summary>
		public static readonly Vector3 BoardOrigin = new Vector3(100f, 0f, 0f);

		/// <summary>The side of a slot's hexagon in world units.</summary>
		public const float SlotSide = 0.5f;

		static GameObject s_Board;

		static partial void Board()
		{
			GameObject boards = SceneBuilder.Object("Boards", "Boards");
			boards.transform.position = BoardOrigin;
			SceneBuilder.Set(boards, "Board", BoardPrefab());

			// An 8 x 8 board of side 0.5 spans 6.25 x 7.4 units down and right of its origin; this
			// camera shows 8 x 12 units (80 px each on a 640 x 960 screen), the whole board below
			// y = 600 px, under the line above which a tap tags the heroes.
			GameObject camera = SceneBuilder.Object("BoardCamera", typeof(Camera), typeof(UICamera));
			camera.GetComponent<Camera>().orthographicSize = 6f;
			camera.transform.position = BoardOrigin + new Vector3(2.75f, -1.5f, -10f);
		}

		static GameObject BoardPrefab()
		{
			if (s_Board != null)
				return s_Board;
			GameObject board = Prefab("Board", "BoardManager", "HexLayout", "MatchRules", "SpecialController", "SwipeMatcher", "MatchAnimator", "MatchHighlighter", "LocalBoardManager", typeof(Animator), "LowHealthController");
			SceneBuilder.Set(board, "SlotPrefab", SlotPrefab().GetComponent(SceneBuilder.FindType("Slot")));
			var pieces = (System.Collections.IList)Field(board, "BoardManager", "PiecePrefabs");
			foreach (Element element in new[] { Element.FIRE, Element.METAL, Element.NATURE, Element.LIGHT, Element.WATER, Element.AIR })
				pieces.Add(PiecePrefab(element.ToString(), element, false));
			pieces.Add(PiecePrefab("Wildcard", Element.NONE, true));
			var connectors = (System.Collections.IList)System.Activator.CreateInstance(typeof(System.Collections.Generic.List<>).MakeGenericType(SceneBuilder.FindType("PieceConnector")));
			foreach (Element element in new[] { Element.NONE, Element.FIRE, Element.METAL, Element.NATURE, Element.LIGHT, Element.WATER, Element.AIR })
			{
				GameObject connector = Prefab("Connector" + element, typeof(LineRenderer), "PieceConnector");
				SceneBuilder.Set(connector, "Type", element);
				connectors.Add(connector.GetComponent(SceneBuilder.FindType("PieceConnector")));
			}
			foreach (string matcher in new[] { "SwipeMatcher", "MatchHighlighter" })
			{
				Component c = board.GetComponent(SceneBuilder.FindType(matcher));
				c.GetType().GetField("ConnectorPrefabs").SetValue(c, connectors);
			}
			GameObject tiles = Part(board, "Tiles", typeof(SpriteRenderer));
			SceneBuilder.Set(board, "Tiles", tiles);
			SceneBuilder.Set(board, "Background", Part(board, "Background", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>());
			return s_Board = board;
		}

		/// <summary>A hexagon of side SlotSide (its position is its upper-left corner) with its even and odd backgrounds, the special highlight and a sphere collider over its middle.</summary>
		static GameObject SlotPrefab()
		{
			GameObject slot = Prefab("Slot", "Slot", "Hex", typeof(SphereCollider));
			SceneBuilder.Set(slot, "Side", SlotSide);
			float r = Hex.CalculateR(SlotSide);
			SphereCollider collider = slot.GetComponent<SphereCollider>();
			collider.center = new Vector3(SlotSide / 2f, -r, 0f);
			collider.radius = r;
			SceneBuilder.Set(slot, "EvenRenderer", Part(slot, "Even", typeof(SpriteRenderer)));
			SceneBuilder.Set(slot, "OddRenderer", Part(slot, "Odd", typeof(SpriteRenderer)));
			GameObject highlight = Part(slot, "SpecialHighlight", typeof(SpriteRenderer));
			SceneBuilder.Set(slot, "SpecialHighlight", highlight);
			SceneBuilder.Set(slot, "Sprites", new[] { highlight.GetComponent<SpriteRenderer>() });
			return slot;
		}

		/// <summary>A piece of an element: a sprite for each of its looks (standard, blurred, highlighted, in a loop, special, matched).</summary>
		static Component PiecePrefab(string name, Element element, bool wildcard)
		{
			GameObject piece = Prefab("Piece" + name, "Piece");
			SceneBuilder.Set(piece, "Type", element);
			SceneBuilder.Set(piece, "Wildcard", wildcard);
			foreach (string look in new[] { "Standard", "Blur", "Highlight", "Loop", "Special", "Match" })
				SceneBuilder.Set(piece, look + "Renderer", Part(piece, look, typeof(SpriteRenderer)));
			return piece.GetComponent(SceneBuilder.FindType("Piece"));
		}

		static object Field(GameObject go, string component, string field)
		{
			Component c = go.GetComponent(SceneBuilder.FindType(component));
			return c.GetType().GetField(field).GetValue(c);
		}
	}
}
