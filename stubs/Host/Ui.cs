// The host plays Unity's part; this is the player's eye and finger on NGUI and EZData: the visible
// root contexts (active NguiRootContexts) and the contexts reachable from them, a tap on a bound
// command, and what the bound values would show.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using EZData;
using UnityEngine;

namespace Host
{
	/// <summary>A command the host could not carry out (no such button on screen, bad arguments, the handler threw).</summary>
	public class HostCommandException : Exception
	{
		public HostCommandException(string message) : base(message) { }
	}

	static class Ui
	{
		const int MaxDepth = 4;
		const int MaxItemsShown = 8;

		/// <summary>A context on screen and where it is: the root's object, then the members leading to it.</summary>
		public sealed class Found
		{
			public Context Context;
			public string Path;
			public int Depth;
		}

		/// <summary>The contexts of the active root contexts, then those reachable from them through VariableContexts, Properties and Collection items (breadth first).</summary>
		public static List<Found> Contexts()
		{
			var found = new List<Found>();
			var seen = new HashSet<Context>(ReferenceEqualityComparer.Instance);
			foreach (NguiRootContext root in UnityEngine.Object.FindObjectsOfType(typeof(NguiRootContext)))
				if (root.Context != null && seen.Add(root.Context))
					found.Add(new Found { Context = root.Context, Path = PathOf(root.transform) });
			for (int start = 0, depth = 0; depth < MaxDepth && start < found.Count; depth++)
			{
				int end = found.Count;
				for (int i = start; i < end; i++)
					foreach (var child in Children(found[i].Context))
						if (seen.Add(child.Value))
							found.Add(new Found { Context = child.Value, Path = found[i].Path + "." + child.Key, Depth = depth + 1 });
				start = end;
			}
			return found;
		}

		/// <summary>The visible contexts of that class (or of a class derived from it).</summary>
		public static List<Found> Find(string className)
		{
			var all = Contexts();
			var exact = all.Where(f => f.Context.GetType().Name == className || f.Context.GetType().FullName == className).ToList();
			return exact.Count > 0 ? exact : all.Where(f => SceneBuilder.IsA(f.Context.GetType(), className)).ToList();
		}

		/// <summary>A press target's parts: "Class.Method", or "Class[i].Method" for the i-th visible one (0 otherwise).</summary>
		public static (string Class, int Index, string Method) Target(string target)
		{
			int dot = target.LastIndexOf('.');
			if (dot <= 0 || dot == target.Length - 1)
				throw new HostCommandException("expected <ContextClass>.<Member>, got '" + target + "'");
			string className = target.Substring(0, dot);
			int index = 0;
			int bracket = className.IndexOf('[');
			if (bracket > 0 && className.EndsWith("]"))
			{
				if (!int.TryParse(className.Substring(bracket + 1, className.Length - bracket - 2), out index))
					throw new HostCommandException("bad index in '" + className + "'");
				className = className.Substring(0, bracket);
			}
			return (className, index, target.Substring(dot + 1));
		}

		/// <summary>The visible context a target names (the i-th of its class).</summary>
		static Context Visible(string command, (string Class, int Index, string Method) target)
		{
			List<Found> found = Find(target.Class);
			if (found.Count == 0)
				throw new HostCommandException(command + ": no visible " + target.Class + " (visible: " + string.Join(", ", Contexts().Select(f => f.Context.GetType().Name).Distinct()) + ")");
			if (target.Index >= found.Count)
				throw new HostCommandException(command + ": only " + found.Count + " visible " + target.Class);
			return found[target.Index].Context;
		}

		/// <summary>The holder (Property, Collection) a widget binds to by the name: the member "&lt;name&gt;Property", else "&lt;name&gt;".</summary>
		static object Bound(string command, Context context, string name)
		{
			object holder = Member(context, name + "Property") ?? Member(context, name);
			if (holder == null)
				throw new HostCommandException(command + ": " + context.GetType().Name + " has no bound " + name);
			return holder;
		}

		/// <summary>What an NGUI input bound to the target's Class.Property submits: the property takes the text.</summary>
		public static void Type((string Class, int Index, string Method) target, string text)
		{
			object property = Bound("type", Visible("type", target), target.Method);
			MethodInfo set = property.GetType().GetMethod("SetValue");
			if (set == null)
				throw new HostCommandException("type: " + target.Method + " is not a property");
			Invoke("type", target, () => set.Invoke(property, new[] { Convert(text, set.GetParameters()[0].ParameterType) }));
		}

