// Stand-in for the game's server: the item service (item//...: purchases, packs, claims) and the
// craft service (craft//...: upgrade specs and crafts, salvage).
using System;
using System.Collections.Generic;
using System.Linq;
using Proto;

namespace StandInServer
{
	internal static class ItemEndpoints
	{
		/// <summary>Every owned item recomputed from its model (names, attributes, ratings).</summary>
		public static void RefreshItems(PlayerState state)
		{
			Player player = state.Player;
			IEnumerable<Item> items = player.inventory
				.Concat(player.equipped.Select(p => p.item))
				.Concat(player.characters.SelectMany(c => c.items).Select(c => c.item));
			foreach (Item item in items)
			{
				GameRules.Refresh(item, state.ModelOf(item));
			}
			foreach (Character hero in player.characters)
			{
				GameRules.SetHeroAttributes(hero, state.Game.Data);
			}
			player.itemsContentVersion = state.Game.Content.version;
			player.itemsLocaleName = player.localeName;
		}

		public static object Update(Call c)
		{
			RefreshItems(c.State);
			return c.State.Reply();
		}

		private static Product FindProduct(Call c, Product.Type type)
		{
			int productId = c.IntArg("productId");
			Product product = c.Game.Content.products.FirstOrDefault(p => p.id == productId);
			if (product == null)
			{
				throw ApiException.NotFound("No product " + productId);
			}
			if (product.type != type)
			{
				throw ApiException.Invalid("Product " + productId + " is not a " + type + " product");
			}
			PlayerProduct bought = c.State.Player.products.FirstOrDefault(p => p.productId == productId);
			if (bought != null && product.stockLimit > 0 && bought.stockPurchased >= product.stockLimit)
			{
				throw ApiException.Invalid("Product " + productId + " is sold out");
			}
			if (product.singlePurchase && c.State.Player.singlePurchaseProductIds.Contains(productId))
			{
				throw ApiException.Invalid("Product " + productId + " can be bought once");
			}
			return product;
		}

		/// <summary>Pays the price the client names (a currency price of the product, or its key
		/// price when no currency is sent). Real-money prices are never paid here: without a
		/// verified purchase they are refused.</summary>
		private static void Pay(PlayerState state, Product product, List<Price> prices, CurrencyAmount paid)
		{
			if (paid != null && paid.value > 0)
			{
				Price price = prices.FirstOrDefault(p => p.type == Price.Type.CURRENCY && p.currency != null && p.currency.currency == paid.currency && p.currency.value == paid.value);
				if (price == null)
				{
					throw ApiException.Invalid("Product " + product.id + " has no price of " + paid.value + " " + paid.currency);
				}
				state.Spend(price.currency);
				return;
			}

			Price key = prices.FirstOrDefault(p => p.type == Price.Type.KEY);
			if (key != null)
			{
				if (state.QuantityOwned(key.keyItemModelId) < 1)
				{
					throw ApiException.Invalid("No key " + key.keyItemModelId + " for product " + product.id);
				}
				state.RemoveQuantity(key.keyItemModelId, 1);
				return;
			}
			if (prices.Any(p => p.type == Price.Type.IAP))
			{
				throw ApiException.Permission("Product " + product.id + " is sold for real money and no purchase was verified");
			}
			if (prices.Count > 0)
			{
				throw ApiException.Invalid("No price sent for product " + product.id);
			}
		}

		private static void Bought(PlayerState state, Product product)
		{
			PlayerProduct bought = state.Player.products.FirstOrDefault(p => p.productId == product.id);
			if (bought == null)
			{
				bought = new PlayerProduct { productId = product.id };
				state.Player.products.Add(bought);
			}
			bought.stockPurchased++;
			if (product.stockLimit > 0)
			{
				bought.stockAvailable = Math.Max(0, product.stockLimit - bought.stockPurchased);
			}
			if (product.singlePurchase)
			{
				state.Player.singlePurchaseProductIds.Add(product.id);
			}
		}

		/// <summary>POST item//currency/purchase/{productId} (CurrencyAmount paid): the product's
		/// currency for its price.</summary>
		public static object PurchaseCurrency(Call c)
		{
			PlayerState state = c.State;
			Product product = FindProduct(c, Product.Type.CURRENCY);
			Pay(state, product, product.prices, c.Body<CurrencyAmount>());
			state.Add(product.currency.currency, product.currency.value);
			Bought(state, product);
			return state.Reply();
		}

