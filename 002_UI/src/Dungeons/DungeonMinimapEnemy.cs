/*
 * Holds the enemy model for an enemy icon placed on a minimap room.
 */
using UnityEngine;

namespace Dungeons {
    public class DungeonMinimapEnemy : MonoBehaviour {
        public DungeonEnemyModel Model { get; private set; }

        public void Initialize(DungeonEnemyModel model) {
            Model = model;
        }
    }
}
