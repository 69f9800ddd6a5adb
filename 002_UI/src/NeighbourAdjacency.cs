/// <summary>
/// How two neighbouring slots lie to each other. AngularLeft is the diagonal from top-left to
/// bottom-right, AngularRight the one from top-right to bottom-left; None means not neighbours.
/// </summary>
public enum NeighbourAdjacency
{
	None,
	Horizontal,
	Vertical,
	AngularLeft,
	AngularRight
}
