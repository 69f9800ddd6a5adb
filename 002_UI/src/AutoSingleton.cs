/*
 * Lazily finds the scene's component of type T, or creates one on a new GameObject named after the
 * type.
 */
using UnityEngine;

public class AutoSingleton<T> : MonoBehaviour where T : MonoBehaviour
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

	public static bool HasExistingInstance
	{
		get
		{
			// Only checks the cached field, so it never searches the scene or creates an instance.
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
