// Stands in for the LCD publisher SDK's VCBundle (namespace LCD.Bank): a virtual-currency bundle
// sold for real money. The list is a small catalogue of the stand-in's own; there is no
// billing behind it, so a purchase never goes through (it ends with a HANDLED error and no charge).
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

		/// <summary>The bundles the stand-in lists.</summary>
		static readonly VCBundle[] s_Catalogue =
		{
			new VCBundle { sku = "emeralds_100", price = 0.99, displayPrice = "$0.99", value = 100 },
			new VCBundle { sku = "emeralds_550", price = 4.99, displayPrice = "$4.99", value = 550 },
		};

		/// <summary>Answers on the next frame with the catalogue.</summary>
		public static void GetAsList(Action<List<VCBundle>, LCDError> callback)
		{
			Loop.Post(delegate { callback(new List<VCBundle>(s_Catalogue), null); });
		}

		/// <summary>Answers on the next frame: not bought, no wallet.</summary>
		public void Purchase(Action<Wallet, LCDError> callback)
		{
			Loop.Post(delegate { callback(null, new LCDError(LCDError.ErrorType.HANDLED, "Purchases are not available.")); });
		}
	}
}
