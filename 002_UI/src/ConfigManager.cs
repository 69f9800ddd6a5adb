/*
 * Fetches the remote config over HTTP and parses it into a Config. Start fills one shared
 * completion source that WhenReady exposes, while Latest starts a fresh request with its own task.
 * Every successful load replaces the Config property, and a request or parse failure faults the
 * task.
 */
using Foundation;
using Service;

public class ConfigManager : PersistentSingleton<ConfigManager> {
    const string ConfigURL = "http://content.example/puzzlelegends/config/1.17_3392a281055526a95e149881dab2e79e";

    private TaskCompletionSource<Config> _ready;

    public Config Config { get; private set; }

    /// <summary>
    /// Created lazily, so WhenReady works even if called before Start.
    /// </summary>
    private TaskCompletionSource<Config> Ready
    {
        get { return _ready ?? (_ready = new TaskCompletionSource<Config>()); }
    }

    private void Start()
    {
        Load(Ready);
    }

    public Task<Config> WhenReady()
    {
        return Ready.Task;
    }

    public Task<Config> Latest()
    {
        TaskCompletionSource<Config> tcs = new TaskCompletionSource<Config>();

        Load(tcs);

        return tcs.Task;
    }

    private void Load(TaskCompletionSource<Config> tcs)
    {
        BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest(new System.Uri(ConfigURL));
        // Caching is disabled so every load, including Latest, reads the current server copy.
        request.DisableCache = true;
        ServiceManager.Instance.CallService<BestHTTP.HTTPResponse>(ServiceManager.Queue.None, request).ContinueWith((task) =>
        {
            if (task.IsFaulted)
            {
                tcs.SetException(task.Exception);
            }
            else
            {
                // The Config is assigned before the result is set, so awaiting callers see the
                // property already updated.
                try
                {
                    // Save
                    BestHTTP.HTTPResponse response = task.Result;
                    Config = new Config(response.DataAsText);

                    // Done
                    tcs.SetResult(Config);
                }
                catch (System.Exception e)
                {
                    tcs.SetException(e);
                }
            }
        });
    }
}
