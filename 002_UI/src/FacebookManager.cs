using System;
using Foundation;
using UnityEngine;

/// <summary>
/// The player's Facebook session: sign-in state, profile and feed posts. No Facebook sign-in is
/// available to this build, so after Init nobody is logged in: Profile stays null and a post
/// fails (its caller logs out and shows its "share failed" alert).
/// </summary>
public class FacebookManager : PersistentSingleton<FacebookManager>
{
	public delegate void LoginHandler(bool loggedIn);

	/// <summary>
	/// The signed-in user's Facebook profile.
	/// </summary>
	public class UserProfile
	{
		public string Id;
		public string Name;
	}

	public event LoginHandler LoginEvent;

	public bool Initialized { get; private set; }

	public bool LoggedIn
	{
		get { return Profile != null; }
	}

	public UserProfile Profile { get; private set; }

	public void Init()
	{
		if (Initialized)
		{
			return;
		}
		Initialized = true;
		Debug.Log("FacebookManager.Init(): initialized, not logged in.");
	}

	/// <summary>
	/// Shares a link on the player's feed; completes true when posted. A post needs a signed-in
	/// user, and none can sign in here, so the task faults.
	/// </summary>
	public Task<bool> Post(string link, string linkName, string linkCaption, string linkDescription, string picture, string mediaSource)
	{
		TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
		tcs.SetException(new Exception("FacebookManager.Post(): not logged in to Facebook."));
		return tcs.Task;
	}

	public void Logout()
	{
		bool wasLoggedIn = LoggedIn;
		Profile = null;
		if (wasLoggedIn && LoginEvent != null)
		{
			LoginEvent(false);
		}
	}
}
