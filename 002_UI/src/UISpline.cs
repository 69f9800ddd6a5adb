/*
 * Draws a spline as a textured ribbon inside an NGUI sprite widget. The control points live in
 * _points. Every setter and point editor calls MarkAsChanged so NGUI rebuilds the geometry, and
 * the point editors also resize the widget through UpdateDimensions. OnFill maps the sprite's
 * border-trimmed rect to texture coordinates. Fill then walks the interpolated samples from
 * Samples and emits one quad per segment: either a stroke offset along 2D normals by half the
 * Thickness, or, when filled, a wedge to the centroid. The U coordinate advances by 1/tiling per
 * segment and wraps, so the texture repeats every tiling segments.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
[AddComponentMenu("NGUI/UI/NGUI Spline")]
public class UISpline : UISprite {
	public enum SplineKind {
		CatmullRom,
		Bezier
	}
	
	[SerializeField] private SplineKind _kind;
	[SerializeField] private Interpolate.EaseType _ease;
	[SerializeField] private Vector3[] _points;
	[SerializeField] private bool _closed;
	[SerializeField] private bool _filled;
	
	[SerializeField] private int _slices = 5;
	/// <summary>
	/// Segments per texture repeat. Fill clamps it to at least 1.
	/// </summary>
	[SerializeField] private int _tiling = 5;
	/// <summary>
	/// The full ribbon width. Delta offsets each side by half of it.
	/// </summary>
	[SerializeField] private float _thickness = 2f;
	
	public SplineKind Kind {
		get { return _kind; }
		set {
			_kind = value;
			MarkAsChanged();
		}
	}
	
	public Interpolate.EaseType Ease {
		get { return _ease; }
		set {
			_ease = value;
			MarkAsChanged();
		}
	}
	public Vector3[] Points {
		get { return _points; }
		set {
			_points = value;
			MarkAsChanged();
		}
	}
	public int PointCount {
		get { return _points != null ? _points.Length : 0; }
	}

	public int Slices {
		get { return _slices; }
		set {
			_slices = value;
			MarkAsChanged();
		}
	}
	public int Tiling {
		get { return _tiling; }
		set {
			_tiling = value;
			MarkAsChanged();
		}
	}
	public float Thickness {
		get { return _thickness; }
		set {
			_thickness = value;
			MarkAsChanged();
		}
	}
	
	// Add a new anchor point to the end of the spline trajectory.
	public void AddPoint() {
		// With no points it starts at the origin, and with one point it duplicates that point.
		// Otherwise it extends the last step linearly: for points (0,0) then (10,0), it adds
		// (20,0).
		if (PointCount <= 0) {
			_points = new Vector3[] { Vector3.zero, };
		} else if (PointCount == 1) {
			var points = new List<Vector3>(_points);
			points.Add(_points[PointCount - 1]);
			_points = points.ToArray();
		} else {
			var points = new List<Vector3>(_points);
			var p0 = _points[PointCount - 2];
			var p1 = _points[PointCount - 1];
			points.Add(p1 + (p1 - p0));
			_points = points.ToArray();
		}
		
		MarkAsChanged();
		UpdateDimensions();
	}
	// Remove a anchor point from the end of the spline trajectory.
	public void RemovePoint() {
		if (PointCount <= 0) {
			return;
		}
		
		var points = new List<Vector3>(_points);
		points.RemoveAt(PointCount - 1);
		_points = points.ToArray();
		
		MarkAsChanged();
		UpdateDimensions();
	}
	
	public void SetPoint(int i, Vector3 value) {
		// An out-of-range index is ignored silently, with no redraw or resize.
		if (_points == null || i < 0 || i >= _points.Length) {
			return;
		}
		_points[i] = value;
		
		MarkAsChanged();
		UpdateDimensions();
	}

	public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols) {
		var tex = mainTexture;
		if (tex == null) {
			return;
		}
		// The sprite is looked up in the atlas once and then cached in mSprite.
		if (mSprite == null) {
			mSprite = atlas.GetSprite(spriteName);
		}
		if (mSprite == null) {
			return;
		}
		
		Rect outer;
		// Only the area inside the sprite's borders is sampled, so border pixels never appear on
		// the ribbon.
		outer = new Rect(
		         mSprite.x + mSprite.borderLeft,
		         mSprite.y + mSprite.borderTop,
		         mSprite.width - mSprite.borderLeft - mSprite.borderRight,
		         mSprite.height - mSprite.borderBottom - mSprite.borderTop
		         );
		outer = NGUIMath.ConvertToTexCoords(outer, tex.width, tex.height);
		
		// Records the first vertex this widget adds, so onPostFill can find its own vertices in
		// the shared lists.
		int offset = verts.size;
		Fill(verts, uvs, cols, outer);

		if (onPostFill != null) {
			onPostFill(this, offset, verts, uvs, cols);
		}
	}

	/// <summary>
	/// The widget is sized to twice the largest absolute coordinate on each axis, so a widget
	/// centred on the origin covers every point. For points (3,-4) and (-5,1), max is (5,4), which
	/// gives 10 by 8.
	/// </summary>
	public void UpdateDimensions() {
		var count = _points.Length;
		if (count == 0) {
			SetDimensions(0, 0);
		}
		
		var max = new Vector2(0f, 0f);
		for (int i = 0; i < count; ++i) {
			var p = _points[i];
			var x = Mathf.Abs(p.x);
			var y = Mathf.Abs(p.y);
			if (x > max.x) {
				max.x = x;
			}
			if (y > max.y) {
				max.y = y;
			}
		}
		
		var width = Mathf.CeilToInt(max.x * 2f);
		var height = Mathf.CeilToInt(max.y * 2f);
		SetDimensions(width, height);
	}
	
	private void Fill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols, Rect outer) {
		if (_points == null || _points.Length == 0) {
			return;
		}
		
		var center = Vector3.zero;
		if (_filled) {
			// The filled mode fans each segment to the average of the control points, not of the
			// samples.
			center = _points.Aggregate((a, b) => a + b) / _points.Length;
		}
		
		var enumerator = Samples();
		var pp = Vector3.zero;
		var p = Vector3.zero;
		var n = Vector3.zero;
		var t1 = Vector3.zero;
		var index = 0;

		var tiling = Mathf.Max(1, _tiling);
		var u = 0f;
		var du = 1f/ tiling;
		// pp, p and n form a sliding window over the last three samples, and the first two samples
		// only prime it. From the third sample on, the segment from pp to p is drawn, with its end
		// normal averaged across p.
		while (enumerator.MoveNext()) {
			pp = p;
			p = n;
			n = enumerator.Current;
			
			++index;
			if (index < 3) {
				continue;
			}
			
			// Reusing the previous end normal t1 as this segment's start normal makes neighbouring
			// quads share an edge. The first segment has no previous one, so it uses its own
			// direction.
			Vector3 d0 = index > 3 ? t1 : Delta(pp, p);
			Vector3 d1 = Delta(pp, p, n);
			t1 = d1;

			if (_filled) {
				Quad(u, du, pp, center, center, p, verts, uvs, cols, outer);
			} else {
				
				Line(u, du, pp, p, d0, d1, verts, uvs, cols, outer);
			}

			// With tiling 5, du is 0.2 and u runs 0, 0.2, 0.4, 0.6, 0.8, then wraps to 0.
			u = (u + du) % 1f;
		}
		
		// The final segment from p to n is drawn only when more than three samples were read.
		if (index <= 3) {
			return;
		}
		
		// draw last
		
		if (_filled) {
			Quad(u, du, p, center, center, n, verts, uvs, cols, outer);
		} else {
			Line(u, du, p, n, t1, Delta(p, n), verts, uvs, cols, outer);
		}
		
	}
	
	/// <summary>
	/// Bezier applies the ease type and does not use _closed. Catmull-Rom honours _closed and is
	/// also the fallback.
	/// </summary>
	private IEnumerator<Vector3> Samples() {
		switch (_kind) {
		case SplineKind.CatmullRom:
			return Interpolate.NewCatmullRom(_points, _slices, false, _closed).GetEnumerator();
		case SplineKind.Bezier:
			return Interpolate.NewBezier(Interpolate.Ease(_ease), _points, _slices).GetEnumerator();
		}
		
		return Interpolate.NewCatmullRom(_points, _slices, false, _closed).GetEnumerator();
	}

	/// <summary>
	/// Rotates the segment direction 90 degrees in the XY plane and scales it to half the
	/// thickness. With direction (1,0) and thickness 2, the result is (0,1).
	/// </summary>
	private Vector3 Delta(Vector3 p0, Vector3 p1) {
		var tangent = (p1 - p0).normalized;
		return new Vector3(-tangent.y, tangent.x, 0f) * (Thickness * 0.5f);
	}
	/// <summary>
	/// The two summed differences reduce to p2 - p0, so the normal is perpendicular to the chord
	/// that skips p1. This mitres the joint between the segments.
	/// </summary>
	private Vector3 Delta(Vector3 p0, Vector3 p1, Vector3 p2) {
		var tangent = (p2 - p1 + (p1-p0)).normalized;
		
		return new Vector3(-tangent.y, tangent.x, 0f) * (Thickness * 0.5f);
	}
	private void Line(float u, float du, Vector3 p0, Vector3 p1, Vector3 d0, Vector3 d1, BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols, Rect r) {
		Quad(u, du, p0 - d0, p0 + d0, p1 + d1, p1 - d1, verts, uvs, cols, r);
	}
	/// <summary>
	/// The vertices pair with UVs in the order (u,vMin), (u,vMax), (u2,vMax), (u2,vMin). In Line,
	/// the p0 - d0 side maps to vMin and the p0 + d0 side to vMax. All four vertices use the widget
	/// colour.
	/// </summary>
	private void Quad(float u, float du, Vector3 a, Vector3 b, Vector3 c, Vector3 d, BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols, Rect r) {
		verts.Add(a);
		verts.Add(b);
		verts.Add(c);
		verts.Add(d);
		
		var _u = Mathf.Lerp(r.xMin, r.xMax, u);
		var _u2 = Mathf.Lerp(r.xMin, r.xMax, u + du);
		var _v = r.yMin;
		var _v2 = r.yMax;
		
		uvs.Add(new Vector2(_u, _v));
		uvs.Add(new Vector2(_u, _v2));
		uvs.Add(new Vector2(_u2, _v2));
		uvs.Add(new Vector2(_u2, _v));
		
		cols.Add(color);
		cols.Add(color);
		cols.Add(color);
		cols.Add(color);
	}
}
