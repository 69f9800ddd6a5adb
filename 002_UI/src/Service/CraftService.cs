/*
 * Wraps the craft endpoints as asynchronous requests: fetching a craft spec for an item,
 * committing a craft, and pricing and committing a salvage of several items at once. Every request
 * sets overrideErrorHandling, and all but the spec lookup go on the Player queue.
 */
using System.Collections.Generic;
using System.Text;
using Foundation;
using Proto;

namespace Service
{
	public class CraftService : Service
	{

		public CraftService (ServiceManager manager) : base (manager, "craft")
		{
				
		}

		/* You can craft some items if you have the items and materials required.
		 */

		public Task<CraftSpec> SpecCraft(string itemId)
		{
			return Get<CraftSpec> (ServiceManager.Queue.None, "/spec/" + itemId, new RequestOptions { overrideErrorHandling = true });
		}

		public Task<PlayerOrPatch> Craft(string itemId)
		{
			return Post<PlayerOrPatch> (ServiceManager.Queue.Player, "/commit/" + itemId, null, new RequestOptions { overrideErrorHandling = true });
		}

		public Task<CurrencyAmount> SalvageCost(List<string> itemIds)
		{
			return Get<CurrencyAmount> (ServiceManager.Queue.Player, "/salvage/cost?itemIds=" + ConvertToCSV(itemIds), new RequestOptions { overrideErrorHandling = true });
		}
		
		public Task<SalvageResult> Salvage(List<string> itemIds)
		{
			var idString = ConvertToCSV (itemIds);
			return Post<SalvageResult> (ServiceManager.Queue.Player, "/salvage/commit?itemIds=" + idString, null, new RequestOptions { overrideErrorHandling = true });
		}

		/// <summary>
		/// Joins ids with commas and no escaping, so ["a","b","c"] gives "a,b,c" and an empty list
		/// gives an empty string. A comma is added only once the builder is non-empty, so ["", "b"]
		/// gives "b".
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
