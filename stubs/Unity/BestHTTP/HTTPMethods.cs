// Stands in for the Best HTTP asset's HTTPMethods and HTTPRequestStates (namespace BestHTTP).
namespace BestHTTP
{
	public enum HTTPMethods
	{
		Get,
		Head,
		Post,
		Put,
		Delete,
		Patch,
	}

	public enum HTTPRequestStates
	{
		/// <summary>Made, not sent yet.</summary>
		Initial,
		/// <summary>Sent, waiting for a free connection.</summary>
		Queued,
		/// <summary>On the wire.</summary>
		Processing,
		/// <summary>A response arrived (any status code): Response is set.</summary>
		Finished,
		/// <summary>No response: Exception is set.</summary>
		Error,
		/// <summary>Aborted by the caller.</summary>
		Aborted,
		/// <summary>The connection could not be made in time (20 s).</summary>
		ConnectionTimedOut,
		/// <summary>No complete response within Timeout.</summary>
		TimedOut,
	}
}
