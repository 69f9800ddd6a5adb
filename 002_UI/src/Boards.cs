/*
 * Creates and removes board instances under this singleton's transform. CreateBoard picks the full
 * or headless prefab, places the copy at the parent's origin and initialises whichever manager it
 * carries with the given player.
 */
using Dungeons;
using UnityEngine;

public class Boards : Singleton<Boards>
{
    public GameObject Board;
    public GameObject HeadlessBoard;

    public GameObject CreateBoard(bool headless, DungeonPlayer player)
    {
        var boardPrefab = headless ? HeadlessBoard : Board;
        var board = (GameObject)Object.Instantiate(boardPrefab);
        board.transform.parent = transform;
        board.transform.localPosition = Vector3.zero;

        var boardManager = board.GetComponent<BoardManager>();
        if (boardManager != null)
        {
            boardManager.Init(player);
        }
        else
        {
            // A prefab without a BoardManager is expected to carry a HeadlessBoardManager; if it
            // has neither, this call fails.
            var headlessBoardManager = board.GetComponent<HeadlessBoardManager>();
            headlessBoardManager.Init(player);
        }

        return board;
    }

    public void DestroyBoard(GameObject board)
    {
        Object.Destroy(board);
    }
}
