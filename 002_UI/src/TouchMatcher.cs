/*
 * Plays a match from a single tap. The simulator's possible matches are narrowed to those
 * containing the tapped slot, then to the biggest. One of those is picked at random and executed
 * as a player MatchCommand. Only one command runs at a time: a tap during a running command is
 * stored in QueuedSlot, and Update replays it once the command completes. A later tap replaces an
 * earlier queued one.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TouchMatcher : Matcher {

	public MatchRules Rules;
	public BoardLayout Layout;
	public SpecialController SpecialController;

	/// <summary>
	/// The last command issued; while it is incomplete, new taps are queued instead of executed.
	/// </summary>
	private MatchCommand command;
	private Slot QueuedSlot;

	protected override void Awake()
	{
		base.Awake();
		if (Rules == null)
		{
			Rules = this.gameObject.GetComponent<MatchRules>(); 
		}
		if (this.SpecialController == null) {
			this.SpecialController = this.gameObject.GetComponent<SpecialController>();
		}
		if (Layout == null) {
			Layout = this.gameObject.GetComponent<BoardLayout>();
		}

		Layout.CreationCompleteEvent += OnLayoutCreationComplete;
	}

	private void Update() {
		if (QueuedSlot == null) { return; }

		// The queued tap waits until the running command completes.
		if (command != null && !command.Complete) { return; }

		MatchSlot(QueuedSlot);

		QueuedSlot = null;
	}

	private void OnLayoutCreationComplete() {
		foreach (List<Slot> slotRow in Layout.Slots){
			foreach (Slot slot in slotRow) {
				slot.PressDownEvent += OnSlotPressDown;
			}
		}
	}

	private void OnSlotPressDown(Slot slot) {
		MatchSlot(slot); 
	}

	private void MatchSlot(Slot slot) {
		if (Disabled) { return; }

		if (slot.Piece == null) { return; }

		if (command != null && !command.Complete) {
			QueuedSlot = slot;
			return;
		}

		// Matches are searched across the whole board, and the filters below narrow them to the
		// tapped slot.
		List<PossibleMatch> matches = FindMatches(slot.Piece.Type);
		if (matches.Count == 0) { return;}
		
		List<PossibleMatch> slotMatches = FilterContainsSlot(matches, slot.State);
		if (slotMatches.Count == 0) { return;}

		// Only the largest matches that include the tapped slot are kept, using the Biggest
		// selection in MatchUtil.
		List<PossibleMatch> filteredMatches = FilterMatches(slotMatches, MatchSelectionType.Biggest);
		if (filteredMatches.Count == 0) { return; }

		PossibleMatch match = ChooseRandomMatch(filteredMatches);

		List<Proto.BoardSlotIndex> Indices = new List<Proto.BoardSlotIndex>();
		for (int i=0; i<match.Slots.Count; i++) {
			SlotState slotState = match.Slots[i];
			Indices.Add(slotState.Index);
		}
		
		command = new MatchCommand(Indices, Proto.MatchCommand.MatchSource.PLAYER);
		ExecuteMatch(command);
	}

	private PossibleMatch ChooseRandomMatch(List<PossibleMatch> matches) {
		// The integer overload excludes its upper bound, so idx stays within the list, which the
		// caller has checked is not empty.
		int idx = UnityEngine.Random.Range(0, matches.Count);
		return matches[idx];
	}
	
	private List<PossibleMatch> FilterMatches(List<PossibleMatch> matches, MatchSelectionType type) {
		return MatchUtil.FilterMatches(matches, type);
	}
	
	/// <summary>
	/// Keeps, in their original order, the matches whose slot list includes the given slot state.
	/// </summary>
	private List<PossibleMatch> FilterContainsSlot(List<PossibleMatch> matches, SlotState slot) {
		List<PossibleMatch> filteredMatches = new List<PossibleMatch>();
		for(int i=0;i<matches.Count;i++) {
			PossibleMatch match = matches[i];
			bool containsSlot = false;
			for (int j=0;j<match.Slots.Count;j++) {
				if (match.Slots[j] == slot) {
					containsSlot = true;
				}
			}
			
			if (containsSlot) { filteredMatches.Add(match); }
		}
		return filteredMatches;
	}

	private List<PossibleMatch> FindMatches(Proto.Element type) {
		return MatchUtil.FindMatches(Layout.Simulator, Rules.Simulator);
	}
}
