// Stands in for the LCD publisher SDK's User (namespace LCD.User): the signed-in publisher account.
// The plain user that LCDSDK signs in has no account behind it: account calls fail (UNHANDLED).
using System;
using UnityStubs;

namespace LCD.User
{
	public class User
	{
		public long userId;

		public void LinkAccount(Action<LCDError> callback)
		{
			Loop.Post(delegate { callback(NoAccount()); });
		}

		/// <summary>The callback gets the new and the old user id.</summary>
		public void LoadAccount(Action<long, long, LCDError> callback)
		{
			Loop.Post(delegate { callback(userId, userId, NoAccount()); });
		}

		public void OpenInvitationUI(Action<LCDError> callback)
		{
			Loop.Post(delegate { callback(NoAccount()); });
		}

		static LCDError NoAccount()
		{
			return new LCDError(LCDError.ErrorType.UNHANDLED, "No account service.");
		}
	}
}
