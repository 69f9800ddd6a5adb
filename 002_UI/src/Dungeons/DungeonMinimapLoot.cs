/*
 * Holds the loot model for a loot icon placed on a minimap room.
 */
using UnityEngine;

namespace Dungeons {
    public class DungeonMinimapLoot : MonoBehaviour {
        public DungeonLootModel Model { get; private set; }

        public void Initialize(DungeonLootModel model) {
            Model = model;
        }
    }
}
