using UnityEngine;

/// <summary>
/// A QTE passed by tapping fast: each tap fills the pop-up's gauge by FillRate, it drains by
/// DropRate per second (QTEFillNotification), and the QTE passes once the gauge reaches
/// PassThreshold (0..1).
/// </summary>
public class QTEFill : Skills.QTE
{
	public float FillRate = 0.1f;
	public float DropRate = 0.5f;
	public float PassThreshold = 1f;

	protected override void OnTouch(TouchAction touch, Vector2 position)
	{
		if (Answered || touch != TouchAction.Tap)
		{
			return;
		}

		QTEFillNotification fill = notification as QTEFillNotification;
		if (fill == null)
		{
			Pass(1f);
			return;
		}

		fill.Tap();
		if (fill.Fill >= PassThreshold)
		{
			Pass(fill.Fill);
		}
	}
}
