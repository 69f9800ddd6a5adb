namespace Bundles
{
    /// <summary>
    /// The manager is Loading from Awake until the preload settles in Loaded or Error.
    /// </summary>
    public enum BundleManagerState
    {
        Loading,
        Loaded,
        Error
    }
}
