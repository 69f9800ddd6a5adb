/*
 * Plays the board automatically: on each board change it finds every possible match, picks one at
 * random and submits it through the Matcher as a player-sourced command. It keeps the last command
 * it sent and waits for that one to finish before picking again.
 */
using System.Collections.Generic;
using Proto;
using UnityEngine;
        
public class AutoMatcher : MonoBehaviour
{
    public Matcher Matcher { get { return BoardManager.Matcher; } }
    public BoardManager BoardManager;
    public BoardLayout Layout;    
    
    public bool Disabled;
    
    MatchCommand command;

    void Awake()
    {
        if (BoardManager == null)
        {
            BoardManager = gameObject.GetComponent<BoardManager>();
        }

        if (Layout == null)
        {
            Layout = gameObject.GetComponent<BoardLayout>();
        }

        BoardManager.BoardChangeEvent += OnBoardChange;
    }

    void OnBoardChange()
    {
        if (Disabled)
        {
            return;
        }

        // A board change that arrives while the previous command is still running is dropped, not
        // queued.
        if (command != null && !command.Complete)
        {
            return;
        }

        var matches = MatchUtil.FindMatches(Layout.Simulator, BoardManager.Rules.Simulator);

        if (matches.Count <= 0)
        {
            return;
        }

        var chosen = ChooseRandomMatch(matches);
            
        var indexes = new List<BoardSlotIndex>();

        for (int i = 0; i < chosen.Slots.Count; i++)
        {
            SlotState state = chosen.Slots[i];
            indexes.Add(state.Index);
        }

        command = new MatchCommand(indexes, Proto.MatchCommand.MatchSource.PLAYER);
        Matcher.ExecuteMatch(command);
    }

    PossibleMatch ChooseRandomMatch(List<PossibleMatch> matches)
    {
        // The integer overload of Random.Range excludes its upper bound, so with 4 matches the
        // index is 0 to 3; the caller only passes a non-empty list.
        int index = Random.Range(0, matches.Count);
        return matches[index];        
    }
}
