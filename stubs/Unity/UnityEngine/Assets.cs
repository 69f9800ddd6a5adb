// Stands in for Unity's engine asset classes (UnityEngine): Resources, TextAsset, AssetBundle,
// AssetBundleRequest, AsyncOperation and Caching. There are no asset files: loads answer the asset
// the host registered under that path (UnityStubs.Assets) or a blank placeholder of the asked type.
using System;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly string m_Text;
		readonly byte[] m_Bytes;

		public TextAsset() : this("") { }

		public TextAsset(string text)
		{
			m_Text = text ?? "";
			m_Bytes = System.Text.Encoding.UTF8.GetBytes(m_Text);
		}

		public string text { get { return m_Text; } }
		public byte[] bytes { get { return (byte[])m_Bytes.Clone(); } }
	}

	public static class Resources
	{
		/// <summary>The registered asset at the path, else a blank placeholder of the type (a prefab GameObject for GameObject).</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			return UnityStubs.Assets.Find(path, systemTypeInstance);
		}
	}

	/// <summary>A finished (or running) load; a yield instruction that waits for isDone.</summary>
	public class AsyncOperation : YieldInstruction, UnityStubs.IYieldWait
	{
		public virtual bool isDone { get { return true; } }
		public virtual float progress { get { return isDone ? 1f : 0f; } }

		bool UnityStubs.IYieldWait.keepWaiting { get { return !isDone; } }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		internal Object m_Asset;

		public Object asset { get { return m_Asset; } }
	}

	public class AssetBundle : Object
	{
		/// <summary>True if the host registered an asset under that name (UnityStubs.Assets.Register).</summary>
		public bool Contains(string name) { return UnityStubs.Assets.IsRegistered(name); }

		public AssetBundleRequest LoadAsync(string name, Type type)
		{
			return new AssetBundleRequest { m_Asset = UnityStubs.Assets.Find(name, type) };
		}

		public void Unload(bool unloadAllLoadedObjects) { m_Destroyed = true; }
	}

	public static class Caching
	{
		static bool s_Enabled = true;
		static int s_ExpirationDelay = 150 * 24 * 60 * 60;
		static long s_MaximumAvailableDiskSpace = 4L * 1024 * 1024 * 1024;

		public static bool ready { get { return true; } }
		public static bool enabled { get { return s_Enabled; } set { s_Enabled = value; } }

		/// <summary>Nothing is ever in the cache.</summary>
		public static bool IsVersionCached(string url, int version) { return false; }

		public static long spaceOccupied { get { return 0L; } }
		public static long spaceFree { get { return s_MaximumAvailableDiskSpace - spaceOccupied; } }
		public static long maximumAvailableDiskSpace { get { return s_MaximumAvailableDiskSpace; } set { s_MaximumAvailableDiskSpace = value; } }
		public static int expirationDelay { get { return s_ExpirationDelay; } set { s_ExpirationDelay = value; } }
	}
}

namespace UnityStubs
{
	/// <summary>Assets the host provides for Resources.Load and asset bundles, and prefabs (GameObjects outside the scene).</summary>
	public static class Assets
	{
		static readonly System.Collections.Generic.Dictionary<string, UnityEngine.Object> s_Assets = new System.Collections.Generic.Dictionary<string, UnityEngine.Object>();

		/// <summary>Resources.Load(path) and AssetBundle.LoadAsync(path) answer this asset; AssetBundle.Contains(path) is true.</summary>
		public static void Register(string path, UnityEngine.Object asset) { s_Assets[path] = asset; }

		/// <summary>A GameObject outside the scene (a prefab): never active, gets no messages; Instantiate makes live copies.</summary>
		public static UnityEngine.GameObject Prefab(string name) { return new UnityEngine.GameObject(name, false); }

		/// <summary>True if an asset is registered under the path.</summary>
		public static bool IsRegistered(string path) { return path != null && s_Assets.ContainsKey(path); }

		internal static UnityEngine.Object Find(string path, Type type)
		{
			UnityEngine.Object asset;
			if (path != null && s_Assets.TryGetValue(path, out asset) && UnityEngine.Object.IsAlive(asset) && (type == null || type.IsInstanceOfType(asset)))
				return asset;
			return Placeholder(path, type ?? typeof(UnityEngine.Object));
		}

		static UnityEngine.Object Placeholder(string path, Type type)
		{
			string name = path == null ? "" : path.Substring(path.LastIndexOf('/') + 1);
			UnityEngine.Object o;
			if (type == typeof(UnityEngine.GameObject) || type == typeof(UnityEngine.Object)) o = Prefab(name);
			else if (typeof(UnityEngine.Component).IsAssignableFrom(type) && !type.IsAbstract && !typeof(UnityEngine.Transform).IsAssignableFrom(type))
				return Prefab(name).AddComponent(type);
			else if (type == typeof(UnityEngine.Texture) || type == typeof(UnityEngine.Texture2D)) o = new UnityEngine.Texture2D(2, 2);
			else if (type == typeof(UnityEngine.Material)) o = new UnityEngine.Material((UnityEngine.Shader)null);
			else if (typeof(UnityEngine.Object).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
				o = (UnityEngine.Object)Activator.CreateInstance(type);
			else return null;
			o.name = name;
			return o;
		}
	}
}
