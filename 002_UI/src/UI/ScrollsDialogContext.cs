/*
 * Bindable context for the scrolls dialog. It holds a video sub-context, a recharging flag and a
 * recharge time text, and passes Shop, Allies and Watch on to the wrapped ScrollsDialogModel.
 */
using UnityEngine;

namespace UI
{
    public class ScrollsDialogContext : AlertDialogContext
    {
        public readonly EZData.VariableContext<VideoContext> VideoEzVariableContext = new EZData.VariableContext<VideoContext>(null);
        public VideoContext Video
        {
            get { return VideoEzVariableContext.Value; }
            set { VideoEzVariableContext.Value = value; }
        }

        private readonly EZData.Property<bool> _privateRechargingProperty = new EZData.Property<bool>();
        public EZData.Property<bool> RechargingProperty
        {
            get { return _privateRechargingProperty; }
        }
        /// <summary>
        /// ScrollsDialogModel copies this from the local player's energy recharging state every
        /// second.
        /// </summary>
        public bool Recharging
        {
            get { return RechargingProperty.GetValue(); }
            set { RechargingProperty.SetValue(value); }
        }

        private readonly EZData.Property<string> _privateRechargeTimeProperty = new EZData.Property<string>();
        public EZData.Property<string> RechargeTimeProperty
        {
            get { return _privateRechargeTimeProperty; }
        }
        /// <summary>
        /// Holds one of three texts: a countdown to the next recharge, a recharged text once that
        /// time has passed, or a full-energy text when energy is not recharging.
        /// </summary>
        public string RechargeTime
        {
            get { return RechargeTimeProperty.GetValue(); }
            set { RechargeTimeProperty.SetValue(value); }
        }

		public ScrollsDialogModel ScrollsModel
        {
            get { return Model as ScrollsDialogModel; }
        }

        public ScrollsDialogContext(ScrollsDialogModel model) : base(model)
        {
        }

        public void Shop()
		{
			ScrollsModel.Shop();
        }

        public void Allies()
		{
			ScrollsModel.Allies();
        }

		public void Watch()
		{
			ScrollsModel.Watch();
		}
    }
}
