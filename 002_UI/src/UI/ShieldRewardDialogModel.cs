/*
 * Shows the shield reward alert. Show closes any open dialog, gets this model from the dialog
 * manager for the prefab, configures it and shows it. Configure fills the localized title, message
 * (with the reward's shield hours) and OK text, sets ShowEffects on the context, and plays
 * RewardSound.
 */
using Service;
using UI;
using UnityEngine;

namespace UI
{
	public class ShieldRewardDialogModel : AlertDialogModel
	{
		public AudioClip RewardSound;

		public ShieldRewardDialogModel() : base()
		{
		}

		public new static bool Show(GameObject prefab, Proto.PlayerReward reward, bool effects)
		{
		    if (DialogModel.Manager.Showing)
		    {
		        DialogModel.Manager.Close();
		    }
			var model = DialogModel.Manager.Get(prefab) as ShieldRewardDialogModel;
			model.Configure(reward, effects);
		    return DialogModel.Manager.Show(model);
		}

		public ShieldRewardDialogContext Context
		{
			get { return ViewModel.context as ShieldRewardDialogContext; }
		}

		public void Configure(Proto.PlayerReward reward, bool effects)
		{
		    var message = Localization.Get("ShieldRewardMessage");
		    var text = string.Format(message, reward.shieldHours);
			var title = Localization.Get("ShieldRewardTitle");
			var ok = Localization.Get("ShieldRewardOK");
            Configure(
				title, 
				text,
				ok,
				true
				);
			// Context is read through the view model here, so it must already exist when Configure
			// runs.
			Context.ShowEffects = effects;

		    NGUITools.PlaySound(RewardSound);
		}
	}
}
