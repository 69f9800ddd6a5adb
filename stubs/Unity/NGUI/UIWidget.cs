// Stands in for NGUI's UIWidget: the base of everything NGUI draws. It keeps its colour, size and
// texture; nothing is drawn (OnFill is never called by the stand-in).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public delegate void OnPostFillCallback(UIWidget widget, int bufferOffset, BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols);

	/// <summary>Called after the widget fills its geometry, with the offset of the vertices it added.</summary>
	public OnPostFillCallback onPostFill;

	private Color _color = Color.white;
	private int _width = 100;
	private int _height = 100;
	private Texture _mainTexture;
	private bool _changed = true;

	public Color color
	{
		get { return _color; }
		set
		{
			if (_color == value)
				return;
			_color = value;
			_changed = true;
		}
	}

	public int width
	{
		get { return _width; }
		set { SetDimensions(value, _height); }
	}

	public int height
	{
		get { return _height; }
		set { SetDimensions(_width, value); }
	}

	public virtual Texture mainTexture
	{
		get { return _mainTexture; }
		set { _mainTexture = value; }
	}

	/// <summary>True after a change until the geometry would be rebuilt.</summary>
	public bool hasChanged { get { return _changed; } }

	/// <summary>Sets both dimensions; negative values count as 0.</summary>
	public void SetDimensions(int w, int h)
	{
		w = Mathf.Max(0, w);
		h = Mathf.Max(0, h);
		if (_width == w && _height == h)
			return;
		_width = w;
		_height = h;
		_changed = true;
	}

	/// <summary>Asks for the geometry to be rebuilt.</summary>
	public virtual void MarkAsChanged()
	{
		_changed = true;
	}

	/// <summary>Adds the widget's vertices, texture coordinates and colours to the buffers.</summary>
	public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
	}
}
