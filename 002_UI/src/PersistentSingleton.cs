using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What all PersistentSingleton&lt;T&gt; share: they survive scene loads, and DestroyAll removes
/// those that are IncludeInDestroyAll, so a reload starts them afresh.
/// </summary>
public abstract class PersistentSingleton : MonoBehaviour
{
	private static readonly List<PersistentSingleton> all = new List<PersistentSingleton>();

	private bool includeInDestroyAll = true;

	/// <summary>
	/// True unless the subclass clears it before base.Awake(), as LCDManager does to keep its SDK
	/// session through a reload.
	/// </summary>
	public bool IncludeInDestroyAll
	{
		get { return includeInDestroyAll; }
		protected set { includeInDestroyAll = value; }
	}

	protected virtual void Awake()
	{
		DontDestroyOnLoad(gameObject);
		all.Add(this);
	}

	/// <summary>
	/// Destroys the GameObject of every live PersistentSingleton that is IncludeInDestroyAll, at the
	/// end of the frame as Destroy does. The next read of its Instance creates a new one.
	/// </summary>
	public static void DestroyAll()
	{
		foreach (PersistentSingleton singleton in all.ToArray())
		{
			if (singleton == null)
			{
				all.Remove(singleton);
			}
			else if (singleton.IncludeInDestroyAll)
			{
				all.Remove(singleton);
				Destroy(singleton.gameObject);
			}
		}
	}
}

/// <summary>
/// A manager that outlives scene loads: Instance prefers one already in the scene, otherwise it
/// creates a GameObject named after T, and Awake marks it DontDestroyOnLoad. A second copy (a
/// scene holding one while another is already alive) destroys itself.
/// </summary>
public class PersistentSingleton<T> : PersistentSingleton where T : MonoBehaviour
{
	protected static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = Object.FindObjectOfType(typeof(T)) as T;
				if (instance == null)
				{
					CreateInstance();
				}
			}
			return instance;
		}
	}

	/// <summary>
	/// Checks only the cached field, so it stays false until Instance has been read.
	/// </summary>
	public static bool HasExistingInstance
	{
		get
		{
			return instance != null;
		}
	}

	/// <summary>
	/// True when an instance is cached or present in the scene. Unlike Instance it never creates one.
	/// </summary>
	public static bool HasInstance
	{
		get
		{
			if (instance == null)
			{
				instance = Object.FindObjectOfType(typeof(T)) as T;
			}
			return instance != null;
		}
	}

	protected override void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this as T;
		base.Awake();
	}

	protected static void CreateInstance()
	{
		string name = typeof(T).Name;
		GameObject gameObject = new GameObject(name);
		gameObject.AddComponent<T>();
		instance = gameObject.GetComponent<T>();
	}
}
