// Stand-in for the game's server: leagues (league//...), allies and searches (search//...) and
// the real-money purchase notice (advertising//iap/...). The other players are the server's few
// stand-in players; there is no Facebook and no billing behind it.
using System.Collections.Generic;
using System.Linq;
using Proto;

namespace StandInServer
{
	internal static class SocialEndpoints
	{
		/// <summary>GET league//leaderboard/{leagueId}: the league's players by ranking points.</summary>
		public static object Leaderboard(Call c)
		{
			int leagueId = c.IntArg("leagueId");
			if (!c.Game.Content.leagues.Any(l => l.id == leagueId))
			{
				throw ApiException.NotFound("No league " + leagueId);
			}
			PlayerState me = c.State;
			List<PlayerState> ranked = c.Game.LeagueOrder(leagueId);
			List<Ally> allies = Numbered(ranked);

			LeagueLeaderboard board = new LeagueLeaderboard { leagueId = leagueId };
			board.topPlayers.AddRange(allies.Take(10));
			int mine = ranked.IndexOf(me);
			if (mine >= 0)
			{
				board.me = allies[mine];
				board.nearPlayers.AddRange(allies.Skip(System.Math.Max(0, mine - 2)).Take(5));
			}
			return board;
		}

		/// <summary>The players as allies, ranked from 1 in their order.</summary>
		private static List<Ally> Numbered(IEnumerable<PlayerState> players)
		{
			return players.Select((p, i) =>
			{
				Ally ally = p.ToAlly(Ally.Status.NONE);
				ally.rank = i + 1;
				return ally;
			}).ToList();
		}

		private static object AllyList(Call c, System.Func<Player, int> order)
		{
			AllyList list = new AllyList();
			list.allies.AddRange(Numbered(c.Game.AllPlayers.OrderByDescending(p => order(p.Player)).Take(20)));
			return list;
		}

		public static object FindTopRated(Call c)
		{
			return AllyList(c, p => p.rating);
		}

		public static object FindTopRanked(Call c)
		{
			return AllyList(c, p => p.rankingPoints);
		}

		/// <summary>POST search//request?ids=a,b: requests sent to those players.</summary>
		public static object RequestAllies(Call c)
		{
			PlayerState state = c.State;
			foreach (string id in c.QueryList("ids"))
			{
				Request(c, state, id);
			}
			return state.Reply();
		}

		/// <summary>The request waits (PENDING) in the sender's list and asks (REQUEST, unseen) in the
		/// other's; a request to a player who asked first approves both.</summary>
		private static bool Request(Call c, PlayerState state, string playerId)
		{
			PlayerState other = c.Game.Find(playerId);
			if (other == null || other == state)
			{
				return false;
			}
			Ally mine = Entry(state, other);
			if (mine.status == Ally.Status.REQUEST)
			{
				Approve(state, other);
			}
			else if (mine.status != Ally.Status.APPROVED)
			{
				mine.status = Ally.Status.PENDING;
				Entry(other, state).status = Ally.Status.REQUEST;
				other.MarkUnseen(PlayerUnseen.Type.ALLY, state.Player.id);
			}
			return true;
		}

		/// <summary>The other player's entry in the player's ally list (added when missing).</summary>
		private static Ally Entry(PlayerState state, PlayerState other)
		{
			Ally ally = state.Player.allies.FirstOrDefault(a => a.playerId == other.Player.id);
			if (ally == null)
			{
				ally = other.ToAlly(Ally.Status.NONE);
				state.Player.allies.Add(ally);
			}
			state.Player.alliesUpdatedTimestamp = GameRules.NowMs();
			return ally;
		}

		private static void Approve(PlayerState state, PlayerState other)
		{
			Entry(state, other).status = Ally.Status.APPROVED;
			Entry(other, state).status = Ally.Status.APPROVED;
			other.MarkUnseen(PlayerUnseen.Type.ALLY, state.Player.id);
		}

