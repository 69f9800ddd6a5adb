using System.Collections.Generic;
using Foundation;
using UnityEngine;

/// <summary>
/// Rewarded videos: the player watches one and the server grants its reward. This build has no ad
/// network, so no video is ever ready and Video answers Unavailable.
/// </summary>
public class AdManager : PersistentSingleton<AdManager>
{
	public enum AdStatus
	{
		Success,
		Aborted,
		Unavailable
	}

	/// <summary>
	/// How a video ended, and the rewards granted for it.
	/// </summary>
	public class VideoResult
	{
		public AdStatus Status;
		public List<Proto.PlayerReward> Rewards = new List<Proto.PlayerReward>();
	}

	public delegate void BusyChangeHandler(bool busy);

	public event BusyChangeHandler BusyEvent;

	public bool Initialized { get; private set; }

	/// <summary>
	/// True while a video plays.
	/// </summary>
	public bool Busy { get; private set; }

	/// <summary>
	/// True when a video can be shown now.
	/// </summary>
	public bool IsReady
	{
		get { return false; }
	}

	public void Init()
	{
		Initialized = true;
	}

	/// <summary>
	/// Plays a video for the currency's reward.
	/// </summary>
	public Task<VideoResult> Video(Proto.Currency currency)
	{
		TaskCompletionSource<VideoResult> tcs = new TaskCompletionSource<VideoResult>();
		Debug.Log("AdManager.Video(" + currency + "): no video available.");
		tcs.SetResult(new VideoResult { Status = AdStatus.Unavailable });
		return tcs.Task;
	}
}
