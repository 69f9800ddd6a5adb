using System.Collections;
using EZData;
using Foundation;
using UnityEngine;

namespace UI
{
	/// <summary>
	/// Another player's Facebook identity on an ally row: the user id and, once the row is shown,
	/// the profile picture. The picture is fetched only while the local player is logged in to
	/// Facebook, once per context.
	/// </summary>
	public class FacebookUserContext : Context
	{
		private const string PictureUrlFormat = "https://graph.facebook.com/{0}/picture?type=square";

		private readonly bool _loadPicture;
		private bool _pictureRequested;
		private bool _disposed;

		private readonly Property<string> _privateUserIdProperty = new Property<string>();
		public Property<string> UserIdProperty { get { return _privateUserIdProperty; } }
		public string UserId { get { return UserIdProperty.GetValue(); } set { UserIdProperty.SetValue(value); } }

		private readonly Property<Texture2D> _privatePictureProperty = new Property<Texture2D>();
		public Property<Texture2D> PictureProperty { get { return _privatePictureProperty; } }
		public Texture2D Picture { get { return PictureProperty.GetValue(); } set { PictureProperty.SetValue(value); } }

		private readonly Property<bool> _privateHasPictureProperty = new Property<bool>();
		public Property<bool> HasPictureProperty { get { return _privateHasPictureProperty; } }
		public bool HasPicture { get { return HasPictureProperty.GetValue(); } set { HasPictureProperty.SetValue(value); } }

		public FacebookUserContext(string userId, bool loadPicture)
		{
			UserId = userId;
			_loadPicture = loadPicture;
		}

		public void OnShow()
		{
			if (!_loadPicture || _pictureRequested || _disposed || string.IsNullOrEmpty(UserId))
			{
				return;
			}

			if (!PersistentSingleton<FacebookManager>.HasExistingInstance || !PersistentSingleton<FacebookManager>.Instance.LoggedIn)
			{
				return;
			}

			_pictureRequested = true;
			TaskManager.StartRoutine(LoadPictureRoutine());
		}

		/// <summary>
		/// Stops a running fetch and frees the picture.
		/// </summary>
		public void Cleanup()
		{
			_disposed = true;
			if (Picture != null)
			{
				Object.Destroy(Picture);
				Picture = null;
				HasPicture = false;
			}
		}

		private IEnumerator LoadPictureRoutine()
		{
			using (WWW www = new WWW(string.Format(PictureUrlFormat, UserId)))
			{
				while (!www.isDone && !_disposed)
				{
					yield return 0;
				}

				// A failed fetch leaves the row without a picture.
				if (!_disposed && string.IsNullOrEmpty(www.error))
				{
					Picture = www.textureNonReadable;
					HasPicture = Picture != null;
				}
			}
		}
	}
}
