// Stands in for the LCD publisher SDK's entry point (namespace LCD): session start, pause/resume,
// analytics events and the sandbox flag. This build has no account service: it signs nobody in.
// Init (and Resume after Init) reports, on the next frame, a session error of type UNHANDLED
// through EventHandler.OnSessionError; OnSessionUpdate is never called. IsSandbox is false.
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
			ReportNoSession();
		}

		public static void Pause()
		{
		}

		/// <summary>Tries the session again, which fails again.</summary>
		public static void Resume()
		{
			ReportNoSession();
		}

		/// <summary>Publisher analytics; this build sends nothing.</summary>
		public static void ReportEvent(string category, string id, object value, string payloadJson, string playerStateJson)
		{
		}

		public static bool IsSandbox()
		{
			return false;
		}

		static void ReportNoSession()
		{
			EventHandler handler = s_Handler;
			if (handler == null) return;
			Loop.Post(delegate
			{
				handler.OnSessionError(new LCDError(LCDError.ErrorType.UNHANDLED, "No account service: not signed in."));
			});
		}
	}
}
