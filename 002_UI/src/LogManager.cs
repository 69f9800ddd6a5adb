using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using BestHTTP;
using UnityEngine;

/// <summary>
/// Keeps the game's recent log lines for support: Settings copies them to the clipboard. The
/// config's "log" section filters them (IncludeFilter / ExcludeFilter, regular expressions) and,
/// with RemoteEnabled, sends them in batches to its Url.
/// </summary>
public class LogManager : PersistentSingleton<LogManager>
{
	private const int MaxLines = 500;
	private const float SendInterval = 10f;

	private readonly List<string> _lines = new List<string>();
	private readonly List<string> _unsent = new List<string>();
	private readonly object _lock = new object();
	private LogConfig _config;
	private Regex _include;
	private Regex _exclude;
	private bool _initialized;
	private float _nextSend;

	protected override void Awake()
	{
		// Kept through a reload, so the log of the run that failed can still be copied.
		IncludeInDestroyAll = false;
		base.Awake();
	}

	/// <summary>
	/// Starts recording at once; the filters and remote log apply once the config is in.
	/// </summary>
	public void Init()
	{
		if (_initialized)
		{
			return;
		}
		_initialized = true;
		Application.RegisterLogCallback(OnLog);
		ConfigManager.Instance.WhenReady().ContinueWith(t =>
		{
			if (t.IsFaulted)
			{
				return;
			}
			LogConfig config = new LogConfig();
			try
			{
				t.Result.LoadSection("log", config);
				_include = string.IsNullOrEmpty(config.IncludeFilter) ? null : new Regex(config.IncludeFilter);
				_exclude = string.IsNullOrEmpty(config.ExcludeFilter) ? null : new Regex(config.ExcludeFilter);
			}
			catch (Exception e)
			{
				Debug.LogWarning("LogManager.Init(): bad log config: " + e.Message);
				return;
			}
			_config = config;
		});
	}

	/// <summary>
	/// Puts the recorded lines on the clipboard.
	/// </summary>
	public void CopyToClipboard()
	{
		string text;
		lock (_lock)
		{
			text = string.Join("\n", _lines.ToArray());
		}
		UniPasteBoard.SetClipBoardString(text);
	}

	private void OnLog(string condition, string stackTrace, LogType type)
	{
		string line = DateTime.UtcNow.ToString("HH:mm:ss.fff") + " " + type + ": " + condition;
		if (_include != null && !_include.IsMatch(line))
		{
			return;
		}
		if (_exclude != null && _exclude.IsMatch(line))
		{
			return;
		}
		lock (_lock)
		{
			_lines.Add(line);
			if (_lines.Count > MaxLines)
			{
				_lines.RemoveAt(0);
			}
			if (_config != null && _config.RemoteEnabled)
			{
				_unsent.Add(line);
			}
		}
	}

	private void Update()
	{
		if (_config == null || !_config.RemoteEnabled || string.IsNullOrEmpty(_config.Url) || Time.realtimeSinceStartup < _nextSend)
		{
			return;
		}
		_nextSend = Time.realtimeSinceStartup + SendInterval;
		string text;
		lock (_lock)
		{
			if (_unsent.Count == 0)
			{
				return;
			}
			text = string.Join("\n", _unsent.ToArray());
			_unsent.Clear();
		}
		HTTPRequest request = new HTTPRequest(new Uri(_config.Url), HTTPMethods.Post);
		request.DisableCache = true;
		request.SetHeader("Content-Type", "text/plain");
		request.RawData = Encoding.UTF8.GetBytes(text);
		request.Send();
	}
}
