using UnityEngine;
using System.Collections.Generic;
using Proto;


#if !TEST
public class Slot : MonoBehaviour
{
    private SlotState _state;
    
	public delegate void SlotEventHandler(Slot slot);
	public event SlotEventHandler PressDownEvent;
	public event SlotEventHandler DragOverEvent;
	public event SlotEventHandler PressUpEvent;
	
	public delegate void PieceChangeHandler(Slot slot, Piece oldPiece, Piece newPiece);
    public event PieceChangeHandler PieceChangeEvent;

	public delegate void SlotMatchHandler(Slot slot, bool isLoop);
	public event SlotMatchHandler MatchEvent;
	public Piece Piece;
	public List<Slot> Neighbours = new List<Slot>();
	private HashSet<Slot> _neigbourSet = new HashSet<Slot>();

    public Slot Top;

    public GameObject EvenRenderer;
	public GameObject OddRenderer;
	
	public float Width = 24;
	public float Height = 24;

    private bool _highlight;

    public SpriteRenderer[] Sprites;
    public GameObject SpecialHighlight;

    public SlotState State
	{
        get
        {
            return _state;
        }
        set 
        {
            if(_state == value) return;

            if (value == null)
            {
                State.IsEvenChangeEvent -= OnIsEvenChange;
                State.ActiveChangeEvent -= OnActiveChange;
                _state = value;
            }
            else
            {
                _state = value;
                State.IsEvenChangeEvent += OnIsEvenChange;
                State.ActiveChangeEvent += OnActiveChange;
                gameObject.SetActive(State.Active);
            }

        }
    }

    public HashSet<Slot> NeighbourDictionary {
        get {
            if (_neigbourSet.Count != Neighbours.Count)
            {
                foreach(Slot s in Neighbours)
                {
                    _neigbourSet.Add(s);
                }
            }
            return _neigbourSet;
        }
    }

	public bool IsEven
	{
		get
		{
			return State.IsEven;
		}
	}


	public bool Highlight {
        get
        {
            return _highlight;
        }
        set
        {
            if (Piece != null)
            {
                Piece.VisualState.SpecialMatch = value;
            }
            if(_highlight == value) return;
            _highlight = value;
            ApplyHighlight();
        }
    }

	public BoardSlotIndex Index 
	{
        get { return State.Index; }
	}

	void Start ()
	{
		ApplyEvenOddRenderer();
	}

	
	void OnPress(bool isDown)
	{
		if (isDown)
		{
			if (PressDownEvent != null)
				PressDownEvent(this);
		}
		else
		{
			if(PressUpEvent != null)
				PressUpEvent(this);
		}
	}

	
	void OnDrag(Vector2 delta)
	{
        Vector2 pos = UICamera.lastTouchPosition;
        UICamera.Raycast(new Vector3(pos.x, pos.y, UICamera.currentCamera.transform.position.z));
        RaycastHit hit = UICamera.lastHit;

        if (hit.collider == null)
            return;

        Slot slot = hit.collider.gameObject.GetComponent<Slot>();
        if (slot != null)
            slot.OnDragOver();
    }

	public void OnDragOver()
	{
		if (DragOverEvent != null)
			DragOverEvent(this);
	}

	protected void OnIsEvenChange(SlotState state)
	{
		ApplyEvenOddRenderer();
	}
	
	protected void OnActiveChange(SlotState state)
	{
		gameObject.SetActive(State.Active);
	}
	
	public Piece CreatePiece(Piece prefab, Vector3 pos, PieceState state, PieceVisualState visualState)
	{
        Piece piece = Singleton<ObjectPool>.Instance.GetObject(prefab.gameObject).GetComponent<Piece>();
		
		piece.State = state;
		piece.transform.position = pos;
		piece.Init(visualState);
		SetPiece(piece);

		return piece;
	}
	
	public void SetPiece(Piece value)
	{
        Piece oldPiece = Piece;

		Piece = value;
		
		if(value != null)
		{
			value.transform.parent = transform;
			value.transform.localScale = new Vector3(1,1,1);
			value.Slot = this;

            if (PieceChangeEvent != null)
            {
                PieceChangeEvent(this, oldPiece, value);
            }
		}
		else
		{
			if(oldPiece != null)
			{
				oldPiece.Slot = null;
			}
		}
	}
	
	/**
	 * Trigger match visuals (explosion, etc).
	 */ 
	public void Match()
	{
		if(Piece == null) return;
		
		bool isLoop = Piece.Loop;
		
		Piece.AnimateDestruction();

		if (MatchEvent != null)
			MatchEvent(this, isLoop);
		
	}
	
	public void DestroyPiece()
	{
		if(Piece == null) 
			return;

        Singleton<ObjectPool>.Instance.ReturnObject(Piece.gameObject);

		Piece.Destory();
		SetPiece(null);
	}

	public NeighbourAdjacency GetNeighbourAdjacency(Slot slot)
	{
		if(!NeighbourDictionary.Contains(slot))
			return NeighbourAdjacency.None;
		
		Vector3 pos = this.gameObject.transform.position;
		Vector3 other = slot.gameObject.transform.position;
		
		if (pos.x == other.x) 
            return NeighbourAdjacency.Vertical;
		else if (pos.y == other.y) 
            return NeighbourAdjacency.Horizontal;
		else 
            return NeighbourAdjacency.AngularLeft;
	}
	
	void ApplyEvenOddRenderer()
	{
		if(EvenRenderer == null || OddRenderer == null)
			return;

		if(IsEven)
		{
			EvenRenderer.SetActive(true);
			OddRenderer.SetActive(false);
		} 
		else 
		{
			EvenRenderer.SetActive(false);
			OddRenderer.SetActive(true);
		}
	}

    void ApplyHighlight()
    {
        if (Sprites == null || Sprites.Length == 0)
            return;

        SpecialHighlight.SetActive(Highlight);
    }

}
#endif
