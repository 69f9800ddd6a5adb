using UnityEngine;
using System.Collections.Generic;

#if !TEST
public class BoardSelector : MonoBehaviour
{
    public GameObject HexSwipe;
    public GameObject HexTouch;
    public GameObject HexMove;
    public GameObject SquareSwipe;
    public GameObject SquareTouch;
    public GameObject SquareMove;
    public GameObject SquareRowMove;

    List<GameObject> boards = new List<GameObject>();

	private void Awake()
    {
        boards.Add(HexSwipe);
        boards.Add(HexTouch);
        boards.Add(HexMove);
        boards.Add(SquareSwipe);
        boards.Add(SquareTouch);
        boards.Add(SquareMove);
        boards.Add(SquareRowMove);
    }

    void OnGUI()
    {
        if (GUI.Button(new Rect(10, 10, 120, 60), "Hex Swipe"))
            enableBoard(HexSwipe);
		
        if (GUI.Button(new Rect(140, 10, 120, 60), "Hex Touch"))
            enableBoard(HexTouch);

        if (GUI.Button(new Rect(280, 10, 120, 60), "Hex Move"))
            enableBoard(HexMove);

        if (GUI.Button(new Rect(420, 10, 120, 60), "Square Swipe"))
            enableBoard(SquareSwipe);
        
        if (GUI.Button(new Rect(10, 80, 120, 60), "Square Touch"))
            enableBoard(SquareTouch);

        if (GUI.Button(new Rect(140, 80, 120, 60), "Square Move"))
            enableBoard(SquareMove);

        if (GUI.Button(new Rect(280, 80, 120, 60), "Square Row Move"))
            enableBoard(SquareRowMove);

        if (GUI.Button(new Rect(420, 80, 120, 60), "Reload"))
            Application.LoadLevel(0);
    }

    void enableBoard(GameObject board)
    {
		foreach (GameObject b in boards)
        {
            b.SetActive(false);
        }
        board.SetActive(true);
    }
}
#endif
