// Stands in for NGUI's UILabel: a widget that keeps its text and font size; nothing is drawn, so
// no text has a link under any position.
using UnityEngine;

public class UILabel : UIWidget
{
	private string _text = "";
	private int _fontSize = 16;

	public string text
	{
		get { return _text; }
		set
		{
			value = value ?? "";
			if (_text == value)
				return;
			_text = value;
			MarkAsChanged();
		}
	}

	public int fontSize
	{
		get { return _fontSize; }
		set
		{
			if (_fontSize == value)
				return;
			_fontSize = value;
			MarkAsChanged();
		}
	}

	/// <summary>The [url=...] link under a world position; the stand-in lays out no text: null.</summary>
	public string GetUrlAtPosition(Vector3 worldPos)
	{
		return null;
	}
}
