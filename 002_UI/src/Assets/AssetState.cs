namespace Assets
{
    /// <summary>
    /// An asset starts Unloaded and moves once to Loading, then to Loaded or Error.
    /// </summary>
    public enum AssetState
    {
        Unloaded,
        Loading,
        Loaded,
        Error
    }
}
