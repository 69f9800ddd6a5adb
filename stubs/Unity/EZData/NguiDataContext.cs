// Stands in for EZData's NGUI data-context components (global namespace, as in the package):
// NguiRootContext holds a screen's context, NguiItemDataContext an item's; the bindings below them
// read their paths from the nearest one.
using EZData;
using UnityEngine;

public abstract class NguiDataContext : MonoBehaviour
{
	/// <summary>The context the bindings below this object read from (null until SetContext).</summary>
	public Context Context { get; private set; }

	/// <summary>Sets the context and rebinds the awake bindings that read from this object.</summary>
	public void SetContext(Context context)
	{
		Context = context;
		foreach (var binding in GetComponentsInChildren<NguiBinding>(true))
		{
			if (binding.Awoken && binding.SourceDataContext() == this)
				binding.UpdateBinding();
		}
	}
}

/// <summary>The root of a screen's bindings; its context is the screen's view context.</summary>
public class NguiRootContext : NguiDataContext
{
}

/// <summary>The data context of one item (a list entry or an instantiated panel).</summary>
public class NguiItemDataContext : NguiDataContext
{
}
