/*
 * During Awake, creates the level-up context around the assigned model, hands it to the view, and
 * links the model back here.
 */
using UnityEngine;

namespace UI
{
	public class LevelUpViewModel : UIViewModel
	{
		public LevelUpModel Model;

		private void Awake()
		{
			state = UIState.LevelUp;

			context = new LevelUpContext(Model);

			View.SetContext(Context);
			Model.ViewModel = this;
		}

		#region Context

		public LevelUpContext Context
		{
			get { return (LevelUpContext)context; }
		}

		#endregion
	}
}
