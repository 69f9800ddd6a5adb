using Foundation;
using Proto;

namespace Service
{
	public class AdvertisingService : Service
	{
		public AdvertisingService (ServiceManager manager) : base (manager, "advertising")
		{
		}

		/// <summary>
		/// Reports a finished in-app purchase of the product. It is best effort: the caller keeps
		/// its result when this fails, so no error dialog is shown.
		/// </summary>
		public Task<PlayerOrPatch> PurchasedIap(int playerProductId)
		{
			return Post<PlayerOrPatch> (ServiceManager.Queue.Player, "/iap/" + playerProductId, null, new RequestOptions { overrideErrorHandling = true });
		}
	}
}
