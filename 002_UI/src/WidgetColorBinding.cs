/*
 * Colours the sibling UIWidget by sampling Gradient at each new bound value, and caches that value
 * so GetValue reports back what was last applied.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Outsmart/Widget Color Binding")]
public class WidgetColorBinding : NguiPollingCustomBoundsNumericBinding 
{
	public Gradient Gradient;

	private UIWidget widget;
	private float currentValue;

	public override void Awake() 
	{
		base.Awake();
		widget = gameObject.GetComponent<UIWidget>();
	}

	protected override double GetValue() 
	{
		return currentValue;
	}
	
	protected override void SetValue(double val)
	{
		if (widget == null)
		{
			return;
		}

		var x = (float)val;
		widget.color = Gradient.Evaluate(x);
		currentValue = x;
	}
}
