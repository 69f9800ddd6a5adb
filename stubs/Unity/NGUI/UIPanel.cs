// Stands in for NGUI's UIPanel: the clipping area of a scroll view and its draw order. It keeps its
// values; nothing is drawn.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	/// <summary>Draw order among panels.</summary>
	public int sortingOrder { get; set; }

	/// <summary>When true, NGUI skips moving-widget checks; kept only.</summary>
	public bool widgetsAreStatic { get; set; }

	/// <summary>Clip rectangle in the panel's local space: centre (x, y) and size (z, w); size 0 clips nothing.</summary>
	public Vector4 baseClipRegion { get; set; }

	/// <summary>Shift of the clip rectangle; scrolling moves the panel one way and this the other.</summary>
	public Vector2 clipOffset { get; set; }

	/// <summary>Extra room the content may be scrolled past its edges, per side (x, y).</summary>
	public Vector2 constraintMargins { get; private set; }

	public void SetConstraintMargins(Vector2 margins)
	{
		constraintMargins = margins;
	}

	/// <summary>Whether the panel clips (has a clip rectangle of non-zero size).</summary>
	public bool hasClipping { get { return baseClipRegion.z > 0f && baseClipRegion.w > 0f; } }
}
