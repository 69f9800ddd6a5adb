using System.Collections.Generic;
using Assets;
using Foundation;
using Service;

namespace Dungeons {
    /// <summary>
    /// One room of a DungeonModel: its exits (filled in by DungeonModel), the enemy waiting in it
    /// (from the player's dungeon state; none when the dungeon is only looked at), its loot packs,
    /// and the prefabs of the room and of its minimap tile, set once LoadTasks or LoadMinimapTasks
    /// complete. A missing minimap asset leaves Minimap null, and the minimap skips the room.
    /// </summary>
    public class DungeonRoomModel {
        public Proto.DungeonRoom Data { get; private set; }
        public DungeonModel Dungeon { get; private set; }

        public int Id { get { return Data.id; } }
        public List<DungeonRoomModel> Exits { get; private set; }
        public List<DungeonEnemyModel> Enemies { get; private set; }
        public List<DungeonLootModel> Loot { get; private set; }

        /// <summary>
        /// The enemy party of this room, or null when it has none.
        /// </summary>
        public DungeonPlayerModel EnemyPlayerModel { get; private set; }
        public bool HasEnemy { get { return EnemyPlayerModel != null; } }

        public bool IsEntry { get { return Dungeon.Data.entry == Id; } }
        public bool IsFinal { get { return Data.exits.Count == 0; } }

        public DungeonRoom Prefab { get; private set; }
        public DungeonMinimapRoom Minimap { get; private set; }

        public DungeonRoomModel(DungeonModel dungeon, Proto.DungeonRoom data) {
            Dungeon = dungeon;
            Data = data;
            Exits = new List<DungeonRoomModel>();
            Enemies = new List<DungeonEnemyModel>();
            Loot = new List<DungeonLootModel>();

            Proto.DungeonPlayer enemy;
            if (dungeon.State != null && dungeon.State.Enemies.TryGetValue(Id, out enemy) && enemy != null) {
                EnemyPlayerModel = new DungeonPlayerModel(enemy, true);

                if (enemy.party != null) {
                    foreach (Proto.CharacterPartyMember member in enemy.party.members) {
                        Enemies.Add(new DungeonEnemyModel(member.character));
                    }
                }
            }

            Content content = PersistentSingleton<ContentManager>.Instance.Content;
            foreach (int packId in Data.loot) {
                // Packs unknown to the content are left out.
                if (content != null && content.Packs.ContainsKey(packId)) {
                    Loot.Add(new DungeonLootModel(content.Packs[packId]));
                }
            }
        }

        /// <summary>
        /// The room prefab and the enemy's character prefabs.
        /// </summary>
        public IEnumerable<Task> LoadTasks() {
            List<Task> tasks = new List<Task>();

            tasks.Add(AssetManager.LoadIdAs<DungeonRoom>(Data.assetId).ContinueWith((t) => Prefab = t.Result));

            if (EnemyPlayerModel != null) {
                tasks.AddRange(EnemyPlayerModel.LoadTasks());
            }

            return tasks;
        }

        /// <summary>
        /// The minimap tile of the room and the icons of its enemies and loot.
        /// </summary>
        public IEnumerable<Task> LoadMinimapTasks() {
            List<Task> tasks = new List<Task>();

            tasks.Add(AssetManager.LoadOptionalAs<DungeonMinimapRoom>(MinimapPath(Data.assetId)).ContinueWith((t) => Minimap = t.Result));

            foreach (DungeonEnemyModel enemy in Enemies) {
                tasks.AddRange(enemy.LoadMinimapTasks());
            }

            foreach (DungeonLootModel loot in Loot) {
                tasks.Add(loot.LoadMinimap());
            }

            return tasks;
        }

        /// <summary>
        /// The minimap version of an asset sits beside it, its path followed by "Minimap"; null when
        /// the asset is unknown.
        /// </summary>
        public static string MinimapPath(int assetId) {
            string path = ContentManager.Path(assetId);
            return string.IsNullOrEmpty(path) ? null : path + "Minimap";
        }
    }
}
