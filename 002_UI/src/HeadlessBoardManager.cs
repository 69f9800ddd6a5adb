/*
 * Runs a board with no visuals. Init builds a BoardSimulator from the shared board content, the
 * player's board state, the dungeon's game state and a seed drawn from the player's simulator,
 * then stores the player.
 */
using Dungeons;
using Proto;
using Service;
using UnityEngine;
using DungeonPlayer = Dungeons.DungeonPlayer;

public class HeadlessBoardManager : MonoBehaviour
{
    public DungeonPlayer Player { get; private set; }
    public BoardSimulator Simulator { get; private set; }

    public void Init(DungeonPlayer dungeonPlayer)
    {
        Board board = PersistentSingleton<ContentManager>.Instance.Content.Data.board;
        BoardState boardState = dungeonPlayer.Simulator.Data.board;
        GameState gameState = Singleton<DungeonManager>.Instance.Simulator.GameState;
            
        Simulator = new BoardSimulator(dungeonPlayer.Simulator.GetRandomSeed(), board, boardState, gameState);
        SetPlayer(dungeonPlayer);
    }

    public void SetPlayer(DungeonPlayer value)
    {
        Player = value;        
    }
}
