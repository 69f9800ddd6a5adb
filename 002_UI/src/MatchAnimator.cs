/*
 * Plays a per-piece match animation between a match being confirmed and its precomplete event.
 * Each confirmed match gets a MatchStatus and a coroutine that calls Match on each piece's slot in
 * turn. Precomplete marks that status complete, so the coroutine stops before its next piece.
 */
using System.Collections;
using UnityEngine;

public class MatchAnimator : MonoBehaviour
{
    public Matcher Matcher { get { return BoardManager.Matcher; } }
    public BoardManager BoardManager;
    public BoardLayout Layout;

    public float PieceAnimationTime = 0.1f;

    MatchStatus currentMatch = null;

    void Start()
    {
        if (BoardManager == null)
        {
            BoardManager = gameObject.GetComponent<BoardManager>();
        }

        if (Layout == null)
        {
            Layout = gameObject.GetComponent<BoardLayout>();
        }

        Matcher.Simulator.MatchConfirmedEvent += OnMatchConfirmed;
        Matcher.Simulator.MatchPrecompleteEvent += OnMatchPrecomplete;
    }

    void OnMatchConfirmed(MatchState state)
    {
        StartAnimation(state);
    }

    void OnMatchPrecomplete(MatchState state)
    {
        EndAnimation();
    }

    void StartAnimation(MatchState state)
    {
        currentMatch = new MatchStatus(state);
        StartCoroutine(AnimateMatch());
    }

    IEnumerator AnimateMatch()
    {
        var match = currentMatch;
        // Times are in milliseconds. With StartTime 0, EndTime 1000 and PieceAnimationTime 0.1,
        // 0.9 s is left; with 8 pieces each step is 0.9 / 9 = 0.1 s, leaving one step spare.
        float matchDuration = (match.State.EndTime - match.State.StartTime) / 1000f;

        float duration = matchDuration - PieceAnimationTime;

        float delay = duration / (match.State.All.Count + 1);
        foreach (var pieceState in match.State.All)
        {
            if (match.Complete)
            {
                break;
            }

            var slot = Layout.SlotDictionary[pieceState.Slot];
            slot.Match();
            yield return StartCoroutine(Coroutines.WaitForRealSeconds(delay));
        }
    }

    void EndAnimation()
    {
        var currentMatch = this.currentMatch;
        if (this.currentMatch == null)
        {
            return;
        }

        currentMatch.Complete = true;
        this.currentMatch = null;
    }

    protected class MatchStatus
    {
        public MatchState State;
        /// <summary>
        /// Set by EndAnimation and read by the coroutine that captured this instance.
        /// </summary>
        public bool Complete;

        public MatchStatus(MatchState state)
        {
            State = state;
        }
    }
}
