/*
 * Chains follow-up matches automatically. When a command's match is about to complete, it
 * remembers the matched slots. On the next board change it collects the possible matches that
 * include any of those slots, keeps the biggest and submits one at random as a player command. It
 * waits for its previous command to report Complete before issuing another.
 */
using System.Collections.Generic;
using Proto;
using UnityEngine;

public class CascadeMatcher : MonoBehaviour
{
    public Matcher Matcher { get { return BoardManager.Matcher; } }
    public BoardManager BoardManager;
    public BoardLayout Layout;    
    
    public bool Disabled;
    
    MatchCommand command;

    /// <summary>
    /// Slots of the most recent match; they are kept until the next precomplete event, so later
    /// board changes still search around them.
    /// </summary>
    List<SlotState> targetSlots = new List<SlotState>();
    List<PossibleMatch> targetMatches = new List<PossibleMatch>();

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

        Matcher.Simulator.MatchPrecompleteEvent += OnCommandMatchPrecomplete;
        BoardManager.Simulator.BoardChangeEvent += OnBoardChange;
    }

    void OnCommandMatchPrecomplete(MatchState state)
    {
        if (Disabled)
        {
            return;
        }

        targetSlots.Clear();
        targetSlots.AddRange(state.Match);
    }

    void OnBoardChange()
    {
        if (Disabled)
        {
            return;
        }

        if (command != null && !command.Complete)
        {
            return;
        }

        targetMatches.Clear();

        var matches = MatchUtil.FindMatches(Layout.Simulator, BoardManager.Rules.Simulator);

        for (int i = 0; i < targetSlots.Count; i++)
        {
            SlotState targetSlot = targetSlots[i];
            // A match containing several remembered slots is added once for each of them.
            for (int j = 0; j < matches.Count; j++)
            {
                PossibleMatch match = matches[j];
                if (match.Slots.Contains(targetSlot))
                {
                    targetMatches.Add(match);
                }
            }
        }

        var biggest = MatchUtil.FilterMatches(targetMatches, MatchSelectionType.Biggest);

        // No possible match touches the remembered slots, so the cascade stops here.
        if (biggest.Count == 0)
        {
            return;
        }

        var chosen = ChooseRandomMatch(biggest);
            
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
        int index = Random.Range(0, matches.Count);
        return matches[index];        
    }
}
