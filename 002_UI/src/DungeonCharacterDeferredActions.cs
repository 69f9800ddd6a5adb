/*
 * Callers query it by activation. HasAction reports whether any action under an activation has a
 * phase of a given skill type, and Get returns a copy of the matching list. Each activation's list
 * is created on the first Add for that key.
 */
using System.Collections.Generic;

/// <summary>
/// Holds every action in Actions and in an index by what releases it (SkillActionDeferred.Trigger:
/// next melee or next spell); Add and Remove keep both in step.
/// </summary>
public class DungeonCharacterDeferredActions
{
    /// <summary>
    /// A list stays in the map after its last action is removed, so HasAction and Get then see an
    /// empty list.
    /// </summary>
    private Dictionary<Proto.SkillAction.Activation, List<SkillActionDeferred>> actionMap;

    public List<SkillActionDeferred> Actions { get; private set; }

    public DungeonCharacterDeferredActions()
    {
        this.Actions = new List<SkillActionDeferred>();
        this.actionMap = new Dictionary<Proto.SkillAction.Activation, List<SkillActionDeferred>>();
    }

    public void Add(SkillActionDeferred action)
    {
        // There is no duplicate check. Adding the same action twice stores it twice in both
        // collections, and each Remove takes out one occurrence.
        this.Actions.Add(action);

        var actions = this.GetActions(action.Trigger, true);
        actions.Add(action);
    }

    public void Remove(SkillActionDeferred action)
    {
        this.Actions.Remove(action);

        var actions = this.GetActions(action.Trigger);

        if (actions != null)
            actions.Remove(action);
    }

    public void RemoveAll()
    {
        this.Actions.Clear();
        this.actionMap.Clear();
    }

    public List<SkillActionDeferred> Get(Proto.SkillAction.Activation activation)
    {
        var actions = this.GetActions(activation);
        // Returns a copy, so callers can remove actions while iterating the result. Returns null
        // when nothing was ever added under that activation.
        return (actions == null) ? null : new List<SkillActionDeferred>(actions);
    }

    public bool HasAction(Proto.Skill.Type skillType, Proto.SkillAction.Activation activation)
    {
        var actions = this.GetActions(activation);

        if (actions == null)
            return false;

        foreach (var action in actions)
        {
            if (action.Phase.SkillType == skillType)
                return true;
        }

        return false;
    }

    private List<SkillActionDeferred> GetActions(Proto.SkillAction.Activation activation, bool create = false)
    {
        // Only Add passes create = true, so lookups never grow the map.
        if (!this.actionMap.ContainsKey(activation))
        {
            if (create)
                this.actionMap.Add(activation, new List<SkillActionDeferred>());
            else
                return null;
        }

        return this.actionMap[activation];
    }
}
