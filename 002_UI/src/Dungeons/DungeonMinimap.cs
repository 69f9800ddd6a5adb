/*
 * Builds a dungeon's minimap by walking the room graph depth-first from the entry room. Each room
 * gets one pooled room object, linked to the room it was reached from. Rooms maps room ids to
 * placed rooms and is cleared before each build.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Dungeons {
    public class DungeonMinimap : MonoBehaviour {
        public DungeonModel Model { get; private set; }

        public readonly Dictionary<int, DungeonMinimapRoom> Rooms = new Dictionary<int, DungeonMinimapRoom>();

        public void Initialize(DungeonModel model) {
            Model = model;

            CreateRooms();
        }

        void CreateRooms() {
            Rooms.Clear();

            CreateRoom(Model.EntryRoom);
        }

        void CreateRoom(DungeonRoomModel model, DungeonMinimapRoom previousRoom = null) {
            // The id check stops the recursion on rooms reachable by several paths or through
            // cycles. Each room is built once, attached to the first room that reached it.
            if (Rooms.ContainsKey(model.Id)) {
                return;
            }

            // A room with no minimap asset is skipped, together with every room reachable only
            // through it.
            if (model.Minimap == null) {
                Debug.LogWarning("No minimap asset specified for room: " + model.Id);
                return;
            }

            DungeonMinimapRoom room = Singleton<ObjectPool>.Instance.GetObjectWithComponent<DungeonMinimapRoom>(model.Minimap);
            room.transform.parent = transform;
            room.Initialize(model, previousRoom);
            room.Place();

            // Recorded before recursing into exits, so a path that leads back to this room hits
            // the guard above.
            Rooms[model.Id] = room;

            foreach (DungeonRoomModel exit in model.Exits) {
                CreateRoom(exit, room);
            }
        }
    }
}
