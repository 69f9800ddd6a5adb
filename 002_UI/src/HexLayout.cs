/*
 * Lays out a hex board once the layout simulator reports creation complete. It instantiates one
 * Slot per SlotState and positions each from a corner point of a hex already placed beside or
 * above it. It then copies the result into the shared slots grid and links Slot neighbours to
 * mirror the SlotState neighbours. Only after that does it raise its own creation-complete event.
 */
using System.Collections.Generic;
using Proto;
using UnityEngine;

public class HexLayout : BoardLayout
{
    public Slot SlotPrefab;

    public BoardManager Board { get; private set; }
    public HexLayoutSimulator HexSimulator { get { return Board.Simulator.Layout as HexLayoutSimulator; } }
    public override BoardLayoutSimulator Simulator { get { return HexSimulator; } }

    public int Rows { get { return Simulator.Rows; } }
    public int Columns { get { return Simulator.Columns; } }

    public enum FlatVertice
    {
        UpperLeft = 0,
        UpperRight,
        MiddleRight,
        BottomRight,
        BottomLeft,
        MiddleLeft
    }

    void Start()
    {
        Board = GetComponent<BoardManager>();
        // Board must be set first, because Simulator reads through Board.Simulator.Layout.
        Simulator.CreationCompleteEvent += OnCreationComplete;
    }

    void OnCreationComplete()
    {
        CreateAndPositionSlots();
        DispatchCreationComplete();
    }

    public void CreateAndPositionSlots()
    {
        var pos = transform.position;
        // Working grid of placed hexes, filled in row-major order, so the cell above and the cell
        // to the left are set before they are read.
        var hexArray = new Hex[Rows, Columns];
        var side = SlotPrefab.gameObject.GetComponent<Hex>().Side;
        float x = pos.x;
        float y = pos.y;

        float h = Hex.CalculateH(side);
        float r = Hex.CalculateR(side);

        bool topRow = false;
        bool leftColumn = false;
        bool topLeft = false;
        for (int row = 0; row < Rows; row++)
        {
            for (int c = 0; c < Columns; c++)
            {
                // The flags below are recomputed for each cell and choose one of four placement
                // rules.
                SlotState state = Simulator.Slots[row][c];
                if (row == 0)
                {
                    topRow = true;
                }
                else
                {
                    topRow = false;
                }

                if (c == 0)
                {
                    leftColumn = true;
                }
                else
                {
                    leftColumn = false;
                }

                if (topRow && leftColumn)
                {
                    topLeft = true;
                }
                else
                {
                    topLeft = false;
                }

                if (topLeft)
                {
                    // The first hex is offset by h from the layout's position; every other hex is
                    // chained from it.
                    Slot slot = CreateSlot(state, new Vector3(0 + h + x, 0 + y, pos.z));
                    hexArray[0, 0] = slot.gameObject.GetComponent<Hex>();
                }
                else if (leftColumn)
                {
                    // The first hex of a later row sits at the BottomLeft vertex of the hex
                    // directly above it.
                    Vector2 oldRightMiddle = hexArray[row - 1, c].Points[(int)FlatVertice.BottomLeft];
                    Slot slot = CreateSlot(state, new Vector3(oldRightMiddle.x, oldRightMiddle.y, pos.z));
                    hexArray[row,c] = slot.gameObject.GetComponent<Hex>();
                }
                else if (c % 2 == 0)
                {
                    // Even columns after the first start from the left neighbour's UpperRight
                    // vertex, shifted by h and r.
                    float newX = hexArray[row,c-1].Points[(int)FlatVertice.UpperRight].x;
                    float newY = hexArray[row,c-1].Points[(int)FlatVertice.UpperRight].y;

                    newX += h;
                    newY += r;

                    Slot slot = CreateSlot(state, new Vector3(newX, newY, pos.z));
                    hexArray[row, c] = slot.gameObject.GetComponent<Hex>();
                }
                else
                {
                    // Odd columns sit at the left neighbour's MiddleRight vertex, which staggers
                    // them against the even ones.
                    Vector2 old = hexArray[row, c-1].Points[(int)FlatVertice.MiddleRight];
                    Slot slot = CreateSlot(state, new Vector3(old.x, old.y, pos.z));
                    hexArray[row, c] = slot.gameObject.GetComponent<Hex>();
                }

            }
        }

        // Copies the working array into the list grid that BoardLayout exposes, keeping
        // row-then-column indexing.
        slots = new List<List<Slot>>(Rows);

        for (int row = 0; row < Rows; row++)
        {
            slots.Add(new List<Slot>(Columns));
            for (int c = 0; c < Columns; c++)
            {
                slots[row].Add(hexArray[row, c].gameObject.GetComponent<Slot>());
            }
        }

        UpdateSlotNeighbours();
    }

    Slot CreateSlot(SlotState state, Vector3 pos)
    {
        var slot = Instantiate(SlotPrefab, pos, Quaternion.identity) as Slot;
        slot.State = state;
        slot.transform.parent = transform;
        // Setting transform.parent keeps the world scale, so the local scale is reset to one to
        // make the slot follow this layout's scale.
        slot.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        return slot;
    }

    void UpdateSlotNeighbours()
    {
        // Every slot is registered before any neighbour is linked, because a neighbour can come
        // later in the grid. A duplicate SlotState makes Add throw, and a neighbour state outside
        // the grid makes the lookup throw.
        slotDictionary = new Dictionary<SlotState, Slot>();

        foreach (var row in Slots)
        {
            foreach (var s in row)
            {
                slotDictionary.Add(s.State, s);
            }
        }

        foreach (var list in Slots)
        {
            foreach (var slot in list)
            {
                foreach (var state in slot.State.Neighbours)
                {
                    slot.Neighbours.Add(slotDictionary[state]);
                }
            }
        }
    }
}