		/// <summary>POST item//pack/purchase/{productId}?additional=n (CurrencyAmount paid): the
		/// pack opened baseOpen + n times; each additional open costs the first additional price.</summary>
		public static object PurchasePack(Call c)
		{
			PlayerState state = c.State;
			Product product = FindProduct(c, Product.Type.PACK);
			int additional = Math.Max(0, c.QueryInt("additional"));
			if (additional > 0)
			{
				Price extra = product.additionalOpenPrices.FirstOrDefault(p => p.type == Price.Type.CURRENCY);
				if (extra == null)
				{
					throw ApiException.Invalid("Product " + product.id + " has no additional opens");
				}
				state.Spend(new CurrencyAmount { currency = extra.currency.currency, value = extra.currency.value * additional });
			}
			Pay(state, product, product.prices, c.Body<CurrencyAmount>());

			int opens = Math.Max(1, product.baseOpen) + additional;
			List<PlayerReward> rewards = product.category == Product.Category.GACHA ? OpenSelection(state, product.packId, opens) : state.OpenPack(product.packId, opens);
			state.Grant(rewards);
			Bought(state, product);
			PlayerPackOpenResult result = new PlayerPackOpenResult { playerOrPatch = state.Reply() };
			result.rewards.AddRange(rewards);
			return result;
		}

		/// <summary>The player's selection of a pack, fresh: every entry in it, none used up.</summary>
		internal static PlayerPack NewSelection(PlayerState state, Pack pack)
		{
			PlayerPack playerPack = new PlayerPack { packId = pack.id, expires = pack.resetSeconds > 0 ? GameRules.NowMs() + pack.resetSeconds * 1000L : 0 };
			foreach (PackEntry entry in pack.entries)
			{
				playerPack.entries.Add(new PlayerPackEntry { packEntryId = entry.id, name = entry.name, description = entry.description, rewardCount = Math.Max(1, entry.count) });
			}
			state.Player.packs.RemoveAll(p => p.packId == pack.id);
			state.Player.packs.Add(playerPack);
			return playerPack;
		}

		/// <summary>A gacha pack is opened from the player's selection of it (made when the player
		/// is given the product): each open wins one entry still in it, by weight, and uses it up (what it gave
		/// is kept on the entry); a used-up selection starts over.</summary>
		private static List<PlayerReward> OpenSelection(PlayerState state, int packId, int opens)
		{
			Pack pack = state.FindPack(packId);
			PlayerPack selection = state.Player.packs.FirstOrDefault(p => p.packId == packId) ?? NewSelection(state, pack);
			Func<PlayerPackEntry, int> weight = e => Math.Max(1, pack.entries.First(p => p.id == e.packEntryId).weight);
			List<PlayerReward> rewards = new List<PlayerReward>();
			for (int i = 0; i < opens; i++)
			{
				List<PlayerPackEntry> left = selection.entries.Where(e => !e.eliminated).ToList();
				if (left.Count == 0)
				{
					selection = NewSelection(state, pack);
					left = selection.entries.ToList();
				}
				int roll = state.Game.Random.Next(left.Sum(weight));
				PlayerPackEntry won = left.First(e => (roll -= weight(e)) < 0);
				PackEntry entry = GameRules.Copy(pack.entries.First(p => p.id == won.packEntryId));
				entry.count = 1;
				List<PlayerReward> got = state.OpenEntries(pack.id, new[] { entry });
				won.eliminated = true;
				won.item = got.Where(r => r.item != null).Select(r => GameRules.Copy(r.item)).FirstOrDefault();
				won.currency = got.Where(r => r.currency != null).Select(r => GameRules.Copy(r.currency)).FirstOrDefault();
				rewards.AddRange(got);
			}
			return rewards;
		}

		/// <summary>DELETE item//pack/{packId}: the player's selection of that pack starts over.</summary>
		public static object ResetPack(Call c)
		{
			PlayerState state = c.State;
			PlayerPack playerPack = NewSelection(state, state.FindPack(c.IntArg("packId")));
			return new PlayerPackResult { playerOrPatch = state.Reply(), pack = playerPack };
		}

		private static PlayerPackOpenResult Claimed(PlayerState state, List<PlayerReward> rewards)
		{
			state.Grant(rewards);
			PlayerPackOpenResult result = new PlayerPackOpenResult { playerOrPatch = state.Reply() };
			result.rewards.AddRange(rewards);
			return result;
		}

		/// <summary>POST item//message/claim?ids=a,b: each message's gift is opened and the message
		/// leaves the inbox.</summary>
		public static object ClaimMessages(Call c)
		{
			PlayerState state = c.State;
			List<string> ids = c.QueryList("ids");
			List<PlayerMessage> messages = state.Player.messages.Where(m => ids.Contains(m.id) && !m.claimed).ToList();
			if (messages.Count == 0)
			{
				throw ApiException.NotFound("No such messages: " + string.Join(",", ids));
			}
			List<PlayerReward> rewards = new List<PlayerReward>();
			foreach (PlayerMessage message in messages)
			{
				if (message.rewardPackId != 0)
				{
					rewards.AddRange(state.OpenPack(message.rewardPackId));
				}
				if (message.customReward != null)
				{
					rewards.AddRange(state.OpenEntries(0, message.customReward.entries));
				}
				state.Player.messages.Remove(message);
				state.MarkSeen(PlayerUnseen.Type.MESSAGE, message.id);
			}
			return Claimed(state, rewards);
		}

