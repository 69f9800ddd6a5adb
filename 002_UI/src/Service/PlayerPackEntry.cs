using Proto;

namespace Service {
	/// <summary>
	/// One entry of a pack as the player sees it (Data), with its content entry (Entry). Entry is
	/// null when the content has no entry of that id.
	/// </summary>
	public class PlayerPackEntry {
		public PlayerPackEntry(Proto.PlayerPackEntry data, PackEntry entry) {
			Data = data;
			Entry = entry;
		}

		public Proto.PlayerPackEntry Data { get; private set; }

		public PackEntry Entry { get; private set; }

		public int Id { get { return Data.packEntryId; } }

		public int RewardCount { get { return Data.rewardCount; } }

		public bool Eliminated { get { return Data.eliminated; } }

		/// <summary>
		/// The won item's rarity, else the content entry's.
		/// </summary>
		public ItemModelRarity.Type Rarity {
			get {
				if (Data.item != null) {
					return Data.item.rarity;
				}
				return Entry != null ? Entry.rarity : default(ItemModelRarity.Type);
			}
		}

		/// <summary>
		/// The won item's icon, else the content entry's; 0 means no icon.
		/// </summary>
		public int IconId {
			get {
				if (Data.item != null && Data.item.iconAssetId != 0) {
					return Data.item.iconAssetId;
				}
				return Entry != null ? Entry.iconId : 0;
			}
		}
	}
}
