// The host plays Unity's part: the dungeon scene ("SinglePlayer") as the editor would have saved it:
// what every scene holds, then each area's part, in DungeonScene.<Area>.cs (the fight, the board,
// the story, the visuals).
namespace Host
{
	static partial class DungeonScene
	{
		public static void Build()
		{
			CommonScene.Build();
			Dungeon();
			Board();
			Story();
			Visual();
		}

		static partial void Dungeon();
		static partial void Board();
		static partial void Story();
		static partial void Visual();
	}
}
