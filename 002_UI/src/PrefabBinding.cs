using UnityEngine;

/// <summary>
/// Instantiates the prefab held by the GameObject property at Path as a child of this object and
/// replaces the instance when the property changes. The instance starts inactive; its user shows it.
/// </summary>
public class PrefabBinding : NguiBinding
{
	private EZData.Property<GameObject> _prefabProperty;
	private GameObject _prefab;

	/// <summary>The instance of the bound prefab, or null while none is bound.</summary>
	public GameObject CurrentObject { get; private set; }

	protected override void Unbind()
	{
		if (_prefabProperty != null)
		{
			_prefabProperty.OnChange -= OnChange;
			_prefabProperty = null;
		}
	}

	protected override void Bind()
	{
		var context = GetContext(Path);
		if (context == null)
		{
			Debug.LogWarning("PrefabBinding.UpdateBinding - context is null");
			return;
		}

		_prefabProperty = context.FindProperty<GameObject>(Path, this);
		if (_prefabProperty != null)
		{
			_prefabProperty.OnChange += OnChange;
		}
		OnChange();
	}

	protected override void OnChange()
	{
		if (_prefabProperty == null)
		{
			return;
		}
		var prefab = _prefabProperty.GetValue();
		// Rebinding to the same prefab keeps the current instance.
		if (prefab == _prefab)
		{
			return;
		}
		_prefab = prefab;
		if (CurrentObject != null)
		{
			Destroy(CurrentObject);
			CurrentObject = null;
		}
		if (prefab == null)
		{
			return;
		}
		CurrentObject = (GameObject)Instantiate(prefab);
		CurrentObject.transform.SetParent(transform, false);
		CurrentObject.SetActive(false);
	}
}
