namespace Avatars {
	/// <summary>
	/// The equipment slot an item is worn in, numbered like Proto.Slot.Type. An item prefab may
	/// hold parts for several slots (a weapon for either hand); only the parts of the slot it is
	/// worn in show. None matches every slot.
	/// </summary>
	public enum AvatarSlot {
		None = 0,
		Head = 1,
		Body = 2,
		LeftHand = 3,
		RightHand = 4,
		Hands = 5,
		Feet = 6,
		Ring = 7,
		Necklace = 8,
		Hat = 20,
		Mask = 21,
		Wings = 22,
		Shirt = 23,
		Pants = 24
	}
}
