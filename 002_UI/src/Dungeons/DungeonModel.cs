/*
 * Builds the in-memory graph of a dungeon's rooms from content data and loads the assets needed to
 * show it. The constructor makes one room model per room entry, then links exits by id in a second
 * pass, so an exit may name a room listed later. Load starts the dungeon prefab, room, minimap and
 * room-minimap loads together and resolves to this model once they finish. LoadMinimap does the
 * same for the minimap parts alone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets;
using Foundation;
using Service;
using Proto;
using DungeonState = Service.DungeonState;

namespace Dungeons {
    public class DungeonModel {
        public Proto.Dungeon Data;

        public int Id { get { return Data.id; } }
        public Dungeon Dungeon { get; private set; }
        public DungeonState State { get; private set; }
        public DungeonMinimap Minimap { get; private set; }

        public List<DungeonRoomModel> Rooms = new List<DungeonRoomModel>();

        public DungeonRoomModel EntryRoom { get; private set; }
        public DungeonRoomModel StartingRoom { get; private set; }

        /// <summary>
        /// Without a dungeon state, StartingRoom is the entry room.
        /// </summary>
        public DungeonModel(int id) : this(DungeonWithId(id)) {
        }

        public DungeonModel(DungeonState state) : this(DungeonWithId(state.Data.dungeonId), state) {
        }

        private DungeonModel(Proto.Dungeon proto, DungeonState state = null) {
            Data = proto;
            State = state;

            Dictionary<int, DungeonRoomModel> map = new Dictionary<int, DungeonRoomModel>();

            foreach (Proto.DungeonRoom roomData in proto.rooms) {
                map[roomData.id] = new DungeonRoomModel(this, roomData);
                Rooms.Add(map[roomData.id]);
            }

            foreach (Proto.DungeonRoom roomData in proto.rooms) {
                DungeonRoomModel room = map[roomData.id];

                foreach (int exitRoomId in room.Data.exits) {
                    // An exit id with no matching room throws KeyNotFoundException from the
                    // dictionary indexer, and so does a missing entry id below.
                    room.Exits.Add(map[exitRoomId]);
                }
            }

            EntryRoom = map[proto.entry];
            // Find gives null if no room has the state's room id.
            StartingRoom = state != null ? Rooms.Find((x) => x.Id == state.Data.roomId) : EntryRoom;
        }

        public Task<DungeonModel> Load() {
            List<Task> tasks = new List<Task>();

            tasks.Add(LoadPrefab());
            tasks.AddRange(LoadRoomTasks());
            tasks.Add(LoadMinimapPrefab());
            tasks.AddRange(LoadRoomMinimapTasks());

            // Resolves to this same model, so callers can chain on the loaded instance.
            return Task.WhenAll(tasks).ContinueWith((t) => this);
        }

        public Task<DungeonModel> LoadMinimap() {
            List<Task> tasks = new List<Task>();

            tasks.Add(LoadMinimapPrefab());
            tasks.AddRange(LoadRoomMinimapTasks());

            return Task.WhenAll(tasks).ContinueWith((t) => this);
        }

        static Proto.Dungeon DungeonWithId(int id) {
            // Looks the id up in the content manager's dungeon table.
            return PersistentSingleton<ContentManager>.Instance.Content.Dungeons[id];
        }

        Task LoadPrefab() {
            return AssetManager.LoadIdAs<Dungeon>(Data.assetId).ContinueWith((t) => Dungeon = t.Result);
        }

        IEnumerable<Task> LoadRoomTasks() {
            return Rooms.SelectMany((room) => room.LoadTasks());
        }

        Task LoadMinimapPrefab() {
            return AssetManager.LoadIdAs<DungeonMinimap>(Data.mapId).ContinueWith((t) => Minimap = t.Result);
        }

        IEnumerable<Task> LoadRoomMinimapTasks() {
            return Rooms.SelectMany((room) => room.LoadMinimapTasks());
        }
    }
}
