// The host plays Unity's part: Unity loads scenes saved by its editor, and this does the editor's
// share in code. A scene builder creates its objects through these helpers; they stay inactive while
// the builder wires their fields and are activated together at the end (Awake/OnEnable in creation
// order), as Unity does after loading a scene. Components are named by Type or by type name, so a
// scene may list a class that has not joined the build yet: like a missing script in Unity, it is
// skipped with a warning.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Host
{
	public static class SceneBuilder
	{
		const BindingFlags InstanceMembers = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

		static List<GameObject> s_Roots;
		static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
		static readonly HashSet<string> s_Missing = new HashSet<string>();

		/// <summary>Wraps a scene's build method for UnityStubs.Scenes.Register.</summary>
		public static Action Scene(Action build)
		{
			return () => Load(build);
		}

		static void Load(Action build)
		{
			var roots = new List<GameObject>();
			s_Roots = roots;
			try
			{
				build();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			finally
			{
				s_Roots = null;
			}
			foreach (GameObject root in roots)
				if (root)
					root.SetActive(true);
		}

		/// <summary>A scene object holding the components (each a Type or a type name), its public fields wired (see Wire).</summary>
		public static GameObject Object(string name, params object[] components)
		{
			GameObject go = NewRoot(name);
			AddComponents(go, components);
			Wire(go);
			return go;
		}

		/// <summary>
		/// A screen: a scene object holding the components (model, view model, ...) with a "View" child
		/// holding the NguiRootContext, all public fields wired. A UIViewModel shows its view when its
		/// state is current, so then the View starts inactive; otherwise it starts active.
		/// </summary>
		public static GameObject Screen(string name, params object[] components)
		{
			GameObject go = NewRoot(name);
			AddComponents(go, components);
			GameObject view = Child(go, "View", typeof(NguiRootContext));
			foreach (Component c in go.GetComponents<Component>())
				if (IsA(c.GetType(), "UI.UIViewModel"))
					view.SetActive(false);
			Wire(go);
			return go;
		}

		public static GameObject Screen<TModel, TViewModel>(string name) where TModel : Component where TViewModel : Component
		{
			return Screen(name, typeof(TModel), typeof(TViewModel));
		}

		/// <summary>
		/// A dialog prefab, built once and kept for the program's life (outside any scene): name holding
		/// the components (model, view model) with an active "View" child holding the NguiRootContext,
		/// wired. The dialog manager instantiates it to show it.
		/// </summary>
		public static GameObject Dialog(string name, params object[] components)
		{
			return Dialog(name, components, null);
		}

		/// <summary>A dialog prefab as above; setup (run once, before the wiring) adds its children and sets its other fields.</summary>
		public static GameObject Dialog(string name, object[] components, Action<GameObject> setup)
		{
			GameObject prefab;
			if (s_Prefabs.TryGetValue(name, out prefab))
				return prefab;
			prefab = UnityStubs.Assets.Prefab(name);
			s_Prefabs[name] = prefab;
			Child(prefab, "View", typeof(NguiRootContext));
			AddComponents(prefab, components);
			if (setup != null)
				setup(prefab);
			Wire(prefab);
			return prefab;
		}

		/// <summary>A child object of parent (in the scene, or in the prefab) holding the components.</summary>
		public static GameObject Child(GameObject parent, string name, params object[] components)
		{
			bool prefab = s_Prefabs.ContainsValue(parent.transform.root.gameObject);
			GameObject go = prefab ? UnityStubs.Assets.Prefab(name) : new GameObject(name);
			go.transform.parent = parent.transform;
			AddComponents(go, components);
			return go;
		}

		/// <summary>A child of the object's View (a widget of a screen or dialog) holding the components.</summary>
		public static GameObject ViewChild(GameObject owner, string name, params object[] components)
		{
			return Child(owner.transform.Find("View").gameObject, name, components);
		}

		/// <summary>A scroll view of the object's view, on its own clipping panel as NGUI has it.</summary>
		public static UIScrollView ScrollView(GameObject owner, string name)
		{
			return ViewChild(owner, name, typeof(UIPanel), typeof(UIScrollView)).GetComponent<UIScrollView>();
		}

		/// <summary>A prefab (outside any scene) holding the components (each a Type or a type name).</summary>
		public static GameObject Prefab(string name, params object[] components)
		{
			GameObject prefab = UnityStubs.Assets.Prefab(name);
			AddComponents(prefab, components);
			return prefab;
		}

		/// <summary>A child of a prefab holding the components.</summary>
		public static GameObject Part(GameObject parent, string name, params object[] components)
		{
			GameObject go = Prefab(name, components);
			go.transform.parent = parent.transform;
			return go;
		}

		/// <summary>The object of that name the scene being built holds so far (an area's part placed on another area's object); null if none.</summary>
		public static GameObject Root(string name)
		{
			return s_Roots == null ? null : s_Roots.Find(go => go.name == name);
		}

		/// <summary>The main camera: a Camera tagged MainCamera (Camera.main).</summary>
		public static GameObject MainCamera()
		{
			GameObject go = Object("Main Camera", typeof(Camera));
			go.tag = "MainCamera";
			return go;
		}

		/// <summary>NGUI's camera: a Camera with the UICamera that dispatches touches to widgets.</summary>
		public static GameObject UICamera()
		{
			return Object("UI Camera", typeof(Camera), typeof(UICamera));
		}

		/// <summary>
		/// Assigns every unset public field of the object's components and of its View child's whose type
		/// (a component class or an interface) one of those components has: the view model's Model and
		/// View, the model's ViewModel, and so on. Transforms are never assigned this way.
		/// </summary>
		public static void Wire(GameObject go)
		{
			List<Component> parts = Parts(go);
			foreach (Component c in parts)
			{
				foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					Type type = f.FieldType;
					if (f.IsInitOnly || !(type.IsInterface || typeof(Component).IsAssignableFrom(type)) || IsSet(f.GetValue(c)))
						continue;
					foreach (Component p in parts)
					{
						if (p != c && type.IsInstanceOfType(p))
						{
							f.SetValue(c, p);
							break;
						}
					}
				}
			}
		}

		/// <summary>Sets a field (or property) the scene sets in the editor, on the first component of the object or its View child that has it.</summary>
		public static void Set(GameObject go, string member, object value)
		{
			foreach (Component c in Parts(go))
			{
				for (Type t = c.GetType(); t != null; t = t.BaseType)
				{
					FieldInfo f = t.GetField(member, InstanceMembers | BindingFlags.DeclaredOnly);
					if (f != null)
					{
						f.SetValue(c, value);
						return;
					}
					PropertyInfo p = t.GetProperty(member, InstanceMembers | BindingFlags.DeclaredOnly);
					if (p != null && p.CanWrite)
					{
						p.SetValue(c, value, null);
						return;
					}
				}
			}
			Debug.LogWarning("SceneBuilder: no component of '" + go.name + "' has a field '" + member + "'.");
		}

		/// <summary>A type of the game or of the Unity stand-ins by full or plain name; null if there is none.</summary>
		public static Type FindType(string name)
		{
			Type found;
			if (s_Types.TryGetValue(name, out found))
				return found;
			foreach (Assembly assembly in new[] { Assembly.Load("Game"), typeof(NguiRootContext).Assembly })
			{
				foreach (Type t in assembly.GetTypes())
				{
					if (t.FullName == name)
						return s_Types[name] = t;
					if (t.Name == name && found == null)
						found = t;
				}
			}
			return s_Types[name] = found;
		}

		/// <summary>True when type or one of its base classes has that full or plain name.</summary>
		public static bool IsA(Type type, string name)
		{
			for (Type t = type; t != null; t = t.BaseType)
				if (t.Name == name || t.FullName == name)
					return true;
			return false;
		}

		static GameObject NewRoot(string name)
		{
			if (s_Roots == null)
				throw new InvalidOperationException("SceneBuilder: scene objects are made inside a scene builder.");
			GameObject go = new GameObject(name);
			go.SetActive(false);
			s_Roots.Add(go);
			return go;
		}

		static void AddComponents(GameObject go, object[] components)
		{
			foreach (object spec in components)
			{
				Type type = spec as Type ?? FindType((string)spec);
				if (type == null && s_Missing.Add(spec.ToString()))
					Debug.LogWarning("The referenced script " + spec + " on '" + go.name + "' is missing (not in the build yet).");
				else if (type != null)
					go.AddComponent(type);
			}
		}

		/// <summary>The components of the object and of its View child, Transforms left out.</summary>
		static List<Component> Parts(GameObject go)
		{
			var parts = new List<Component>();
			Transform view = go.transform.Find("View");
			foreach (GameObject g in view == null ? new[] { go } : new[] { go, view.gameObject })
				foreach (Component c in g.GetComponents<Component>())
					if (!(c is Transform))
						parts.Add(c);
			return parts;
		}

		static bool IsSet(object value)
		{
			UnityEngine.Object o = value as UnityEngine.Object;
			return (object)o != null ? (bool)o : value != null;
		}
	}
}
