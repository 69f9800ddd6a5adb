using System;
using Proto;
using UnityEngine;

namespace Service
{
	/// <summary>
	/// Logs the device in at Start. The login reply gives the user id and the server time, from
	/// which GetServerTime counts on.
	/// </summary>
	public class UserManager : PersistentSingleton<UserManager>
	{
		private const string UserIdKey = "UserManager.UserId";

		private static string _savedUserId;

		private long _loginServerSeconds;
		private float _loginRealtime;

		public event System.Action LoginEvent;

		public bool LoggedIn { get; private set; }

		public string UserId { get; private set; }

		/// <summary>
		/// The user id of the last login on this device, kept in PlayerPrefs; empty before the
		/// first one.
		/// </summary>
		public static string SavedUserId
		{
			get
			{
				if (string.IsNullOrEmpty(_savedUserId))
				{
					_savedUserId = PlayerPrefs.GetString(UserIdKey);
				}
				return _savedUserId;
			}
		}

		void Start()
		{
			Login();
		}

		/// <summary>
		/// The reply is an IdValue: value is the user id, id the server time in Unix seconds.
		/// </summary>
		void Login()
		{
			Debug.Log("UserManager.Login(): logging in.. [deviceId:" + SystemInfo.deviceUniqueIdentifier + "]");
			ServiceManager.Instance.Post<IdValue>(ServiceManager.Queue.None, "user//login?deviceId=" + SystemInfo.deviceUniqueIdentifier).ContinueWith(t =>
			{
				if (t.IsFaulted)
				{
					Debug.LogWarning("UserManager.Login(): failed: " + t.Exception.Message);
					return;
				}
				_loginServerSeconds = t.Result.id;
				_loginRealtime = Time.realtimeSinceStartup;
				UserId = t.Result.value;
				_savedUserId = UserId;
				PlayerPrefs.SetString(UserIdKey, UserId);
				LoggedIn = true;
				Debug.Log("UserManager.Login(): OK [userId:" + UserId + "]");
				if (LoginEvent != null)
				{
					LoginEvent();
				}
			});
		}

		/// <summary>
		/// The server time at login plus the time run since, in UTC. Before login it is the
		/// device's clock.
		/// </summary>
		public DateTime GetServerTime()
		{
			if (!LoggedIn)
			{
				return DateTime.UtcNow;
			}
			double elapsed = Time.realtimeSinceStartup - _loginRealtime;
			return Timestamp.GetDateTime(_loginServerSeconds * 1000L + (long)(elapsed * 1000.0));
		}
	}
}
