/*
 * Alert dialog context with one extra bindable flag, ShowEffects, which the shield reward model
 * sets. ShieldRewardModel returns the model cast, or null for another model type.
 */
using EZData;

namespace UI
{
	public class ShieldRewardDialogContext : AlertDialogContext
	{
		private readonly Property<bool> _privateShowEffectsProperty = new Property<bool>();

		public ShieldRewardDialogContext (ShieldRewardDialogModel model) : base(model)
		{
		}

		public Property<bool> ShowEffectsProperty {
			get {
				return this._privateShowEffectsProperty;
			}
		}

		public bool ShowEffects {
			get {
				return this.ShowEffectsProperty.GetValue ();
			}
			set {
				this.ShowEffectsProperty.SetValue (value);
			}
		}

		public ShieldRewardDialogModel ShieldRewardModel
		{
			get { return Model as ShieldRewardDialogModel; }
		}
	}
}
