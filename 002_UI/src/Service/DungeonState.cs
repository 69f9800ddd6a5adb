/*
 * Wraps a Proto.DungeonState and, once at construction, indexes its room seeds and enemies by room
 * id.
 */
using System.Collections.Generic;

namespace Service
{
    public class DungeonState
	{
		public DungeonState (Proto.DungeonState proto)
		{
			Data = proto;
			PopulateCollections ();
		}

        public Proto.DungeonState Data { get; private set; }
        public Dictionary<int, Proto.DungeonRoomSeed> RoomSeeds { get; private set; }
        public Dictionary<int, Proto.DungeonPlayer> Enemies { get; private set; }

		private void PopulateCollections()
		{
			RoomSeeds = new Dictionary<int, Proto.DungeonRoomSeed> ();
			// The indexer is used instead of Add, so a repeated roomId keeps the last entry rather
			// than throwing.
			Data.roomSeeds.ForEach (x => RoomSeeds [x.roomId] = x);

			Enemies = new Dictionary<int, Proto.DungeonPlayer> ();
			Data.enemies.ForEach (x => Enemies [x.roomId] = x.enemy);
		}
	}
}
