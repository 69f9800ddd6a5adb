/*
 * Slot-level front end for the board's MatchRulesSimulator: each query converts the given Slot
 * list into SlotStates in the same order and delegates to the simulator.
 */
using System.Collections.Generic;
using UnityEngine;

public class MatchRules : MonoBehaviour
{
    public BoardManager Board { get; private set; }
    public MatchRulesSimulator Simulator { get { return Board.Simulator.Rules; } }
        
    void Awake()
    {
        Board = GetComponent<BoardManager>();
    }    

    public bool IsMatch(List<Slot> matches, Slot fromSlot, Slot slot)
    {
        return Simulator.IsMatch(ToSlotStates(matches), fromSlot.State, slot.State);
    }

    public bool IsComplete(List<Slot> matches)
    {
        return Simulator.IsComplete(ToSlotStates(matches));
    }

    public bool IsValid(List<Slot> matches)
    {
        return Simulator.IsValid(ToSlotStates(matches));
    }

    public List<MatchType> GetMatchTypes(List<Slot> matches)
    {
        return Simulator.GetMatchTypes(ToSlotStates(matches));
    }

    static List<SlotState> ToSlotStates(List<Slot> list)
    {
        // Builds a fresh list on each call; an empty input gives an empty list.
        List<SlotState> states = new List<SlotState>();
        foreach (Slot slot in list)
        {
            states.Add(slot.State);
        }
        return states;
    }
}
