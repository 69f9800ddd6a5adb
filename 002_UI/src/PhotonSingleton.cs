using UnityEngine;

/// <summary>
/// Singleton&lt;T&gt; for a Photon.MonoBehaviour (a network manager with a photonView): a scene
/// object, found in the scene or created on the first read of Instance.
/// </summary>
public class PhotonSingleton<T> : Photon.MonoBehaviour where T : UnityEngine.MonoBehaviour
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
