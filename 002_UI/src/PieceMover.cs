/*
 * Lets the player drag a piece from slot to slot, swapping it with each slot it reaches, while the
 * board's matcher is switched off. Once the layout is created, press, drag and release on any slot
 * drive StartMove, Move and EndMove, which share the started flag and the Moves list. Each swap is
 * checked with MatchUtil.FindMatches on the simulators, and a swap that yields no match is swapped
 * back after 0.3 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PieceMover : MonoBehaviour {
	
	public BoardManager BoardManager;
	public List<Slot> Moves;
	public BoardLayout Layout;
	public bool Disabled;
	
	/// <summary>
	/// With the default of 1, the pressed slot is stored first, and the first drag onto a new piece
	/// swaps the two pieces and then ends the gesture.
	/// </summary>
	public int MaxMoves = 1;
	
	private bool started;
	
	private void Awake() {
		if (Disabled) { return; } 
		
		if (this.BoardManager == null) {
			this.BoardManager = this.gameObject.GetComponent<BoardManager>();
		}
		
		if (Layout == null) {
			Layout = this.gameObject.GetComponent<BoardLayout>();
		}
		
		// Slots exist only after the layout is created, so slot handlers are attached from that
		// event rather than here.
		Layout.CreationCompleteEvent += OnLayoutCreationComplete;
	}
	
	private void OnLayoutCreationComplete() {
		foreach (List<Slot> slotRow in Layout.Slots){
			foreach (Slot slot in slotRow) {
				slot.PressDownEvent += OnSlotPressDown;
				slot.DragOverEvent += OnSlotDragOver;
				slot.PressUpEvent += OnSlotPressUp;
			}
		}
	}
	
	private void OnSlotPressUp(Slot slot) {
		EndMove();
	}
	
	private void OnSlotPressDown(Slot slot) {
		StartMove(slot);
	}
	
	private void OnSlotDragOver(Slot slot) {
		Move (slot); 
	}
	
	private void StartMove(Slot slot) {
		// A press while a gesture is still open closes it first, which turns the matcher back on.
		if (started) { EndMove(); }
		
		if (slot.Piece == null) { return;}
		
		// The matcher stays off for the whole gesture, and EndMove is the only place that turns it
		// back on.
		this.BoardManager.Matcher.Disabled = true;
		
		AddMove (slot);
		
		started = true;
	}
	
	private void Move(Slot slot) {
		if (!started) {return;}
		
		Slot previousSlot = Moves[Moves.Count - 1];
		if (slot == previousSlot) {return;}
		
		if (slot.Piece == null) { return; }
		
		AddMove(slot);
	}
	
	private void EndMove() {
		
		if (!started) { return; }
		
		started = false;
		
		Moves.Clear();
		
		this.BoardManager.Matcher.Disabled = false;
		
	}
	
	private void AddMove(Slot slot) {
		
		
		if (Moves.Count > 0) {	
			Slot previousSlot = Moves[Moves.Count - 1]; 
			
			// The piece in slot is kept before it is overwritten, so the two pieces trade places.
			Piece temp = slot.Piece;
			slot.State.SetPiece(previousSlot.Piece.State);
			previousSlot.State.SetPiece(temp.State);
			
			List<PossibleMatch> matches = MatchUtil.FindMatches(this.BoardManager.Layout.Simulator, this.BoardManager.Rules.Simulator);
			// The unmatched swap stays visible for 0.3 seconds before RevertMove undoes it.
			if (matches.Count <= 0) {
				StartCoroutine(RevertMove(slot, previousSlot));
			}
		}
		
		if (Moves.Count >= MaxMoves) {
			EndMove();
			return;
		}
		
		Moves.Add (slot);
	}

	/// <summary>
	/// Repeats the same swap on the same pair of slots, which puts both pieces back.
	/// </summary>
	private IEnumerator RevertMove(Slot slot, Slot previousSlot) {
		yield return new WaitForSeconds(0.3f);
		
		Piece temp = slot.Piece;
		slot.State.SetPiece(previousSlot.Piece.State);
		previousSlot.State.SetPiece(temp.State);
	}
}
