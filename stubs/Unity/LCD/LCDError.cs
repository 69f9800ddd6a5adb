// Stands in for the LCD publisher SDK's LCDError (namespace LCD): the error an SDK call reports.
namespace LCD
{
	public class LCDError
	{
		public enum ErrorType
		{
			/// <summary>The SDK dealt with it (told the user, or the user cancelled).</summary>
			HANDLED,
			UNHANDLED,
			/// <summary>Temporary; the call may succeed later.</summary>
			RETRYABLE,
		}

		public ErrorType errorType;
		public string errorMessage;

		public LCDError(ErrorType errorType, string errorMessage)
		{
			this.errorType = errorType;
			this.errorMessage = errorMessage;
		}

		public override string ToString()
		{
			return errorType + ": " + errorMessage;
		}
	}
}
