namespace UI
{
  /// <summary>
  /// Binding context for the friends screen: the allies and requests tabs, the connect tab (the
  /// player's friend code, a code to add, Facebook), the unseen counters. The methods only forward
  /// UI commands to the model.
  /// </summary>
  public class FriendsScreenContext : UIRootContext
  {
    public IFriendsScreenModel Model;

    public FriendsScreenContext(IFriendsScreenModel model)
    {
      Model = model;
      Facebook = new FacebookContext();
    }

    private readonly EZData.Property<int> _privateTabIndexProperty = new EZData.Property<int>();
    public EZData.Property<int> TabIndexProperty { get { return _privateTabIndexProperty; } }
    /// <summary>
    /// 0 selects allies, 1 requests and 2 connect.
    /// </summary>
    public int TabIndex { get { return TabIndexProperty.GetValue(); } set { TabIndexProperty.SetValue(value); } }

    private readonly EZData.Property<int> _privateAlliesCounterProperty = new EZData.Property<int>();
    public EZData.Property<int> AlliesCounterProperty { get { return _privateAlliesCounterProperty; } }
    public int AlliesCounter { get { return AlliesCounterProperty.GetValue(); } set { AlliesCounterProperty.SetValue(value); } }

    private readonly EZData.Property<int> _privateRequestsCounterProperty = new EZData.Property<int>();
    public EZData.Property<int> RequestsCounterProperty { get { return _privateRequestsCounterProperty; } }
    public int RequestsCounter { get { return RequestsCounterProperty.GetValue(); } set { RequestsCounterProperty.SetValue(value); } }

    /// <summary>
    /// Filled one item at a time by the model's reveal coroutine.
    /// </summary>
    private readonly EZData.Collection<AllyContext> _privateAllies = new EZData.Collection<AllyContext>(false);
    public EZData.Collection<AllyContext> Allies { get { return _privateAllies; } }

    /// <summary>
    /// Requests to approve or refuse, then suggested players to request.
    /// </summary>
    private readonly EZData.Collection<AllyContext> _privateRequests = new EZData.Collection<AllyContext>(false);
    public EZData.Collection<AllyContext> Requests { get { return _privateRequests; } }

    private readonly EZData.Property<bool> _privateHasAlliesProperty = new EZData.Property<bool>();
    public EZData.Property<bool> HasAlliesProperty { get { return _privateHasAlliesProperty; } }
    public bool HasAllies { get { return HasAlliesProperty.GetValue(); } set { HasAlliesProperty.SetValue(value); } }

    private readonly EZData.Property<bool> _privateHasRequestsProperty = new EZData.Property<bool>();
    public EZData.Property<bool> HasRequestsProperty { get { return _privateHasRequestsProperty; } }
    public bool HasRequests { get { return HasRequestsProperty.GetValue(); } set { HasRequestsProperty.SetValue(value); } }

    private readonly EZData.Property<bool> _privateCanGiftAllProperty = new EZData.Property<bool>();
    public EZData.Property<bool> CanGiftAllProperty { get { return _privateCanGiftAllProperty; } }
    public bool CanGiftAll { get { return CanGiftAllProperty.GetValue(); } set { CanGiftAllProperty.SetValue(value); } }

    private readonly EZData.Property<string> _privateFriendCodeProperty = new EZData.Property<string>();
    public EZData.Property<string> FriendCodeProperty { get { return _privateFriendCodeProperty; } }
    /// <summary>
    /// The code other players enter to request the local player.
    /// </summary>
    public string FriendCode { get { return FriendCodeProperty.GetValue(); } set { FriendCodeProperty.SetValue(value); } }

    private readonly EZData.Property<string> _privateEnteredCodeProperty = new EZData.Property<string>();
    public EZData.Property<string> EnteredCodeProperty { get { return _privateEnteredCodeProperty; } }
    /// <summary>
    /// Bound to the input field; AddFriendWithCode sends it.
    /// </summary>
    public string EnteredCode { get { return EnteredCodeProperty.GetValue(); } set { EnteredCodeProperty.SetValue(value); } }

    public readonly EZData.VariableContext<FacebookContext> FacebookEzVariableContext = new EZData.VariableContext<FacebookContext>(null);
    public FacebookContext Facebook { get { return FacebookEzVariableContext.Value; } set { FacebookEzVariableContext.Value = value; } }

    public void SelectAllies()
    {
      Model.SelectAllies();
    }

    public void SelectRequests()
    {
      Model.SelectRequests();
    }

    public void SelectConnect()
    {
      Model.SelectConnect();
    }

    public void Back()
    {
      Model.Back();
    }

    public void ApproveAllAllies()
    {
      Model.ApproveAllAllies();
    }

    public void RefuseAllAllies()
    {
      Model.RefuseAllAllies();
    }

    public void GiftAllAllies()
    {
      Model.GiftAllAllies();
    }

    public void CopyFriendCode()
    {
      Model.CopyFriendCode();
    }

    public void AddFriendWithCode()
    {
      Model.AddFriendWithCode();
    }
  }
}
