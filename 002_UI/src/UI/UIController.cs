using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UI
{
  /// <summary>
  /// Manages the UIState of the game.
  /// </summary>
  public class UIController : Singleton<UIController>
  {
    #region Fields

    /// <summary>
    /// Limits pushes made by SetState; history entries bypass the limit. The stack bottom is a None
    /// sentinel, so a value of 5 keeps four real states.
    /// </summary>
    public int MaxBackStates = 5;

    #endregion

    #region Private

    UIState _currentState;

    /// <summary>
    /// While any blocker is listed, SetState is refused and Back does not pop.
    /// </summary>
    readonly List<object> _busy = new List<object>();

    /// <summary>
    /// Address form: a state name, then optionally one non-word separator and a sub-state word.
    /// </summary>
    readonly Regex _addressRegex = new Regex(@"^(\w+)\W?(\w+)?$", RegexOptions.IgnoreCase);

    Stack<UIState> stateStack;

    /// <summary>
    /// Entering one of these states clears the back stack. While current, Back pops nothing.
    /// </summary>
    HashSet<UIState> ignoreBack;

    HashSet<UIState> disabled = new HashSet<UIState>();

    /// <summary>
    /// Keyed by priority; only the handler with the highest key is asked.
    /// </summary>
    SortedList<int, CustomBackHandler> backHandlers = new SortedList<int, CustomBackHandler>();

    Dictionary<UIState, float> transitionOnTimes = new Dictionary<UIState, float> ();

    Dictionary<UIState, float> transitionOffTimes = new Dictionary<UIState, float> ();

    #endregion

    #region Public

    public delegate void UIControllerEventHandler(UIController controller);

    public delegate bool CustomBackHandler(UIController controller);

    /// <summary>
    /// Occurs when the state changes.
    /// </summary>
    public event UIControllerEventHandler StateChangedEvent;

    /// <summary>
    /// Event dispatched when the back button is pressed with no state left in the back stack
    /// </summary>
    public event UIControllerEventHandler NoBackStateEvent;

    /// <summary>
    /// The current UIState of the game.
    /// </summary>
    public UIState CurrentState
    {
      get
      {
        return _currentState;
      }
      set
      {
        // PreviousState changes only on an actual change.
        if (_currentState != value)
        {
          PreviousState = _currentState;
          _currentState = value;
        }
      }
    }

    public UIState PreviousState { get; private set; }
    /// <summary>
    /// Peek sees the None sentinel when no real back state exists.
    /// </summary>
    public UIState BackState { get { return stateStack.Count > 0 ? stateStack.Peek() : UIState.None; } }
    public bool CanSetState { get { return _busy.Count == 0; } }
    bool CanGoBack { get { return BackState != UIState.None && CanSetState && !ignoreBack.Contains(CurrentState); } }
    bool CanAddBackState { get { return stateStack.Count <= 0 || (stateStack.Count < MaxBackStates); } }
    public bool IsPaused { get; private set; }

    #endregion

    #region Initialization

    void Awake()
    {
      InitializeOrientation();
      InitializeTransitionTimes();
      InitializeIgnoreBack();
      InitializeState();
    }

    void InitializeOrientation()
    {
      // Portrait in either direction only.
      UnityEngine.Screen.autorotateToPortrait = true;
      UnityEngine.Screen.autorotateToPortraitUpsideDown = true;
      UnityEngine.Screen.autorotateToLandscapeLeft = false;
      UnityEngine.Screen.autorotateToLandscapeRight = false;
      UnityEngine.Screen.orientation = UnityEngine.ScreenOrientation.AutoRotation;
    }

    void InitializeTransitionTimes()
    {
      // Map switches instantly. States not listed get zero from the getters.
      var crossFadeTime = 0.5f;

      transitionOnTimes.Add(UIState.Home, crossFadeTime);
      transitionOnTimes.Add(UIState.Inbox, crossFadeTime);
      transitionOnTimes.Add(UIState.Friends, crossFadeTime);
      transitionOnTimes.Add(UIState.Arena, crossFadeTime);
      transitionOnTimes.Add(UIState.Ranked, crossFadeTime);
      transitionOnTimes.Add(UIState.Unranked, crossFadeTime);
      transitionOnTimes.Add(UIState.Leaders, crossFadeTime);
      transitionOnTimes.Add(UIState.Shop, crossFadeTime);
      transitionOnTimes.Add(UIState.Equip, crossFadeTime);
      transitionOnTimes.Add(UIState.Craft, crossFadeTime);
      transitionOnTimes.Add(UIState.Upgrade, crossFadeTime);
      transitionOnTimes.Add(UIState.Salvage, crossFadeTime);
      transitionOnTimes.Add(UIState.Map, 0f);
      transitionOnTimes.Add(UIState.Spells, crossFadeTime);


      transitionOffTimes.Add(UIState.Home, crossFadeTime);
      transitionOffTimes.Add(UIState.Inbox, crossFadeTime);
      transitionOffTimes.Add(UIState.Friends, crossFadeTime);
      transitionOffTimes.Add(UIState.Arena, crossFadeTime);
      transitionOffTimes.Add(UIState.Ranked, crossFadeTime);
      transitionOffTimes.Add(UIState.Unranked, crossFadeTime);
      transitionOffTimes.Add(UIState.Leaders, crossFadeTime);
      transitionOffTimes.Add(UIState.Shop, crossFadeTime);
      transitionOffTimes.Add(UIState.Equip, crossFadeTime);
      transitionOffTimes.Add(UIState.Craft, crossFadeTime);
      transitionOffTimes.Add(UIState.Upgrade, crossFadeTime);
      transitionOffTimes.Add(UIState.Salvage, crossFadeTime);
      transitionOffTimes.Add(UIState.Map, 0f);
      transitionOffTimes.Add(UIState.Spells, crossFadeTime);
    }

    void InitializeIgnoreBack()
    {
      ignoreBack = new HashSet<UIState>();
      ignoreBack.Add(UIState.Home);
      ignoreBack.Add(UIState.Shop);
      ignoreBack.Add(UIState.Equip);
      ignoreBack.Add(UIState.Craft);
      ignoreBack.Add(UIState.Spells);
      ignoreBack.Add(UIState.Dungeon);
      ignoreBack.Add(UIState.Loading);
      ignoreBack.Add(UIState.Victory);
      ignoreBack.Add(UIState.Defeat);
      ignoreBack.Add(UIState.LevelUp);
      ignoreBack.Add(UIState.Character);
      ignoreBack.Add(UIState.Countdown);
      ignoreBack.Add(UIState.Story);
      ignoreBack.Add(UIState.Inbox);
      ignoreBack.Add(UIState.Friends);
      ignoreBack.Add(UIState.Quests);
      ignoreBack.Add(UIState.Arena);
      ignoreBack.Add(UIState.Ranked);
      ignoreBack.Add(UIState.Unranked);
      ignoreBack.Add(UIState.Leaders);
    }

    void InitializeState()
    {
      stateStack = new Stack<UIState>();
      // This sentinel is never popped because CanGoBack needs a non-None BackState.
      stateStack.Push(UIState.None);
      // Loading is never pushed as a back state; see SetState.
      CurrentState = UIState.Loading;
    }

    #endregion

    #region Update

    void Update()
    {
      if (AndroidBackButton.Pressed)
      {
        Back();
      }
    }

    #endregion

    #region Interface

    public void SetBusy(object blocker, bool blocking)
    {
      if (blocking) AddToBusy(blocker);
      else RemoveFromBusy(blocker);
    }

    /// <summary>
    /// Gets the string name of a UIState enum
    /// </summary>
    /// <returns>
    /// The state name.
    /// </returns>
    /// <param name='state'>
    /// State.
    /// </param>
    public static string GetStateName(UIState state)
    {
      return state.ToString();
    }

    /// <summary>
    /// Gets the state for name.
    /// </summary>
    /// <returns>
    /// The state for name.
    /// </returns>
    /// <param name='name'>
    /// Name.
    /// </param>
    public static UIState GetStateForName(string name)
    {
      // Matching ignores case. A name that matches nothing returns the enum's default value.
      name = name.ToLowerInvariant();
      var states = (UIState[])System.Enum.GetValues(typeof(UIState));
      return System.Linq.Enumerable.FirstOrDefault(states, state => System.Object.Equals(name, state.ToString().ToLowerInvariant()));
    }

    /// <summary>
    /// Changes the state of the game. If the state does not ignore the back, the previous state is added to the back state stack.
    /// </summary>
    /// <param name="state">State.</param>
    public void SetState(UIState state, List<UIState> history = null)
    {
      if (!CanSetState)
      {
        return;
      }

      if (state == CurrentState)
      {
        return;
      }

      if (!IsStateEnabled(state))
      {
        return;
      }

      if (ignoreBack.Contains(state))
      {
        // Any passed history is discarded along with the stack.
        ResetStateStack();
      }
      else
      {
        // The current state is pushed before history, so the last history entry ends up on top and
        // Back goes there first.
        if (CurrentState != UIState.Loading && CanAddBackState)
        {
          stateStack.Push(CurrentState);
        }

        if (history != null)
        {
          foreach (var s in history)
          {
            stateStack.Push(s);
          }
        }
      }

      CurrentState = state;
      StateChanged();
    }

    /// <summary>
    /// Set the state from a shortform string
    /// </summary>
    public void SetState(string address)
    {
      var match = _addressRegex.Match(address);
      if (!match.Success)
      {
        return;
      }

      var groups = match.Groups;
      var state = GetStateForName(groups[1].Value);
      if (state == UIState.None)
      {
        return;
      }

      var hasSubState = groups.Count >= 3;
      var subState = hasSubState ? groups[2].Value : null;

      if (hasSubState && state == UIState.Shop)
      {
        ShopScreenModel.Instance.SetState(subState);
      }
      else
      {
        SetState(state);
      }
    }

    /// <summary>
    /// Sends the app to the previous state in the state stack.
    /// </summary>
    public void Back()
    {
      // A handler that returns true consumes the press entirely.
      var topHandler = backHandlers.Count > 0 ? backHandlers.Values[backHandlers.Count - 1] : null;
      if (topHandler != null && topHandler(this))
      {
        return;
      }

      // This fires when only the sentinel is left. CanGoBack is then false, so nothing else
      // happens.
      if (BackState == UIState.None && NoBackStateEvent != null)
      {
        NoBackStateEvent(this);
      }

      if (!CanGoBack)
      {
        return;
      }

      // The state being left is not pushed, so a Back cannot be undone by another Back.
      var state = stateStack.Pop();
      CurrentState = state;
      StateChanged();
    }

    /// <summary>
    /// Determines if the game is currently in the specified UIState.
    /// </summary>
    /// <returns>
    /// <c>true</c> if in state the specified state; otherwise, <c>false</c>.
    /// </returns>
    /// <param name='state'>
    /// <c>true</c> if in state; otherwise, <c>false</c>.
    /// </param>
    public bool IsInState(UIState state)
    {
      return CurrentState == state;
    }

    /// <summary>
    /// Gets how long the specified state's strings take to transition off
    /// </summary>
    public float GetTransitionOffTime(UIState state)
    {
      if (!transitionOffTimes.ContainsKey(state))
      {
      return 0f; //just in case
      }

      return transitionOffTimes[state];
    }

    /// <summary>
    /// Gets how long the specified state's strings take to transition on
    /// </summary>
    public float GetTransitionOnTime(UIState state)
    {
      if (!transitionOnTimes.ContainsKey(state))
      {
      return 0f; //just in case
      }

      return transitionOnTimes[state];
    }

    public void SetStateEnabled(UIState state, bool enabled)
    {
      if (enabled)
      {
        EnableState(state);
      }
      else
      {
        DisableState(state);
      }
    }

    public void DisableState(UIState state)
    {
      if (disabled.Contains(state))
      {
        return;
      }

      disabled.Add(state);
    }

    public void EnableState(UIState state)
    {
      if (!disabled.Contains(state))
      {
        return;
      }

      disabled.Remove(state);
    }

    public bool IsStateEnabled(UIState state)
    {
      return !disabled.Contains(state);
    }

    /// <summary>
    /// Add a back handler that will be called before normal back-state processing. Only the handler with the
    /// highest priority is called. If it returns true then the back processing is completed and no further
    /// handling is performed. A handler is not added if one with the same priority already exists.
    /// </summary>
    public void AddBackHandler(CustomBackHandler handler, int priority = 0)
    {
      // A second handler at an existing priority is silently dropped.
      if (backHandlers.ContainsKey(priority))
      {
        return;
      }

      backHandlers.Add(priority, handler);
    }

    public void RemoveBackHandler(CustomBackHandler handler)
    {
      // Matches by delegate equality and removes the first registration found.
      var indexOf = backHandlers.IndexOfValue(handler);
      if (indexOf >= 0)
      {
        backHandlers.RemoveAt(indexOf);
      }
    }

    public void Pause()
    {
      IsPaused = true;
    }

    public void Resume()
    {
      IsPaused = false;
    }

    #endregion

    #region Private

    void RemoveFromBusy(object blocker)
    {
      _busy.Remove(blocker);
    }

    void AddToBusy(object blocker)
    {
      // Each blocker counts once, so a single SetBusy(false) releases it.
      if (!_busy.Contains(blocker))
      {
        _busy.Add(blocker);
      }
    }

    void StateChanged()
    {
      //save the seen state for the previous state transitioning off
      PersistentSingleton<Service.PlayerManager>.Instance.SaveSeen();

      if (StateChangedEvent != null)
      {
        StateChangedEvent(this);
      }
    }

    void ResetStateStack()
    {
      stateStack.Clear();
      stateStack.Push(UIState.None);
    }

    #endregion
  }
}
