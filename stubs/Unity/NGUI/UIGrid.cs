// Stands in for NGUI's UIGrid and UITable: containers that lay their children out in rows and
// columns when Reposition is called (UIGrid also on Start).
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public enum Sorting
	{
		None,
		Alphabetic,
		Horizontal,
		Vertical,
		Custom,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	/// <summary>Cells per row (Horizontal) or column (Vertical); 0 puts all in one line.</summary>
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	/// <summary>Leaves inactive children out of the layout.</summary>
	public bool hideInactive = true;
	/// <summary>The order used with Sorting.Custom.</summary>
	public Comparison<Transform> onCustomSort;

	protected void Start()
	{
		Reposition();
	}

	/// <summary>Places the children cell by cell from the grid's origin: right and down.</summary>
	public void Reposition()
	{
		var children = new List<Transform>();
		foreach (Transform child in transform)
		{
			if (!hideInactive || child.gameObject.activeSelf)
				children.Add(child);
		}

		switch (sorting)
		{
			case Sorting.Alphabetic:
				children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
				break;
			case Sorting.Horizontal:
				children.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
				break;
			case Sorting.Vertical:
				children.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
				break;
			case Sorting.Custom:
				if (onCustomSort != null)
					children.Sort(onCustomSort);
				break;
		}

		for (int i = 0; i < children.Count; i++)
		{
			int line = maxPerLine > 0 ? i / maxPerLine : 0;
			int place = maxPerLine > 0 ? i % maxPerLine : i;
			var pos = children[i].localPosition;
			if (arrangement == Arrangement.Horizontal)
			{
				pos.x = place * cellWidth;
				pos.y = -line * cellHeight;
			}
			else
			{
				pos.x = line * cellWidth;
				pos.y = -place * cellHeight;
			}
			children[i].localPosition = pos;
		}
	}
}

public class UITable : MonoBehaviour
{
	/// <summary>Children per row; 0 puts all in one row.</summary>
	public int columns = 0;
	/// <summary>Space around each child (x on the left and right, y above and below).</summary>
	public Vector2 padding = Vector2.zero;
	/// <summary>Leaves inactive children out of the layout.</summary>
	public bool hideInactive = true;

	/// <summary>
	/// Places the children in name order, left to right and top to bottom, each sized by the
	/// UIWidget on it (none: 0 x 0); a row is as tall as its tallest child.
	/// </summary>
	public void Reposition()
	{
		var children = new List<Transform>();
		foreach (Transform child in transform)
		{
			if (!hideInactive || child.gameObject.activeSelf)
				children.Add(child);
		}
		children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));

		float x = 0f, y = 0f, rowHeight = 0f;
		for (int i = 0; i < children.Count; i++)
		{
			if (columns > 0 && i > 0 && i % columns == 0)
			{
				x = 0f;
				y += rowHeight;
				rowHeight = 0f;
			}
			var widget = children[i].GetComponent<UIWidget>();
			float w = widget != null ? widget.width : 0f;
			float h = widget != null ? widget.height : 0f;
			var pos = children[i].localPosition;
			pos.x = x + padding.x + w * 0.5f;
			pos.y = -(y + padding.y + h * 0.5f);
			children[i].localPosition = pos;
			x += w + padding.x * 2f;
			rowHeight = Mathf.Max(rowHeight, h + padding.y * 2f);
		}
	}
}
