using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses copies of prefabs (effects, pop-ups, pieces, rooms, characters). GetObject hands out an idle
/// copy kept for the same pool key, or instantiates a new one; ReturnObject deactivates a copy and
/// keeps it for the next GetObject. Copies are named like their prefab (no "(Clone)"), because
/// callers look effects up by the template's name. A scene object: the pool and its idle copies go
/// with the scene.
/// </summary>
public class ObjectPool : Singleton<ObjectPool>
{
	private readonly Dictionary<object, Stack<GameObject>> idle = new Dictionary<object, Stack<GameObject>>();
	private readonly Dictionary<GameObject, object> keys = new Dictionary<GameObject, object>();
	private readonly HashSet<GameObject> idleSet = new HashSet<GameObject>();

	/// <summary>
	/// active: the copy is handed out active; false leaves it inactive for the caller to show
	/// (pop-ups that wait in a queue). resetTransform: a reused copy is put back where a new copy
	/// would be (no parent, the prefab's position, rotation and scale); otherwise it keeps the
	/// transform of its last use. poolName: the pool key; null pools per prefab, a name pools per
	/// name (e.g. "Hit_Stun_Burn_Behavior"), so one template used by two actions gets two pools.
	/// </summary>
	public GameObject GetObject(GameObject prefab, bool active = true, bool resetTransform = false, string poolName = null)
	{
		object key = poolName != null ? (object)poolName : prefab;
		GameObject obj = null;
		Stack<GameObject> stack;
		if (idle.TryGetValue(key, out stack))
		{
			while (obj == null && stack.Count > 0)
			{
				GameObject candidate = stack.Pop();
				idleSet.Remove(candidate);
				if (candidate == null)
				{
					// Destroyed with the parent it was left under.
					keys.Remove(candidate);
					continue;
				}
				obj = candidate;
			}
		}

		if (obj == null)
		{
			obj = (GameObject)Object.Instantiate(prefab);
			obj.name = prefab.name;
			keys[obj] = key;
		}
		else if (resetTransform)
		{
			Transform t = obj.transform;
			t.parent = null;
			t.position = prefab.transform.position;
			t.rotation = prefab.transform.rotation;
			t.localScale = prefab.transform.localScale;
		}

		obj.SetActive(active);
		return obj;
	}

	public T GetObjectWithComponent<T>(T prefab, bool active = true, bool resetTransform = false, string poolName = null) where T : Component
	{
		return GetObject(prefab.gameObject, active, resetTransform, poolName).GetComponent<T>();
	}

	/// <summary>
	/// Deactivates the copy and keeps it. unparent moves it under the pool, so it no longer follows
	/// (or dies with) the object it was attached to; otherwise it stays where it is. An object the
	/// pool did not make has no pool to go back to and is destroyed. Returning an idle copy again
	/// does nothing.
	/// </summary>
	public void ReturnObject(GameObject obj, bool unparent = false)
	{
		if (obj == null || idleSet.Contains(obj))
		{
			return;
		}

		object key;
		if (!keys.TryGetValue(obj, out key))
		{
			Destroy(obj);
			return;
		}

		obj.SetActive(false);
		if (unparent)
		{
			obj.transform.parent = transform;
		}

		Stack<GameObject> stack;
		if (!idle.TryGetValue(key, out stack))
		{
			stack = new Stack<GameObject>();
			idle[key] = stack;
		}
		stack.Push(obj);
		idleSet.Add(obj);
	}
}