		/// <summary>What a popup list bound to the target's Class.Collection picks: the collection selects the entry (its OnSelectionChange fires).</summary>
		public static void Select((string Class, int Index, string Method) target, int index)
		{
			object collection = Bound("select", Visible("select", target), target.Method);
			if (!IsCollection(collection))
				throw new HostCommandException("select: " + target.Method + " is not a collection");
			int count = Items(collection).Cast<object>().Count();
			if (index < 0 || index >= count)
				throw new HostCommandException("select: " + target.Method + " has " + count + " entries");
			Invoke("select", target, () => collection.GetType().GetMethod("SelectItem").Invoke(collection, new object[] { index }));
		}

		/// <summary>
		/// Taps the button bound to the target's Class.Method: invokes the visible context's public
		/// method with the arguments converted to its parameter types.
		/// </summary>
		public static void Press((string Class, int Index, string Method) target, string[] args)
		{
			Context context = Visible("press", target);
			MethodInfo method = context.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
				.Where(m => m.Name == target.Method && !m.IsSpecialName && !m.ContainsGenericParameters)
				.FirstOrDefault(m => m.GetParameters().Length >= args.Length && m.GetParameters().Count(p => !p.IsOptional) <= args.Length);
			if (method == null)
				throw new HostCommandException("press: " + context.GetType().Name + " has no command " + target.Method + " taking " + args.Length + " argument(s)");
			ParameterInfo[] parameters = method.GetParameters();
			object[] values = new object[parameters.Length];
			for (int i = 0; i < parameters.Length; i++)
				values[i] = i < args.Length ? Convert(args[i], parameters[i].ParameterType) : parameters[i].DefaultValue;
			Invoke("press", target, () => method.Invoke(context, values));
		}

		/// <summary>Runs what the widget calls; the game's exception is logged and ends the command.</summary>
		static void Invoke(string command, (string Class, int Index, string Method) target, Action call)
		{
			try
			{
				call();
			}
			catch (TargetInvocationException e)
			{
				Exception inner = e.InnerException ?? e;
				Debug.LogException(inner);
				throw new HostCommandException(command + " " + target.Class + "." + target.Method + ": " + inner.GetType().Name + ": " + inner.Message);
			}
		}

		/// <summary>The loaded level, the UI state and dialog, and the bound values of the visible contexts (or only those of that class).</summary>
		public static string Show(string className)
		{
			var text = new StringBuilder();
			text.AppendLine("level: " + Application.loadedLevelName + " (" + Application.loadedLevel + ")");
			object controller = Existing("UI.UIController");
			if (controller != null)
				text.AppendLine("state: " + Member(controller, "CurrentState"));
			object dialogs = Existing("UI.DialogManager");
			if (dialogs != null)
			{
				object current = Member(dialogs, "Current");
				text.AppendLine("dialog: " + (current == null ? "none" : current.GetType().Name));
			}
			List<Found> contexts = className == null ? Contexts().Where(f => f.Depth == 0).ToList() : Find(className);
			foreach (Found f in contexts)
			{
				text.AppendLine(f.Context.GetType().Name + "  [" + f.Path + "]");
				foreach (var value in Values(f.Context))
				{
					string shown = Describe(value.Value, true);
					if (shown != null)
						text.AppendLine("  " + value.Key + ": " + shown);
				}
			}
			if (className != null && contexts.Count == 0)
				text.AppendLine("no visible " + className);
			return text.ToString();
		}

		/// <summary>The scene's instance of a game class, if the class is built and one is in the scene (never creates one).</summary>
		static object Existing(string typeName)
		{
			Type type = SceneBuilder.FindType(typeName);
			return type == null ? null : UnityEngine.Object.FindObjectOfType(type);
		}

		static object Member(object target, string name)
		{
			PropertyInfo p = target.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
			if (p != null)
				return p.GetValue(target, null);
			FieldInfo f = target.GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance);
			return f == null ? null : f.GetValue(target);
		}

