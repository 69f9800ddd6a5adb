// Stands in for EZData's Property<T> (the "EZ Data Binding" package): one bindable value of a
// context that tells its listeners when it changes.
using System;
using System.Collections.Generic;

namespace EZData
{
	/// <summary>What a binding path can end on or pass through: a value that raises a change.</summary>
	internal interface IBindable
	{
		object BoxedValue { get; }
		void AddListener(Action listener);
		void RemoveListener(Action listener);
	}

	public class Property<T> : IBindable
	{
		private T _value;

		/// <summary>Raised after SetValue stores a value that differs from the one held.</summary>
		public event Action OnChange;

		public Property()
		{
		}

		public Property(T initialValue)
		{
			_value = initialValue;
		}

		public T GetValue()
		{
			return _value;
		}

		public void SetValue(T value)
		{
			if (EqualityComparer<T>.Default.Equals(_value, value))
				return;
			_value = value;
			var handler = OnChange;
			if (handler != null)
				handler();
		}

		object IBindable.BoxedValue { get { return _value; } }
		void IBindable.AddListener(Action listener) { OnChange += listener; }
		void IBindable.RemoveListener(Action listener) { OnChange -= listener; }
	}
}
