/// <summary>
/// Flags read per request by ServiceManager; both default to false.
/// </summary>
public class RequestOptions {
	public bool excludeFromActiveCount; // don't include this request in the count of active requests. use for background calls only.
	public bool overrideErrorHandling; // don't run the default error handling from the service manager, just send the tagged exception to the calling code instead.
}
