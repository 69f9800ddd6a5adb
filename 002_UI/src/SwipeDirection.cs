/// <summary>
/// The direction of a swipe on the screen (SwipeInput), in screen space: Up is towards the top.
/// </summary>
public enum SwipeDirection
{
	Up,
	Down,
	Left,
	Right,
	UpLeft,
	UpRight,
	DownLeft,
	DownRight
}
