/*
 * Pairs a Proto.CharacterAttribute with its owning Character and with a Service.Attribute built
 * from its type, which supplies the display names.
 */
using System;
using Proto;

namespace Service {
	public class CharacterAttribute  {
		public CharacterAttribute(Character character, Proto.CharacterAttribute data) {
			Data = data;
			Attribute = new global::Service.Attribute(data.type);
			Character = character;
		}

		public Proto.CharacterAttribute Data { get; private set; }

		public global::Service.Attribute Attribute { get; private set; }

		public global::Service.Character Character { get; private set; }

		//
		// Extensions
		//
		public Proto.Attribute Type { get { return Data.type; } }

		public double Value { get { return Data.value; } }

		public double MaxValue { get { return Data.maxValue; } }

		public string Name { get { return Attribute.Name; } }

		public string ShortName { get { return Attribute.ShortName; } }

		/// <summary>
		/// IsMax is false whenever MaxValue is zero or below, whatever Value is; Value 10 with
		/// MaxValue 10 gives true.
		/// </summary>
		public bool IsMax { get { return MaxValue > 0 && Value >= MaxValue; } }
	}
}
