/// <summary>
/// What a touch did (TouchInput): Start and Stop bracket a hold, Tap and DoubleTap are short presses.
/// </summary>
public enum TouchAction
{
	Start,
	Stop,
	Tap,
	DoubleTap
}
