/*
 * Extends the alert context with the amount received and a ShowEffects flag, both filled by
 * CurrencyDialogModel.Configure. The amount is held in a VariableContext so the view can bind to
 * its nested properties.
 */
using EZData;

namespace UI
{
	/// <summary>
	/// Alert context with the amount received and the effects flag.
	/// </summary>
	public class CurrencyDialogContext : AlertDialogContext
	{
		/// <summary>
		/// Starts null, and Configure sets it back to null when it is given no amount.
		/// </summary>
		public readonly VariableContext<CurrencyAmountContext> AmountEzVariableContext = new VariableContext<CurrencyAmountContext>(null);

		private readonly Property<bool> _privateShowEffectsProperty = new Property<bool>();

		public CurrencyDialogContext(CurrencyDialogModel model) : base(model)
		{
		}

		public CurrencyAmountContext Amount
		{
			get { return AmountEzVariableContext.Value; }
			set { AmountEzVariableContext.Value = value; }
		}

		public Property<bool> ShowEffectsProperty
		{
			get { return _privateShowEffectsProperty; }
		}

		public bool ShowEffects
		{
			get { return ShowEffectsProperty.GetValue(); }
			set { ShowEffectsProperty.SetValue(value); }
		}
	}
}
