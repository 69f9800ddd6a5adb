// Stands in for the LCD publisher SDK's entry point (namespace LCD): session start, pause/resume,
// analytics events and the sandbox flag. This build has no account service behind it: Init (and
// Resume after Init) signs in, on the next frame, a plain publisher user with no credentials (no
// access token) through EventHandler.OnSessionUpdate. IsSandbox is false.
using UnityStubs;

namespace LCD
{
	public static class LCDSDK
	{
		/// <summary>The SDK's callbacks to the game; they may come from any thread.</summary>
		public interface EventHandler
		{
			void OnSessionUpdate(string accessToken, LCD.User.User user);
			void OnSessionError(LCDError error);
			void OnSDKWebViewProcess(SDKWebViewProcess process);
			void OnRemoteMessage(string message, string extra);
		}

		/// <summary>A step of the SDK's web view (sign-in, store pages); this build opens none.</summary>
		public class SDKWebViewProcess
		{
		}

		static EventHandler s_Handler;

		public static void Init(EventHandler handler, bool autoLogin)
		{
			s_Handler = handler;
			SignIn();
		}

		public static void Pause()
		{
		}

		/// <summary>Starts the session again: the plain user is signed in again.</summary>
		public static void Resume()
		{
			SignIn();
		}

		/// <summary>Publisher analytics; this build sends nothing.</summary>
		public static void ReportEvent(string category, string id, object value, string payloadJson, string playerStateJson)
		{
		}

		public static bool IsSandbox()
		{
			return false;
		}

		static void SignIn()
		{
			EventHandler handler = s_Handler;
			if (handler == null) return;
			Loop.Post(delegate
			{
				handler.OnSessionUpdate(null, new LCD.User.User { userId = 1 });
			});
		}
	}
}
