/*
 * Lays out a rectangular board when the layout simulator reports creation complete. It
 * instantiates a Slot per SlotState row by row, links Slot neighbours from the SlotState
 * neighbours, then raises its own creation-complete event.
 */
using UnityEngine;

public class SquareLayout : BoardLayout
{
    public Slot SlotPrefab;

    public BoardManager Board { get; private set; }
    public SquareLayoutSimulator SquareSimulator { get { return Board.Simulator.Layout as SquareLayoutSimulator; } }
    public override BoardLayoutSimulator Simulator { get { return SquareSimulator; } }

    public int Columns { get { return Simulator.Columns; } }
    public int Rows { get { return Simulator.Rows; } }

    void Awake()
    {
        Board = GetComponent<BoardManager>();
        // Subscribed in Awake, so Board.Simulator.Layout must already be a SquareLayoutSimulator
        // at that point.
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
        // Moves the start to the grid's upper-left so the grid is centred on this transform. With
        // 8 columns of width 1, the first slot starts 4 units to the left, and rows step downward
        // from there.
        pos = new Vector3(pos.x - (SlotPrefab.Width * Columns) / 2.0f, pos.y + (SlotPrefab.Height * Rows) / 2.0f, pos.z);
        var newPos = pos;

        slots = new System.Collections.Generic.List<System.Collections.Generic.List<Slot>>(Rows);

        for (int x = 0; x < Rows; x++)
        {
            var list = new System.Collections.Generic.List<Slot>();
            slots.Add(list);

            for (int y = 0; y < Columns; y++)
            {
                var slot = Instantiate(SlotPrefab, pos, Quaternion.identity) as Slot;
                slot.State = Simulator.Slots[x][y];
                slot.transform.parent = transform;
                slot.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

                pos = new Vector3(pos.x + SlotPrefab.Width, pos.y, pos.z);
                list.Add(slot);
            }

            // The next row returns to the left edge and drops by one slot height.
            pos = new Vector3(newPos.x, pos.y - SlotPrefab.Height, pos.z);
        }

        UpdateSlotNeighbours();                
    }

    void UpdateSlotNeighbours()
    {
        // Every slot is registered before neighbours are resolved, because a neighbour may come
        // later in the grid. A duplicate SlotState or a neighbour outside the grid throws.
        slotDictionary = new System.Collections.Generic.Dictionary<SlotState, Slot>();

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
