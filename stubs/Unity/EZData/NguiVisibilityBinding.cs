// Stands in for EZData's NguiVisibilityBinding (global namespace): shows or hides what is under its
// GameObject (the child objects) from the value at Path (true, non-zero, non-empty or non-null means
// visible). The binding's own object stays active, so it keeps listening while hidden.
using System;
using EZData;
using UnityEngine;

public class NguiVisibilityBinding : NguiBinding
{
	private IBindable _bindable;
	private bool _visible = true;

	/// <summary>Whether the children are shown now (the last value applied; true at first).</summary>
	public bool Visible { get { return _visible; } }

	public override void Awake()
	{
		base.Awake();
	}

	protected override void Bind()
	{
		_bindable = FindBindable();
		if (_bindable == null)
			return;
		_bindable.AddListener(OnChange);
		OnChange();
	}

	protected override void Unbind()
	{
		if (_bindable == null)
			return;
		_bindable.RemoveListener(OnChange);
		_bindable = null;
	}

	protected override void OnChange()
	{
		if (_bindable != null)
			ApplyNewValue(IsTrue(_bindable.BoxedValue));
	}

	protected virtual void ApplyNewValue(bool newValue)
	{
		_visible = newValue;
		foreach (Transform child in transform)
			child.gameObject.SetActive(newValue);
	}

	private static bool IsTrue(object value)
	{
		if (value == null)
			return false;
		if (value is bool)
			return (bool)value;
		var text = value as string;
		if (text != null)
			return text.Length > 0;
		if (value is IConvertible && !(value is Enum) && !(value is char) && !(value is DateTime))
			return Convert.ToDouble(value) != 0.0;
		return true;
	}
}
