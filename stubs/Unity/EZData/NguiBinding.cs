// Stands in for EZData's NguiBinding (global namespace, as in the package): a component that binds
// to the value at Path in the nearest data context above it, and rebinds when a context on the
// way changes.
using System.Collections.Generic;
using EZData;
using UnityEngine;

public class NguiBinding : MonoBehaviour
{
	/// <summary>
	/// Dotted path from the context, e.g. "Character" or "Item.Item". Each leading '#' reads from one
	/// data context further up instead of the nearest.
	/// </summary>
	public string Path;

	private readonly List<IBindable> _watched = new List<IBindable>();

	/// <summary>Set by Awake: from then on, setting the data context above rebinds this binding.</summary>
	internal bool Awoken { get; private set; }

	public virtual void Awake()
	{
		Awoken = true;
	}

	public virtual void Start()
	{
		UpdateBinding();
	}

	protected virtual void OnDestroy()
	{
		Unbind();
		Unwatch();
	}

	/// <summary>Called when the context is set or a step of the path changes.</summary>
	protected virtual void Bind()
	{
	}

	protected virtual void Unbind()
	{
	}

	/// <summary>Called when the bound value changes.</summary>
	protected virtual void OnChange()
	{
	}

	/// <summary>The context of the data context that path reads from, or null.</summary>
	public Context GetContext(string path)
	{
		var dataContext = FindDataContext(Depth(path));
		return dataContext != null ? dataContext.Context : null;
	}

	/// <summary>The data context that Path reads from, or null.</summary>
	internal NguiDataContext SourceDataContext()
	{
		return FindDataContext(Depth(Path));
	}

	private static int Depth(string path)
	{
		var depth = 0;
		while (path != null && depth < path.Length && path[depth] == '#')
			depth++;
		return depth;
	}

	/// <summary>The data context on this object or above, skipping the first <paramref name="skip"/>.</summary>
	private NguiDataContext FindDataContext(int skip)
	{
		for (var t = transform; t != null; t = t.parent)
		{
			var dataContext = t.GetComponent<NguiDataContext>();
			if (dataContext == null)
				continue;
			if (skip == 0)
				return dataContext;
			skip--;
		}
		return null;
	}

	internal void UpdateBinding()
	{
		Unbind();
		Unwatch();
		Bind();
	}

	/// <summary>Rebinds when this step of the path changes (the path was resolved through it).</summary>
	internal void Watch(IBindable step)
	{
		step.AddListener(UpdateBinding);
		_watched.Add(step);
	}

	private void Unwatch()
	{
		foreach (var step in _watched)
			step.RemoveListener(UpdateBinding);
		_watched.Clear();
	}

	/// <summary>The bindable value at Path, or null; used by the value bindings of this package.</summary>
	internal IBindable FindBindable()
	{
		var context = GetContext(Path);
		return context != null ? context.Resolve(Path, this) : null;
	}
}
