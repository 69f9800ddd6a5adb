/*
 * Wraps one attribute value on an equipment Item and compares it with attributes of the same type
 * on another item.
 */
using System;
using System.Linq;
using Proto;

namespace Service {
	public class ItemAttribute {
		public ItemAttribute(Item item, Proto.ItemAttribute data) {
			Data = data;
			Item = item;
			Attribute = new global::Service.Attribute(data.attribute);
		}

		public Item Item { get; private set; }

		public Proto.ItemAttribute Data { get; private set; }

		public global::Service.Attribute Attribute { get; private set; }

		//
		// Extensions
		//

		public Proto.Attribute Type { get { return Data.attribute; } }

		public double Value { get { return Data.value; } }

		public string Name { get { return Attribute.Name; } }

		public string ShortName { get { return Attribute.ShortName; } }

		public int SortIndex { get { return Attribute.SortIndex; } }

		public double DeltaToItem(Item item) {
			if (item == null) {
				return Value;
			}

			// Sums every same-type attribute on the other item, so 15 against 5 and 3 gives 7. The
			// other item must have Attributes, and only equipment builds them.
			return Value - item.Attributes.Where(a => a.Type == Type).Sum(a => a.Value);
		}
	}
}
