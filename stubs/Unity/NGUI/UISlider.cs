// Stands in for NGUI's UISlider: a 0..1 value; setting a new value runs onChange.
using System.Collections.Generic;
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();

	private float _value;

	public float value
	{
		get { return _value; }
		set
		{
			var clamped = Mathf.Clamp01(value);
			if (_value == clamped)
				return;
			_value = clamped;
			EventDelegate.Execute(onChange);
		}
	}
}
