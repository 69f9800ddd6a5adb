/*
 * Serializes a populated Player with protobuf-net, checks which top-level tags and wire types
 * appear in the bytes, then deserializes and checks the values read back. TopLevelKeys reads each
 * field key as a varint and skips its payload by wire type, so a nested message such as a
 * character counts as a single length-delimited key. Varint decodes base-128 groups, low bits
 * first.
 */
using System.Collections.Generic;
using System.IO;
using Proto;
using Xunit;

namespace Game.Tests
{
	public class ProtoContractTests
	{
		[Fact]
		public void PlayerRoundTripsAndKeepsItsTags()
		{
			var hero = new Character { id = "c1", type = Character.Type.PlayerCharacter, classId = 2, affinity = Element.Fire, gender = Gender.Female };
			hero.attributes.Add(new CharacterAttribute { type = Proto.Attribute.HP, value = 120, maxValue = 200 });
			hero.items.Add(new CharacterItem { slotId = 15, item = new Item { id = "i2", modelId = 7 } });
			var player = new Player { id = "p1", name = "Ann", difficulty = 2 };
			player.characters.Add(hero);
			player.currencies.Add(new CurrencyAmount { currency = Currency.Gold, value = 250 });
			player.currencies.Add(new CurrencyAmount { currency = Currency.Emerald, value = 9 });
			player.inventory.Add(new Item { id = "i1", modelId = 3, quantity = 4 });

			var stream = new MemoryStream();
			ProtoBuf.Serializer.Serialize(stream, player);
			byte[] bytes = stream.ToArray();

			// Top-level field keys (tag << 3 | wire type) as the doc comments in Player.cs fix them.
			var keys = TopLevelKeys(bytes);
			// Each repeated message entry is written as its own tag-4 field, so two currency
			// amounts give key 34 twice.
			Assert.Equal(2, keys.FindAll(k => k == (4 << 3 | 2)).Count); // currencies, tag 4
			Assert.Contains(5 << 3 | 2, keys);                            // characters, tag 5
			Assert.Contains(7 << 3 | 2, keys);                            // inventory, tag 7
			// Key 25 << 3 | 1 is 201, written as the varint bytes 0xC9 0x01.
			Assert.Contains(25 << 3 | 1, keys);                           // difficulty, tag 25, fixed 64-bit
			Assert.DoesNotContain(11 << 3 | 0, keys);                     // level 1 is the default and is not written

			// Serialize leaves the stream at its end, so it is rewound before reading.
			stream.Position = 0;
			var back = ProtoBuf.Serializer.Deserialize<Player>(stream);
			Assert.Equal("p1", back.id);
			Assert.Equal(1, back.level);
			// The enum names written and read differ (Gold and SOFT, Emerald and HARD,
			// PlayerCharacter and PLAYER_CHARACTER, Fire and FIRE, HP and HIT_POINTS), so these
			// checks hold only while each pair shares a value.
			Assert.Equal(Currency.SOFT, back.currencies[0].currency);
			Assert.Equal(250, back.currencies[0].value);
			Assert.Equal(Currency.HARD, back.currencies[1].currency);
			var c = Assert.Single(back.characters);
			Assert.Equal(Character.Type.PLAYER_CHARACTER, c.type);
			Assert.Equal(Element.FIRE, c.affinity);
			Assert.Equal(Proto.Attribute.HIT_POINTS, c.attributes[0].type);
			Assert.Equal(200, c.attributes[0].maxValue);
			Assert.Equal("i2", c.items[0].item.id);
			Assert.Equal(4, back.inventory[0].quantity);
		}

		static List<int> TopLevelKeys(byte[] b)
		{
			var keys = new List<int>();
			int p = 0;
			while (p < b.Length)
			{
				int key = (int)Varint(b, ref p);
				keys.Add(key);
				// The low three bits are the wire type and the rest is the tag.
				switch (key & 7)
				{
					case 0: Varint(b, ref p); break;
					case 1: p += 8; break;
					// The length varint is read first, then its payload is skipped whole.
					case 2: int len = (int)Varint(b, ref p); p += len; break;
					case 5: p += 4; break;
					// Group wire types 3 and 4 and unknown ones stop the walk.
					default: throw new InvalidDataException("wire type " + (key & 7));
				}
			}
			return keys;
		}

		/// <summary>
		/// For 0xC9 0x01: 0xC9 &amp; 0x7F is 73 at shift 0, then 1 &lt;&lt; 7 adds 128, giving 201.
		/// </summary>
		static ulong Varint(byte[] b, ref int p)
		{
			ulong v = 0;
			for (int shift = 0; ; shift += 7)
			{
				byte x = b[p++];
				v |= (ulong)(x & 0x7F) << shift;
				// A byte under 0x80 has no continuation bit and ends the number; bytes running out
				// throw IndexOutOfRangeException.
				if (x < 0x80) return v;
			}
		}
	}
}
