// The host plays Unity's part: the dungeon scene ("SinglePlayer") as the editor would have saved it.
// For now only what every scene holds; the dungeon, board and story issues fill in their parts by
// implementing the partial methods in DungeonScene.<Area>.cs.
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
