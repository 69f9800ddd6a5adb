// Stands in for Unity's engine class WWW (UnityEngine): an HTTP GET run in the background with
// System.Net.Http (honouring HTTP_PROXY); a yield instruction that waits until it is done.
// LoadFromCacheOrDownload downloads the file and answers a blank AssetBundle (no bundle is read).
using System;
using System.Net.Http;
using System.Threading;

namespace UnityEngine
{
	public sealed class WWW : IDisposable, UnityStubs.IYieldWait
	{
		static readonly HttpClient s_Client = new HttpClient();

		readonly string m_Url;
		readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
		volatile bool m_Done;
		byte[] m_Bytes = new byte[0];
		string m_Error;
		AssetBundle m_AssetBundle;
		bool m_IsBundle;
		Texture2D m_Texture;

		public WWW(string url)
		{
			m_Url = url;
			UnityStubs.Loop.BeginWork();
			Fetch();
		}

		async void Fetch()
		{
			try
			{
				using (HttpResponseMessage response = await s_Client.GetAsync(m_Url, m_Cancel.Token).ConfigureAwait(false))
				{
					m_Bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				m_Error = e is OperationCanceledException ? "aborted" : e.Message;
			}
			finally
			{
				m_Done = true;
				UnityStubs.Loop.EndWork();
			}
		}

		/// <summary>Downloads the bundle file (nothing is cached); once it has come, assetBundle is a blank AssetBundle named by the URL.</summary>
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			return new WWW(url) { m_IsBundle = true };
		}

		public string url { get { return m_Url; } }
		public bool isDone { get { return m_Done; } }
		public float progress { get { return m_Done ? 1f : 0f; } }

		/// <summary>Null on success, else the failure ("404 Not Found", a network message).</summary>
		public string error { get { return m_Done ? m_Error : null; } }

		public byte[] bytes { get { return m_Done ? m_Bytes : new byte[0]; } }
		public string text { get { return m_Done ? System.Text.Encoding.UTF8.GetString(m_Bytes) : ""; } }
		public AssetBundle assetBundle
		{
			get
			{
				if (m_IsBundle && m_Done && m_Error == null && (object)m_AssetBundle == null) m_AssetBundle = new AssetBundle { name = m_Url };
				return m_AssetBundle;
			}
		}

		/// <summary>A texture sized from the downloaded PNG/JPEG header (8x8 when it is not an image, as Unity's placeholder).</summary>
		public Texture2D texture
		{
			get
			{
				if (!m_Done) return null;
				if (m_Texture == null)
				{
					int w, h;
					if (!ImageSize(m_Bytes, out w, out h)) { w = 8; h = 8; }
					m_Texture = new Texture2D(w, h);
					m_Texture.name = m_Url;
				}
				return m_Texture;
			}
		}

		public Texture2D textureNonReadable { get { return texture; } }

		public void Dispose()
		{
			if (!m_Done) m_Cancel.Cancel();
		}

		bool UnityStubs.IYieldWait.keepWaiting { get { return !m_Done; } }

		static bool ImageSize(byte[] b, out int width, out int height)
		{
			width = height = 0;
			if (b.Length >= 24 && b[0] == 0x89 && b[1] == (byte)'P' && b[2] == (byte)'N' && b[3] == (byte)'G')
			{
				width = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19];
				height = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
				return true;
			}
			if (b.Length >= 4 && b[0] == 0xFF && b[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < b.Length)
				{
					if (b[i] != 0xFF) { i++; continue; }
					byte marker = b[i + 1];
					int length = (b[i + 2] << 8) | b[i + 3];
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					{
						height = (b[i + 5] << 8) | b[i + 6];
						width = (b[i + 7] << 8) | b[i + 8];
						return true;
					}
					i += 2 + length;
				}
			}
			return false;
		}
	}
}
