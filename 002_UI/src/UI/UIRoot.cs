/*
 * Tracks a screen's visibility and transition phase as bindable boolean flags, and steps those
 * flags over real time as the screen is shown or hidden. UIRootContext holds the flags.
 * UIViewModel compares the UIController's current state with its own state to decide between Show
 * and Hide, and runs a coroutine for each. Show activates the view and marks the controller busy
 * while the previous screen's off-transition plays out. It then sets Visible, waits the on-time
 * and sets TransitionOnComplete. Hide waits the off-time, clears every flag and may deactivate the
 * view. Subclasses must assign state and context before any of these run.
 */
using System.Collections;
using Service;
using UnityEngine;
using EZData;

namespace UI
{
    public class UIRootContext : Context
    {
        /// <summary>
        /// Each flag has a backing Property plus a plain bool wrapper, so the view can bind to the
        /// Property while code reads and writes the bool.
        /// </summary>
        readonly Property<bool> _privateVisibleProperty = new Property<bool>();
        readonly Property<bool> _privateTransitionOnProperty = new Property<bool>();
        readonly Property<bool> _privateTransitionOffProperty = new Property<bool>();
        readonly Property<bool> _privateTransitionOnCompleteProperty = new Property<bool>();
        readonly Property<bool> _privateTransitioningProperty = new Property<bool>();

        public Property<bool> VisibleProperty
        {
            get
            {
                return _privateVisibleProperty;
            }
        }

        public bool Visible { get{ return this.VisibleProperty.GetValue(); } set { this.VisibleProperty.SetValue(value); } }

        public Property<bool> TransitionOnProperty
        {
            get
            {
                return _privateTransitionOnProperty;
            }
        }

        public bool TransitionOn { get{ return this.TransitionOnProperty.GetValue(); } set { this.TransitionOnProperty.SetValue(value); } }

        public Property<bool> TransitionOffProperty
        {
            get
            {
                return _privateTransitionOffProperty;
            }
        }

        public bool TransitionOff { get{ return this.TransitionOffProperty.GetValue(); } set { this.TransitionOffProperty.SetValue(value); } }

        public Property<bool> TransitionOnCompleteProperty
        {
            get
            {
                return _privateTransitionOnCompleteProperty;
            }
        }

        public bool TransitionOnComplete { get{ return this.TransitionOnCompleteProperty.GetValue(); } set { this.TransitionOnCompleteProperty.SetValue(value); } }

        public Property<bool> TransitioningProperty
        {
            get
            {
                return _privateTransitioningProperty;
            }
        }

        public bool Transitioning { get{ return this.TransitioningProperty.GetValue(); } set { this.TransitioningProperty.SetValue(value); } }
    }

    public class UIViewModel : MonoBehaviour
    {
        /// <summary>
        /// Root of the bound view; its GameObject is switched on by Show and may be switched off at
        /// the end of HideCoroutine.
        /// </summary>
        public NguiRootContext View;
        /// <summary>
        /// When false, a hidden view stays active with Visible set to false.
        /// </summary>
        public bool DeactivateOnHide = true;

        /// <summary>
        /// The UI state this screen belongs to; it is compared with the controller's CurrentState
        /// in IsCurrent.
        /// </summary>
        protected UIState state;
        protected UIRootContext context;

        virtual public bool IsCurrent
        {
            get
            {
                // The result depends only on state, so two screens sharing a state would both
                // count as current.
                return Singleton<UIController>.Instance.CurrentState == state;
            }
        }

        /// <summary>
        /// Hide is only called while the view is active, so a screen that is already hidden and
        /// deactivated does not start another hide transition.
        /// </summary>
        virtual public void UpdateVisibility()
        {
            if (IsCurrent)
            {
                Show();
            }
            else if (View.gameObject.activeSelf)
            {
                Hide();
            }
        }

        /// <summary>
        /// A negative duration means "ask the controller". For example, Show() waits the previous
        /// state's off-time and then this state's on-time, while Show(0, 0.2f) skips the wait and
        /// fades in over 0.2 s.
        /// </summary>
        public void Show(float offTime = -1, float onTime = -1)
        {
            // The view is activated at once, before the off-transition wait, so it is active while
            // Visible is still false.
            View.gameObject.SetActive(true);

            UIController controller = Singleton<UIController>.Instance;
            if (offTime < 0) offTime = controller.GetTransitionOffTime(controller.PreviousState);
            if (onTime < 0) onTime = controller.GetTransitionOnTime(state);

            StartCoroutine(this.ShowCoroutine(offTime, onTime));
        }

        /// <summary>
        /// Unity cannot start a coroutine on an inactive object, so an inactive screen skips the
        /// hide transition and its flags stay as they are.
        /// </summary>
        public void Hide(float offTime = -1)
        {
            if (gameObject.activeInHierarchy)
            {
                UIController controller = Singleton<UIController>.Instance;
                // The default uses this screen's own off-time, while Show uses the off-time of the
                // previous state.
                if (offTime < 0) offTime = controller.GetTransitionOffTime(state);
                StartCoroutine(this.HideCoroutine(offTime));
            }
        }

        IEnumerator ShowCoroutine(float offTime, float onTime)
        {
            // start
            context.Transitioning = true;
            context.TransitionOn = true;

            // wait
            UIController controller = Singleton<UIController>.Instance;

            // The controller is held busy only for the wait on the outgoing screen, and is
            // released before this screen's own on-transition.
            controller.SetBusy(this, true);

            // With no previous state, this is the first screen shown, so there is nothing to wait
            // for.
            if (controller.PreviousState != UIState.Unset)
            {
                // Real time is used, so timeScale does not affect the wait. With offTime 0.3, the
                // loop yields one frame at a time until 0.3 real seconds have passed.
                float endTime = Time.realtimeSinceStartup + offTime;
                while (Time.realtimeSinceStartup < endTime) yield return null;
            }

            controller.SetBusy(this, false);

            // make visible
            context.Visible = true;

            // transition on
            float endTime2 = Time.realtimeSinceStartup + onTime;
            while (Time.realtimeSinceStartup < endTime2) yield return null;

            // complete
            context.TransitionOn = false;
            // Stays true until HideCoroutine clears it, so bindings can tell a fully shown screen
            // apart from one still fading in.
            context.TransitionOnComplete = true;
            context.Transitioning = false;
        }

        IEnumerator HideCoroutine(float offTime)
        {
            // start
            context.Transitioning = true;
            context.TransitionOff = true;

            // delay
            UIController controller = Singleton<UIController>.Instance;
            // Same first-screen shortcut as in ShowCoroutine.
            if (controller.PreviousState != UIState.Unset)
            {
                float endTime = Time.realtimeSinceStartup + offTime;
                while (Time.realtimeSinceStartup < endTime) yield return null;
            }

            // make invisible
            context.Visible = false;
            context.TransitionOff = false;
            // Reset here so the next Show starts with TransitionOnComplete false.
            context.TransitionOnComplete = false;
            context.Transitioning = false;
            // Deactivation comes after the flags are cleared, so the view is already invisible
            // when it turns off.
            if (DeactivateOnHide) View.gameObject.SetActive(false);
        }
    }
}
