/// <summary>
/// Which renderer of a Piece shows; None until the first one is applied.
/// </summary>
public enum PieceSpriteState
{
	None,
	Standard,
	Blur,
	Highlight,
	Loop,
	Special,
	SpecialMatch,
	Destroyed
}
