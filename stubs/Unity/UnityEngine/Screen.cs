// Stands in for Unity's engine classes Screen, SystemInfo and LayerMask and the enums
// ScreenOrientation and DeviceType (UnityEngine). The screen is a 640x960 portrait phone unless the
// host sets UnityStubs.HostApp.ScreenWidth/ScreenHeight; system values come from this machine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ScreenOrientation
	{
		Unknown = 0,
		Portrait = 1,
		PortraitUpsideDown = 2,
		LandscapeLeft = 3,
		LandscapeRight = 4,
		AutoRotation = 5,
	}

	public enum DeviceType
	{
		Unknown = 0,
		Handheld = 1,
		Console = 2,
		Desktop = 3,
	}

	public static class Screen
	{
		static ScreenOrientation s_Orientation = ScreenOrientation.Portrait;
		static int s_SleepTimeout = -2;

		public static int width { get { return UnityStubs.HostApp.ScreenWidth; } }
		public static int height { get { return UnityStubs.HostApp.ScreenHeight; } }
		public static float dpi { get { return UnityStubs.HostApp.ScreenDpi; } }

		/// <summary>-1 never sleep, -2 system setting, else seconds.</summary>
		public static int sleepTimeout { get { return s_SleepTimeout; } set { s_SleepTimeout = value; } }

		public static ScreenOrientation orientation { get { return s_Orientation; } set { s_Orientation = value; } }

		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
	}

	/// <summary>Facts about this machine, read from the runtime.</summary>
	public static class SystemInfo
	{
		static string s_DeviceId;

		/// <summary>A SHA-1 hex string derived from the machine, the user and the PlayerPrefs file: stable across runs.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (s_DeviceId == null)
				{
					string seed = Environment.MachineName + "|" + Environment.UserName + "|" + PlayerPrefs.FilePath;
					byte[] hash = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(seed));
					s_DeviceId = Convert.ToHexString(hash).ToLowerInvariant();
				}
				return s_DeviceId;
			}
		}

		public static string deviceModel { get { return System.Runtime.InteropServices.RuntimeInformation.OSArchitecture + " PC"; } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static DeviceType deviceType { get { return DeviceType.Desktop; } }
		public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static string processorType { get { return System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString(); } }

		/// <summary>Memory available to this process in MB.</summary>
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }

		// No GPU is used: the graphics values describe a null device.
		public static int graphicsDeviceID { get { return 0; } }
		public static string graphicsDeviceName { get { return "Null Device"; } }
		public static string graphicsDeviceVendor { get { return "Unknown"; } }
		public static int graphicsDeviceVendorID { get { return 0; } }
		public static string graphicsDeviceVersion { get { return "NULL 1.0 [1.0]"; } }
		public static int graphicsMemorySize { get { return 0; } }
		public static int graphicsPixelFillrate { get { return -1; } }
		public static int graphicsShaderLevel { get { return 30; } }
		public static int maxTextureSize { get { return 4096; } }
	}

	public struct LayerMask
	{
		static readonly Dictionary<string, int> s_Layers = new Dictionary<string, int>
		{
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
		};

		/// <summary>Unity's built-in layers keep their numbers; other names get 8, 9, ... in the order first asked (the project's layers).</summary>
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			lock (s_Layers)
			{
				int layer;
				if (s_Layers.TryGetValue(layerName, out layer)) return layer;
				layer = 8 + s_Layers.Count - 5;
				if (layer > 31) return -1;
				s_Layers[layerName] = layer;
				return layer;
			}
		}
	}
}
