using UnityEngine;

/// <summary>
/// A QTE passed by one tap anywhere on the screen.
/// </summary>
public class QTETap : Skills.QTE
{
	protected override void OnTouch(TouchAction touch, Vector2 position)
	{
		if (touch == TouchAction.Tap)
		{
			Pass(1f);
		}
	}
}