		/// <summary>POST search//code/request?code=x: the code is a player id.</summary>
		public static object RequestAllyWithCode(Call c)
		{
			PlayerState state = c.State;
			bool valid = Request(c, state, c.QueryString("code"));
			return new RequestAllyWithCodeResult { validCode = valid, playerOrPatch = state.Reply() };
		}

		/// <summary>POST search//approve?ids=a,b: the requests from those players are approved, on both sides.</summary>
		public static object ApproveAllies(Call c)
		{
			PlayerState state = c.State;
			List<string> ids = c.QueryList("ids");
			foreach (Ally ally in state.Player.allies.Where(a => ids.Contains(a.playerId) && a.status == Ally.Status.REQUEST).ToList())
			{
				PlayerState other = c.Game.Find(ally.playerId);
				if (other != null)
				{
					Approve(state, other);
				}
			}
			return state.Reply();
		}

		/// <summary>POST search//refuse?ids=a,b: those players leave the ally list, and their
		/// requests to this player go.</summary>
		public static object RefuseAllies(Call c)
		{
			PlayerState state = c.State;
			List<string> ids = c.QueryList("ids");
			state.Player.allies.RemoveAll(a => ids.Contains(a.playerId));
			foreach (PlayerState other in ids.Select(id => c.Game.Find(id)).Where(o => o != null))
			{
				other.Player.allies.RemoveAll(a => a.playerId == state.Player.id && a.status == Ally.Status.PENDING);
			}
			return state.Reply();
		}

		/// <summary>POST search//gift?ids=a,b: a gift to each approved ally, once a day each: an
		/// energy point in the ally's gifts; the giver earns an ally point per gift.</summary>
		public static object GiftToAllies(Call c)
		{
			PlayerState state = c.State;
			long now = GameRules.NowMs();
			List<string> ids = c.QueryList("ids");
			foreach (Ally ally in state.Player.allies.Where(a => ids.Contains(a.playerId) && a.status == Ally.Status.APPROVED && a.nextGiftTime <= now))
			{
				ally.nextGiftTime = now + 24L * 3600L * 1000L;
				state.Add(Currency.SOCIAL, 1);
				PlayerState other = c.Game.Find(ally.playerId);
				if (other != null)
				{
					PlayerMessage gift = new PlayerMessage
					{
						id = c.Game.NewId("message"), source = PlayerMessage.Source.ALLY, fromPlayerId = state.Player.id,
						title = "MessageAllyGiftTitle", description = "MessageAllyGiftDescription", timestamp = now,
						customReward = new CustomReward { entries = { new PackEntry { type = PackEntry.Type.GUARANTEED, rewardType = PackEntry.RewardType.CURRENCY, currency = Currency.ENERGY, quantity = new Int32Range { min = 1, max = 1 }, name = "RewardCurrency" } } },
					};
					other.Player.messages.Add(gift);
					other.MarkUnseen(PlayerUnseen.Type.MESSAGE, gift.id);
				}
			}
			return state.Reply();
		}

		/// <summary>POST search//facebook?token=t: there is no Facebook here; nothing is linked.</summary>
		public static object UpdateFacebookInfo(Call c)
		{
			return c.State.Reply();
		}

		/// <summary>POST search//invited/facebook?token=t&amp;ids=a,b: the invitations are counted.</summary>
		public static object InvitedFacebookAllies(Call c)
		{
			PlayerState state = c.State;
			state.Player.inviteCount += c.QueryList("ids").Count;
			return state.Reply();
		}

		/// <summary>POST advertising//iap/{playerProductId}: a real-money purchase would be checked
		/// with the billing service; there is none, so no purchase is ever verified.</summary>
		public static object PurchasedIap(Call c)
		{
			int productId = c.IntArg("playerProductId");
			if (!c.Game.Content.products.Any(p => p.id == productId))
			{
				throw ApiException.NotFound("No product " + productId);
			}
			throw ApiException.Permission("No verified purchase of product " + productId);
		}
	}
}
