// Stands in for Unity's engine object cloning behind Object.Instantiate (UnityEngine): copies a
// GameObject hierarchy with its components; serialized fields (public or [SerializeField]) are
// shallow-copied, and references into the copied hierarchy are pointed at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

		internal static Object Instantiate(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (!Object.IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			Component component = original as Component;
			if ((object)go == null && (object)component == null)
			{
				Object copy = original.CloneAsset();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject source = go ?? component.m_GameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject clone = Build(source, null, map);
			foreach (KeyValuePair<object, object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields((Component)pair.Key, (Component)pair.Value, map);
			clone.name = source.name + "(Clone)";
			Transform t = clone.transform;
			t.localPosition = place ? position : source.transform.position;
			t.localRotation = place ? rotation : source.transform.rotation;
			Engine.GoLive(clone);
			return (object)go != null ? clone : (Object)map[component];
		}

		static GameObject Build(GameObject original, GameObject parent, Dictionary<object, object> map)
		{
			GameObject g = new GameObject(original.name, false);
			g.m_ActiveSelf = original.m_ActiveSelf;
			g.layer = original.layer;
			g.tag = original.tag;
			map[original] = g;
			map[original.transform] = g.transform;
			g.transform.localPosition = original.transform.localPosition;
			g.transform.localRotation = original.transform.localRotation;
			g.transform.localScale = original.transform.localScale;
			if ((object)parent != null)
			{
				g.transform.m_Parent = parent.transform;
				parent.transform.m_Children.Add(g.transform);
			}
			foreach (Component c in original.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				GameObject previous = Engine.s_Constructing;
				Engine.s_Constructing = g;
				Component copy;
				try
				{
					copy = (Component)Activator.CreateInstance(c.GetType(), true);
				}
				finally
				{
					Engine.s_Constructing = previous;
				}
				copy.m_GameObject = g;
				g.m_Components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in original.transform.m_Children)
				if (!child.m_Destroyed) Build(child.m_GameObject, g, map);
			return g;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			if (from is Behaviour) ((Behaviour)to).m_Enabled = ((Behaviour)from).m_Enabled;
			foreach (FieldInfo f in FieldsOf(from.GetType()))
				f.SetValue(to, Remap(f.GetValue(from), map));
		}

		/// <summary>
		/// The fields Unity would serialize: engine components' own state; in other classes public
		/// non-readonly fields and [SerializeField] ones, not [NonSerialized].
		/// </summary>
		static FieldInfo[] FieldsOf(Type type)
		{
			FieldInfo[] fields;
			if (s_Fields.TryGetValue(type, out fields)) return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly && t.Namespace == "UnityEngine";
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly && !engine) continue;
					if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false)) list.Add(f);
				}
			}
			fields = list.ToArray();
			s_Fields[type] = fields;
			return fields;
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			object mapped;
			if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
			Array array = value as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				if (array.Rank == 1 && !array.GetType().GetElementType().IsValueType)
					for (int i = 0; i < copy.Length; i++)
						copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			Type type = value.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
					copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}
	}
}
