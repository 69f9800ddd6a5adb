using UnityEngine;

/// <summary>
/// A manager that lives in a scene. Instance prefers the one in the scene, otherwise it creates a
/// GameObject named after T. It goes away with its scene; the next read of Instance then finds or
/// creates a new one.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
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

	protected static void CreateInstance()
	{
		string name = typeof(T).Name;
		GameObject gameObject = new GameObject(name);
		gameObject.AddComponent<T>();
		instance = gameObject.GetComponent<T>();
	}
}
