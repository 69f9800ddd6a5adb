// Stand-in for the game's server: login and the player service (player//...).
using System;
using System.Linq;
using Proto;

namespace StandInServer
{
	internal static class PlayerEndpoints
	{
		private const long Day = 24L * 3600L * 1000L;

		/// <summary>POST user//login?deviceId=x: IdValue { id = server time in Unix seconds, value = user id }.</summary>
		public static object Login(Call c)
		{
			PlayerState state = c.Game.Login(c.QueryString("deviceId"));
			return new IdValue { id = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(), value = state.Player.id };
		}

		/// <summary>GET player//me?update=b&amp;deviceId=x: the caller's player; with update, items
		/// follow the current content and the next daily login reward becomes claimable.</summary>
		public static object LoadMe(Call c)
		{
			PlayerState state = c.State;
			Player player = state.Player;
			string deviceId = c.QueryString("deviceId");
			player.lastActive = GameRules.NowMs();
			if (!string.IsNullOrEmpty(deviceId))
			{
				player.currentDeviceId = deviceId;
			}
			if (c.QueryBool("update"))
			{
				ItemEndpoints.RefreshItems(state);
				long now = GameRules.NowMs();
				LoginReward next = player.loginRewards.FirstOrDefault(r => r.status == LoginReward.Status.UNCLAIMED);
				if (next != null && now - player.loginRewardsTimestamp >= Day)
				{
					next.status = LoginReward.Status.READY;
					player.loginRewardsTimestamp = now;
					state.MarkUnseen(PlayerUnseen.Type.LOGIN_REWARD, next.id);
				}
			}
			return state.Reply();
		}

		/// <summary>GET player//{id}: another player (an ally, a leader, an opponent).</summary>
		public static object Load(Call c)
		{
			PlayerState other = c.Game.Find(c.Arg("id"));
			if (other == null)
			{
				throw ApiException.NotFound("No player " + c.Arg("id"));
			}
			return other.View();
		}

		public static object Poll(Call c)
		{
			return c.State.Poll();
		}

		public static object ResetMe(Call c)
		{
			return c.Game.Reset(c.State).Reply();
		}

		/// <summary>POST player//item (PlayerItem): a potion into a potion slot (slot 0: the first
		/// free one). What held the slot goes back to the inventory.</summary>
		public static object PutItem(Call c)
		{
			PlayerState state = c.State;
			Player player = state.Player;
			PlayerItem request = c.Body<PlayerItem>();
			string itemId = request.item == null ? null : request.item.id;

			Item item = state.FindInventory(itemId);
			PlayerItem current = player.equipped.FirstOrDefault(p => p.item.id == itemId);
			if (item == null && current == null)
			{
				throw ApiException.NotFound("No item " + itemId + " in the inventory");
			}
			if (state.ModelOf(item ?? current.item).type != ItemModel.Type.POTION)
			{
				throw ApiException.Invalid("Only potions go into the player's slots");
			}

			int[] potionSlots = { Ids.SlotPotion1, Ids.SlotPotion2, Ids.SlotPotion3 };
			int slotId = request.slotId;
			if (slotId == 0)
			{
				slotId = potionSlots.FirstOrDefault(s => player.equipped.All(p => p.slotId != s));
				if (slotId == 0)
				{
					slotId = potionSlots[0];
				}
			}
			if (!potionSlots.Contains(slotId))
			{
				throw ApiException.Invalid("Slot " + slotId + " is not a potion slot");
			}

			PlayerItem occupant = player.equipped.FirstOrDefault(p => p.slotId == slotId);
			if (current != null)
			{
				if (occupant != null && occupant != current)
				{
					occupant.slotId = current.slotId;
				}
				current.slotId = slotId;
			}
			else
			{
				if (occupant != null)
				{
					player.equipped.Remove(occupant);
					state.AddItem(occupant.item, false);
				}
				player.inventory.Remove(item);
				player.equipped.Add(new PlayerItem { item = item, slotId = slotId });
			}
			return state.Reply();
		}

		/// <summary>POST player//remove/item (PlayerItem): the item leaves its slot for the inventory.</summary>
		public static object RemoveItem(Call c)
		{
			PlayerState state = c.State;
			PlayerItem request = c.Body<PlayerItem>();
			PlayerItem equipped = state.Player.equipped.FirstOrDefault(p => request.item != null && p.item.id == request.item.id);
			if (equipped == null)
			{
				throw ApiException.NotFound("The item is not in a player slot");
			}
			state.Player.equipped.Remove(equipped);
			state.AddItem(equipped.item, false);
			return state.Reply();
		}

		/// <summary>POST player//seen (Int32List of unseen ids): those entries are seen.</summary>
		public static object Seen(Call c)
		{
			PlayerState state = c.State;
			Int32List seen = c.Body<Int32List>();
			state.Player.unseen.RemoveAll(u => seen.list.Contains(u.id));
			return state.Reply();
		}

		public static object SetLocale(Call c)
		{
			PlayerState state = c.State;
			string name = c.Arg("name");
			if (string.IsNullOrWhiteSpace(name))
			{
				throw ApiException.Invalid("No locale name");
			}
			state.Player.localeName = name;
			state.Player.itemsLocaleName = name;
			return state.Reply();
		}

		/// <summary>NONE when the name is free; an empty name is refused (PROFANE, the only other
		/// refusal there is), as is one another player already has (TAKEN).</summary>
		private static NameChangeResult.FailureReason Check(Game game, PlayerState state, string name)
		{
			if (string.IsNullOrWhiteSpace(name))
			{
				return NameChangeResult.FailureReason.PROFANE;
			}
			bool taken = game.AllPlayers.Any(p => p != state && string.Equals(p.Player.name, name.Trim(), StringComparison.OrdinalIgnoreCase));
			return taken ? NameChangeResult.FailureReason.TAKEN : NameChangeResult.FailureReason.NONE;
		}

		public static object VerifyName(Call c)
		{
			NameChangeResult.FailureReason reason = Check(c.Game, c.State, c.Arg("name"));
			return new NameChangeResult { success = reason == NameChangeResult.FailureReason.NONE, reason = reason };
		}

		/// <summary>POST player//changename/{name}: free the first time, then NAME_CHANGE_EMERALDS_COST.</summary>
		public static object ChangeName(Call c)
		{
			PlayerState state = c.State;
			string name = c.Arg("name");
			NameChangeResult.FailureReason reason = Check(c.Game, state, name);
			if (reason != NameChangeResult.FailureReason.NONE)
			{
				return new NameChangeResult { success = false, reason = reason, patch = state.Reply() };
			}
			if (state.Player.nameChanges > 0)
			{
				state.Spend(Currency.HARD, state.Constant("NAME_CHANGE_EMERALDS_COST", 2));
			}
			state.Player.name = name.Trim();
			state.Player.nameChanges++;
			return new NameChangeResult { success = true, reason = NameChangeResult.FailureReason.NONE, patch = state.Reply() };
		}
	}
}
