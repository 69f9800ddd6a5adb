/*
 * Describes one phase of a skill at a given level: it wraps the phase proto, builds an action
 * model for each proto action through SkillActionModelFactory, and answers queries about those
 * actions. Subclasses supply GetSimulator, which creates the runtime simulator for the phase.
 */
using System.Collections.Generic;
using System.Linq;

public abstract class SkillPhaseModel
{
  public List<SkillActionModel> Actions = new List<SkillActionModel>();

  /// <summary>
  /// Constructor
  /// </summary>
  /// <param name="level">Level.</param>
  /// <param name="proto">Proto.</param>
  public SkillPhaseModel (int level, Proto.SkillPhase proto, SkillModel skillModel)
  {
    // Assigned before the loop because it reads Data.actions and passes this to the factory; a
    // subclass constructor body runs only after this loop, so subclass fields are still unset
    // while actions are built.
    Level = level;
    Data = proto;
    SkillModel = skillModel;

    bool firstAttack = false;
    
    for (int i = 0; i < Data.actions.Count; i++)
    {
      var actionData = Data.actions[i];

      var model = SkillActionModelFactory.Create (level, actionData, this);
      Actions.Add (model);

      // Only the first attack action in proto order is marked, even when several are attacks.
      if (model.IsAttack && !firstAttack)
      {
        model.SetAsFirstAttack ();
        firstAttack = true;
      }
    }
  }
  
  public Proto.SkillPhase Data { get; private set; }

  public string Name { get { return Data.name; } }

  public Proto.Element Element { get { return SkillModel.Element; } }
  public SkillModel SkillModel { get; private set; }

  public int Level { get; private set; }

  /// <summary>
  /// These queries rescan Actions on every call.
  /// </summary>
  public int AttackCount { get { return Actions.Count(t => t.IsAttack); } }
  public bool HasAttack { get { return AttackCount > 0; } }
  public bool HasHeal { get { return Actions.Any(a => a.IsHeal); } }
  public bool HasStun { get { return Actions.Any(a => a.IsStun); } }
  public bool HasSlow { get { return Actions.Any(a => a.IsSlow); } }
  public bool HasRevive { get { return Actions.Any(a => a.IsRevive); } }
  public bool HasImmediateAttack { get { return Actions.Any(a => a.IsImmediateAttack); } }
  public bool AffectsOpponent { get { return Actions.Any(a => a.AffectsOpponent); } }

  public abstract SkillPhaseSimulator GetSimulator (SkillSimulator skill);
}
