namespace Avatars {
	/// <summary>
	/// An item prefab and the slot it is worn in.
	/// </summary>
	public class AvatarItemModel {
		public AvatarItem Prefab { get; private set; }
		public AvatarSlot Slot { get; private set; }

		public AvatarItemModel(AvatarItem prefab, AvatarSlot slot) {
			Prefab = prefab;
			Slot = slot;
		}
	}
}
