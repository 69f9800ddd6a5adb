/*
 * Dialog for a map location's campaigns: it shows up to three campaigns of the location's target
 * region, tracks the current one, and enables the main button only when both the location and that
 * campaign are unlocked. Campaign contexts raise select, claim-reward and reset events that this
 * model handles by calling services and then refreshing player data, campaign state and the
 * location's unseen marker. While a reward claim is pending, the busy flag blocks the main button,
 * Back, selection, claims and reset. Result dialogs show this dialog again when they close.
 */
using EZData;
using System.Collections;
using Foundation;
using Service;
using Proto;
using System.Collections.Generic;
using Maps;
using System;
using System.Linq;
using UI;

namespace UI
{
    public class LocationCampaignDialogModel : DialogModel
    {
        private MapLocationModel _location;
        private Action<MapLocationModel> _okAction;
        private Action<MapLocationModel> _cancelAction;
        private bool _busy;

        private List<MapCampaignContext> _campaigns = new List<MapCampaignContext>();

        public static bool Show(UnityEngine.GameObject prefab, MapLocationContext location, Action<MapLocationModel> okAction = null, Action<MapLocationModel> cancelAction = null)
        {
            if (DialogModel.Manager.Showing)
            {
                DialogModel.Manager.Close();
            }
            LocationCampaignDialogModel model = DialogModel.Manager.Get(prefab) as LocationCampaignDialogModel;
            model.Configure(location, okAction, cancelAction);
            return DialogModel.Manager.Show(model);
        }

        public LocationCampaignDialogViewModel ViewModel
        {
            get;
            set;
        }

        protected LocationCampaignDialogContext Context
        {
            get
            {
                return ViewModel.Context;
            }
        }

        public override bool Visible
        {
            get
            {
                return Context.Visible;
            }
            set
            {
                Context.Visible = value;
            }
        }

        public override void Configure()
        {
        }

        public void Configure(MapLocationContext locationContext, Action<MapLocationModel> okAction, Action<MapLocationModel> cancelAction)
        {
            // _location must be set first, because PopulateCampaigns reads its TargetRegion; the
            // location image loads 0.5 s later through Invoke, which finds Load by name.
            _location = locationContext.Location;
            _okAction = okAction;
            _cancelAction = cancelAction;
            Context.MainButtonLabel = Localization.Get("MapLocationCampaignDialogOK");
            Context.Location = locationContext;
            // Populating has to come before UpdateCampaign, because UpdateCampaign picks the
            // current campaign from _campaigns.
            PopulateCampaigns();
            UpdateCampaign();
            Invoke("Load", 0.5f);
        }

        public void MainButtonPressed()
        {
            if (_busy)
            {
                return;
            }
            if (!Context.MainButtonEnabled)
            {
                return;
            }
            // The click is signalled before the ok callback runs with the location model.
            SignalClicked("MapLocationCampaignDialogOK");
            if (_okAction != null)
            {
                _okAction(_location);
            }
        }

        public void CloseButtonPressed()
        {
            Back();
        }

        public override void Back()
        {
            if (_busy)
            {
                return;
            }
            // base.Back runs before the cancel callback, which gets the location model.
            base.Back();
            if (_cancelAction != null)
            {
                _cancelAction(_location);
            }
        }

        private void Load()
        {
            if (Context.Location == null)
            {
                return;
            }
            Context.Location.LoadImage();
        }

        private void PopulateCampaigns()
        {
            foreach (var context in _campaigns)
            {
                UnregisterCampaignContext(context);
            }
            var region = _location.TargetRegion;
            // Only the first three campaigns of the region get contexts; a region with five
            // campaigns shows campaigns one to three.
            _campaigns = region.Campaigns.Take(3).Select(campaign => new MapCampaignContext(campaign)).ToList();
            foreach (var context in _campaigns)
            {
                RegisterCampaignContext(context);
            }
            Context.Campaigns.Set(_campaigns);
        }

        private void RegisterCampaignContext(MapCampaignContext context)
        {
            context.OnSelect += OnSelectCampaign;
            context.OnClaimCompletionReward += OnClaimCompletionReward;
            context.OnClaimMaxScoreReward += OnClaimMaxScoreReward;
            context.OnReset += OnResetCampaign;
        }

        /// <summary>
        /// Assigning null drops every handler on these events, not only the ones
        /// RegisterCampaignContext added.
        /// </summary>
        private void UnregisterCampaignContext(MapCampaignContext context)
        {
            context.OnSelect = null;
            context.OnClaimCompletionReward = null;
            context.OnClaimMaxScoreReward = null;
            context.OnReset = null;
        }

