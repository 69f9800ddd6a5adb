/*
 * Animates the loading screen while the UI is in the Loading state. A coroutine advances a
 * progress bar that approaches full but never reaches it, and picks a random localized tip. The
 * tip and its expiry are static, so one tip carries across loading screens until it is 20 seconds
 * old. Start subscribes to state changes, applies the current state once, then switches the UI to
 * Loading.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UI
{
    public class LoadingScreenModel : UIModel, ILoadingScreenModel
    {
        private const float TipExpiryTime = 20f; // seconds

        private static string _tip;
        private static float _tipTimeout;

        public LoadingScreenViewModel ViewModel { get; set; }

        private LoadingScreenContext Context
        {
            get
            {
                return ViewModel.Context;
            }
        }

        #region MonoBehaviour Functions

        protected override void Start()
        {
            base.Start();

            Singleton<UIController>.Instance.StateChangedEvent += OnGuiStateChanged;
            // Applied once directly, so visibility and the coroutine match the current state
            // before the switch below raises its own event.
            OnGuiStateChanged(Singleton<UIController>.Instance);
            Singleton<UIController>.Instance.SetState(UIState.Loading);
        }

        #endregion MonoBehaviour Functions

        #region View Model

        private void OnGuiStateChanged(UIController controller)
        {
            ViewModel.UpdateVisibility();

            if (controller.CurrentState == UIState.Loading)
            {
                StartCoroutine("UpdateProgress");
            }
            else
            {
                StopCoroutine("UpdateProgress");
            }
        }

        private IEnumerator UpdateProgress()
        {
            float start = Time.realtimeSinceStartup;
            while (ViewModel.IsCurrent)
            {
                UpdateTip();

                float now = Time.realtimeSinceStartup;
                // The remaining distance halves every 10 seconds: 10 s gives 0.5, 20 s gives 0.75
                // and 30 s gives 0.875, so the bar never reaches 1.
                float progress = 1f - Mathf.Pow(0.5f, (now - start) / 10f);
                Context.LoadingFraction = Mathf.Clamp01(progress);

                yield return null;
            }
        }

        private void UpdateTip ()
        {
            // An expired tip is dropped so a new one is chosen. _tipTimeout starts at 0, so the
            // first call always picks a fresh tip.
            if (Time.realtimeSinceStartup >= _tipTimeout)
            {
                _tip = null;
            }
            
            if (!string.IsNullOrEmpty(_tip))
            {
                Context.Tip = _tip;
                return;
            }

            // Tips need loaded content; until then Tip keeps its old value and the next frame
            // tries again.
            if (!PersistentSingleton<Service.ContentManager>.HasExistingInstance || !PersistentSingleton<Service.ContentManager>.Instance.Loaded)
            {
                return;
            }

            Service.Content content = PersistentSingleton<Service.ContentManager>.Instance.Content;
            int tipCount = content.GetIntConstant("LOADING_TIP_COUNT", 0);
            if (tipCount == 0)
            {
                return;
            }

            // Integer Random.Range excludes its maximum, so the index runs from 0 to tipCount-1. A
            // missing localization key leaves the tip unchosen for this frame.
            int tipIndex = UnityEngine.Random.Range (0, tipCount);
            string key = "LoadingTip" + tipIndex;
            if (!Localization.Exists(key))
            {
                return;
            }

            _tip = Localization.Get(key);
            _tipTimeout = Time.realtimeSinceStartup + TipExpiryTime;
            Context.Tip = _tip;
        }

        #endregion View Model
    }
}
