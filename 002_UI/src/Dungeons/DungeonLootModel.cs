using Assets;
using Foundation;

namespace Dungeons {
    /// <summary>
    /// One loot pack of a room, with its minimap icon, set once LoadMinimap completes (null when the
    /// pack has no minimap asset).
    /// </summary>
    public class DungeonLootModel {
        public Proto.Pack Data { get; private set; }
        public DungeonMinimapLoot Minimap { get; private set; }

        public DungeonLootModel(Proto.Pack data) {
            Data = data;
        }

        public Task LoadMinimap() {
            return AssetManager.LoadOptionalAs<DungeonMinimapLoot>(DungeonRoomModel.MinimapPath(Data.assetId)).ContinueWith((t) => Minimap = t.Result);
        }
    }
}
