/// <summary>
/// What one scene hands to the next, which Unity's scene loads cannot carry: the location the
/// dungeon scene plays (SceneManager.Play sets it, DungeonManager reads it).
/// </summary>
public class SceneState
{
	public static readonly SceneState Instance = new SceneState();

	public int LocationId { get; set; }
}
