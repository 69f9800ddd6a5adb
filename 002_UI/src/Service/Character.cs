/*
 * Wraps a Proto.Character and resolves it against a Content instance when constructed. The class
 * is looked up by id, each raw item becomes a CharacterItem sorted into lists, and each raw
 * attribute becomes a CharacterAttribute keyed by its type. The scalar properties read through to
 * Data on every call, while the collections and FirstName are built once in the constructor.
 */
using System.Collections.Generic;
using Proto;

namespace Service {
	public class Character {
		public const int WarriorClassId = 1;
		public const int MageClassId = 2;
		public const int RogueClassId = 3;

		public Character(Proto.Character proto, Content content) {
			Data = proto;

			// Class stays null when the content has no class with this id.
			if (content.Classes.ContainsKey(Data.classId)) {
				Class = content.Classes[Data.classId];
			}

			PopulateCollections(content);
			CreateFirstName();
		}

		public Proto.Character Data { get; private set; }

		public Dictionary<Proto.Attribute, CharacterAttribute> Attributes { get; private set; }

		public List<CharacterItem> Equipped { get; private set; }

		public List<CharacterItem> Equipment { get; private set; }

		public List<CharacterItem> Skills { get; private set; }

		public int Rating { get { return Data.rating; } }

		public string Id { get { return Data.id; } }

		public string Name { get { return Data.name; } }

		public string FirstName { get; private set; }

		public int ClassId { get { return Data.classId; } }

		public Proto.CharacterClass Class { get; private set; }

		public int Level { get { return (int)Data.level; } }

		public bool HasAI { get { return Data.ai != null; } }

		private void CreateFirstName() {
			var spaceIdx = Name.IndexOf(' ');

			// An index above zero is required, so a name that starts with a space is kept whole;
			// "Red Fox" gives "Red".
			if (spaceIdx > 0) {
				FirstName = Name.Substring(0, spaceIdx);
			} else {
				FirstName = Name;
			}
		}

		private void PopulateCollections(Content content) {
			Attributes = new Dictionary<Proto.Attribute, CharacterAttribute>();
			Equipped = new List<CharacterItem>();
			Equipment = new List<CharacterItem>();
			Skills = new List<CharacterItem>();

			// Equipped gets every item, while Equipment and Skills get only items whose model type
			// matches; any other type appears only in Equipped.
			Data.items.ForEach(item => {
				var CharacterItem = new CharacterItem(this, item, content);
				Equipped.Add(CharacterItem);

				switch (CharacterItem.Item.Model.type) {
				case Proto.ItemModel.Type.Equipment:
					Equipment.Add(CharacterItem);
					break;
				case Proto.ItemModel.Type.Skill:
					Skills.Add(CharacterItem);
					break;
				}
			});

			Data.attributes.ForEach(attribute => {
				// A repeated attribute type overwrites the earlier entry.
				Attributes[attribute.type] = new CharacterAttribute(this, attribute);
			});
		}
	}
}
