/*
 * Builds this dialog's context from its model cast to UpgradeHintDialogModel.
 */
using UnityEngine;
using Dungeons;

namespace UI
{
  public class UpgradeHintDialogViewModel : AlertDialogViewModel
  {
    protected override void CreateContext()
    {
      context = new UpgradeHintDialogContext(Model as UpgradeHintDialogModel);
    }
  }
}
