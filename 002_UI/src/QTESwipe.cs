using UnityEngine;

/// <summary>
/// A QTE passed by a swipe in Direction; a swipe in any other direction fails it.
/// </summary>
public class QTESwipe : Skills.QTE
{
	public SwipeDirection Direction;

	protected override void OnSwipe(SwipeDirection direction, Vector2 position)
	{
		if (Answered)
		{
			return;
		}

		if (direction == Direction)
		{
			Pass(1f);
		}
		else
		{
			Fail();
		}
	}
}
