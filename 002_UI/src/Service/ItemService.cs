/*
 * Issues item requests on the Player queue: a plain update, currency and pack purchases, a pack
 * reset by DELETE, and claims for messages, achievement rewards, login rewards and campaign
 * rewards. Purchases and claims set overrideErrorHandling, while Update and ResetPack pass no
 * options. Lists of ids are joined into a single comma-separated ids query value by ConvertToCSV.
 */
using System.Collections.Generic;
using System.Text;
using Foundation;
using Proto;

namespace Service
{
	public class ItemService : Service
	{

		public ItemService (ServiceManager manager) : base (manager, "item")
		{

		}
		public Task<PlayerOrPatch> Update()
		{
			return Post<PlayerOrPatch> (ServiceManager.Queue.Player, "/update", null); 
		}

		public Task<PlayerOrPatch> PurchaseCurrency(int productId, CurrencyAmount purchaseCurrency)
		{
			return Post<PlayerOrPatch> (ServiceManager.Queue.Player, "/currency/purchase/" + productId, purchaseCurrency, new RequestOptions { overrideErrorHandling = true });
		}
		/// <summary>
		/// additionalOpens is always sent, so productId 7 with the default posts to
		/// /pack/purchase/7?additional=0 and sends the currency amount as the body.
		/// </summary>
		public Task<PlayerPackOpenResult> PurchasePack(int productId, CurrencyAmount purchaseCurrency, int additionalOpens = 0)
		{
			return Post<PlayerPackOpenResult> (ServiceManager.Queue.Player, "/pack/purchase/" + productId + "?additional=" + additionalOpens, purchaseCurrency, new RequestOptions { overrideErrorHandling = true }); 
		}

		public Task<PlayerPackResult> ResetPack(int packId)
		{
			return Delete<PlayerPackResult> (ServiceManager.Queue.Player, "/pack/" + packId); 
		}

		public Task<PlayerPackOpenResult> ClaimMessages(IEnumerable<string> messageIds)
		{
			return Post<PlayerPackOpenResult> (ServiceManager.Queue.Player, "/message/claim?ids=" + ConvertToCSV(messageIds), null, new RequestOptions { overrideErrorHandling = true });
		}

		public Task<PlayerPackOpenResult> ClaimAchievementRewards(IEnumerable<string> achievementIds)
		{
			return Post<PlayerPackOpenResult> (ServiceManager.Queue.Player, "/achievement/claim?ids=" + ConvertToCSV(achievementIds), null, new RequestOptions { overrideErrorHandling = true });
		}

		public Task<PlayerPackOpenResult> ClaimLoginRewards()
		{
			return Post<PlayerPackOpenResult> (ServiceManager.Queue.Player, "/loginrewards/claim", null, new RequestOptions { overrideErrorHandling = true });
		}

		public Task<PlayerPackOpenResult> ClaimCampaignRewards(int campaignId, bool completedReward, bool perfectedReward)
		{
			// The flags are written as lowercase literals, so campaign 3 with only the completed
			// reward gives /campaign/claim/3?completed=true&perfected=false.
			var url = "/campaign/claim/" + campaignId + "?completed=" + (completedReward ? "true" : "false") + "&perfected=" + (perfectedReward ? "true" : "false");
			return Post<PlayerPackOpenResult> (ServiceManager.Queue.Player, url, null, new RequestOptions { overrideErrorHandling = true });
		}

		/// <summary>
		/// Puts a comma before each id after the builder becomes non-empty, so ["x","y"] gives
		/// "x,y" and no ids give an empty string.
		/// </summary>
		private string ConvertToCSV(IEnumerable<string> ids) 
		{
			var sb = new StringBuilder();
			foreach (var s in ids) 
			{
				if (sb.Length > 0) 
				{
					sb.Append(",");
				}
				sb.Append(s);
			}
			return sb.ToString();
		}
		
	}
}
