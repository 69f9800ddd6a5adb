/*
 * Shows a list of player rewards one after another in dialogs and reports completion through a
 * task. OpenRewards gives an already finished false task while a batch is running or when the list
 * is null or empty. Otherwise it stores the task source, the dialog that is current now and the
 * currency text keys, then starts a coroutine. The coroutine picks a dialog by reward type, waits
 * until the dialog manager stops showing, and pauses. After the last reward it shows the saved
 * dialog again and completes the task with true. A non-null _tcs marks a batch in progress.
 */
using Foundation;
using System.Collections;
using System.Collections.Generic;
using UI;
using UnityEngine;

public class RewardManager : Singleton<RewardManager>
{
	/// <summary>
	/// Seconds waited after every reward dialog closes, the last one included, so the task finishes
	/// 0.5 s after the final dialog closes.
	/// </summary>
	private const float DelayBetweenRewards = 0.5f;
	/// <summary>
	/// Prefabs handed to the item, currency and shield dialog models; one is used per reward type.
	/// </summary>
	public GameObject ItemInfoDialog;
	public GameObject CurrencyDialog;
	public GameObject ShieldRewardDialog;
	/// <summary>
	/// Non-null only while a batch runs; it is cleared just before the final SetResult(true).
	/// </summary>
	private TaskCompletionSource<bool> _tcs;
	/// <summary>
	/// Dialog that was current when the batch started; shown again at the end unless it was null.
	/// </summary>
	private DialogModel _dialog;
	/// <summary>
	/// Only the message format key goes through Localization.Get here; title and OK are passed as
	/// given to ShowLocalized.
	/// </summary>
	private string _currencyMessageFormat;
	private string _currencyTitle;
	private string _currencyOk;
	public Task<bool> OpenRewards(List<global::Proto.PlayerReward> rewards, string prefix)
	{
		// Builds three keys from one prefix, e.g. prefix "Arena" gives "ArenaMessageFormat",
		// "ArenaTitle" and "ArenaOK".
		return OpenRewards(rewards, prefix + "MessageFormat", prefix + "Title", prefix + "OK");
	}

	public Task<bool> OpenRewards(List<global::Proto.PlayerReward> rewards, string currencyMessageFormat, string currencyTitle, string currencyOk)
	{
		// Each call gets its own source, so a rejected caller receives a finished task without
		// touching the running batch.
		var tcs = new TaskCompletionSource<bool>();
		if (_tcs != null)
		{
			tcs.SetResult(false);
			return tcs.Task;
		}
		if (rewards == null || rewards.Count == 0)
		{
			tcs.SetResult(false);
			return tcs.Task;
		}
		_tcs = tcs;
		_dialog = Singleton<DialogManager>.Instance.Current;
		_currencyMessageFormat = currencyMessageFormat;
		_currencyTitle = currencyTitle;
		_currencyOk = currencyOk;
		// Unity runs the coroutine up to its first yield inside this call, so the first reward
		// dialog opens before the task is returned.
		StartCoroutine(OpenRewardsRoutine(rewards));
		return _tcs.Task;
	}

	private IEnumerator OpenRewardsRoutine(IEnumerable<global::Proto.PlayerReward> rewards)
	{
		foreach (var reward in rewards)
		{
			yield return StartCoroutine(OpenReward(reward));
			yield return new WaitForSeconds(DelayBetweenRewards);
		}
		// The dialog and source are copied before the fields are cleared because they are still
		// needed afterwards. Clearing _tcs also lets the next batch start. The dialog is back before
		// the callers hear the end, so what they do then (close it, show another) comes after.
		var dialog = _dialog;
		var tcs = _tcs;
		_tcs = null;
		_dialog = null;
		if (dialog != null)
		{
			Singleton<DialogManager>.Instance.Show(dialog);
		}
		tcs.SetResult(true);
	}

	private IEnumerator OpenReward(global::Proto.PlayerReward reward)
	{
		// A reward type outside these three cases shows nothing and costs only the delay.
		switch (reward.type)
		{
			case global::Proto.PlayerReward.Type.ITEM:
				yield return StartCoroutine(OpenItemReward(reward));
				break;
			case global::Proto.PlayerReward.Type.CURRENCY:
				yield return StartCoroutine(OpenCurrencyReward(reward));
				break;
			case global::Proto.PlayerReward.Type.SHIELD:
				yield return StartCoroutine(OpenShieldReward(reward));
				break;
		}
	}

	private IEnumerator OpenItemReward(global::Proto.PlayerReward reward)
	{
		var content = PersistentSingleton<global::Service.ContentManager>.Instance.Content;
		var item = new global::Service.Item(reward.item, content);
		var itemContext = new ItemContext(item) { Upgraded = reward.isUpgrade };
		ItemInfoDialogModel.Show(ItemInfoDialog, itemContext, true, null, null);
		// Polls once per frame until no dialog is showing, i.e. until the player closes this
		// reward.
		while (Singleton<DialogManager>.Instance.Showing)
		{
			yield return new WaitForEndOfFrame();
		}
	}

	private IEnumerator OpenCurrencyReward(global::Proto.PlayerReward reward)
	{
		var messageFormat = Localization.Get(_currencyMessageFormat);
		var amount = Localize.CurrencyAmount(reward.currency);
		// The localized format receives the formatted amount as its {0} argument.
		var message = string.Format(messageFormat, amount);
		CurrencyDialogModel.ShowLocalized(CurrencyDialog, reward.currency, true, _currencyTitle, message, _currencyOk);
		while (Singleton<DialogManager>.Instance.Showing)
		{
			yield return new WaitForEndOfFrame();
		}
		// Runs after the dialog closes, and only for HARD currency while LCDManager is enabled.
		if (LCDManager.Enabled && reward.currency.currency == global::Proto.Currency.HARD)
		{
			PersistentSingleton<LCDManager>.Instance.UpdateWallet();
		}
	}

	private IEnumerator OpenShieldReward(global::Proto.PlayerReward reward)
	{
		ShieldRewardDialogModel.Show(ShieldRewardDialog, reward, true);
		while (Singleton<DialogManager>.Instance.Showing)
		{
			yield return new WaitForEndOfFrame();
		}
	}
}
