using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Skill definition built once from proto data. Phases are created in proto order, and
/// SkillSimulator runs them by index in that order.
/// </summary>
public class SkillModel
{
    public int ItemId { get; private set; } // Item database id.
    public int Level { get; private set; } // Character level.
    public int MaxCharge { get; private set; } // Maximum number of charges.
    public Proto.Element Element { get { return Data.element; } } // Element used for element beats element calculations.
    public Proto.Skill Data { get; private set; } // Skill data (e.g. power, accuracy) for the skill.
    /// <summary>
    /// Computed from Phases on every read, so it always matches the current phase list.
    /// </summary>
    public int AttackCount { get { return Phases.Sum(p => p.AttackCount); } } // The number of strikes for the skill.

    public bool HasAttack { get { return Phases.Any(p => p.HasAttack); } } // True if any phase has an attack (even if its power is 0).
    public bool HasHeal { get { return Phases.Any(p => p.HasHeal); } } // True if any phase has a heal.
    public bool HasStun { get { return Phases.Any(p => p.HasStun); } } // True if any phase has a stun.
    public bool HasSlow { get { return Phases.Any(p => p.HasSlow); } } // True if any phase has a slow.
    public bool HasRevive { get { return Phases.Any(p => p.HasRevive); } } // True if any phase has a revive.
    public bool HasImmediateAttack { get { return Phases.Any(p => p.HasImmediateAttack); } } // True if any phase is an immediate attack.
    public bool AffectsOpponent { get { return Phases.Any(p => p.AffectsOpponent); } } // True if any phase affects the opponent.

    public List<SkillPhaseModel> Phases = new List<SkillPhaseModel>(); // List of skill phases used to execute the skill (in order).

    // CONSTRUCTOR.
    public SkillModel(int itemId, int level, Proto.Skill proto)
    {
        ItemId = itemId;
        Level = level;
        Data = proto;

        // Build phases based on skill data.
        for (int i = 0; i < Data.phases.Count; ++i)
        {
            Phases.Add(SkillPhaseModelFactory.Create(Level, Data.phases[i], this));
        }

        PopulateMaxCharge();
    }



    public SkillSimulator GetSimulator(DungeonCharacterSimulator character, Fixed powerMultiplier, Fixed durationMultiplier)
    {
        return new SkillSimulator(character.GetRandomSeed(), this, character, powerMultiplier, durationMultiplier);
    }



    /// <summary>
    /// Uses the entry for Level, or else the entry with the highest listed level. For example,
    /// entries for levels 1 and 3 give a level-2 skill the level-3 value. With no entries at all,
    /// MaxCharge is 1.
    /// </summary>
    private void PopulateMaxCharge()
    {
        var maxCharges = new Dictionary<int, int>();

        int highestLevel = 0;
        foreach (var proto in Data.maxCharge)
        {
            // A repeated level keeps the value of its last entry.
            maxCharges[proto.level] = proto.value;
            highestLevel = Math.Max(highestLevel, proto.level);
        }

        // levels not defined inherit from the higher level.
        if (maxCharges.ContainsKey(Level))
        {
            MaxCharge = maxCharges[Level];
        }
        else if (maxCharges.ContainsKey(highestLevel))
        {
            MaxCharge = maxCharges[highestLevel];
        }
        else
        {
            MaxCharge = 1; // no-charge skills are represented as a single-use skill.
        }
    }
}
