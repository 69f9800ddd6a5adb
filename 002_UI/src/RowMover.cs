/*
 * Lets the player drag across slots to rotate a whole row of pieces. Pressing a slot with a piece
 * disables the board matcher and starts a move. Each new slot dragged over rotates the row running
 * through it in the drag direction, and releasing clears the move and re-enables the matcher.
 * Moves records the dragged slots, and Row holds the slots of the current row.
 */
using UnityEngine;
using System.Collections.Generic;

public class RowMover : MonoBehaviour {

    public BoardManager BoardManager;
    public List<Slot> Moves;
    public List<Slot> Row;

    private bool started;

    void Awake () {
        if (BoardManager == null) {
            BoardManager = gameObject.GetComponent<BoardManager>();
        }
    }

    void Start () {
        // Hooks every slot in the layout, so Layout.Slots must be filled before Start runs.
        foreach (var row in BoardManager.Layout.Slots) {
            foreach (var slot in row) {
                slot.PressDownEvent += OnSlotPressDown;
                slot.DragOverEvent += OnSlotDragOver;
                slot.PressUpEvent += OnSlotPressUp;
            }
        }
    }

    void OnSlotPressUp (Slot slot) {
        EndMove();
    }

    void OnSlotPressDown (Slot slot) {
        StartMove(slot);
    }

    void OnSlotDragOver(Slot slot) {
        Move(slot);
    }

    private void StartMove (Slot slot) {
        // A press while a move is active ends the old move first.
        if (started) {
            EndMove();
        }
        if (slot.Piece == null) {
            return;
        }
        BoardManager.Matcher.Disabled = true;
        AddMove(slot);
        started = true;
    }

    private void Move (Slot slot) {
        if (!started) {
            return;
        }
        Slot lastMove = Moves[Moves.Count - 1];
        // Dragging over the last slot again does nothing.
        if (slot == lastMove) {
            return;
        }
        AddMove(slot);
    }

    private void EndMove () {
        if (!started) {
            return;
        }
        started = false;
        Moves.Clear();
        Row.Clear();
        BoardManager.Matcher.Disabled = false;
    }

    private void AddMove (Slot slot) {
        if (Moves.Count > 0) {
            var prev = Moves[Moves.Count - 1];
            // The row is every slot reachable from the new slot through neighbours with the same
            // adjacency as this drag step.
            NeighbourAdjacency adj = slot.GetNeighbourAdjacency(prev);
            Row.Clear();
            PopulateRow(slot, adj);
            if (adj == NeighbourAdjacency.Horizontal) {
                // Sorting follows the drag: dragging toward smaller x sorts by descending x, and
                // otherwise by ascending x; vertical drags do the same on y.
                bool positive = prev.gameObject.transform.position.x > slot.gameObject.transform.position.x;
                Row.Sort(delegate(Slot slot1, Slot slot2) {
                    float x1 = slot1.gameObject.transform.position.x;
                    float x2 = slot2.gameObject.transform.position.x;

                    if (x1 > x2) {
                        return positive ? -1 : 1;
                    } else if (x1 < x2) {
                        return positive ? 1 : -1;
                    } else {
                        return 0;
                    }
                });
            } else {
                bool positive = prev.gameObject.transform.position.y > slot.gameObject.transform.position.y;
                Row.Sort(delegate(Slot slot1, Slot slot2) {
                    float x1 = slot1.gameObject.transform.position.y;
                    float x2 = slot2.gameObject.transform.position.y;
                    
                    if (x1 > x2) {
                        return positive ? -1 : 1;
                    } else if (x1 < x2) {
                        return positive ? 1 : -1;
                    } else {
                        return 0;
                    }
                });
            }
            
            // Each piece moves to the next slot in sorted order, and the last wraps to the first.
            // Pieces a, b, c in slots A, B, C end as c, a, b, shifted one step in the drag
            // direction.
            var tmp = Row[0].Piece;
            for (int i = 1; i < Row.Count; i++) {
                Slot s = Row[i];
                Piece p = s.Piece;
                s.SetPiece(tmp);
                tmp = p;
            }
            Row[0].SetPiece(tmp);
            
            
        }
        Moves.Add(slot);
    }

    private void PopulateRow (Slot slot, NeighbourAdjacency adjacency) {
        // Skipping visited slots stops the recursion from looping between neighbours.
        if (Row.Contains(slot)) {
            return;
        }
        Row.Add(slot);
        foreach (var neighbour in slot.Neighbours) {
            if (slot.GetNeighbourAdjacency(neighbour) == adjacency) {
                PopulateRow(neighbour, adjacency);
            }
        }
    }
}
