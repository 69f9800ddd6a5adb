// Stands in for Unity's engine class GameObject (UnityEngine): a named object holding a Transform and
// components, with active state (activeSelf / activeInHierarchy), layer, tag and Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		/// <summary>False for prefabs/assets (Resources.Load placeholders, host prefabs): never active, get no messages.</summary>
		internal bool m_InScene;
		internal bool m_DontDestroyOnLoad;
		int m_Layer;
		string m_Tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			m_InScene = inScene;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			if (inScene) Engine.Register(this);
		}

		public Transform transform { get { return m_Transform; } }

		public GameObject gameObject { get { return this; } }

		public int layer { get { return m_Layer; } set { m_Layer = value; } }

		public string tag { get { return m_Tag; } set { m_Tag = value ?? "Untagged"; } }

		public bool activeSelf { get { return m_ActiveSelf; } }

		/// <summary>Active itself, all its parents active, and in the scene (not a prefab).</summary>
		public bool activeInHierarchy
		{
			get
			{
				if (m_Destroyed) return false;
				Transform t = m_Transform;
				while (true)
				{
					GameObject go = t.m_GameObject;
					if (!go.m_ActiveSelf) return false;
					if ((object)t.m_Parent == null) return go.m_InScene;
					t = t.m_Parent;
				}
			}
		}

		/// <summary>Activates/deactivates: Awake (first time) and OnEnable, or OnDisable and coroutines stopped, down the hierarchy.</summary>
		public void SetActive(bool value)
		{
			if (m_Destroyed || m_ActiveSelf == value) return;
			m_ActiveSelf = value;
			Engine.RefreshHierarchy(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			return Engine.AddComponent(this, componentType, true);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_Components)
				if (c is T && !c.m_Destroyed) return (T)(object)c;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in m_Components)
				if (c is T && !c.m_Destroyed) list.Add((T)(object)c);
			return list.ToArray();
		}

		/// <summary>First T on this object or its descendants, depth first, active objects only.</summary>
		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (go.m_Destroyed) return;
			if (!includeInactive && !go.activeInHierarchy && go.m_InScene) return;
			if (!includeInactive && !go.m_InScene && !go.m_ActiveSelf) return;
			foreach (Component c in go.m_Components)
				if (c is T && !c.m_Destroyed) list.Add((T)(object)c);
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
				Collect(child.m_GameObject, includeInactive, list);
		}

		/// <summary>An active scene GameObject by name, or by path from a root ("/Root/Child").</summary>
		public static GameObject Find(string name)
		{
			return Engine.FindGameObject(name);
		}
	}
}
