/*
 * Extends StoryUIElement so that the Android back button is suppressed while this element is
 * shown.
 */
using Stories;
using UnityEngine;

namespace UI
{
  public class StoryUISuppressBack : StoryUIElement
  {
    public override void Show()
    {
      base.Show();
      AndroidBackButton.Suppressed = true;
    }

    public override void Hide()
    {
      base.Hide();
      AndroidBackButton.Suppressed = false;
    }
  }
}
