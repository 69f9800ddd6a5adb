using System.Collections.Generic;
using Assets;
using Foundation;

namespace Dungeons {
    /// <summary>
    /// One enemy character of a room, with its minimap icon and the icon of its affinity (element),
    /// set once LoadMinimapTasks complete; either stays null when its asset is missing.
    /// </summary>
    public class DungeonEnemyModel {
        /// <summary>
        /// Affinity icons are shared by every enemy of that element: this path followed by the
        /// element's name, e.g. Dungeons/Minimap/AffinityFIRE.
        /// </summary>
        public const string AffinityPath = "Dungeons/Minimap/Affinity";

        public Proto.Character Character { get; private set; }
        public DungeonMinimapEnemy Minimap { get; private set; }
        public DungeonMinimapAffinity Affinity { get; private set; }

        public DungeonEnemyModel(Proto.Character character) {
            Character = character;
        }

        public IEnumerable<Task> LoadMinimapTasks() {
            List<Task> tasks = new List<Task>();

            tasks.Add(AssetManager.LoadOptionalAs<DungeonMinimapEnemy>(DungeonRoomModel.MinimapPath(Character.assetId)).ContinueWith((t) => Minimap = t.Result));
            tasks.Add(AssetManager.LoadOptionalAs<DungeonMinimapAffinity>(AffinityPath + Character.affinity).ContinueWith((t) => Affinity = t.Result));

            return tasks;
        }
    }
}