		/// <summary>
		/// A context's bindable members by their bound name: Property&lt;T&gt; "XProperty" as X (its value),
		/// VariableContext&lt;T&gt; as its value, Collection&lt;T&gt; as itself. A screen's transition flags are left out.
		/// </summary>
		static IEnumerable<KeyValuePair<string, object>> Values(Context context)
		{
			foreach (MemberInfo m in context.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance))
			{
				Type type;
				if (m is PropertyInfo && ((PropertyInfo)m).GetIndexParameters().Length == 0)
					type = ((PropertyInfo)m).PropertyType;
				else if (m is FieldInfo)
					type = ((FieldInfo)m).FieldType;
				else
					continue;
				if (!type.IsGenericType)
					continue;
				Type generic = type.GetGenericTypeDefinition();
				if (generic != typeof(Property<>) && generic != typeof(VariableContext<>) && generic != typeof(Collection<>))
					continue;
				if (m.DeclaringType.FullName == "UI.UIRootContext" && m.Name != "VisibleProperty")
					continue;
				object holder = m is PropertyInfo ? ((PropertyInfo)m).GetValue(context, null) : ((FieldInfo)m).GetValue(context);
				if (holder == null)
					continue;
				string name = m.Name;
				foreach (string suffix in new[] { "EzVariableContext", "Property" })
					if (name.EndsWith(suffix) && name.Length > suffix.Length)
						name = name.Substring(0, name.Length - suffix.Length);
				object value = generic == typeof(Property<>) ? type.GetMethod("GetValue").Invoke(holder, null)
					: generic == typeof(VariableContext<>) ? type.GetProperty("Value").GetValue(holder, null)
					: holder;
				yield return new KeyValuePair<string, object>(name, value);
			}
		}

		/// <summary>Sub-contexts one step away: held by a Property or VariableContext, or items of a Collection.</summary>
		static IEnumerable<KeyValuePair<string, Context>> Children(Context context)
		{
			foreach (var value in Values(context))
			{
				if (value.Value is Context)
					yield return new KeyValuePair<string, Context>(value.Key, (Context)value.Value);
				else if (IsCollection(value.Value))
				{
					int i = 0;
					foreach (object item in Items(value.Value))
					{
						if (item is Context)
							yield return new KeyValuePair<string, Context>(value.Key + "[" + i + "]", (Context)item);
						i++;
					}
				}
			}
		}

		static bool IsCollection(object value)
		{
			return value != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(Collection<>);
		}

		static IEnumerable Items(object collection)
		{
			return (IEnumerable)collection.GetType().GetProperty("Items").GetValue(collection, null);
		}

		/// <summary>A value as the screen would show it; a sub-context one level deep (its values, when deep), a collection as its count and its items' main values.</summary>
		static string Describe(object value, bool deep)
		{
			if (value is Context)
			{
				if (!deep)
					return value.GetType().Name + " " + (MainValue((Context)value) ?? "");
				var parts = Values((Context)value).Select(v => v.Key + ": " + Describe(v.Value, false));
				return value.GetType().Name + " { " + string.Join(", ", parts) + " }";
			}
			if (IsCollection(value))
			{
				var items = Items(value).Cast<object>().ToList();
				var shown = items.Take(MaxItemsShown).Select(item => item is Context ? MainValue((Context)item) ?? item.GetType().Name : Format(item));
				return items.Count + (items.Count == 0 ? "" : " [" + string.Join(", ", shown) + (items.Count > MaxItemsShown ? ", ..." : "") + "]");
			}
			return Format(value);
		}

		/// <summary>An item's main value: its first text value, else its first value.</summary>
		static string MainValue(Context item)
		{
			var values = Values(item).Where(v => !(v.Value is Context) && !IsCollection(v.Value)).ToList();
			var text = values.FirstOrDefault(v => v.Value is string);
			if (text.Key != null)
				return Format(text.Value);
			return values.Count > 0 ? Format(values[0].Value) : null;
		}

		static string Format(object value)
		{
			if (value == null)
				return "null";
			if (value is string)
				return "\"" + value + "\"";
			if (value is float || value is double)
				return ((IFormattable)value).ToString("0.###", CultureInfo.InvariantCulture);
			if (value is IFormattable)
				return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
			return value.ToString();
		}

		static object Convert(string text, Type type)
		{
			try
			{
				Type t = Nullable.GetUnderlyingType(type) ?? type;
				if (t == typeof(string))
					return text;
				if (t.IsEnum)
					return Enum.Parse(t, text, true);
				return System.Convert.ChangeType(text, t, CultureInfo.InvariantCulture);
			}
			catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidCastException || e is OverflowException)
			{
				throw new HostCommandException("press: '" + text + "' is not a " + type.Name);
			}
		}

		static string PathOf(Transform t)
		{
			string path = t.name;
			for (Transform p = t.parent; p != null; p = p.parent)
				path = p.name + "/" + path;
			return path;
		}
	}
}
