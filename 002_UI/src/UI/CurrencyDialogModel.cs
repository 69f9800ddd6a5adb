using UnityEngine;

namespace UI
{
	/// <summary>
	/// Alert announcing an amount of currency received (a reward, new skill points): the title,
	/// the message and the amount with its icon. With effects on it plays the currency's sound.
	/// </summary>
	public class CurrencyDialogModel : AlertDialogModel
	{
		/// <summary>
		/// Optional; without it the dialog is silent.
		/// </summary>
		public CurrencySounds Sounds;

		/// <summary>
		/// The title, message and button are localization keys (text that is no key shows as it is).
		/// </summary>
		public static bool ShowLocalized(GameObject prefab, Proto.CurrencyAmount amount, bool effects, string title, string message, string ok)
		{
			return Show(prefab, amount, effects, Localization.Get(title), Localization.Get(message), Localization.Get(ok));
		}

		/// <summary>
		/// Any dialog already showing is closed first. Returns false when the prefab gives no
		/// CurrencyDialogModel.
		/// </summary>
		public static bool Show(GameObject prefab, Proto.CurrencyAmount amount, bool effects, string title, string message, string ok)
		{
			if (Manager.Showing)
			{
				Manager.Close();
			}

			CurrencyDialogModel dialog = Manager.Get(prefab) as CurrencyDialogModel;
			if (dialog == null)
			{
				return false;
			}

			dialog.Configure(amount, effects, title, message, ok);
			return Manager.Show(dialog);
		}

		private CurrencyDialogContext Context
		{
			get { return ViewModel.context as CurrencyDialogContext; }
		}

		public void Configure(Proto.CurrencyAmount amount, bool effects, string title, string message, string ok)
		{
			Configure(title, message, ok, true);
			Context.Amount = amount != null ? new CurrencyAmountContext(amount) : null;
			Context.ShowEffects = effects;

			if (effects && Sounds != null)
			{
				Sounds.PlayCurrencySound(amount);
			}
		}
	}
}
