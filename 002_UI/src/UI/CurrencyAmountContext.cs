using EZData;
using Service;

namespace UI
{
	/// <summary>
	/// An amount of a currency as the views show it: the currency (which picks the icon), the value
	/// and its localized text ("12 Emeralds").
	/// </summary>
	public class CurrencyAmountContext : Context
	{
		private readonly Property<Proto.Currency> _privateCurrencyProperty = new Property<Proto.Currency>();
		private readonly Property<int> _privateValueProperty = new Property<int>();
		private readonly Property<string> _privateTextProperty = new Property<string>();

		public CurrencyAmountContext(Proto.CurrencyAmount amount)
		{
			CurrencyAmount = amount;
			Currency = amount.currency;
			Value = amount.value;
			Text = Localize.CurrencyAmount(amount);
		}

		/// <summary>
		/// The local player's balance of that currency (0 before the player is in).
		/// </summary>
		public static CurrencyAmountContext GetBalance(Proto.Currency currency)
		{
			Player player = PersistentSingleton<PlayerManager>.Instance.LocalPlayer;
			return new CurrencyAmountContext(new Proto.CurrencyAmount { currency = currency, value = player != null ? player.Balance(currency) : 0 });
		}

		public Proto.CurrencyAmount CurrencyAmount { get; private set; }

		public Property<Proto.Currency> CurrencyProperty
		{
			get { return _privateCurrencyProperty; }
		}

		public Proto.Currency Currency
		{
			get { return CurrencyProperty.GetValue(); }
			set { CurrencyProperty.SetValue(value); }
		}

		public Property<int> ValueProperty
		{
			get { return _privateValueProperty; }
		}

		public int Value
		{
			get { return ValueProperty.GetValue(); }
			set { ValueProperty.SetValue(value); }
		}

		public Property<string> TextProperty
		{
			get { return _privateTextProperty; }
		}

		public string Text
		{
			get { return TextProperty.GetValue(); }
			set { TextProperty.SetValue(value); }
		}
	}
}
