/*
 * Builds a match from a player's swipe. Pressing a slot starts a chain in CurrentMatch, and
 * dragging adds the slots that Rules accepts, with optional bridging over one skipped slot and
 * optional undo. Releasing either cancels the chain or puts it in matchQueue. LateUpdate then
 * starts ProcessMatchQueueAsync, which re-checks each queued match against board changes through
 * ResolveConflicts and sends it as a MatchCommand. As slots are added, the connectors between
 * pieces and the highlights of pieces that specials would set off are kept in step with the chain.
 * In auto mode, random possible matches are played at random intervals through the same
 * StartMatch, AttemptMatch and EndMatch path.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Foundation;

public class SwipeMatcher : Matcher {

	public MatchData CurrentMatch;
	public MatchRules Rules;
	public List<PieceConnector> ConnectorPrefabs;

	public bool AllowUndo;

	public SpecialController SpecialController;
	public BoardLayout Layout;

	private bool started;

	/// <summary>
	/// Holds finished chains from EndMatch, which are taken one at a time by
	/// ProcessMatchQueueAsync.
	/// </summary>
	private Queue<MatchData> matchQueue = new Queue<MatchData>();

	/// <summary>
	/// Faint connectors drawn from a connector special at the end of the chain; HighlightMatch
	/// destroys and rebuilds them on every call.
	/// </summary>
	private List<PieceConnector> connectorPieceHighlights = new List<PieceConnector>();

	private bool processingMatch;

	private bool autoMatchInProgress;
	/// <summary>
	/// Null means no auto match has been scheduled yet; EvaluateAuto compares it with Time.time.
	/// </summary>
	private float? nextAutoMatchTime = null;

	/// <summary>
	/// True while a swipe is open or a queued match is being processed.
	/// </summary>
	public bool IsMatching {
		get {
			return started || processingMatch;
		}
	}

	public BoardManager Board {
		get;
		private set;
	}

	public bool AutoMode { get; set; }
	
	public bool AutoModeAvailable {
		get {
			// Read from the left player's data through the DungeonManager singleton.
			return Singleton<Dungeons.DungeonManager>.Instance.LeftPlayer.Model.Data.autoMatchAvailable;
		}
	}

	private bool AutoModeActive {
		get {
			// Checked before each auto step, so switching auto mode off or disabling the matcher
			// or simulator in the middle of an auto swipe cancels it.
			return AutoMode && !Disabled && Board.Simulator.Enabled && AutoModeAvailable;
		}
	}
	/// <summary>
	/// When set, EndMatch closes a chain of three or more whose last slot is next to the first.
	/// </summary>
	public bool AutoCompleteLoops = true;
	/// <summary>
	/// When set, AttemptMatch may insert one slot between the chain end and a slot that cannot be
	/// reached directly.
	/// </summary>
	public bool AutoMatchSkippedNode = true;

	private bool matchAnimationQueueReady {
		get {
			return matchQueue.Count > 0 && !processingMatch;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		if (Rules == null) {
			Rules = this.gameObject.GetComponent<MatchRules>();
		}
		if (this.SpecialController == null) {
			this.SpecialController = this.gameObject.GetComponent<SpecialController>();
		}
		if (Layout == null) {
			Layout = this.gameObject.GetComponent<BoardLayout>();
		}
		if (Board == null) {
			Board = this.gameObject.GetComponent<BoardManager>();
		}
		// Board is resolved before this because MatchData keeps the board reference for its own
		// lookups.
		CurrentMatch = new MatchData(Board);
		
		Layout.CreationCompleteEvent += OnLayoutCreationComplete;
		// Board changes can move or remove pieces that are already in the chain, so OnBoardChange
		// re-validates it.
		Board.BoardChangeEvent += OnBoardChange;
	}

	private void Update()
	{
		EvaluateAuto();
	}

	private void LateUpdate()
	{
		if(matchAnimationQueueReady)
		{
			// StartCoroutine runs the coroutine up to its first yield at once, so processingMatch
			// is already set when this frame ends and at most one queued match is taken per frame.
			StartCoroutine(ProcessMatchQueueAsync());
		}
	}

	private void OnLayoutCreationComplete() {
		foreach (List<Slot> slotRow in this.BoardManager.Layout.Slots){
			foreach (Slot slot in slotRow) {
				slot.PressDownEvent += OnSlotPressDown;
				slot.DragOverEvent += OnSlotDragOver;
				slot.PressUpEvent += OnSlotPressUp;
			}
		}
	}
	
	private void OnSlotPressUp(Slot slot) {

		// In auto mode all touch input is ignored, and the auto routine drives the chain instead.
		if (AutoMode) { return; }

		if (!this.BoardManager.Simulator.Enabled)
		{
			// CancelMatch does not clear started, so EndMatch still runs afterwards to close the
			// gesture on the now empty chain.
			CancelMatch(CurrentMatch);
		}
		EndMatch();
	}

	private void OnSlotPressDown(Slot slot) {

		if (AutoMode) { return; }

		StartMatch(slot);
	}

	private void OnSlotDragOver(Slot slot) {

		if (AutoMode) { return; }

		// A drag with no chain open is ignored; otherwise the chain's last slot is where the step
		// starts.
		if (CurrentMatch.Match.Count == 0) { return;}
		
		Slot fromSlot = CurrentMatch.Match[CurrentMatch.Match.Count - 1];
		AttemptMatch(fromSlot, slot);
	}

	private void OnBoardChange()
	{
		// A chain whose pieces were moved into an invalid shape is dropped. A chain that was only
		// shifted is kept with the new slots.
		if (!ResolveConflicts(CurrentMatch))
		{		
			CancelMatch(CurrentMatch);
		}
	}

	private void EvaluateAuto()
	{
		if (!AutoModeActive) { return; }

		if (autoMatchInProgress) { return; }

		// The first call only schedules a time, so the first auto match waits one random interval.
		if (nextAutoMatchTime == null) {
			EvaluteNextAutoMatchTime();
		}

		if (nextAutoMatchTime != null && Time.time < nextAutoMatchTime.Value) { return; }

		autoMatchInProgress = true;

		// Ordinary matches come first, and convertor matches are tried only when there are none.
		List<PossibleMatch> matches = MatchUtil.FindMatches(Layout.Simulator, this.BoardManager.Rules.Simulator);
		if (matches.Count == 0) {
			matches = MatchUtil.FindConvertorMatches(Layout.Simulator, this.BoardManager.Rules.Simulator);
		}

		if (matches.Count <= 0) {
			autoMatchInProgress = false;
			return;
		}

		PossibleMatch chosen = ChooseRandomMatch(matches);

		// The callback runs whether the routine finished or was cut short, clearing the busy flag
		// and scheduling the next attempt.
		PerformAutoMatch(chosen).ContinueWith(
			someTask => {
				autoMatchInProgress = false;
				EvaluteNextAutoMatchTime();
			}
		);
	}

	private Task<bool> PerformAutoMatch(PossibleMatch chosen)
	{
		TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
		StartCoroutine(PerformAutoMatchRoutine(chosen, tcs));
		return tcs.Task;
	}

	private IEnumerator PerformAutoMatchRoutine(PossibleMatch chosen, TaskCompletionSource<bool> tcs)
	{
		// Seconds between the auto steps that add slots to the chain, taken from content constants
		// with 0.1 as the default.
		double interval = PersistentSingleton<Service.ContentManager>.Instance.Content.GetNumericConstant("AUTO_MATCH_CONNECT_INTERVAL", 0.1f);

		List<SlotState> slots = chosen.Slots;


		for (int i = 0; i < slots.Count; i++) {

			if (!AutoModeActive) {
				if (CurrentMatch != null) {
					CancelMatch(CurrentMatch);
				}
				// started is cleared directly instead of through EndMatch, so the cut-short chain
				// is never queued.
				started = false;
				tcs.SetResult(false);
				yield break;
			}

			SlotState slotState = slots[i];

			// Maps the simulator slot state to the slot view that the touch handlers use.
			Slot slot = Layout.SlotDictionary[slotState];
			
			if (i == 0) {
				StartMatch(slot);
			} else {
				SlotState previousSlotState = slots[i - 1];
				Slot previousSlot = Layout.SlotDictionary[previousSlotState];

				AttemptMatch(previousSlot, slot);
			}

			yield return new WaitForSeconds((float)interval);
		}

		// Ends like a finger release: the chain is queued if complete and cancelled if not.
		EndMatch();
		tcs.SetResult(true);
	}

	private void EvaluteNextAutoMatchTime()
	{
		Service.Content content = PersistentSingleton<Service.ContentManager>.Instance.Content;
		double min = content.GetNumericConstant("AUTO_MATCH_INTERVAL_MIN", 0.5);
		double max = content.GetNumericConstant("AUTO_MATCH_INTERVAL_MAX", 3.0);
		// With the default range, at Time.time 10 the next auto match falls between 10.5 and 13.0.
		nextAutoMatchTime = Time.time + UnityEngine.Random.Range((float)min, (float)max);
	}


	private PossibleMatch ChooseRandomMatch(List<PossibleMatch> matches)
	{
		// The integer overload excludes its upper bound, so idx is a valid index; callers pass a
		// non-empty list.
		int idx = UnityEngine.Random.Range(0, matches.Count);
		return matches[idx];
	}

	private void StartMatch(Slot slot) {
		if (Disabled) { return; }

		// I may have missed an END MATCH send
		if (started) {
			EndMatch();
		}

		// This would occur if you may a match then the board gets a new piece 
		// this will have not processed yet in the swipematcher.
		if (slot.Piece == null) { return; }

		// A piece already marked as part of a match cannot start a new chain.
		if (slot.Piece.IsMatch) { return; }

		AddMatch(slot);

		started = true;

		// Highlights every piece of the starting type, and HighlightMatch then adds the pieces
		// that specials would set off.
		this.BoardManager.HighlightType(slot.Piece.State.Type, CurrentMatch);
		HighlightMatch();
	}

	private void AttemptMatch(Slot fromSlot, Slot slot) {

		if (!started) { return; }

		// Undo: dragging back onto the second-to-last slot takes one step back. For chain A,B,C,
		// returning to B removes C; a closed loop instead loses only its closing step.
		if (AllowUndo && CurrentMatch.Match.Count > 1) {
			Slot previousSlot = CurrentMatch.Match[CurrentMatch.Match.Count - 2];
			if (slot == previousSlot) {

				//trying to match previous without completing the loop, then anything matchable after cancels the loop
				if (CurrentMatch.IsLoop) {
					RemoveLoop(CurrentMatch);
				}
				else
				{
					Slot lastSlot = CurrentMatch.Match[CurrentMatch.Match.Count - 1];
					RemoveMatch(lastSlot);
				}
				
			}
		}

		// Loop is set once completed.
		if (CurrentMatch.IsLoop) {
			return;
		}

		// If the direct step is rejected, a neighbour of fromSlot is sought that is reachable from
		// fromSlot, borders slot, is not yet in the chain, and lets slot follow it. That neighbour
		// is added first. For example, with the chain ending at A and the finger on C, a valid B
		// between them gives A,B,C.
		if (!Rules.IsMatch(CurrentMatch.Match, fromSlot, slot)) {
			bool autoMatchLink = false;

			if (AutoMatchSkippedNode) {
				foreach (Slot intermediateSlot in fromSlot.Neighbours) {
					if (Rules.IsMatch(CurrentMatch.Match, fromSlot, intermediateSlot) && intermediateSlot.NeighbourDictionary.Contains(slot)) {
						if (CurrentMatch.Match.Contains(intermediateSlot)) {
							continue;
						}
						List<Slot> combinedMatch = new List<Slot>();
						combinedMatch.AddRange(CurrentMatch.Match);
						if (Rules.IsMatch(combinedMatch, intermediateSlot, slot)) {
							AddMatch(intermediateSlot);
							autoMatchLink = true;
							break;
						}			
					}
				}
			}

			if (!autoMatchLink)
			{
				return;
			}
		}

		AddMatch(slot);

		// Coming back to the first slot closes a loop, and UpdateLoopState marks its pieces and
		// connectors. A closed loop takes no further steps and skips the highlight refresh.
		if (slot == CurrentMatch.Match[0]) {
			CurrentMatch.UpdateLoopState();
		}

		if (!CurrentMatch.IsLoop) {
			HighlightMatch();
		}
	}

	private void EndMatch() {

		if (!started) { return; }

		started = false;

		//For those pesky players who are finishing a 2 match loop :)
		if( AutoCompleteLoops && !CurrentMatch.IsLoop && CurrentMatch.Match.Count > 2 )
		{
			Slot lastSlot = CurrentMatch.Match[CurrentMatch.Match.Count - 1];
			Slot firstSlot = CurrentMatch.Match[0];
			foreach( Slot slot in lastSlot.Neighbours )
			{
				if( slot == firstSlot )
				{
					AddMatch( slot );
				}
			}
		}

		// Only complete chains are queued. A new CurrentMatch is created so that later input does
		// not change the queued one.
		if (!Rules.IsComplete(CurrentMatch.Match)) {
			CancelMatch(CurrentMatch);
			return;
		}

		matchQueue.Enqueue(CurrentMatch);
		CurrentMatch = new MatchData(Board);
	}	

	private IEnumerator ProcessMatchQueueAsync()
	{
		// Stops a second coroutine from taking a match while one is still running.
		if (processingMatch) { yield break; }

		processingMatch = true;

		
		MatchData data = matchQueue.Dequeue();
		
		yield return StartCoroutine( Coroutines.WaitForRealSeconds( 0.05f));

		// The short wait comes before this check, so board changes made in that time are taken
		// into account.
		bool resolved = ResolveConflicts(data);

		// The match is dropped if its pieces moved into an invalid chain, if it is no longer
		// complete, or if the simulator is off. processingMatch is reset so the next queued match
		// can start.
		if (!resolved || !Rules.IsComplete (data.Match) || !Board.Simulator.Enabled) {
			foreach( PieceConnector connector in data.Connectors )
			{
				connector.Destory();
			}
			data.Connectors.Clear();
			CancelMatch(data);
			processingMatch = false;
			yield break;
		}
		
		this.BoardManager.RemoveHighlight();

		foreach( PieceConnector connector in data.Connectors )
		{
			connector.Destory();
		}

		data.Connectors.Clear();

		ClearConnectorPieceHighlights();

		// The command carries the board indices of the chain in swipe order.
		List<Proto.BoardSlotIndex> slotIndexes = new List<Proto.BoardSlotIndex>();
		foreach (Slot slot in data.Match) {
			slotIndexes.Add(slot.Index);
		}

		MatchCommand command = new MatchCommand(slotIndexes, Proto.MatchCommand.MatchSource.PLAYER);
		ExecuteMatch(command);

		// Waits until the command reports Complete. A failed command cancels the match.
		yield return StartCoroutine(WaitForCommand(command));

		if (!command.Success) {
			CancelMatch(data);
		}

		HighlightMatch();

		processingMatch = false;
	}

	/// <summary>
	/// Destroys the chain's connectors and sets each piece's match index back to -1, skipping
	/// pieces no longer on the board. It opens a closed loop, then always replaces CurrentMatch
	/// with an empty chain and clears highlights.
	/// </summary>
	private void CancelMatch(MatchData matchData) {

		foreach( PieceConnector connector in matchData.Connectors )
		{
			connector.Destory();
		}
		matchData.Connectors.Clear();

		foreach (PieceState state in matchData.MatchPieces) {

			if (this.BoardManager.PieceDictionary.ContainsKey(state)) {
				this.BoardManager.PieceDictionary[state].VisualState.Match = -1;
			}
		}

		if (matchData.IsLoop)
		{
			RemoveLoop(matchData);
		}

		CurrentMatch = new MatchData(Board);
		HighlightMatch();
		this.BoardManager.RemoveHighlight();
	}

	private IEnumerator WaitForCommand(MatchCommand command) {
		// Polls once per frame.
		while (!command.Complete) { yield return null; }
	}

	/// <summary>
	/// Turns a closed loop back into an open chain. For example, A,B,C,A becomes A,B,C: the
	/// connector from C loses its target, and the trailing connector from A with no target is taken
	/// out of the list.
	/// </summary>
	private void RemoveLoop(MatchData matchData)
	{
		if (!matchData.IsLoop) { return;  }

		Slot loopSlot = matchData.Match[matchData.Match.Count - 1];
		Slot previousSlot = matchData.Match[matchData.Match.Count - 2];

		matchData.Match.RemoveAt (matchData.Match.Count - 1);
		matchData.MatchPieces.RemoveAt (matchData.MatchPieces.Count - 1);

		List<PieceConnector> toRemove = new List<PieceConnector>();

		foreach (PieceConnector connector in matchData.Connectors) {
			// remove loop to the final slot
			if (connector.FromState == previousSlot.Piece.State) {
				connector.ToState = null;
			}

			// check the closing connector, also need to remove it
			if (connector.FromState == loopSlot.Piece.State && connector.ToState == null) {
				toRemove.Add (connector);
			}
		}



		foreach (PieceConnector connector in toRemove) {
			matchData.Connectors.Remove (connector);
		}

		// IsLoop is now false, so this clears the loop flag on the remaining pieces and
		// connectors.
		matchData.UpdateLoopState ();
		HighlightMatch();
	}

	/// <summary>
	/// Takes a slot out of the chain. The connector starting at the slot's piece is destroyed, and
	/// a connector ending at it is left without a target. The rest are given the faint alpha of
	/// 0.25, or 0.5 if the shorter chain is still complete.
	/// </summary>
	private void RemoveMatch(Slot slot) {

		slot.Piece.VisualState.Match = -1;

		if (!CurrentMatch.Match.Remove(slot)) {
			Debug.LogWarning("Slot not found to undo");
		}

		if (!CurrentMatch.MatchPieces.Remove(slot.Piece.State)) {
			Debug.LogWarning("Piece not found to undo");
		}


		bool connectorHighlight = Rules.IsComplete(CurrentMatch.Match);
		float alpha = connectorHighlight ? 0.5f : 0.25f;
		List<PieceConnector> toRemove = new List<PieceConnector>();
		foreach (PieceConnector connector in CurrentMatch.Connectors) {
			if (connector.FromState == slot.Piece.State) {
				toRemove.Add (connector);
				connector.Destory();
			}
			else if (connector.ToState == slot.Piece.State)	{
				connector.ToState = null;
			}

			connector.SetAlpha (alpha);
		}

		foreach (PieceConnector connector in toRemove) {
			CurrentMatch.Connectors.Remove (connector);
		}

		HighlightMatch();
	}
	
	/// <summary>
	/// Records the slot's chain position on its piece, then rebuilds connectors. Connector i runs
	/// from slot i to slot i+1, and the last one has no target. It takes the match type at i+1, or
	/// at i for the last one. A connector is reused if its type is unchanged and recreated if not.
	/// For example, A,B,C gives A→B, B→C and C→nothing.
	/// </summary>
	private void AddMatch(Slot slot) {
		slot.Piece.VisualState.Board = Board;
		slot.Piece.VisualState.Match = CurrentMatch.Match.Count;

		CurrentMatch.Match.Add(slot);
		CurrentMatch.MatchPieces.Add(slot.Piece.State);

		List<MatchType> types = Rules.GetMatchTypes(CurrentMatch.Match);
		
		// The slot stays in the chain even when the rules give no match types; only the connectors
		// are left as they were.
		if (types.Count == 0) { return; }

		//adjust connectors
		for (int i=0; i<CurrentMatch.Match.Count;i++) {
			
			//connector selection
			PieceState fromState = CurrentMatch.Match[i].Piece.State;
			PieceState toState = null;
			if (CurrentMatch.Match.Count > i + 1) {
				toState = CurrentMatch.Match[i + 1].Piece.State;
			}
			
			MatchType type = null;
			if (i < CurrentMatch.Match.Count -1) {
				type = MatchType.ForIndex(types, i +1);
			} else {
				type = MatchType.ForIndex(types, i);
			}
			
			if (type == null) { continue; }
			
			if (CurrentMatch.Connectors.Count > i) {
				PieceConnector oldConnector = CurrentMatch.Connectors[i];
				
				// destroy connectors if they change types..
				if (oldConnector.Type != type.Type) {
					PieceConnector connector = PieceConnector.Create(FindConnectorPrefab(type.Type), this.transform, fromState, toState, 0.5f, Board);
					oldConnector.Destory();
					
					CurrentMatch.Connectors[i] = connector;
				} else {
					// otherwise reuse objects.
					oldConnector.FromState = fromState;
					oldConnector.ToState = toState;
				}
			}  else {
				PieceConnector connector = PieceConnector.Create(FindConnectorPrefab(type.Type), this.transform, fromState, toState, 0.5f, Board);
				CurrentMatch.Connectors.Add(connector);	
			}	
		}

		bool connectorHighlight = Rules.IsComplete(CurrentMatch.Match);
		float alpha = connectorHighlight ? 0.5f : 0.25f;
		foreach (PieceConnector connector in CurrentMatch.Connectors) {
			connector.SetAlpha (alpha);
		}
	}
	
	/// <summary>
	/// Recomputes all highlights from CurrentMatch, starting by clearing connector highlights and
	/// match-dependent specials. An empty chain just turns off every slot highlight.
	/// </summary>
	private void HighlightMatch() {
		ClearConnectorPieceHighlights ();

		this.SpecialController.Simulator.ClearMatchDependentSpecials ();
		if (CurrentMatch.Match.Count == 0) {
			foreach (List<Slot> slotRow in this.BoardManager.Layout.Slots){
				foreach (Slot slot in slotRow) {
					slot.Highlight = false;
				}
			}
			return;
		}

		//this is a bit hackish...for now to prevent mass destruction, we don't highlight the last slot
		//which is the slot the player's finger is on in case of special blocks that match their neighbours
		int safeMatchCount = CurrentMatch.Match.Count;
		if (CurrentMatch.Match[ 0 ].Piece.Loop)
		{
			safeMatchCount = CurrentMatch.Match.Count - 1;
		}

		List<Piece> specialPieces = new List<Piece>();
		List<Piece> currentMatch = new List<Piece>();
		HashSet<Piece> currentMatchSet = new HashSet<Piece>();
		List<PieceState> currentMatchStates = new List<PieceState> (); // parallel list for logging.

		for (int i=0; i<safeMatchCount; i++) { 
			Slot slot = CurrentMatch.Match[i];	
			currentMatch.Add(slot.Piece);
			currentMatchSet.Add(slot.Piece);
			currentMatchStates.Add (slot.Piece.State);

			if (slot.Piece.State.Special != Proto.BoardPieceState.SpecialType.NONE_SPECIAL) {
				specialPieces.Add(slot.Piece);
			}
		}

		List<MatchType> types = Rules.GetMatchTypes(CurrentMatch.Match);
		List<Piece> highlights = new List<Piece>();
		List<Piece> specialsInMatch = new List<Piece>();
		List<Piece> allMatch = new List<Piece>();

		// special pieces in the specialsInMatch list means they will activate, currently connector pieces
		// will not activate because they removed from play to build the match.
		foreach(Piece p in currentMatch) {
			if (p.Special != Proto.BoardPieceState.SpecialType.NONE_SPECIAL) {
				specialsInMatch.Add(p);
			}
		}

		// For each chain slot, SpecialController reports which pieces it would set off, given the
		// element at that position and the previous piece. Any special it sets off is added to
		// specialsInMatch for later steps. When something is set off, the slot and its predecessor
		// are highlighted too.
		for (int i=0; i<CurrentMatch.Match.Count; i++) {
			types = Rules.GetMatchTypes(CurrentMatch.Match);
			MatchType matchType = MatchType.ForIndex(types, i);
			Proto.Element? matchElement = (matchType != null) ? new Proto.Element?(matchType.Type) : null;
			
			Slot slot = CurrentMatch.Match[i];
			Piece neighbour = null;
			if (i > 0) {
				neighbour = CurrentMatch.Match[i - 1].Piece;
			}

			List<Piece> activated = SpecialController.ActivateSpecial (
				slot.Piece,
				specialPieces,
				specialsInMatch,
				neighbour,
				matchElement
				);

			if (activated.Count > 0) {
				if (neighbour != null) {
					highlights.Add (neighbour);
				}
				highlights.Add(slot.Piece);
			}
			highlights.AddRange(activated);
			foreach (Piece p in activated) {
				if (p.Special != Proto.BoardPieceState.SpecialType.NONE_SPECIAL) {
					specialsInMatch.Add (p);
				}
			}

			allMatch.Add (slot.Piece);
			allMatch.AddRange (activated);
		}

		HashSet<Piece> highlightSet = new HashSet<Piece>(highlights);
		// A slot lights up when its piece is in the highlight set and is either not special or not
		// itself in the chain. This way specials inside the chain stay unlit.
		foreach (List<Slot> slotRow in this.BoardManager.Layout.Slots){
			foreach (Slot slot in slotRow) {
				//not necessary but to be sure..

				slot.Highlight = highlightSet.Contains(slot.Piece) 
					&& slot.Piece != null 
					&& (slot.Piece.SpecialType == Proto.BoardPieceState.SpecialType.NONE_SPECIAL 
						|| !currentMatchSet.Contains(slot.Piece));
			}
		}

		// highlight all blocks of type of last block in match
		if (types.Count > 0) {
			Proto.Element matchType = CurrentMatch.Match [CurrentMatch.Match.Count - 1].Piece.Type;
			this.BoardManager.HighlightType (matchType, CurrentMatch);
		}

		// highlight connector neighbours
		PieceState lastPiece = CurrentMatch.MatchPieces [CurrentMatch.MatchPieces.Count - 1];
		if (lastPiece.Special == Proto.BoardPieceState.SpecialType.CONNECTOR && !CurrentMatch.IsLoop) {
			CreateConnectorPieceHighlights (lastPiece);
		}
	}

	private void ClearConnectorPieceHighlights()
	{
		foreach (PieceConnector connector in connectorPieceHighlights) {
			connector.Destory();
		}
		connectorPieceHighlights.Clear ();
	}
	
	//Create connectors in amatch slightly highlighting connector neighbours
	private void CreateConnectorPieceHighlights(PieceState connectorPiece) {
		foreach(SlotState slotState in connectorPiece.Slot.Neighbours) {
			if (slotState.Piece == null) {
				continue;
			}
			
			PieceState fromState = connectorPiece;
			PieceState toState = slotState.Piece;
			
			PieceConnector connector = PieceConnector.Create(FindConnectorPrefab(toState.Type), this.transform, fromState, toState, 0.1f, Board);
			connectorPieceHighlights.Add(connector);	
		}
	}
	
	/// <summary>
	/// Returns the first prefab of the given element, or null when none matches.
	/// </summary>
	private PieceConnector FindConnectorPrefab(Proto.Element type) {
		foreach(PieceConnector connector in ConnectorPrefabs) {
			if (connector.Type == type) {
				return connector;
			}
		}
		return null;
	}

	/// <summary>
	/// Walks the chain's pieces beside their recorded slots. A piece with no slot is dropped, and a
	/// piece now in another slot is followed to that slot. For example, if B's piece moved to D,
	/// A,B,C becomes A,D,C. When anything changed, the new chain replaces the old one only if
	/// Rules.IsValid accepts it; otherwise false is returned.
	/// </summary>
	private bool ResolveConflicts(MatchData data)
	{
		List<Slot> resolvedSlots = new List<Slot>();
		List<PieceState> resolvedStates = new List<PieceState>();

		int changes = 0;
		for (int i=0; i<data.Match.Count; i++) {
			Slot slot = data.Match[i];

			PieceState pieceState = data.MatchPieces[i];
			
			if (pieceState.Slot == null) {
				changes++;
				continue;
			} 
			else if (pieceState.Slot != slot.State) {
				Slot realSlot = Layout.SlotDictionary[pieceState.Slot];
				resolvedSlots.Add(realSlot);
				resolvedStates.Add(pieceState);
				changes++;
				continue;
			}

			resolvedSlots.Add(slot);
			resolvedStates.Add(pieceState);
		}

		if (changes > 0) {
			if (Rules.IsValid(resolvedSlots))
			{
				//adjust save the swap changes
				data.Match = resolvedSlots;
				data.MatchPieces = resolvedStates;
			}
			else
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Match and MatchPieces are parallel lists in chain order. Connectors hold the connector drawn
	/// from each chain position.
	/// </summary>
	public class MatchData {
		public BoardManager Board;
		
		public List<PieceState> MatchPieces = new List<PieceState>();
		public List<Slot> Match = new List<Slot>();
		public List<PieceConnector> Connectors = new List<PieceConnector>();
		
		public MatchData(BoardManager Board) {
			this.Board = Board;
		}
		
		public bool IsLoop {
			get {
				// A loop needs at least two entries with the same slot first and last.
				return (Match.Count > 1 && Match[0] == Match[Match.Count - 1]);
			}
		}

		/// <summary>
		/// Rebuilds Match from each piece's current slot. It returns false at the first piece
		/// without a slot, leaving Match partly filled.
		/// </summary>
		public bool PopulateMatchFromPieces ()
		{
			Match = new List<Slot> ();
			foreach (PieceState state in MatchPieces) {
				Piece piece = Board.PieceDictionary [state];
				if (piece.Slot == null) {
					return false;
				}
				Match.Add (piece.Slot);
			}

			UpdateLoopState ();
			return true;
		}

		public void UpdateLoopState()
		{
			foreach (PieceState state in MatchPieces) {
				state.Loop = IsLoop;
			}

			foreach (PieceConnector connector in Connectors) {
				connector.SetLoop (IsLoop);
			}
		}
	}

}
