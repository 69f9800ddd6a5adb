/*
 * Draws a jittering line between two pieces, found by their PieceState in the board's piece
 * dictionary. When either end moves, Update places the object at the midpoint, rotates it toward
 * the far end and stretches its x scale to their distance, so the LineRenderer's local vertices
 * span one unit. Separately, UpdateNoise reshapes the vertices every few hundredths of a second,
 * with amplitude that grows with the current match size. Instances come from the object pool
 * through Create and go back through Destory.
 */
using UnityEngine;
using System.Collections.Generic;

public class PieceConnector : MonoBehaviour {

	public Proto.Element Type;

	public int LineCount = 4;
	public float LineLength = 1f;
	public int LineVertexCount = 6;

	private const float BaseNoiseFactor = 0.03f;
	private const float EdgeNoise = 0.07f;
	private const float NoiseFrequency = 0.03f;

	private const float MinNoiseLerpTime = 0.1f;
	private const float MaxNoiseLerpTime = 0.3f;
	/// <summary>
	/// Keyed by vertex position along the line as a string, so vertices at the same position in
	/// every drawn line share one noise target.
	/// </summary>
	private readonly Dictionary<string, PositionNoise> noisePositions = new Dictionary<string, PositionNoise>();
	
	bool changed;
	private Vector3 _from;
	public Vector3 From {
		get {
			return _from;
		}
		private set {
			// A disabled line treats any assignment as a change, so the next Update recomputes
			// placement.
			if (_from == value && lineRenderer.enabled) {
				return;
			}
			_from = value;
			changed = true;
		}
	}

	private Vector3 _to;
	public Vector3 To {
		get {
			return _to;
		}
		private set {
			if (_to == value && lineRenderer.enabled) {
				return;
			}
			_to = value;
			changed = true;
		}
	}

	public BoardManager Board;
	public PieceState FromState;
	public PieceState ToState;

	public Color StartColor;
	public Color EndColor;
	
	public Color LoopStartColor;
	public Color LoopEndColor;

	private Piece FromPiece {
		get {
			if (FromState == null) {
				return null;
			}
			if (!Board.PieceDictionary.ContainsKey(FromState)) {
				return null;
			}
			return Board.PieceDictionary[FromState];
		}
	}
	
	private Piece ToPiece {
		get {
			if (ToState == null) {
				return null;
			}
			if (!Board.PieceDictionary.ContainsKey(ToState)) {
				return null;
			}
			return Board.PieceDictionary[ToState];
		}
	}

	LineRenderer lineRenderer;

	void Awake () {
		lineRenderer = GetComponent<LineRenderer>();
		lineRenderer.SetVertexCount(LineVertexCount * LineCount);
		lineRenderer.enabled = false;
		lineRenderer.SetColors(StartColor, EndColor);
	}
	
	void Start () {

	}

	float baseNoise {
		get {
			// Amplitude grows with the number of pieces in the current swipe match: three pieces
			// give 0.09, and with no match it is 0.03.
			return Board.SwipeMatcher.CurrentMatch == null ? BaseNoiseFactor : Board.SwipeMatcher.CurrentMatch.Match.Count * BaseNoiseFactor;
		}
	}

	private float noiseTime;
	private float lastRealTime;

	void Update () {
		UpdateNoiseTime();
		// The connector returns itself to the pool once its start piece is no longer in the
		// board's dictionary.
		if (FromPiece == null) {
			Destory();
			return;
		}
		From = FromPiece.transform.position;
		if (ToPiece == null) {
			// Without an end piece, the line collapses to zero length and is disabled below.
			To = From;
		} else {
			To = ToPiece.transform.position;
		}
		if (!changed) {
			return;
		}
		changed = false;
		transform.position = From + (To - From) / 2;

		Vector3 diff = To - From;
		float angle = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
		transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);

		float distance = (To - From).magnitude;
		transform.localScale = new Vector3(distance, 1f, transform.localScale.z);

