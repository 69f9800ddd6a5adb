// Stands in for EZData's Context: the base of view contexts. Bindings find a context's values by a
// dotted path, read through the members the code generator writes: "XProperty" (a Property<T>),
// "XEzVariableContext" (a VariableContext<T> holding a sub-context) or a plain "X" sub-context.
using System;
using System.Reflection;

namespace EZData
{
	public class Context
	{
		/// <summary>
		/// The Property<T> the path ends on, or null when the path does not resolve (or the property
		/// holds another type). Every swappable step of the path is watched for the binding, which
		/// rebinds when one changes.
		/// </summary>
		public Property<T> FindProperty<T>(string path, NguiBinding binding)
		{
			return Resolve(path, binding) as Property<T>;
		}

		/// <summary>Finds the bindable value at the end of path (see FindProperty).</summary>
		internal IBindable Resolve(string path, NguiBinding binding)
		{
			if (string.IsNullOrEmpty(path))
				return null;
			var segments = path.TrimStart('#').Split('.');
			object current = this;
			for (int i = 0; i < segments.Length; i++)
			{
				if (current == null)
					return null;
				var name = segments[i];
				if (i == segments.Length - 1)
					return (GetMember(current, name + "Property") ?? GetMember(current, name)) as IBindable;

				// A step goes into the sub-context that the property, variable context or plain member
				// holds; the first two can change, so the binding watches them.
				var step = GetMember(current, name + "Property") as IBindable
					?? GetMember(current, name + "EzVariableContext") as IBindable;
				if (step != null)
				{
					if (binding != null)
						binding.Watch(step);
					current = step.BoxedValue;
				}
				else
				{
					current = GetMember(current, name);
				}
			}
			return null;
		}

		/// <summary>The value of a public instance property or field, the most derived one first.</summary>
		private static object GetMember(object target, string name)
		{
			const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
			for (var type = target.GetType(); type != null; type = type.BaseType)
			{
				var property = type.GetProperty(name, flags);
				if (property != null && property.GetIndexParameters().Length == 0 && property.CanRead)
					return property.GetValue(target, null);
				var field = type.GetField(name, flags);
				if (field != null)
					return field.GetValue(target);
			}
			return null;
		}
	}
}
