/*
 * Holds the data-bound state of the inbox screen: the selected tab, the unseen counters, the gift
 * and message collections and the has-items flags, plus the commands the view triggers. Each int
 * or bool is stored in an EZData property, so the plain getter and setter read and write through
 * it and bound widgets see every change. The commands do no work of their own and forward to the
 * model given at construction, which writes the values back here.
 */
namespace UI
{
  public class InboxScreenContext : UIRootContext
  {
    /// <summary>
    /// Receives every command below, so it must be non-null before the view fires any of them.
    /// </summary>
    public IInboxScreenModel Model;

    public InboxScreenContext(IInboxScreenModel model)
    {
      Model = model;
    }

    /// <summary>
    /// Tab 0 is gifts and tab 1 is messages, as tested by InboxScreenModel; writing this property
    /// alone rebuilds nothing, since the model calls UpdateViewModel after setting it.
    /// </summary>
    private readonly EZData.Property<int> _privateTabIndexProperty = new EZData.Property<int>();
    public EZData.Property<int> TabIndexProperty { get { return _privateTabIndexProperty; } }
    public int TabIndex { get { return TabIndexProperty.GetValue(); } set { TabIndexProperty.SetValue(value); } }

    /// <summary>
    /// Set by the model to the unseen gifts plus the unseen login rewards, so it stays above zero
    /// while only login rewards are unseen.
    /// </summary>
    private readonly EZData.Property<int> _privateGiftsCounterProperty = new EZData.Property<int>();
    public EZData.Property<int> GiftsCounterProperty { get { return _privateGiftsCounterProperty; } }
    public int GiftsCounter { get { return GiftsCounterProperty.GetValue(); } set { GiftsCounterProperty.SetValue(value); } }

    private readonly EZData.Property<int> _privateMessagesCounterProperty = new EZData.Property<int>();
    public EZData.Property<int> MessagesCounterProperty { get { return _privateMessagesCounterProperty; } }
    public int MessagesCounter { get { return MessagesCounterProperty.GetValue(); } set { MessagesCounterProperty.SetValue(value); } }

    private readonly EZData.Property<int> _privateLoginRewardsCounterProperty = new EZData.Property<int>();
    public EZData.Property<int> LoginRewardsCounterProperty { get { return _privateLoginRewardsCounterProperty; } }
    public int LoginRewardsCounter { get { return LoginRewardsCounterProperty.GetValue(); } set { LoginRewardsCounterProperty.SetValue(value); } }

    /// <summary>
    /// Filled one entry at a time by the model's reveal coroutines, so right after a rebuild it can
    /// hold fewer entries than the full list.
    /// </summary>
    private readonly EZData.Collection<MessageContext> _privateGifts = new EZData.Collection<MessageContext>(false);
    public EZData.Collection<MessageContext> Gifts { get { return _privateGifts; } }

    private readonly EZData.Collection<MessageContext> _privateMessages = new EZData.Collection<MessageContext>(false);
    public EZData.Collection<MessageContext> Messages { get { return _privateMessages; } }

    /// <summary>
    /// Set from the full rebuilt list, not from Gifts, so it is true before the first entry has
    /// been revealed.
    /// </summary>
    private readonly EZData.Property<bool> _privateHasGiftsProperty = new EZData.Property<bool>();
    public EZData.Property<bool> HasGiftsProperty { get { return _privateHasGiftsProperty; } }
    public bool HasGifts { get { return HasGiftsProperty.GetValue(); } set { HasGiftsProperty.SetValue(value); } }

    private readonly EZData.Property<bool> _privateHasMessagesProperty = new EZData.Property<bool>();
    public EZData.Property<bool> HasMessagesProperty { get { return _privateHasMessagesProperty; } }
    public bool HasMessages { get { return HasMessagesProperty.GetValue(); } set { HasMessagesProperty.SetValue(value); } }

    public void SelectMessages()
    {
      Model.SelectMessages();
    }

    public void SelectGifts()
    {
      Model.SelectGifts();
    }

    public void Back()
    {
      Model.Back();
    }

    public void ClaimAllGifts()
    {
      Model.ClaimAllGifts();
    }

    public void ShowLoginRewards()
    {
      Model.ShowLoginRewards();
    }
  }
}
