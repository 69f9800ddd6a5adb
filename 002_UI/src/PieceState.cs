/*
 * Wraps a BoardPieceState with the piece's runtime state: its slot, a converter that can override
 * its type, and a loop flag. Converter, Loop, Special and Slot raise their events only when the
 * value actually changes.
 */
using System;
using Proto;

[Serializable]
public class PieceState
{
    public PieceState( BoardPieceState data )
    {
        Data = data;
    }

    public delegate void PieceStateHandler( PieceState piece );
	public event PieceStateHandler LoopChangeEvent;
    public event PieceStateHandler TypeConvertionEvent;
    public event PieceStateHandler SlotChangeEvent;
    public event PieceStateHandler SpecialChangeEvent;

    public BoardPieceState Data
    {
        get;
        private set;
    }

    public Element Type
    {
		get
		{
			// A set converter overrides the stored type; OriginalType still reads the stored one.
			if ( Converter != null )
			{
				return Converter.Type;
			}
			return Data.type;
		}
        set
        {
            // Writes the stored type, so while a converter is set the getter keeps returning the
            // converter's type.
            Data.type = value;
        }
    }

    public Element OriginalType
    {
        get
        {
			return Data.type;
        }
    }

	private PieceState _converter;
	public PieceState Converter
    {
		get
		{
			return _converter;
		}
        set
        {
			if ( _converter == value )
			{
				return;
			}
			_converter = value;

			if ( TypeConvertionEvent != null )
            {
				TypeConvertionEvent( this );
            }
        }
    }

    public bool Wildcard
    {
        get
        {
            return Data.wildcard;
        }
        // Unlike Converter, Loop, Special and Slot, this setter raises no event.
        set
        {
            Data.wildcard = value;
        }
    }

	/// <summary>
	/// Kept in this object rather than in Data, so it is not written to the stored piece state.
	/// </summary>
	private bool _loop;
	public bool Loop
	{
		get
		{
			return _loop;
		}
		set
		{
			if ( _loop == value )
			{
				return;
			}
			_loop = value;
			if ( LoopChangeEvent != null )
			{
				LoopChangeEvent( this );
			}
		}
	}

    public BoardPieceState.SpecialType Special
    {
        get
        {
            return Data.special;
        }
        set
        {
            if ( Data.special == value )
            {
                return;
            }
            Data.special = value;
            if ( SpecialChangeEvent != null )
            {
                SpecialChangeEvent( this );
            }
        }
    }

    public bool MatchDependentSpecial = false;

	private SlotState _slot;
    public SlotState Slot
    {
		get
		{
			return _slot;
		}
        set
        {
			if ( _slot == value )
			{
				return;
			}
			_slot = value;

			if ( SlotChangeEvent != null )
			{ 
				SlotChangeEvent( this );
			}
        }
    }
}
