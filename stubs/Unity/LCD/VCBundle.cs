// Stands in for the LCD publisher SDK's VCBundle (namespace LCD.Bank): a virtual-currency bundle
// sold for real money. This build sells nothing: the list is empty and a purchase never goes
// through (it ends with a HANDLED error and no charge).
using System;
using System.Collections.Generic;
using UnityStubs;

namespace LCD.Bank
{
	public class VCBundle
	{
		public string sku;
		/// <summary>The price in the store's currency.</summary>
		public double price;
		/// <summary>The price as the store shows it, with its currency sign.</summary>
		public string displayPrice;
		/// <summary>The amount of virtual currency the bundle gives.</summary>
		public int value;

		/// <summary>Answers on the next frame with an empty list.</summary>
		public static void GetAsList(Action<List<VCBundle>, LCDError> callback)
		{
			Loop.Post(delegate { callback(new List<VCBundle>(), null); });
		}

		/// <summary>Answers on the next frame: not bought, no wallet.</summary>
		public void Purchase(Action<Wallet, LCDError> callback)
		{
			Loop.Post(delegate { callback(null, new LCDError(LCDError.ErrorType.HANDLED, "Purchases are not available.")); });
		}
	}
}
