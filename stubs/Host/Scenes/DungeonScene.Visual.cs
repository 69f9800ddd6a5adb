// The host plays Unity's part: the dungeon scene's visual part: the music tracks the dungeon plays
// by name (the fight, the win and the loss).
namespace Host
{
	static partial class DungeonScene
	{
		static partial void Visual()
		{
			foreach (string track in new[] { "Combat", "Win", "Lose" })
				CommonScene.Music(track, false);
		}
	}
}
