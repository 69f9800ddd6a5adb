/*
 * Drives the upgrade hint dialog: Show closes any open dialog, then fetches and configures this
 * model for the prefab. The craft and shop commands abandon the dungeon for that state and go back
 * when done.
 */
using UnityEngine;
using Dungeons;

namespace UI
{
  public class UpgradeHintDialogModel : AlertDialogModel
  {
    /// <summary>
    /// Set while an abandon is pending; every command returns early until its continuation clears
    /// it.
    /// </summary>
    private bool busy = false;
    private bool exitDungeonOnClose;
    public UpgradeHintDialogModel() {}

    /// <summary>
    /// Returns false when the manager yields no model of this type, otherwise whatever Manager.Show
    /// returns.
    /// </summary>
    public static bool Show(GameObject prefab, bool exitDungeonOnClose = false)
    {
      if (DialogModel.Manager.Showing)
      {
        DialogModel.Manager.Close();
      }

      UpgradeHintDialogModel dialogModel = DialogModel.Manager.Get(prefab) as UpgradeHintDialogModel;
      if (!dialogModel)
      {
        return false;
      }
      
      dialogModel.Configure(exitDungeonOnClose);
      return DialogModel.Manager.Show(dialogModel);
    }

    public void Configure(bool exitDungeonOnClose)
    {
      this.exitDungeonOnClose = exitDungeonOnClose;
    }

    public void VisitCraft()
    {
      if (busy)
      {
        return;
      }
      busy = true;
      Singleton<DungeonManager>.Instance.Abandon(UIState.Craft).ContinueWith(t =>
      {
        busy = false;
        Back();
      });
    }

    public void VisitShop()
    {
      if (busy)
      {
        return;
      }
      busy = true;
      Singleton<DungeonManager>.Instance.Abandon(UIState.Shop).ContinueWith(t =>
      {
        busy = false;
        Back();
      });
    }

    public void Close()
    {
      if (busy)
      {
        return;
      }
      // Back runs first; ExitDungeon follows only when Show was called with exitDungeonOnClose
      // true.
      Back();
      if(exitDungeonOnClose)
      {
        Singleton<SceneManager>.Instance.ExitDungeon();
      }
    }
  }
}
