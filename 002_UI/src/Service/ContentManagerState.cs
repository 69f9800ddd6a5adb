/*
 * Load states, from Unloaded through Loading to Loaded, plus an Error state.
 */
namespace Service {
    public enum ContentManagerState {
            Unloaded,
            Loading,
            Loaded,
            Error
        };
}