		/// <summary>POST item//achievement/claim?ids=a,b: completed, unclaimed achievements pay
		/// their reward pack.</summary>
		public static object ClaimAchievements(Call c)
		{
			PlayerState state = c.State;
			List<string> ids = c.QueryList("ids");
			List<PlayerAchievement> claimable = state.Player.achievements
				.Where(a => ids.Contains(a.achievementId.ToString()) && a.complete && !a.claimed).ToList();
			if (claimable.Count == 0)
			{
				throw ApiException.Invalid("Nothing to claim in " + string.Join(",", ids));
			}
			List<PlayerReward> rewards = new List<PlayerReward>();
			foreach (PlayerAchievement achievement in claimable)
			{
				Achievement content = state.Game.Content.achievements.First(a => a.id == achievement.achievementId);
				if (content.rewardPackId != 0)
				{
					rewards.AddRange(state.OpenPack(content.rewardPackId));
				}
				achievement.claimed = true;
				state.MarkSeen(PlayerUnseen.Type.ACHIEVEMENT, achievement.achievementId.ToString());
			}
			return Claimed(state, rewards);
		}

		/// <summary>POST item//loginrewards/claim: every claimable (or missed) day is paid.</summary>
		public static object ClaimLoginRewards(Call c)
		{
			PlayerState state = c.State;
			List<LoginReward> claimable = state.Player.loginRewards
				.Where(r => r.status == LoginReward.Status.READY || r.status == LoginReward.Status.MISSED).ToList();
			if (claimable.Count == 0)
			{
				throw ApiException.Invalid("No login reward to claim");
			}
			List<PlayerReward> rewards = new List<PlayerReward>();
			foreach (LoginReward reward in claimable)
			{
				PlayerReward paid = reward.reward == null ? null : GameRules.FromPackEntry(state.Game, reward.reward);
				if (paid != null)
				{
					rewards.Add(paid);
				}
				reward.status = LoginReward.Status.CLAIMED;
				state.MarkSeen(PlayerUnseen.Type.LOGIN_REWARD, reward.id);
			}
			return Claimed(state, rewards);
		}

		/// <summary>POST item//campaign/claim/{campaignId}?completed=b&amp;perfected=b.</summary>
		public static object ClaimCampaignRewards(Call c)
		{
			PlayerState state = c.State;
			int campaignId = c.IntArg("campaignId");
			PlayerCampaign campaign = state.Player.map.campaigns.FirstOrDefault(p => p.campaignId == campaignId);
			MapCampaign content = state.Game.Content.map.campaigns.FirstOrDefault(m => m.id == campaignId);
			if (campaign == null || content == null)
			{
				throw ApiException.NotFound("No campaign " + campaignId);
			}
			List<PlayerReward> rewards = new List<PlayerReward>();
			if (c.QueryBool("completed") && campaign.completionRewardStatus == PlayerCampaign.RewardStatus.UNCLAIMED && content.completionReward != null)
			{
				rewards.Add(GameRules.FromPackEntry(state.Game, content.completionReward));
				campaign.completionRewardStatus = PlayerCampaign.RewardStatus.CLAIMED;
			}
			if (c.QueryBool("perfected") && campaign.maxScoreRewardStatus == PlayerCampaign.RewardStatus.UNCLAIMED && content.maxScoreReward != null)
			{
				rewards.Add(GameRules.FromPackEntry(state.Game, content.maxScoreReward));
				campaign.maxScoreRewardStatus = PlayerCampaign.RewardStatus.CLAIMED;
			}
			rewards.RemoveAll(r => r == null);
			if (rewards.Count == 0)
			{
				throw ApiException.Invalid("No campaign reward to claim");
			}
			return Claimed(state, rewards);
		}

		// Crafting.

