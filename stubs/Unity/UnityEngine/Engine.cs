// Stands in for Unity's engine core (UnityEngine internals): the scene's objects, the message calls
// (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy) in Unity's order,
// the coroutine runner, Invoke, deferred Destroy and level loading. Driven by UnityStubs.Loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Holds the whole scene as static state: lists of GameObjects, behaviours, running coroutines,
	/// pending Invokes and pending destroys, plus a cache of message methods found by reflection.
	/// Each RunFrame advances time, calls Start on behaviours that are ready, and runs FixedUpdate
	/// steps and Update. It then handles due Invokes, resumes coroutines, runs LateUpdate and then
	/// end-of-frame coroutines. Last, it carries out due destroys and a requested level load. Reset
	/// destroys the root objects and empties every list, so one host can start again from nothing.
	/// </summary>
	internal static class Engine
	{
		internal enum WaitKind { NextFrame, Seconds, EndOfFrame, Coroutine, Poll }

		sealed class InvokeEntry
		{
			public MonoBehaviour Owner;
			public string Method;
			public float Time;
			public bool Cancelled;
		}

		sealed class DestroyEntry
		{
			public Object Target;
			public float Time;
		}

		[ThreadStatic] internal static GameObject s_Constructing;

		static readonly List<GameObject> s_GameObjects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		static readonly List<DestroyEntry> s_Destroys = new List<DestroyEntry>();
		static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
		static int s_PendingLevel = -1;

		// ---- registry ----

		internal static void Register(GameObject go) { s_GameObjects.Add(go); }

		internal static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject go in s_GameObjects.ToArray())
				if (!go.m_Destroyed) yield return go;
		}

		internal static Object[] FindObjects(Type type, bool firstOnly)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in s_GameObjects.ToArray())
			{
				if (go.m_Destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.m_Components)
					if (!c.m_Destroyed && type.IsInstanceOfType(c)) found.Add(c);
				if (firstOnly && found.Count > 0) break;
			}
			return found.ToArray();
		}

		internal static GameObject FindGameObject(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			bool rooted = name[0] == '/';
			string path = rooted ? name.Substring(1) : name;
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			foreach (GameObject go in s_GameObjects)
			{
				if (go.m_Destroyed || go.name != first || !go.activeInHierarchy) continue;
				if (rooted && (object)go.transform.m_Parent != null) continue;
				if (slash < 0) return go;
				Transform t = go.transform.Find(path.Substring(slash + 1));
				if ((object)t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		// ---- components and activation ----

		internal static Component AddComponent(GameObject go, Type type, bool lifecycle)
		{
			if (!Object.IsAlive(go)) return null;
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || typeof(Transform).IsAssignableFrom(type))
			{
				Debug.LogError("AddComponent: cannot add component of type " + (type == null ? "null" : type.FullName) + " to " + go.name);
				return null;
			}
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (t != null && t != type && go.GetComponent(t) == null)
						AddComponent(go, t, lifecycle);
			Component c;
			GameObject previous = s_Constructing;
			s_Constructing = go;
			try
			{
				c = (Component)Activator.CreateInstance(type, true);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
			finally
			{
				s_Constructing = previous;
			}
			c.m_GameObject = go;
			go.m_Components.Add(c);
			if (go.m_InScene && c is MonoBehaviour) s_Behaviours.Add((MonoBehaviour)c);
			if (lifecycle) RefreshComponent(c);
			return c;
		}

		/// <summary>Brings one component's Awake/OnEnable/OnDisable state in line with its GameObject and enabled flag.</summary>
		internal static void RefreshComponent(Component c)
		{
			if (c.m_Destroyed || (object)c.m_GameObject == null) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (!c.m_GameObject.activeInHierarchy)
			{
				if (c.m_EnableCalled)
				{
					c.m_EnableCalled = false;
					if (mb != null) Send(mb, "OnDisable");
				}
				if (mb != null) StopCoroutines(mb, null);
				return;
			}
			if (!c.m_Awoken)
			{
				c.m_Awoken = true;
				if (mb != null) Send(mb, "Awake");
				if (c.m_Destroyed || !c.m_GameObject.activeInHierarchy) return;
			}
			bool wanted = !(c is Behaviour) || ((Behaviour)c).m_Enabled;
			if (wanted && !c.m_EnableCalled)
			{
				c.m_EnableCalled = true;
				if (mb != null) Send(mb, "OnEnable");
			}
			else if (!wanted && c.m_EnableCalled)
			{
				c.m_EnableCalled = false;
				if (mb != null) Send(mb, "OnDisable");
			}
		}

		/// <summary>Refreshes every component of the GameObject and its descendants (parents first).</summary>
		internal static void RefreshHierarchy(GameObject go)
		{
			if (go.m_Destroyed) return;
			foreach (Component c in go.m_Components.ToArray())
				RefreshComponent(c);
			foreach (Transform child in go.transform.m_Children.ToArray())
				RefreshHierarchy(child.m_GameObject);
		}

		/// <summary>Makes a built (not yet live) hierarchy part of the scene and sends its Awake/OnEnable.</summary>
		internal static void GoLive(GameObject root)
		{
			List<GameObject> all = new List<GameObject>();
			Subtree(root, all);
			foreach (GameObject g in all)
			{
				g.m_InScene = true;
				Register(g);
				foreach (Component c in g.m_Components)
					if (c is MonoBehaviour) s_Behaviours.Add((MonoBehaviour)c);
			}
			RefreshHierarchy(root);
		}

		static void Subtree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.transform.m_Children)
				Subtree(child.m_GameObject, list);
		}

		// ---- messages ----

		/// <summary>An instance method by name and parameter count, any visibility, most-derived type first.</summary>
		internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
		{
			var key = (type, name, parameterCount);
			MethodInfo found;
			if (s_Methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsAbstract || m.ContainsGenericParameters || m.GetParameters().Length != parameterCount) continue;
					found = m;
					break;
				}
				if (found != null) break;
			}
			s_Methods[key] = found;
			return found;
		}

		internal static object Call(MonoBehaviour target, MethodInfo method, object[] args)
		{
			try
			{
				return method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			return null;
		}

		internal static void Send(MonoBehaviour target, string message)
		{
			MethodInfo m = FindMethod(target.GetType(), message, 0);
			if (m == null) return;
			object result = Call(target, m, null);
			if (result is IEnumerator && !target.m_Destroyed) StartCoroutine(target, (IEnumerator)result, null);
		}

		/// <summary>Sends a message with one argument to every live behaviour of the scene that has it.</summary>
		internal static void Broadcast(string message, object argument)
		{
			object[] args = { argument };
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				if (mb.m_Destroyed || !mb.m_Awoken) continue;
				MethodInfo m = FindMethod(mb.GetType(), message, 1);
				if (m != null) Call(mb, m, args);
			}
		}

		static void ForEachActive(string message)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				if (mb.m_Destroyed || !mb.m_Started || !mb.m_Enabled) continue;
				MethodInfo m = FindMethod(mb.GetType(), message, 0);
				if (m == null || !mb.m_GameObject.activeInHierarchy) continue;
				Call(mb, m, null);
			}
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 16; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				{
					if (mb.m_Started || mb.m_Destroyed || !mb.m_Awoken || !mb.m_Enabled || !mb.m_GameObject.activeInHierarchy) continue;
					mb.m_Started = true;
					any = true;
					Send(mb, "Start");
				}
				if (!any) break;
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
			{
				Debug.LogError("StartCoroutine: routine is null");
				return null;
			}
			if (owner.m_Destroyed || (object)owner.m_GameObject == null || !owner.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.m_Owner = owner;
			co.m_Routine = routine;
			co.m_MethodName = methodName;
			s_Coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			while (!co.m_Finished)
			{
				co.m_LastStepFrame = Time.s_FrameCount;
				bool more;
				object current = null;
				try
				{
					more = co.m_Routine.MoveNext();
					if (more) current = co.m_Routine.Current;
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					more = false;
				}
				if (co.m_Finished) return;
				if (!more)
				{
					Finish(co);
					return;
				}
				IEnumerator nested = current as IEnumerator;
				if (nested != null)
				{
					Coroutine child = new Coroutine();
					child.m_Owner = co.m_Owner;
					child.m_Routine = nested;
					s_Coroutines.Add(child);
					co.m_NestedChild = child;
					Step(child);
					if (child.m_Finished)
					{
						co.m_NestedChild = null;
						continue;
					}
					WaitFor(co, child);
					return;
				}
				if (current == null) co.m_Wait = WaitKind.NextFrame;
				else if (current is WaitForSeconds)
				{
					co.m_Wait = WaitKind.Seconds;
					co.m_Until = Time.s_Time + ((WaitForSeconds)current).m_Seconds;
				}
				else if (current is WaitForEndOfFrame) co.m_Wait = WaitKind.EndOfFrame;
				else if (current is Coroutine && !((Coroutine)current).m_Finished) WaitFor(co, (Coroutine)current);
				else if (current is UnityStubs.IYieldWait)
				{
					co.m_Wait = WaitKind.Poll;
					co.m_WaitObject = current;
				}
				else co.m_Wait = WaitKind.NextFrame;
				return;
			}
		}

		static void WaitFor(Coroutine co, Coroutine other)
		{
			co.m_Wait = WaitKind.Coroutine;
			co.m_WaitObject = other;
			if (other.m_Waiters == null) other.m_Waiters = new List<Coroutine>();
			other.m_Waiters.Add(co);
		}

		static void Finish(Coroutine co)
		{
			co.m_Finished = true;
			List<Coroutine> waiters = co.m_Waiters;
			co.m_Waiters = null;
			if (waiters == null) return;
			foreach (Coroutine w in waiters)
			{
				if (w.m_Finished || w.m_Wait != WaitKind.Coroutine || !ReferenceEquals(w.m_WaitObject, co)) continue;
				if (!OwnerLive(w))
				{
					Stop(w);
					continue;
				}
				w.m_NestedChild = null;
				w.m_WaitObject = null;
				Step(w);
			}
		}

		static bool OwnerLive(Coroutine co)
		{
			return !co.m_Owner.m_Destroyed && co.m_Owner.m_GameObject.activeInHierarchy;
		}

		static void Stop(Coroutine co)
		{
			if (co == null || co.m_Finished) return;
			co.m_Finished = true;
			co.m_Waiters = null;
			if (co.m_NestedChild != null) Stop(co.m_NestedChild);
		}

		internal static void StopCoroutine(Coroutine co) { Stop(co); }

		internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
				if (ReferenceEquals(co.m_Owner, owner) && ReferenceEquals(co.m_Routine, routine)) Stop(co);
		}

		/// <summary>Stops the owner's coroutines started by that method name (null: all of them).</summary>
		internal static void StopCoroutines(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
				if (!co.m_Finished && ReferenceEquals(co.m_Owner, owner) && (methodName == null || co.m_MethodName == methodName)) Stop(co);
		}

		static void ResumeCoroutines(bool endOfFrame)
		{
			int frame = Time.s_FrameCount;
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Finished) continue;
				if (!OwnerLive(co))
				{
					Stop(co);
					continue;
				}
				if (endOfFrame)
				{
					if (co.m_Wait != WaitKind.EndOfFrame) continue;
				}
				else
				{
					if (co.m_Wait == WaitKind.EndOfFrame || co.m_LastStepFrame == frame) continue;
					bool ready;
					switch (co.m_Wait)
					{
						case WaitKind.Seconds: ready = Time.s_Time >= co.m_Until; break;
						case WaitKind.Coroutine: ready = ((Coroutine)co.m_WaitObject).m_Finished; break;
						case WaitKind.Poll:
							try { ready = !((UnityStubs.IYieldWait)co.m_WaitObject).keepWaiting; }
							catch (Exception e) { Debug.LogException(e); ready = true; }
							break;
						default: ready = true; break;
					}
					if (!ready) continue;
				}
				co.m_NestedChild = null;
				co.m_WaitObject = null;
				Step(co);
			}
			s_Coroutines.RemoveAll(c => c.m_Finished);
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
		{
			if (owner.m_Destroyed) return;
			s_Invokes.Add(new InvokeEntry { Owner = owner, Method = method, Time = Time.s_Time + delay });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			foreach (InvokeEntry e in s_Invokes)
				if (ReferenceEquals(e.Owner, owner) && (method == null || e.Method == method)) e.Cancelled = true;
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in s_Invokes.ToArray())
			{
				if (e.Cancelled) continue;
				if (e.Owner.m_Destroyed)
				{
					e.Cancelled = true;
					continue;
				}
				if (Time.s_Time < e.Time) continue;
				e.Cancelled = true;
				MethodInfo m = FindMethod(e.Owner.GetType(), e.Method, 0);
				if (m == null)
				{
					Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Method + " couldn't be called.");
					continue;
				}
				Call(e.Owner, m, null);
			}
			s_Invokes.RemoveAll(x => x.Cancelled);
		}

		// ---- Destroy ----

		internal static void QueueDestroy(Object obj, float delay)
		{
			if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
				return;
			}
			obj.m_DestroyQueued = true;
			s_Destroys.Add(new DestroyEntry { Target = obj, Time = Time.s_Time + delay });
		}

		static void ProcessDestroys()
		{
			for (int pass = 0; pass < 16; pass++)
			{
				List<DestroyEntry> due = s_Destroys.FindAll(d => d.Time <= Time.s_Time || d.Target.m_Destroyed);
				if (due.Count == 0) break;
				s_Destroys.RemoveAll(d => due.Contains(d));
				foreach (DestroyEntry d in due)
					DestroyNow(d.Target);
			}
			Compact();
		}

		static void Compact()
		{
			s_GameObjects.RemoveAll(g => g.m_Destroyed);
			s_Behaviours.RemoveAll(b => b.m_Destroyed);
		}

		internal static void DestroyNow(Object obj)
		{
			if (!Object.IsAlive(obj)) return;
			if (obj is GameObject) DestroyGameObject((GameObject)obj);
			else if (obj is Transform) Debug.LogError("Destroying the transform component is not allowed.");
			else if (obj is Component) DestroyComponent((Component)obj);
			else obj.m_Destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				if (mb.m_EnableCalled)
				{
					mb.m_EnableCalled = false;
					Send(mb, "OnDisable");
				}
				StopCoroutines(mb, null);
				CancelInvoke(mb, null);
				if (mb.m_Awoken) Send(mb, "OnDestroy");
			}
			c.m_Destroyed = true;
			if ((object)c.m_GameObject != null) c.m_GameObject.m_Components.Remove(c);
		}

		static void DestroyGameObject(GameObject go)
		{
			List<GameObject> all = new List<GameObject>();
			Subtree(go, all);
			foreach (GameObject g in all)
				foreach (Component c in g.m_Components.ToArray())
					if (c.m_EnableCalled)
					{
						c.m_EnableCalled = false;
						if (c is MonoBehaviour && !c.m_Destroyed) Send((MonoBehaviour)c, "OnDisable");
					}
			foreach (GameObject g in all)
				foreach (Component c in g.m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.m_Destroyed) continue;
					StopCoroutines(mb, null);
					CancelInvoke(mb, null);
					if (mb.m_Awoken) Send(mb, "OnDestroy");
				}
			foreach (GameObject g in all)
			{
				foreach (Component c in g.m_Components)
					c.m_Destroyed = true;
				g.m_Destroyed = true;
			}
			Transform parent = go.transform.m_Parent;
			if ((object)parent != null) parent.m_Children.Remove(go.transform);
		}

		// ---- levels ----

		internal static void RequestLevel(int index) { s_PendingLevel = index; }

		internal static void LoadLevelNow(int index)
		{
			Action build;
			string name;
			if (!UnityStubs.Scenes.TryGet(index, out name, out build))
			{
				Debug.LogError("Level '" + index + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in s_GameObjects.ToArray())
				if (!go.m_Destroyed && (object)go.transform.m_Parent == null && !go.m_DontDestroyOnLoad)
					DestroyNow(go);
			Compact();
			Application.s_LoadedLevel = index;
			Application.s_LoadedLevelName = name;
			Time.s_LevelLoadTime = Time.s_Time;
			try
			{
				if (build != null) build();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			Broadcast("OnLevelWasLoaded", index);
		}

		// ---- the frame ----

		/// <summary>Scaled time not yet covered by fixed steps; at most MaxFixedSteps run in one frame.</summary>
		static float s_FixedTime;
		/// <summary>
		/// Unity has no fixed cap on the number of FixedUpdate steps per frame. It bounds the work
		/// through Time.maximumDeltaTime instead. Here the loop simply stops after 10 steps, and
		/// any fixed time left over stays in s_FixedTime for later frames.
		/// </summary>
		const int MaxFixedSteps = 10;

		internal static void RunFrame()
		{
			Time.s_FrameCount++;
			Time.s_DeltaTime = UnityStubs.Loop.FrameTime * Time.s_TimeScale;
			Time.s_Time += Time.s_DeltaTime;
			Time.s_UnscaledTime += UnityStubs.Loop.FrameTime;
			Input.BeginFrame();
			UnityStubs.Loop.RunPosted();
			RunStarts();
			// FixedUpdate runs once per fixed step of scaled time: none while Time.timeScale is 0.
			s_FixedTime += Time.s_DeltaTime;
			for (int step = 0; s_FixedTime >= Time.s_FixedDeltaTime && step < MaxFixedSteps; step++)
			{
				s_FixedTime -= Time.s_FixedDeltaTime;
				ForEachActive("FixedUpdate");
			}
			ForEachActive("Update");
			RunInvokes();
			ResumeCoroutines(false);
			ForEachActive("LateUpdate");
			ResumeCoroutines(true);
			ProcessDestroys();
			if (s_PendingLevel >= 0)
			{
				int level = s_PendingLevel;
				s_PendingLevel = -1;
				LoadLevelNow(level);
			}
		}

		/// <summary>Destroys every scene object at once and clears the loop's queues.</summary>
		internal static void Reset()
		{
			foreach (GameObject go in s_GameObjects.ToArray())
				if (!go.m_Destroyed && (object)go.transform.m_Parent == null)
				{
					try { DestroyNow(go); }
					catch (Exception e) { Debug.LogException(e); }
				}
			s_GameObjects.Clear();
			s_Behaviours.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_Destroys.Clear();
			s_PendingLevel = -1;
			s_FixedTime = 0f;
		}
	}
}
