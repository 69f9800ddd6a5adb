/// <summary>
/// Registers this object's BoardManager, taken from the same GameObject when unassigned, with the
/// EnergyEffectController singleton at Start.
/// </summary>
public class LocalBoardManager : Singleton<LocalBoardManager>
{
    public BoardManager Manager;

    void Awake()
    {
        if (Manager == null)
        {
            Manager = gameObject.GetComponent<BoardManager>();
        }
    }

    void Start()
    {
        Singleton<EnergyEffectController>.Instance.RegisterBoard(Manager);
    }
}
