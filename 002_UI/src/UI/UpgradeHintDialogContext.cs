/*
 * Exposes the upgrade hint dialog's craft, shop and close commands to bound views by forwarding
 * each one to its UpgradeHintDialogModel.
 */
using Dungeons;

namespace UI
{  
    // Context for an upgrade hint dialog.
public class UpgradeHintDialogContext : AlertDialogContext
{
    #region Constructor
    
    public UpgradeHintDialogContext(UpgradeHintDialogModel model) : base(model)
    {
     
    }

    #endregion  // Constructor

    #region Public Methods
		
    /// <summary>
    /// Uses an as cast, so it is null if the base Model is not an UpgradeHintDialogModel, and each
    /// command below would then throw.
    /// </summary>
    public UpgradeHintDialogModel UpgradeHintModel
    {
      get
      {
        return this.Model as UpgradeHintDialogModel;
      }
    }

    public void VisitCraft()
    {
      UpgradeHintModel.VisitCraft();
    }
		
    public void VisitShop()
    {
      UpgradeHintModel.VisitShop();
    }

    public void Close()
    {
      UpgradeHintModel.Close();
    }

    #endregion
}
}
