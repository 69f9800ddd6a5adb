/*
 * Binding context for the rate dialog; its three button handlers forward to the model cast to
 * RateDialogModel, which is null for any other model type.
 */
using UI;

namespace UI
{
	public class RateDialogContext : AlertDialogContext
	{
		public RateDialogContext(RateDialogModel model) : base(model)
		{
		}

		public RateDialogModel RateModel
		{
			get
			{
				return Model as RateDialogModel;
			}

		}

		public void YesPressed()
		{
			RateModel.YesPressed();
		}

		public void NoPressed()
		{
			RateModel.NoPressed();
		}

		public void LaterPressed()
		{
			RateModel.LaterPressed();
		}
	}
}
