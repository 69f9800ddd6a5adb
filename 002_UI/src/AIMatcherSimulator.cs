/*
 * Drives an AI board player's matches. Once the previous match command is complete, each update
 * waits until a sampled time. It then finds the possible matches and picks a selection style,
 * weighted by the active character's health. It filters the matches by that style, picks one at
 * random and queues it in every turns simulator. Inject must run before Update, because the board,
 * the character and the command targets all come from the injected player.
 */
using Outsmart;
using Proto;
using System;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class AIMatcherSimulator : Simulator
{
    public AIMatcherModel Model;

    private List<TurnsSimulator> turnsList;
    private DungeonPlayerSimulator player;
    private MatchCommand command;

    /// <summary>
    /// -1 means nothing is scheduled yet, so the first eligible Update samples a time.
    /// </summary>
    private int nextMatchTime = -1;

    private AIMatcherWeights weights = new AIMatcherWeights();

    public AIMatcherSimulator(int randomSeed)
        : base(randomSeed)
    {

    }

    private MatchRulesSimulator Rules
    {
        get { return player.Board.Rules; }
    }

    private BoardLayoutSimulator Layout
    {
        get { return player.Board.Layout; }
    }

    private DungeonCharacterSimulator character
    {
        get { return player.ActiveCharacter; }
    }

    public void Inject(DungeonPlayerSimulator player, List<TurnsSimulator> turnsList)
    {
        this.turnsList = turnsList;
        this.player = player;
    }

    public override void Update()
    {
        base.Update();

        if (character.IsDead || character.Opponent == null || character.Opponent.IsDead)
            return;

        // Waits while the last command is still running, so at most one AI match is pending.
        if (command != null && !command.Complete)
            return;

        if (nextMatchTime == -1)
            SetNextMatchTime();

        if (time >= nextMatchTime)
        {
            PerformMatch();
            // Rescheduling after every attempt, even one that found no match, stops a retry on
            // every update.
            SetNextMatchTime();
        }
    }

    private void SetNextMatchTime()
    {
        nextMatchTime = time + Model.Stats.Interval.Sample(random);
    }

    private void PerformMatch()
    {
        List<PossibleMatch> matches = FindMatches();
        if (matches.Count == 0)
            return;

        MatchSelectionType selectionType = SelectMatchType();
        List<PossibleMatch> filtered = FilterMatches(matches, selectionType);
        if (filtered.Count == 0)
            return;

        PossibleMatch match = ChooseRandomMatch(filtered);

        List<BoardSlotIndex> indices = new List<BoardSlotIndex>();
        for (int i = 0; i < match.Slots.Count; i++)
        {
            SlotState slot = (SlotState)match.Slots[i];
            indices.Add(slot.Index);
        }

        // The same command instance is queued in every turns list under this player's id.
        command = new MatchCommand(indices, Proto.MatchCommand.MatchSource.AI);
        for (int i = 0; i < turnsList.Count; i++)
        {
            TurnsSimulator turns = turnsList[i];
            turns.AddCommand(player.PlayerId, command);
        }
    }

    private MatchSelectionType SelectMatchType()
    {
        Fixed normalizedHealth = character.NormalizedHealth;
        // The weights slide from the min-health set toward the max-health set as the character's
        // normalized health rises.
        weights.Lerp(Model.Stats.MinHealthWeights, Model.Stats.MaxHealthWeights, normalizedHealth);
        int totalWeight = weights.TotalWeight;
        int value = random.Range(0, totalWeight);

        // Weighted pick: with loop 2, random 3, biggest 5 and a value of 4, subtracting 2 leaves 2
        // and subtracting 3 goes negative, so Random wins; Biggest takes whatever remains.
        value -= weights.LoopWeight;
        if (value < 0)
            return MatchSelectionType.Loop;

        value -= weights.RandomWeight;
        if (value < 0)
            return MatchSelectionType.Random;

        return MatchSelectionType.Biggest;
    }

    private List<PossibleMatch> FilterMatches(List<PossibleMatch> matches, MatchSelectionType type)
    {
        return MatchUtil.FilterMatches(matches, type);
    }

    private PossibleMatch ChooseRandomMatch(List<PossibleMatch> matches)
    {
        int index = random.Range(0, matches.Count);
        return matches[index];
    }

    private List<PossibleMatch> FindMatches()
    {
        return MatchUtil.FindMatches(Layout, Rules);
    }
}
