// Stands in for EZData's Collection<T>: a bindable list of item contexts with one selected item.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace EZData
{
	public class Collection<T>
	{
		private readonly List<T> _items = new List<T>();
		private readonly ReadOnlyCollection<T> _readOnlyItems;
		private readonly bool _autoSelect;
		private int _selectedIndex = -1;

		/// <summary>Raised when the selected item changes (also when the selection is cleared).</summary>
		public event Action OnSelectionChange;

		/// <summary>An auto-selecting collection.</summary>
		public Collection() : this(true)
		{
		}

		/// <param name="autoSelect">
		/// When true, the first item added to an empty collection becomes selected, and removing the
		/// selected item selects its neighbour. When false, only SelectItem selects.
		/// </param>
		public Collection(bool autoSelect)
		{
			_autoSelect = autoSelect;
			_readOnlyItems = _items.AsReadOnly();
		}

		/// <summary>The items in order (a live read-only view).</summary>
		public ReadOnlyCollection<T> Items { get { return _readOnlyItems; } }

		public int Count { get { return _items.Count; } }

		public int SelectedIndex { get { return _selectedIndex; } }

		public T SelectedItem { get { return _selectedIndex >= 0 ? _items[_selectedIndex] : default(T); } }

		/// <summary>The item at index, or the default value when index is out of range.</summary>
		public T GetItem(int index)
		{
			return index >= 0 && index < _items.Count ? _items[index] : default(T);
		}

		public void Add(T item)
		{
			_items.Add(item);
			if (_autoSelect && _selectedIndex < 0)
				SelectItem(0);
		}

		public void Remove(int index)
		{
			if (index < 0 || index >= _items.Count)
				return;
			_items.RemoveAt(index);
			if (index < _selectedIndex)
			{
				// Same item, one place earlier.
				_selectedIndex--;
			}
			else if (index == _selectedIndex)
			{
				_selectedIndex = -1;
				if (_autoSelect && _items.Count > 0)
					_selectedIndex = Math.Min(index, _items.Count - 1);
				RaiseSelectionChange();
			}
		}

		public void Clear()
		{
			_items.Clear();
			if (_selectedIndex >= 0)
			{
				_selectedIndex = -1;
				RaiseSelectionChange();
			}
		}

		/// <summary>Replaces all items with the given ones, in order.</summary>
		public void Set(IEnumerable<T> items)
		{
			Clear();
			foreach (var item in items)
				Add(item);
		}

		/// <summary>Replaces all items with the one given.</summary>
		public void Set(T item)
		{
			Clear();
			Add(item);
		}

		/// <summary>Selects the item at index; an index out of range clears the selection.</summary>
		public void SelectItem(int index)
		{
			if (index < 0 || index >= _items.Count)
				index = -1;
			if (index == _selectedIndex)
				return;
			_selectedIndex = index;
			RaiseSelectionChange();
		}

		private void RaiseSelectionChange()
		{
			var handler = OnSelectionChange;
			if (handler != null)
				handler();
		}
	}
}
