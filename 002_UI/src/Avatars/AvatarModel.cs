using System.Collections.Generic;
using Assets;
using Foundation;
using Service;
using UnityEngine;

namespace Avatars {
	/// <summary>
	/// What an avatar wears, read from a character: the archetype, the face, hair and equipment
	/// item prefabs (loaded by LoadEquipmentItems), the skin and hair colours, and the animation set
	/// (the archetype's, unless an item in the animations slot names another by asset id).
	/// </summary>
	public class AvatarModel {

		public class ColorOption {
			public string Id;
			public Color Color;
		}

		public const string SkinColorId = "Skin";
		public const string HairColorId = "Hair";

		public AvatarArchetype Archetype { get; private set; }
		public AvatarAnimationController Animator { get; private set; }
		public int AnimatorAssetId { get; private set; }
		public List<ColorOption> Colors { get; private set; }

		// Loaded items in the order the character lists them; slots still loading are left out.
		public IEnumerable<AvatarItemModel> Items {
			get {
				foreach (AvatarItemModel item in _items) {
					if (item != null) {
						yield return item;
					}
				}
			}
		}

		private readonly Proto.Character _data;
		private readonly List<KeyValuePair<int, AvatarSlot>> _itemAssets = new List<KeyValuePair<int, AvatarSlot>>();
		private AvatarItemModel[] _items = new AvatarItemModel[0];

		public AvatarModel(AvatarArchetype archetype, Proto.Character data) {
			Archetype = archetype;
			Animator = archetype != null ? archetype.Animator : null;
			Colors = new List<ColorOption>();
			_data = data;
			if (data == null) {
				return;
			}

			Service.Content content = ContentManager.HasExistingInstance ? ContentManager.Instance.Content : null;
			_itemAssets.Add(new KeyValuePair<int, AvatarSlot>(data.faceAssetId, AvatarSlot.None));
			_itemAssets.Add(new KeyValuePair<int, AvatarSlot>(data.hairAssetId, AvatarSlot.None));
			foreach (Proto.CharacterItem entry in data.items) {
				if (entry.item == null) {
					continue;
				}
				Proto.Slot.Type slotType = SlotType(content, entry.slotId);
				int assetId = ItemAssetId(content, entry.item);
				if (slotType == Proto.Slot.Type.PLAYER_ANIMATIONS) {
					// An animations item replaces the archetype's set; the rig loads it by id.
					Animator = null;
					AnimatorAssetId = assetId;
				} else {
					_itemAssets.Add(new KeyValuePair<int, AvatarSlot>(assetId, ToAvatarSlot(slotType)));
				}
			}
			_items = new AvatarItemModel[_itemAssets.Count];

			if (content != null) {
				Proto.CharacterOptions options = content.Data.characterOptions.Find(o => o.gender == data.gender && o.classId == data.classId);
				if (options != null) {
					AddColor(SkinColorId, options.skinColors, data.skinColorId);
					AddColor(HairColorId, options.hairColors, data.hairColorId);
				}
			}
		}

		/// <summary>
		/// One task per item; each finishes when its prefab has loaded (or failed to, leaving the
		/// item out). Ids of zero or below load nothing.
		/// </summary>
		public List<Task> LoadEquipmentItems() {
			List<Task> tasks = new List<Task>();
			for (int i = 0; i < _itemAssets.Count; i++) {
				int index = i;
				AvatarSlot slot = _itemAssets[i].Value;
				tasks.Add(AssetManager.LoadOptionalIdAs<AvatarItem>(_itemAssets[i].Key).ContinueWith(t => {
					if (t.Result != null) {
						_items[index] = new AvatarItemModel(t.Result, slot);
					}
				}));
			}
			return tasks;
		}

		private void AddColor(string id, List<Proto.Color> colors, int colorId) {
			Proto.Color color = colors.Find(c => c.id == colorId);
			if (color != null) {
				Colors.Add(new ColorOption { Id = id, Color = new Color(color.r, color.g, color.b, color.a) });
			}
		}

		private static Proto.Slot.Type SlotType(Service.Content content, int slotId) {
			Proto.Slot slot;
			if (content != null && content.Slots.TryGetValue(slotId, out slot)) {
				return slot.type;
			}
			return Proto.Slot.Type.NONE;
		}

		private static int ItemAssetId(Service.Content content, Proto.Item item) {
			if (item.assetId != 0) {
				return item.assetId;
			}
			Proto.ItemModel model;
			if (content != null && content.ItemModels.TryGetValue(item.modelId, out model)) {
				return model.assetId;
			}
			return 0;
		}

		private static AvatarSlot ToAvatarSlot(Proto.Slot.Type type) {
			AvatarSlot slot = (AvatarSlot)(int)type;
			return System.Enum.IsDefined(typeof(AvatarSlot), slot) ? slot : AvatarSlot.None;
		}
	}
}
