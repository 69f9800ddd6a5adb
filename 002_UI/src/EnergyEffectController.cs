using System;
using System.Collections;
using System.Collections.Generic;
using Proto;
using UnityEngine;

/// <summary>
/// Shows the energy a match gives to the spells: when a registered board is about to remove the
/// pieces of a match, one effect of the piece's element flies from each matched piece to Target
/// (or, without one, to the board player's active character) over FlightTime seconds and goes back
/// to the pool. Elements without an effect send nothing.
/// </summary>
public class EnergyEffectController : Singleton<EnergyEffectController>
{
	[Serializable]
	public struct ElementEffect
	{
		public Element Element;
		public GameObject Effect;
	}

	public List<ElementEffect> Effects = new List<ElementEffect>();
	public Transform Target;
	public float FlightTime = 0.5f;

	private readonly List<BoardManager> boards = new List<BoardManager>();

	/// <summary>
	/// Registering a board twice does nothing. The board's simulator must exist (BoardManager.Init).
	/// </summary>
	public void RegisterBoard(BoardManager board)
	{
		if (board == null || board.Simulator == null || boards.Contains(board))
		{
			return;
		}

		// Boards destroyed with their dungeon room are forgotten.
		boards.RemoveAll(b => b == null);
		boards.Add(board);
		board.Simulator.Matcher.MatchPrecompleteEvent += (state) => OnMatchPrecomplete(board, state);
	}

	private void OnMatchPrecomplete(BoardManager board, MatchState state)
	{
		Transform target = GetTarget(board);
		if (target == null)
		{
			return;
		}

		var sent = new HashSet<PieceState>();
		foreach (PieceState pieceState in state.All)
		{
			if (!sent.Add(pieceState) || pieceState.Type == Element.None)
			{
				continue;
			}

			GameObject template = GetEffect(pieceState.Type);
			Piece piece;
			if (template == null || !board.PieceDictionary.TryGetValue(pieceState, out piece) || piece == null)
			{
				continue;
			}

			GameObject effect = Singleton<ObjectPool>.Instance.GetObject(template, true, false, null);
			effect.transform.position = piece.transform.position;
			StartCoroutine(Fly(effect, target));
		}
	}

	private Transform GetTarget(BoardManager board)
	{
		if (Target != null)
		{
			return Target;
		}

		if (board.Player == null || board.Player.ActiveCharacter == null)
		{
			return null;
		}

		return board.Player.ActiveCharacter.transform;
	}

	private GameObject GetEffect(Element element)
	{
		foreach (ElementEffect entry in Effects)
		{
			if (entry.Element == element)
			{
				return entry.Effect;
			}
		}

		return null;
	}

	private IEnumerator Fly(GameObject effect, Transform target)
	{
		Vector3 start = effect.transform.position;
		float elapsed = 0;

		while (elapsed < FlightTime && target != null)
		{
			elapsed += Time.deltaTime;
			float t = FlightTime > 0 ? Mathf.Clamp01(elapsed / FlightTime) : 1f;
			effect.transform.position = Vector3.Lerp(start, target.position, t);
			yield return null;
		}

		Singleton<ObjectPool>.Instance.ReturnObject(effect, true);
	}
}