		/// <summary>What crafting the item once more takes and gives (isMax at its craft limit).</summary>
		public static CraftSpec Spec(PlayerState state, Item item)
		{
			ItemModel model = state.ModelOf(item);
			Craft craft = state.Game.Content.crafts.FirstOrDefault(cr => cr.type == model.type);
			if (craft == null)
			{
				throw ApiException.Invalid("Items of type " + model.type + " are not crafted");
			}
			if (item.craftCount >= craft.maxCrafts)
			{
				return new CraftSpec { isMax = true, craftedItem = GameRules.Copy(item) };
			}

			CraftRule rule = craft.rules.Where(r => r.rarity == item.rarity && r.craftLevel <= item.craftLevel).OrderByDescending(r => r.craftLevel).FirstOrDefault()
				?? craft.rules.OrderBy(r => r.craftLevel).First();
			CraftCost cost = craft.costs.Where(co => co.itemLevel <= item.level).OrderByDescending(co => co.itemLevel).FirstOrDefault()
				?? craft.costs.OrderBy(co => co.itemLevel).FirstOrDefault();

			Item crafted = GameRules.Copy(item);
			GameRules.Upgrade(crafted, model);
			CraftSpec spec = new CraftSpec { craftedItem = crafted, cost = cost == null ? null : GameRules.Copy(cost.cost) };
			int substance = rule.substanceType == CraftRule.SubstanceType.ELEMENTAL ? ContentBuilder.EssenceFor(model.affinity) : Ids.ArcaneDust;
			spec.substances.Add(new ItemModelQuantity { modelId = substance, quantity = rule.substanceQuantity });
			if (rule.recipeItemModelId != 0)
			{
				spec.recipe = new ItemModelQuantity { modelId = rule.recipeItemModelId, quantity = Math.Max(1, rule.recipeQuantity) };
			}
			return spec;
		}

		private static Item Owned(PlayerState state, string itemId)
		{
			Item item = state.FindOwned(itemId);
			if (item == null)
			{
				throw ApiException.NotFound("No item " + itemId);
			}
			return item;
		}

		public static object SpecCraft(Call c)
		{
			return Spec(c.State, Owned(c.State, c.Arg("itemId")));
		}

		/// <summary>POST craft//commit/{itemId}: pays the spec's substances, recipe and gold and
		/// upgrades the item where it is.</summary>
		public static object Craft(Call c)
		{
			PlayerState state = c.State;
			Item item = Owned(state, c.Arg("itemId"));
			CraftSpec spec = Spec(state, item);
			if (spec.isMax)
			{
				throw ApiException.Invalid("Item " + item.id + " is at its craft limit");
			}
			List<ItemModelQuantity> needs = spec.substances.ToList();
			if (spec.recipe != null)
			{
				needs.Add(spec.recipe);
			}
			foreach (ItemModelQuantity need in needs)
			{
				if (state.QuantityOwned(need.modelId) < need.quantity)
				{
					throw ApiException.Invalid("Not enough of item model " + need.modelId + " to craft");
				}
			}
			state.Spend(spec.cost);
			foreach (ItemModelQuantity need in needs)
			{
				state.RemoveQuantity(need.modelId, need.quantity);
			}
			state.Upgrade(item);
			return state.Reply();
		}

		private static List<Item> Salvageable(PlayerState state, List<string> itemIds)
		{
			if (itemIds.Count == 0)
			{
				throw ApiException.Invalid("No items to salvage");
			}
			List<Item> items = new List<Item>();
			foreach (string itemId in itemIds.Distinct())
			{
				Item item = state.FindInventory(itemId);
				if (item == null)
				{
					throw ApiException.NotFound("No unequipped item " + itemId);
				}
				if (state.ModelOf(item).type != ItemModel.Type.EQUIPMENT)
				{
					throw ApiException.Invalid("Only equipment is salvaged");
				}
				items.Add(item);
			}
			return items;
		}

		private static CurrencyAmount SalvagePrice(IEnumerable<Item> items)
		{
			return new CurrencyAmount { currency = Currency.SOFT, value = items.Sum(i => 10 * i.level) };
		}

		public static object SalvageCost(Call c)
		{
			return SalvagePrice(Salvageable(c.State, c.QueryList("itemIds")));
		}

		/// <summary>POST craft//salvage/commit?itemIds=a,b: the items become essences of their
		/// element (more for higher craft levels and rarities).</summary>
		public static object Salvage(Call c)
		{
			PlayerState state = c.State;
			List<Item> items = Salvageable(state, c.QueryList("itemIds"));
			state.Spend(SalvagePrice(items));
			SalvageResult result = new SalvageResult();
			foreach (Item item in items)
			{
				state.Player.inventory.Remove(item);
				int substance = ContentBuilder.EssenceFor(state.ModelOf(item).affinity);
				int quantity = 1 + item.craftLevel + Math.Max(0, (int)item.rarity - 1);
				state.AddItem(GameRules.MakeItem(state.Game.Data.Model(substance), state.Game.NewId("item"), 1, ItemModelRarity.Type.COMMON, quantity));
				ItemModelQuantity got = result.substances.FirstOrDefault(s => s.modelId == substance);
				if (got == null)
				{
					result.substances.Add(new ItemModelQuantity { modelId = substance, quantity = quantity });
				}
				else
				{
					got.quantity += quantity;
				}
			}
			result.playerOrPatch = state.Reply();
			return result;
		}
	}
}