        private void OnSelectCampaign(MapCampaignContext context)
        {
            if (_busy)
            {
                return;
            }
            SelectCampaign(context.Campaign);
            // Turning ShowRewards off, then back on a frame later through RevealRewardsRoutine,
            // gives bound views a false-then-true change after the campaign switch.
            Context.ShowRewards = false;
            StartCoroutine(RevealRewardsRoutine());
        }

        private IEnumerator RevealRewardsRoutine()
        {
            // Yielding 0 waits one frame before ShowRewards is set.
            yield return 0;
            Context.ShowRewards = true;
        }

        private void OnClaimCompletionReward(MapCampaignContext context)
        {
            ClaimCampaignReward(context, true, false);
        }

        private void OnClaimMaxScoreReward(MapCampaignContext context)
        {
            ClaimCampaignReward(context, false, true);
        }

        private void OnResetCampaign(MapCampaignContext context)
        {
            ConfirmCampaignReset(context);
        }

        private void SelectCampaign(MapCampaignModel campaign)
        {
            campaign.Select();
            UpdateCampaigns();
        }

        /// <summary>
        /// The two flags say which reward is claimed: a completion claim sends (true, false) and a
        /// max-score claim sends (false, true).
        /// </summary>
        private void ClaimCampaignReward(MapCampaignContext context, bool completed, bool perfect)
        {
            if (_busy)
            {
                return;
            }
            MapCampaignModel campaign = context.Campaign;
            SetBusy(true);
            // Busy is cleared before the outcome is handled, so the follow-up dialogs open with
            // the model idle.
            PersistentSingleton<ServiceManager>.Instance.Item.ClaimCampaignRewards(campaign.Id, completed, perfect).ContinueWith(t =>
            {
                SetBusy(false);
                if (t.IsSuccess)
                {
                    // Player data is updated before campaign.UpdateFromPlayer so the campaign
                    // reads the new state; SelectCampaign then refreshes every context and the
                    // current campaign.
                    PersistentSingleton<PlayerManager>.Instance.UpdatePlayer(t.Result.playerOrPatch);
                    campaign.UpdateFromPlayer();
                    SelectCampaign(campaign);
                    Context.Location.UpdateUnseen();
                    var rewards = t.Result.rewards;
                    // This dialog is shown again once the rewards dialog finishes.
                    Singleton<RewardManager>.Instance.OpenRewards(rewards, "CampaignRewardClaimed").ContinueWith(tDialog =>
                    {
                        Show();
                    });
                }
                else
                {
                    DialogManager.LocalizedOkTask("CampaignRewardFailed").ContinueWith(tDialog =>
                    {
                        Show();
                    });
                }
            });
        }

        private void ConfirmCampaignReset(MapCampaignContext context)
        {
            if (_busy)
            {
                return;
            }
            // This dialog is shown again whatever the answer; only "Positive" resets the campaign.
            DialogManager.LocalizedYesNoTask("CampaignResetConfirm").ContinueWith(t =>
            {
                Show();
                if (t.Result == "Positive")
                {
                    ResetCampaign(context);
                }
            });
        }

        private void ResetCampaign(MapCampaignContext context)
        {
            if (_busy)
            {
                return;
            }
            MapCampaignModel campaign = context.Campaign;
            // The reset service's result is passed straight to UpdatePlayer, while the claim
            // result goes through its playerOrPatch field.
            PersistentSingleton<ServiceManager>.Instance.Campaign.ResetCampaign(context.Campaign.Id).ContinueWith(t =>
            {
                if (t.IsSuccess)
                {
                    PersistentSingleton<PlayerManager>.Instance.UpdatePlayer(t.Result);
                    campaign.UpdateFromPlayer();
                    SelectCampaign(campaign);
                    DialogManager.LocalizedOkTask("CampaignResetSuccess").ContinueWith(tDialog =>
                    {
                        Show();
                    });
                }
                else
                {
                    DialogManager.LocalizedOkTask("CampaignResetFailed").ContinueWith(tDialog =>
                    {
                        Show();
                    });
                }
            });
        }

        private void UpdateCampaigns()
        {
            foreach (MapCampaignContext context in _campaigns)
            {
                context.Update();
            }
            UpdateCampaign();
        }

        private void UpdateCampaign()
        {
            // The first context flagged Current becomes the shown campaign; if none is flagged,
            // Campaign is null and the main button is disabled.
            Context.Campaign = _campaigns.FirstOrDefault(c => c.Current);
            UpdateButtons();
        }

        private void UpdateButtons()
        {
            // Reads Context.Location, so Configure sets the location before it calls
            // UpdateCampaign.
            Context.MainButtonEnabled = Context.Location.Unlocked && Context.Campaign != null && Context.Campaign.Unlocked;
        }

        /// <summary>
        /// Also tells UIController that this dialog is busy, keyed by this model.
        /// </summary>
        private void SetBusy(bool value)
        {
            _busy = value;
            Singleton<UIController>.Instance.SetBusy(this, value);
        }
    }
}
