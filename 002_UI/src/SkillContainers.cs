/*
 * Tracks one charge container per equipped skill, keyed by item id and grouped by element, and
 * turns board points into container charge. The constructor pairs each skill with the container
 * state at the same index and re-raises every container's FullEvent as ContainerFullEvent.
 * AddBoardPoints takes a snapshot of every container's Charge, feeds scaled points to the active
 * containers of each element, then raises PointsAddedEvent with the change per container. Enabled
 * and Active push one flag down to all containers, and GetChecksum hashes the charges in item-id
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Proto;
using Service;
using LitJson;
using CharacterItem = Service.CharacterItem;

public class SkillContainers
{
  public delegate void SkillContainerEventHandler (SkillContainerState container);

  public event SkillContainerEventHandler ContainerFullEvent;

  public delegate void PointsHandler(Dictionary<SkillContainerState, int> points);
  public event PointsHandler PointsAddedEvent;

  /// <summary>
  /// Scale for points of an element with no active container before they are spread over the
  /// non-full containers; 1 passes them on whole.
  /// </summary>
  const float ReallocateUnusedFactor = 1f;
  /// <summary>
  /// Overflow is halved before each redistribution round, e.g. an overflow of 9 becomes
  /// Math.Round(4.5) = 4 under .NET's default round-half-to-even.
  /// </summary>
  const float ReallocateOverflowFactor = 0.5f;

  public Dictionary<int, SkillContainerState> States { get; private set; }

  /// <summary>
  /// Each container stored in States also appears in the list for its model's element; lists are
  /// created on first lookup.
  /// </summary>
  private Dictionary<Element, List<SkillContainerState>> elements;

  private bool enabled = true;
  public bool Enabled
  {
    get { return enabled; }
    set { SetEnabled(value); }
  }

  private bool active = true;
  public bool Active
  {
    get { return active; }
    set { SetActive(value); }
  }

  public SkillContainers (List<CharacterItem> skills, List<Proto.SkillContainerState> containers)
  {
    States = new Dictionary<int, SkillContainerState>();
    this.elements = new Dictionary<Element, List<SkillContainerState>>();

    PopulateContainers(skills, containers);
  }

  /// <summary>
  /// Returns a new list, so callers can reorder or change it without touching States; order follows
  /// dictionary enumeration.
  /// </summary>
  public List<SkillContainerState> GetAll ()
  {
    var all = new List<SkillContainerState>(States.Count);

    foreach (var state in States.Values)
    {
      all.Add (state);
    }

    return all;
  }

  /// <summary>
  /// Each element's points go in full to every active container of that element rather than being
  /// split among them, and the overflow AllocatePoints returns is not used here. Example: 6 points
  /// with multiplier 1.5 gives 9, and two active containers of that element each receive
  /// AddPoints(9).
  /// </summary>
  public void AddBoardPoints (Dictionary<Element, int> points, Fixed multiplier)
  {
    // Track current container levels.
    var before = GetCurrentLevels ();

    foreach (var kvp in points)
    {
      var activeContainers = GetActiveContainers(kvp.Key);

      // Adjust points earned by multiplier.
      int adjustedPoints = Fixed.RoundToInt((Fixed)kvp.Value * multiplier);

      AllocatePoints(adjustedPoints, activeContainers);
    }

    // Compare levels to get delta.
    var after  = GetCurrentLevels ();
    // Both snapshots hold every entry of States, so the subtraction never misses a key; containers
    // that gained nothing appear with 0.
    var delta  = GetDeltaLevels (before, after);

    // Send delta.
    if (PointsAddedEvent != null)
    {
      PointsAddedEvent.Invoke (delta);
    }
  }

  void OnContainerFull (SkillContainerState container)
  {
    if (ContainerFullEvent != null)
    {
      ContainerFullEvent.Invoke (container);
    }
  }

  void PopulateContainers (List<CharacterItem> skills, List<Proto.SkillContainerState> containers)
  {
    for (int i = 0; i < skills.Count; i++)
    {
      var skill = skills[i];
      var itemModel = skill.Item.Model;
      var skillModel = new SkillModel (itemModel.id, skill.Item.Level, itemModel.skill);
      // Index-aligned with skills: containers must hold at least skills.Count entries, and entry i
      // is the saved state for skill i.
      var containerState = containers[i];
      var container = new SkillContainerState (skillModel, containerState, skill.Item.Slot.type);

      AddSkillContainer (container);

      // Subscribed after AddSkillContainer, so full notifications from each container surface as
      // ContainerFullEvent.
      container.FullEvent += new SkillContainerState.SkillContainerEventHandler (OnContainerFull);
    }
  }

  void AddSkillContainer (SkillContainerState container)
  {
    // Item ids must be unique; a second container with the same id is not stored and the first is
    // kept.
    if (States.ContainsKey (container.Model.ItemId))
    {
      return;
    }

    States.Add (container.Model.ItemId, container);

    var elementContainers = GetContainersForElement(container.Model.Element);
    elementContainers.Add(container);
  }

  Dictionary<SkillContainerState, int> GetDeltaLevels (Dictionary<SkillContainerState, int> before, Dictionary<SkillContainerState, int> after)
  {
    var deltas = new Dictionary<SkillContainerState, int>();

    foreach (var state in States.Values)
    {
      deltas.Add(state, after[state]-before[state]);
    }

    return deltas;
  }

  /// <summary>
  /// Gets the current skill levels.
  /// </summary>
  Dictionary<SkillContainerState, int> GetCurrentLevels ()
  {
    var levels = new Dictionary<SkillContainerState, int>();
    foreach (var state in States.Values)
    {
      // Charge is the value compared, so the reported delta is charge gained.
      levels.Add (state, state.Charge);
    }
    return levels;
  }

  List<SkillContainerState> GetContainersForElement (Element element)
  {
    // Adds an empty list on demand, so every element lookup succeeds and later AddSkillContainer
    // calls append to the stored list.
    if (!elements.ContainsKey(element))
    {
      var elementContainers = new List<SkillContainerState>();
      elements.Add (element, elementContainers);
    }

    return elements[element];
  }

  List<SkillContainerState> GetActiveContainers (Element element)
  {
    var elementContainers = GetContainersForElement (element);
    var active = new List<SkillContainerState>();
    {
      foreach (var container in elementContainers)
      {
        // Inactive containers receive no board points for their element.
        if (container.Active)
        {
          active.Add (container);
        }
      }
    }

    return active;
  }

  List<SkillContainerState> GetNonFullContainers ()
  {
    var result = new List<SkillContainerState>();
    foreach (var kvp in States)
    {
      // Redistribution targets must be both not full and active.
      if (!kvp.Value.Full && kvp.Value.Active)
      {
        result.Add (kvp.Value);
      }
    }

    return result;
  }

  int AllocatePoints (int amount, List<SkillContainerState> containers)
  {
    int overflow = 0;

    foreach (var container in containers)
    {
      // AddPoints returns what the container could not take; the sum is the overflow across all
      // given containers.
      overflow += container.AddPoints (amount);
    }

    return overflow;
  }

  void AllocateUnusedPoints (Dictionary<Element, int> points)
  {
    foreach (var kvp in points)
    {
      // Only elements with no active container have their points redistributed, spread over every
      // non-full active container.
      if (NoContainersForElement (kvp.Key))
      {
        int unusedPointsAmount = (int)Math.Round (kvp.Value * ReallocateUnusedFactor);
        var containers = GetNonFullContainers ();
        DistributePointsEvenly (unusedPointsAmount, containers);
      }
    }
  }

  void AllocateOverflowPoints (int overflow)
  {
    var containers = GetNonFullContainers ();

    if (containers.Count == 0)
    {
      return;
    }
    
    int overflowPointsAmount = (int)Math.Round (overflow * ReallocateOverflowFactor);
    overflow = (int)DistributePointsEvenly (overflowPointsAmount, containers);

    if (overflow > 0)
    {
      // Recursively run until we're out of containers or out of overflow.
      AllocateOverflowPoints (overflow);
    }
  }

  float DistributePointsEvenly (int amount, List<SkillContainerState> containers)
  {
    // Each container gets the rounded even share, so the total handed out can differ from amount:
    // 10 over 3 gives 3 each (9), 11 over 3 gives 4 each (12).
    int splitPoints = (int)Math.Round ((float)amount / containers.Count);

    int overflow = 0;
    foreach (var container in containers)
    {
      overflow += container.AddPoints (splitPoints);
    }
    
    return overflow;
  }

  bool NoContainersForElement (Element element)
  {
    // Kai always counts as having containers, so its points are never redistributed by
    // AllocateUnusedPoints.
    if (element == Element.Kai)
    {
      return false;
    }

    var containers = GetActiveContainers(element);
    return containers.Count <= 0;
  }

  void SetEnabled (bool value)
  {
    // Unchanged values return early, so a container whose flag was set on its own keeps it until
    // this aggregate flag actually flips.
    if (enabled == value)
    {
      return;
    }

    enabled = value;

    foreach (var state in States.Values)
    {
      state.Enabled = value;
    }
  }

  /// <summary>
  /// Same early return as SetEnabled; Active also decides which containers receive board points.
  /// </summary>
  void SetActive (bool value)
  {
    if (active == value)
    {
      return;
    }

    active = value;

    foreach (var state in States.Values)
    {
      state.Active = value;
    }
  }

  public string GetChecksum()
  {
    var containers = new List<SkillContainerState>();
    containers.AddRange(States.Values);
    // Sorting by item id makes the hash independent of dictionary order.
    containers.Sort(delegate(SkillContainerState x, SkillContainerState y)
    {
      return x.Model.ItemId.CompareTo (y.Model.ItemId);
    });

    var builder = new StringBuilder();
    JsonWriter writer = new JsonWriter(builder);
    {
      writer.WriteObjectStart();
      {
        writer.WritePropertyName("Containers");
        writer.WriteArrayStart();
        {
          foreach (var container in containers)
          {
            writer.WriteObjectStart();
            {
              // Only charges are written, not ids, so the hash reflects charge values in item-id
              // order.
              writer.WritePropertyName("Level");
              writer.Write(container.Charge);
            }
            writer.WriteObjectEnd();
          }
        }
        writer.WriteArrayEnd();
      }
      writer.WriteObjectEnd();
    }
    
    // The JSON text, e.g. {"Containers":[{"Level":5},{"Level":0}]}, is passed to MD5Util.Hash.
    return MD5Util.Hash(builder.ToString());
  }
}
