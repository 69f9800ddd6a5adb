using System.Collections.Generic;
using System.Linq;
using Service;
using UI;
using Xunit;
using Item = Service.Item;

namespace Game.Tests
{
	/// <summary>
	/// The rules the item jobs rest on, on the stand-in server's content: which slot and class an
	/// item goes to, what a hero can put on or take off, the item pickers' filters and the
	/// inventory order. (What a player can afford is followed through the refused purchase, upgrade
	/// and gacha spin of ShopTests and ItemsTests.)
	/// </summary>
	[Collection("StandInServer")]
	public class ItemRulesTests
	{
		private readonly Content _content;
		private int _nextId;

		public ItemRulesTests(StandInServerFixture fixture)
		{
			_content = new Content(fixture.Server.Content);
		}

		private Item New(string model, Proto.ItemModelRarity.Type rarity = Proto.ItemModelRarity.Type.COMMON, int craftLevel = 0, int quantity = 1)
		{
			return new Item(Data(model, rarity, craftLevel, quantity), _content);
		}

		private Proto.Item Data(string model, Proto.ItemModelRarity.Type rarity = Proto.ItemModelRarity.Type.COMMON, int craftLevel = 0, int quantity = 1)
		{
			int modelId = _content.Data.items.Single(m => m.name == model).id;
			return new Proto.Item { id = "item-" + ++_nextId, modelId = modelId, rarity = rarity, craftLevel = craftLevel, level = 1, quantity = quantity };
		}

		private Proto.Slot Slot(Proto.Slot.Type type)
		{
			return _content.Data.slots.Single(s => s.type == type);
		}

		/// <summary>A hero of that class wearing the items, each in the slot of that type.</summary>
		private PlayerCharacter Hero(int classId, params KeyValuePair<Proto.Item, Proto.Slot.Type>[] worn)
		{
			Proto.Character hero = new Proto.Character { id = "hero-" + ++_nextId, classId = classId };
			foreach (var item in worn)
				hero.items.Add(new Proto.CharacterItem { item = item.Key, slotId = Slot(item.Value).id });
			return new PlayerCharacter(hero, new Proto.Player(), _content);
		}

		private const int Warrior = 1, Mage = 2;

		[Fact]
		public void AnItemGoesIntoTheSlotsOfItsTypeForItsClasses()
		{
			Item mail = New("ItemChainMail");
			Assert.True(mail.CanEquipToSlot(Slot(Proto.Slot.Type.BODY)));
			Assert.False(mail.CanEquipToSlot(Slot(Proto.Slot.Type.HEAD)));
			Assert.True(mail.CanEquipToClass(Warrior));
			Assert.False(mail.CanEquipToClass(Mage));

			// An item for no class in particular goes to every class.
			Assert.True(New("ItemLeatherCap").CanEquipToClass(Mage));

			// A two-handed staff goes only into the right hand; an amulet is worn as a ring.
			Item staff = New("ItemOakStaff");
			Assert.True(staff.CanEquipToSlot(Slot(Proto.Slot.Type.RIGHT_HAND)));
			Assert.False(staff.CanEquipToSlot(Slot(Proto.Slot.Type.LEFT_HAND)));
			Assert.True(New("ItemBoneAmulet").CanEquipToSlot(Slot(Proto.Slot.Type.NECKLACE)));
			Assert.True(staff.IsWeapon);
			Assert.False(staff.IsArmor);
		}

		[Fact]
		public void AWornItemIsTakenOffRatherThanPutOnAgain()
		{
			Proto.Item worn = Data("ItemChainMail");
			PlayerCharacter warrior = Hero(Warrior, new KeyValuePair<Proto.Item, Proto.Slot.Type>(worn, Proto.Slot.Type.BODY));
			PlayerCharacter other = Hero(Warrior);
			Item mail = warrior.Equipped.Single().Item;
			Proto.Slot body = Slot(Proto.Slot.Type.BODY);

			Assert.True(mail.Equipped);
			Assert.False(mail.IsSalvageable);
			Assert.False(mail.CanEquipTo(warrior, body));
			Assert.True(mail.CanToggle(warrior, body));
			Assert.False(mail.CanToggle(other, body));
			Assert.False(mail.CanToggle(warrior, Slot(Proto.Slot.Type.HEAD)));
			Assert.True(New("ItemChainMail").CanToggle(other, body));
		}

		[Fact]
		public void TheSlotFilterShowsWhatTheHeroCanPutOnOrTakeOffThere()
		{
			PlayerCharacter warrior = Hero(Warrior);
			PlayerCharacter mage = Hero(Mage);
			Proto.Slot body = Slot(Proto.Slot.Type.BODY);
			Item mail = New("ItemChainMail");

			IItemFilter forWarrior = new ItemToggleFilter(body, warrior);
			Assert.Equal("ItemFilterBody", forWarrior.Name);
			Assert.True(forWarrior.Show(mail));
			Assert.False(new ItemToggleFilter(body, mage).Show(mail));
			Assert.False(new ItemToggleFilter(Slot(Proto.Slot.Type.HEAD), warrior).Show(mail));
			// Other items go by the slot alone: a potion fits a potion slot whoever holds it.
			Assert.False(forWarrior.Show(New("ItemHealthPotion")));
			Assert.True(new ItemToggleFilter(Slot(Proto.Slot.Type.POTION_1), mage).Show(New("ItemHealthPotion")));
		}

		[Fact]
		public void ThePickersFiltersCombineAndCycle()
		{
			Item mail = New("ItemChainMail");
			Item staff = New("ItemOakStaff", Proto.ItemModelRarity.Type.RARE);
			Item spell = New("ItemFireball");

			ItemSelectableFilter category = new ItemSelectCategoryFilter();
			Assert.Equal("ItemFilterAll", category.Name);
			category.Next();
			Assert.Equal(new[] { true, false, false }, new[] { mail, staff, spell }.Select(category.Show));
			category.Next();
			Assert.Equal(new[] { false, true, false }, new[] { mail, staff, spell }.Select(category.Show));
			category.Next();
			Assert.Equal(new[] { false, false, true }, new[] { mail, staff, spell }.Select(category.Show));
			category.Next();
			Assert.Equal("ItemFilterAll", category.Name);

			ItemSelectableFilter rarity = new ItemSelectRarityFilter();
			rarity.Next();
			ItemGroupFilter both = new ItemGroupFilter(new ItemSelectCategoryFilter(), rarity);
			Assert.True(both.Show(mail));
			Assert.False(both.Show(staff));

			// A used-up stack leaves the list, but potions stay to show there are none.
			ItemNonZeroQuantityFilter owned = new ItemNonZeroQuantityFilter();
			Assert.False(owned.Show(New("ItemMetalEssence", quantity: 0)));
			Assert.True(owned.Show(New("ItemHealthPotion", quantity: 0)));
			Assert.True(new ItemSalvageableFilter().Show(mail));
			Assert.False(new ItemSalvageableFilter().Show(spell));
		}

		[Fact]
		public void TheInventoryPutsTheBestItemsFirst()
		{
			Item common = New("ItemChainMail");
			Item crafted = New("ItemChainMail", craftLevel: 3);
			Item rare = New("ItemIronSword", Proto.ItemModelRarity.Type.RARE);
			Item cap = New("ItemLeatherCap");
			List<Item> items = new List<Item> { cap, common, crafted, rare };
			items.Sort();
			// Rarity first, then craft level, then the model (ascending ids: the sword, the cap, the mail).
			Assert.Equal(new[] { rare, crafted, cap, common }, items);
		}
	}
}
