/*
 * Base for the views that turn a layout simulator's slot grid into Slot objects; a subclass fills
 * slots and slotDictionary, then calls DispatchCreationComplete to tell listeners the grid exists.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class BoardLayout : MonoBehaviour
{
    public delegate void CompleteHandler();
    public event CompleteHandler CreationCompleteEvent;        
    public Dictionary<SlotState, Slot> SlotDictionary { get { return slotDictionary; } }
    public List<List<Slot>> Slots { get { return slots; } }

    public abstract BoardLayoutSimulator Simulator { get; }

    protected void DispatchCreationComplete()
    {
        // With no subscribers the event is null, so this check avoids a NullReferenceException.
        if (CreationCompleteEvent != null)
        {
            CreationCompleteEvent.Invoke();
        }
    }

    protected Dictionary<SlotState, Slot> slotDictionary;
    protected List<List<Slot>> slots;
}
