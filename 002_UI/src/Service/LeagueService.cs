/*
 * Fetches a league's leaderboard by id with a GET on the None queue, with overrideErrorHandling
 * set.
 */
using System.Collections.Generic;
using Foundation;
using Proto;

namespace Service
{
	public class LeagueService : Service
	{
		public LeagueService (ServiceManager manager) : base (manager, "league")
		{
		}

		public Task<LeagueLeaderboard> Leaderboard(int leagueId)
		{
			return Get<LeagueLeaderboard> (ServiceManager.Queue.None, "/leaderboard/" + leagueId, new RequestOptions { overrideErrorHandling = true });
		}
	}
}
