/// <summary>
/// How a computer-made match is picked from the possible ones (MatchUtil.FilterMatches).
/// </summary>
public enum MatchSelectionType
{
	Biggest,
	Loop,
	Random
}
