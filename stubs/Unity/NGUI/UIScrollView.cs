// Stands in for NGUI's UIScrollView and UIDragScrollView. A scroll view moves its own transform
// (its content are its children) under the fixed clip rectangle of the UIPanel on the same object;
// moving by d shifts the panel's clipOffset by -d. Bounds come from the UIWidgets below it.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
		Unrestricted,
		Custom,
	}

	public Movement movement = Movement.Horizontal;

	/// <summary>With Movement.Custom, the axes that may move (a zero component locks that axis).</summary>
	public Vector2 customMovement = new Vector2(1f, 0f);

	private UIPanel _panel;
	private bool _boundsValid;
	private Vector2 _boundsMin;
	private Vector2 _boundsMax;
	private bool _hasBounds;

	public UIPanel panel
	{
		get
		{
			if (_panel == null)
				_panel = GetComponent<UIPanel>();
			return _panel;
		}
	}

	/// <summary>Moves the content by a local offset.</summary>
	public void MoveLocal(Vector3 relative)
	{
		transform.localPosition += relative;
		var p = panel;
		if (p != null)
			p.clipOffset = new Vector2(p.clipOffset.x - relative.x, p.clipOffset.y - relative.y);
	}

	/// <summary>Makes the next bounds query measure the widgets again.</summary>
	public void InvalidateBounds()
	{
		_boundsValid = false;
	}

	/// <summary>
	/// Moves the content back so the clip rectangle stays over it (with the panel's constraint
	/// margins), on the axes the movement allows: at once, or springing there. Returns whether it
	/// had to move.
	/// </summary>
	public bool RestrictWithinBounds(bool instant)
	{
		var p = panel;
		if (p == null || !p.hasClipping)
			return false;
		UpdateBounds();
		if (!_hasBounds)
			return false;

		var margins = p.constraintMargins;
		var region = p.baseClipRegion;
		var center = new Vector2(region.x + p.clipOffset.x, region.y + p.clipOffset.y);
		var offset = new Vector3(
			AxisOffset(_boundsMin.x - margins.x, _boundsMax.x + margins.x, center.x - region.z * 0.5f, center.x + region.z * 0.5f),
			AxisOffset(_boundsMin.y - margins.y, _boundsMax.y + margins.y, center.y - region.w * 0.5f, center.y + region.w * 0.5f),
			0f);

		if (!CanMoveX())
			offset.x = 0f;
		if (!CanMoveY())
			offset.y = 0f;
		if (offset.sqrMagnitude < 0.0001f)
			return false;

		if (instant)
			MoveLocal(offset);
		else
			SpringPanel.Begin(gameObject, transform.localPosition + offset, 13f);
		return true;
	}

	private bool CanMoveX()
	{
		return movement == Movement.Horizontal || movement == Movement.Unrestricted
			|| (movement == Movement.Custom && customMovement.x != 0f);
	}

	private bool CanMoveY()
	{
		return movement == Movement.Vertical || movement == Movement.Unrestricted
			|| (movement == Movement.Custom && customMovement.y != 0f);
	}

	/// <summary>
	/// How far content [min, max] must move along one axis: content smaller than the area is brought
	/// inside it; larger content is brought to cover it.
	/// </summary>
	private static float AxisOffset(float min, float max, float areaMin, float areaMax)
	{
		if (max - min <= areaMax - areaMin)
		{
			if (min < areaMin) return areaMin - min;
			if (max > areaMax) return areaMax - max;
		}
		else
		{
			if (min > areaMin) return areaMin - min;
			if (max < areaMax) return areaMax - max;
		}
		return 0f;
	}

	/// <summary>The rectangle the active widgets below cover, in this object's local space.</summary>
	private void UpdateBounds()
	{
		if (_boundsValid)
			return;
		_boundsValid = true;
		_hasBounds = false;
		foreach (var widget in GetComponentsInChildren<UIWidget>())
		{
			var wt = widget.transform;
			float hw = widget.width * 0.5f, hh = widget.height * 0.5f;
			Include(wt.TransformPoint(new Vector3(-hw, -hh, 0f)));
			Include(wt.TransformPoint(new Vector3(hw, -hh, 0f)));
			Include(wt.TransformPoint(new Vector3(-hw, hh, 0f)));
			Include(wt.TransformPoint(new Vector3(hw, hh, 0f)));
		}
	}

	private void Include(Vector3 worldPoint)
	{
		var p = transform.InverseTransformPoint(worldPoint);
		if (!_hasBounds)
		{
			_boundsMin = _boundsMax = new Vector2(p.x, p.y);
			_hasBounds = true;
			return;
		}
		_boundsMin = new Vector2(Mathf.Min(_boundsMin.x, p.x), Mathf.Min(_boundsMin.y, p.y));
		_boundsMax = new Vector2(Mathf.Max(_boundsMax.x, p.x), Mathf.Max(_boundsMax.y, p.y));
	}
}

/// <summary>Put on a widget so dragging it drags the scroll view above it.</summary>
public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	protected void Start()
	{
		if (scrollView == null)
			scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
	}
}
