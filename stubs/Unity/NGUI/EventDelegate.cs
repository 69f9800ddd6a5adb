// Stands in for NGUI's EventDelegate: a callback kept in a widget's event list (e.g.
// UISlider.onChange) and run when the widget fires it.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	private readonly Callback _callback;

	public EventDelegate(Callback callback)
	{
		_callback = callback;
	}

	public void Execute()
	{
		if (_callback != null)
			_callback();
	}

	/// <summary>Adds the callback to the list unless it is there already; returns its entry.</summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null)
			return null;
		foreach (var entry in list)
		{
			if (entry._callback == callback)
				return entry;
		}
		var added = new EventDelegate(callback);
		list.Add(added);
		return added;
	}

	/// <summary>Runs every callback of the list, in order.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
			return;
		foreach (var entry in list.ToArray())
			entry.Execute();
	}
}
