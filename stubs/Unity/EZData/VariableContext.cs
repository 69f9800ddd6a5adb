// Stands in for EZData's VariableContext<T>: a slot holding a sub-context that can be swapped;
// bindings whose path goes through it rebind when it changes.
using System;
using System.Collections.Generic;

namespace EZData
{
	public class VariableContext<T> : IBindable
	{
		private T _value;

		/// <summary>Raised after Value is set to a different context.</summary>
		public event Action OnChange;

		public VariableContext()
		{
		}

		public VariableContext(T value)
		{
			_value = value;
		}

		public T Value
		{
			get { return _value; }
			set
			{
				if (EqualityComparer<T>.Default.Equals(_value, value))
					return;
				_value = value;
				var handler = OnChange;
				if (handler != null)
					handler();
			}
		}

		object IBindable.BoxedValue { get { return _value; } }
		void IBindable.AddListener(Action listener) { OnChange += listener; }
		void IBindable.RemoveListener(Action listener) { OnChange -= listener; }
	}
}