		// Lines of 0.01 units or less are hidden.
		lineRenderer.enabled = (distance > 0.01f);
	}
	
	public static PieceConnector Create (PieceConnector prefab, Transform parent, PieceState fromState, PieceState toState, float alpha, BoardManager board) {
		PieceConnector connector = Singleton<ObjectPool>.Instance.GetObject(prefab.gameObject, true).GetComponent<PieceConnector>();
		connector.Board = board;
		connector.transform.parent = parent;
		connector.transform.localScale = new Vector3(1f, 1f, 1f);
		connector.FromState = fromState;
		connector.ToState = toState;
		connector.SetAlpha(alpha);
		// Forces the first Update to lay the line out.
		connector.changed = true;
		return connector;
	}

	public void Destory () {
		if (lineRenderer != null) {
			lineRenderer.enabled = false;
		}
		SetLoop(false);
		FromState = null;
		ToState = null;
		// Resetting the ends after the line is disabled marks them changed for the next reuse.
		From = Vector2.zero;
		To = Vector2.zero;
		Singleton<ObjectPool>.Instance.ReturnObject(gameObject);
		SetAlpha(0.5f);
	}

	public void SetAlpha (float value) {
		// Alpha is written into the stored colours, so later SetLoop(false) calls keep it.
		StartColor.a = value;
		EndColor.a = value;
		lineRenderer.SetColors(StartColor, EndColor);
	}

	public void SetLoop (bool value) {
		if (value) {
			lineRenderer.SetColors(LoopStartColor, LoopEndColor);
		} else {
			lineRenderer.SetColors(StartColor, EndColor);
		}
	}

	private void UpdateNoiseTime () {
		var timeNow = Time.realtimeSinceStartup;
		var timePassed = timeNow - lastRealTime;
		lastRealTime = timeNow;

		noiseTime += timePassed;
		// Noise advances at most once per 0.03 seconds of real time, whatever the frame rate or
		// time scale.
		if (noiseTime >= NoiseFrequency) {
			noiseTime = 0f;
			UpdateNoise();
		}
	}

	private class PositionNoise {
		public float originY;
		public float targetY;
		public float originX;
		public float targetX;
		public float startTime;
		public float endTime;
	}
	
	private void UpdateNoise () {
		// All lines are packed into one vertex strip, and odd lines run backwards so each starts
		// where the previous one ended. With six vertices and LineLength 1, index oI maps to x =
		// oI / 5 - 0.5, for example -0.1 at oI 2, spanning -0.5 to 0.5.
		for (int j = 0; j < LineCount; j++) {
			for (int i = 0; i < LineVertexCount; i++) {
                var oI = (j%2 == 0) ? i : LineVertexCount-i-1;

				float width = oI * LineLength / (LineVertexCount-1) - 0.5f;
				float height = 0f;
				// The first and last vertex of each line stay on the axis at their exact
				// positions; only the inner vertices move.
				if (i > 0 && i < LineVertexCount - 1 ) {
					PositionNoise noisePosition = null;
					float? oldY = null;
					float? oldX = null;
					string key = oI + "";
					if (noisePositions.ContainsKey(key)) {
						noisePosition = noisePositions[key];
						// An expired target becomes the origin of the next one, so the motion
						// continues without a jump.
						if (Time.time > noisePosition.endTime) {
							oldY = noisePosition.targetY;
							oldX = noisePosition.targetX;
							noisePosition = null;
						}
					}
					if (noisePosition == null) {
						if (!oldY.HasValue) {
							oldY = Random.Range(-baseNoise, baseNoise);
						}
						if (!oldX.HasValue) {
							oldX = oI * LineLength / (LineVertexCount-1) - 0.5f + Random.Range(-baseNoise, baseNoise);
						}
						noisePosition = new PositionNoise {
							originY = oldY.Value,
							targetY = Random.Range(-baseNoise, baseNoise),
							
							originX = oldX.Value,
							targetX = oI * LineLength / (LineVertexCount-1) - 0.5f + Random.Range(-baseNoise, baseNoise) * 0.2f,

							startTime = Time.time,
							endTime = Time.time + Random.Range(MinNoiseLerpTime, MaxNoiseLerpTime)
						};
					}
					noisePositions[key] = noisePosition;
					float time = noisePosition.endTime - Time.time;
					float duration = noisePosition.endTime - noisePosition.startTime;
					float lerp = (duration - time) / duration;
					// Each target is eased over 0.1 to 0.3 seconds of game time, with fresh jitter
					// of up to 0.07 in y added on every update.
					height = Mathf.Lerp(noisePosition.originY, noisePosition.targetY, lerp) + Random.Range(-EdgeNoise, EdgeNoise);
					width = Mathf.Lerp(noisePosition.originX, noisePosition.targetX, lerp);
				}
				
				lineRenderer.SetPosition(j * LineVertexCount + i, new Vector3(width, height, 0));
			}
		}
	}
}
