// Stands in for the LCD publisher SDK's wallet (namespace LCD.Bank): the player's virtual-currency
// balance at the publisher. This build has no account service: the balance is always empty (0).
using System;
using UnityStubs;

namespace LCD.Bank
{
	public class Wallet
	{
		public int balance;

		/// <summary>Answers on the next frame with an empty wallet.</summary>
		public static void GetCurrentBalance(Action<Wallet, LCDError> callback)
		{
			Loop.Post(delegate { callback(new Wallet(), null); });
		}
	}
}
