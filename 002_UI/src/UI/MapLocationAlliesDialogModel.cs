namespace UI
{
    /// <summary>
    /// The ally picker as the map location enter dialog opens it: the same dialog as
    /// LocationAlliesDialogModel (Show, Configure and the ally list are inherited), so a prefab
    /// may carry either model.
    /// </summary>
    public class MapLocationAlliesDialogModel : LocationAlliesDialogModel
    {
    }
}
