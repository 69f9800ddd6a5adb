/*
 * Wraps an ImageLink as a bindable data context that downloads its image on demand and exposes the
 * texture, address and loading state as EZData properties. Load starts LoadRoutine on TaskManager
 * only when no texture is held and the link has a non-empty url. The routine sets Loading, polls
 * the WWW request each frame, and on success stores the non-readable texture and sets Loaded.
 * Cleanup sets the disposed flag, which makes a running download stop polling and drop its result,
 * and destroys any texture already held.
 */
using Foundation;
using Proto;
using System;
using System.Collections;
using UnityEngine;

namespace UI
{
	public class ImageLinkContext : EZData.Context
	{
		private readonly ImageLink _imageLink;

		/// <summary>
		/// Set by Cleanup and checked by LoadRoutine on every frame; once true, a pending download
		/// is abandoned and its texture is never assigned.
		/// </summary>
		private bool _disposed;

		private readonly EZData.Property<Texture2D> _privateTextureProperty = new EZData.Property<Texture2D>();

		private readonly EZData.Property<string> _privateAddressProperty = new EZData.Property<string>();

		private readonly EZData.Property<bool> _privateLoadingProperty = new EZData.Property<bool>();

		private readonly EZData.Property<bool> _privateLoadedProperty = new EZData.Property<bool>();

		public ImageLinkContext(ImageLink imageLink)
		{
			this._imageLink = imageLink;
			this.Address = imageLink.address;
		}

		public EZData.Property<Texture2D> TextureProperty
		{
			get
			{
				return this._privateTextureProperty;
			}
		}

		public Texture2D Texture
		{
			get
			{
				return this.TextureProperty.GetValue();
			}
			set
			{
				this.TextureProperty.SetValue(value);
			}
		}

		public EZData.Property<string> AddressProperty
		{
			get
			{
				return this._privateAddressProperty;
			}
		}

		public string Address
		{
			get
			{
				return this.AddressProperty.GetValue();
			}
			set
			{
				this.AddressProperty.SetValue(value);
			}
		}

		public EZData.Property<bool> LoadingProperty
		{
			get
			{
				return this._privateLoadingProperty;
			}
		}

		public bool Loading
		{
			get
			{
				return this.LoadingProperty.GetValue();
			}
			set
			{
				this.LoadingProperty.SetValue(value);
			}
		}

		public EZData.Property<bool> LoadedProperty
		{
			get
			{
				return this._privateLoadedProperty;
			}
		}

		public bool Loaded
		{
			get
			{
				return this.LoadedProperty.GetValue();
			}
			set
			{
				this.LoadedProperty.SetValue(value);
			}
		}

		public void Cleanup()
		{
			this._disposed = true;
			if (this.Texture != null)
			{
				UnityEngine.Object.Destroy(this.Texture);
			}
		}

		public void Load()
		{
			// A held texture means the image is already loaded, so repeated Load calls start no
			// second download.
			if (this.Texture != null)
			{
				return;
			}
			if (this._imageLink == null)
			{
				return;
			}
			if (string.IsNullOrEmpty(this._imageLink.url))
			{
				return;
			}
			TaskManager.StartRoutine(this.LoadRoutine());
		}

		private IEnumerator LoadRoutine()
		{
			this.Loading = true;
			using (WWW www = new WWW(this._imageLink.url))
			{
				while (!www.isDone && !this._disposed)
				{
					yield return 0;
				}
				// Loading is cleared whether the request finished, failed or was abandoned; a
				// failed request leaves Loaded false and Texture null.
				this.Loading = false;
				if (this._disposed)
				{
					www.Dispose();
				}
				else if (string.IsNullOrEmpty(www.error))
				{
					this.Texture = www.textureNonReadable;
					this.Loaded = true;
				}
			}
			yield break;
		}
	}
}
