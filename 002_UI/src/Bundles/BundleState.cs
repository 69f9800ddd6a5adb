namespace Bundles
{
    /// <summary>
    /// A bundle starts Unloaded; each load attempt sets Loading, and ends in Loaded or Error.
    /// </summary>
    public enum BundleState
    {
        Unloaded,
        Loading,
        Loaded,
        Error
    }
}
