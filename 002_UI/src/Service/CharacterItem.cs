/*
 * Links one owned item to its Character, builds the Item wrapper and resolves the slot; an unknown
 * slotId makes the Slot lookup throw KeyNotFoundException.
 */
using Proto;

namespace Service {
	public class CharacterItem {
		public CharacterItem(Character character, Proto.CharacterItem proto, Content content) {
			Character = character;
			Data = proto;
			Item = new Item(proto.item, content, this);
			Slot = content.Slots[proto.slotId];
		}

		public Character Character { get; private set; }

		public Proto.CharacterItem Data { get; private set; }

		public Item Item { get; private set; }

		public Proto.Slot Slot { get; private set; }
	}
}
