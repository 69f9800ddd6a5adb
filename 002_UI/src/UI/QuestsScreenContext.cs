namespace UI
{
  /// <summary>
  /// Binding context for the quests screen: the daily quests and the achievements tabs, their
  /// unseen counters and the claim-all state. The methods only forward UI commands to the model.
  /// </summary>
  public class QuestsScreenContext : UIRootContext
  {
    public IQuestsScreenModel Model;

    public QuestsScreenContext(IQuestsScreenModel model)
    {
      Model = model;
    }

    private readonly EZData.Property<int> _privateTabIndexProperty = new EZData.Property<int>();
    public EZData.Property<int> TabIndexProperty { get { return _privateTabIndexProperty; } }
    /// <summary>
    /// 0 selects the daily quests and 1 the achievements.
    /// </summary>
    public int TabIndex { get { return TabIndexProperty.GetValue(); } set { TabIndexProperty.SetValue(value); } }

    private readonly EZData.Property<int> _privateQuestsCounterProperty = new EZData.Property<int>();
    public EZData.Property<int> QuestsCounterProperty { get { return _privateQuestsCounterProperty; } }
    public int QuestsCounter { get { return QuestsCounterProperty.GetValue(); } set { QuestsCounterProperty.SetValue(value); } }

    private readonly EZData.Property<int> _privateAchievementsCounterProperty = new EZData.Property<int>();
    public EZData.Property<int> AchievementsCounterProperty { get { return _privateAchievementsCounterProperty; } }
    public int AchievementsCounter { get { return AchievementsCounterProperty.GetValue(); } set { AchievementsCounterProperty.SetValue(value); } }

    /// <summary>
    /// Filled one item at a time by the model's reveal coroutine.
    /// </summary>
    private readonly EZData.Collection<AchievementContext> _privateQuests = new EZData.Collection<AchievementContext>(false);
    public EZData.Collection<AchievementContext> Quests { get { return _privateQuests; } }

    private readonly EZData.Collection<AchievementContext> _privateAchievements = new EZData.Collection<AchievementContext>(false);
    public EZData.Collection<AchievementContext> Achievements { get { return _privateAchievements; } }

    private readonly EZData.Property<bool> _privateHasQuestsProperty = new EZData.Property<bool>();
    public EZData.Property<bool> HasQuestsProperty { get { return _privateHasQuestsProperty; } }
    public bool HasQuests { get { return HasQuestsProperty.GetValue(); } set { HasQuestsProperty.SetValue(value); } }

    private readonly EZData.Property<bool> _privateHasAchievementsProperty = new EZData.Property<bool>();
    public EZData.Property<bool> HasAchievementsProperty { get { return _privateHasAchievementsProperty; } }
    public bool HasAchievements { get { return HasAchievementsProperty.GetValue(); } set { HasAchievementsProperty.SetValue(value); } }

    private readonly EZData.Property<bool> _privateCanClaimAllProperty = new EZData.Property<bool>();
    public EZData.Property<bool> CanClaimAllProperty { get { return _privateCanClaimAllProperty; } }
    /// <summary>
    /// Some reward of the shown tab is ready to claim.
    /// </summary>
    public bool CanClaimAll { get { return CanClaimAllProperty.GetValue(); } set { CanClaimAllProperty.SetValue(value); } }

    public void SelectDailyQuests()
    {
      Model.SelectDailyQuests();
    }

    public void SelectAchievements()
    {
      Model.SelectAchievements();
    }

    public void Back()
    {
      Model.Back();
    }

    public void ClaimAllAchievementRewards()
    {
      Model.ClaimAllAchievementRewards();
    }

    public void ShowSocialAchievements()
    {
      Model.ShowSocialAchievements();
    }
  }
}
