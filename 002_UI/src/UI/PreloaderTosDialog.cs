/*
 * A terms-of-service alert whose label can contain links. The view model builds the context, the
 * context forwards TosClicked to the model, and the model opens the URL under the last touch
 * position.
 */
using UnityEngine;
namespace UI
{
	public class PreloaderTOSDialogModel : AlertDialogModel
	{
		public UILabel TosLabel;
		public AudioClip LinkSound;
		public virtual void TosClicked()
		{
			// Empty when the tap did not land on a link, in which case nothing happens.
			string urlAtPosition = TosLabel.GetUrlAtPosition(UICamera.lastWorldPosition);
			if (!string.IsNullOrEmpty(urlAtPosition))
			{
				Debug.Log("Clicked on: " + urlAtPosition);
				NGUITools.PlaySound(LinkSound);
				Application.OpenURL(urlAtPosition);
			}
		}
	}
	public class PreloaderTOSDialogContext : AlertDialogContext
	{
		public PreloaderTOSDialogContext(PreloaderTOSDialogModel model)
			: base(model)
		{
		}
		public void TosClicked()
		{
			(Model as PreloaderTOSDialogModel).TosClicked();
		}
	}
	public class PreloaderTOSDialogViewModel : AlertDialogViewModel
	{
		protected override void CreateContext()
		{
			context = new PreloaderTOSDialogContext(Model as PreloaderTOSDialogModel);
		}
	}
}
