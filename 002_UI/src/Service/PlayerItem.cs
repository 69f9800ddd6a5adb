using Proto;

namespace Service {
	/// <summary>
	/// An item the player has equipped outside a hero (potions), with the slot it sits in.
	/// </summary>
	public class PlayerItem {
		public PlayerItem(Proto.PlayerItem proto, Content content) {
			Data = proto;
			Item = new Item(proto.item, content, this);
			// Slot stays null when slotId is not among the content's slots.
			Proto.Slot slot;
			content.Slots.TryGetValue(proto.slotId, out slot);
			Slot = slot;
		}

		public Proto.PlayerItem Data { get; private set; }

		public Item Item { get; private set; }

		public Proto.Slot Slot { get; private set; }
	}
}
