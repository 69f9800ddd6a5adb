// Stands in for EZData's NguiPollingCustomBoundsNumericBinding (global namespace): every frame it
// reads the number at Path, maps it from [Min, Max] to [0, 1] and hands it to SetValue when it
// differs from what GetValue reports.
using System;
using EZData;

public class NguiPollingCustomBoundsNumericBinding : NguiBinding
{
	/// <summary>The source value that maps to 0.</summary>
	public double Min = 0.0;
	/// <summary>The source value that maps to 1.</summary>
	public double Max = 1.0;

	private IBindable _bindable;

	public override void Awake()
	{
		base.Awake();
	}

	protected override void Bind()
	{
		_bindable = FindBindable();
		Poll();
	}

	protected override void Unbind()
	{
		_bindable = null;
	}

	protected virtual void Update()
	{
		Poll();
	}

	/// <summary>The value the target shows now (0..1).</summary>
	protected virtual double GetValue()
	{
		return 0.0;
	}

	/// <summary>Shows a value (0..1) on the target.</summary>
	protected virtual void SetValue(double value)
	{
	}

	private void Poll()
	{
		if (_bindable == null || !(_bindable.BoxedValue is IConvertible))
			return;
		double source;
		try
		{
			source = Convert.ToDouble(_bindable.BoxedValue);
		}
		catch (FormatException)
		{
			return;
		}
		var value = Max != Min ? (source - Min) / (Max - Min) : 0.0;
		if (Math.Abs(value - GetValue()) > 1e-6)
			SetValue(value);
	}
}
