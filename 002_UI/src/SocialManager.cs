using UnityEngine;

/// <summary>
/// The platform's social service (Game Center, Google Play games). This build has no such
/// service: Init completes at once and sign-in never authenticates.
/// </summary>
public class SocialManager : PersistentSingleton<SocialManager>
{
	public bool Initialized { get; private set; }

	public bool Authenticated { get; private set; }

	public void Init()
	{
		Initialized = true;
	}

	public void SignIn()
	{
		Debug.Log("SocialManager.SignIn(): no social service on this platform.");
		Authenticated = false;
	}

	public void SignOut()
	{
		Authenticated = false;
	}
}
