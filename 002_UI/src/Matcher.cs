/*
 * Base for the board's matchers. ExecuteMatch does not touch the board directly; it queues the
 * command with the dungeon's turn system under this board's player id. Simulator yields null
 * unless the board's matcher is a CommandMatcherSimulator.
 */
using Dungeons;
using Proto;
using UnityEngine;

public abstract class Matcher : MonoBehaviour
{
    public bool Disabled;
    public BoardManager BoardManager;

    public CommandMatcherSimulator Simulator { get { return BoardManager.Simulator.Matcher as CommandMatcherSimulator; } }

    protected virtual void Awake()
    {
        if (BoardManager == null)
        {
            BoardManager = gameObject.GetComponent<BoardManager>();
        }
    }

    public void ExecuteMatch(MatchCommand command)
    {
        Singleton<DungeonManager>.Instance.Simulator.Turns.AddCommand(BoardManager.Player.Simulator.Data.playerId, command);
    }
}
