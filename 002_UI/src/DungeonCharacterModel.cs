/*
 * Builds a character's combat stats once, from its data and content constants. The constructor
 * sets the elemental-bonus flag first, then the attributes, then the AI or melee model. A
 * character with AI gets only an AI model, and one without gets only a melee model. In PvP each
 * attribute is scaled by a per-level multiplier table; outside PvP the raw values are kept. A few
 * multipliers are read from content on each get instead of being stored.
 */
using Service;
using Proto;
using Content = Service.Content;
using Character = Service.Character;
using Attribute = Proto.Attribute;

public class DungeonCharacterModel
{
    public DungeonCharacterModel(Character data, Content content, bool pvp)
    {
        this.Data = data;
        this.Content = content;
        // Always true outside PvP. In PvP it is true only when the PVP_USE_ELEMENTAL_BONUS
        // constant is set.
        this.UseElementalBonus = !pvp || this.Content.GetBoolConstant("PVP_USE_ELEMENTAL_BONUS", false);

        this.PopulateAttributes(pvp);
        this.InitializeAI();
        this.InitializeMelee();
    }

    public Character Data { get; private set; }

    public Content Content { get; private set; }

    public int Level { get { return this.Data.Level; } }

    public int Rating { get { return this.Data.Rating; } }

    public Element Element { get { return this.Data.Data.affinity; } }

    /// <summary>
    /// Scaled by 1000 and truncated: a radius of 0.75 becomes 750. MotionSimulator subtracts this
    /// integer radius from distances when closing on an opponent.
    /// </summary>
    public int Radius { get { return (int)(this.Data.Data.radius * 1000d); } }

    // Skill Multipliers

    public Fixed StrongElementDamageMultiplier
    {
        get { return (Fixed)this.Content.GetNumericConstant("STRONG_ELEMENT_DAMAGE_MULTIPLIER", 0); }
    }

    public Fixed StrongElementDurationMultiplier
    {
        get { return (Fixed)this.Content.GetNumericConstant("STRONG_ELEMENT_DURATION_MULTIPLIER", 0); }
    }

    public Fixed RoomCompleteBonusHp
    {
        // Recomputed on every read from the stored Hp.
        get { return (Fixed)this.Content.GetNumericConstant("ROOM_COMPLETE_ADD_HP_FACTOR", 0) * this.Hp; }
    }

    // AI

    public bool UseElementalBonus { get; private set;  }

    public bool HasAI { get { return this.Data.HasAI; } }

    public bool HasMelee { get { return this.Melee != null; } }

    public DungeonCharacterMeleeModel Melee { get; private set; }

    public DungeonCharacterAIModel AI { get; private set; }

    // Attributes

    public Fixed Hp { get; private set; }

    public Fixed Damage { get; private set; }

    public Fixed Regeneration { get; private set; }

    public Fixed Defense { get; private set; }

    public Fixed DefensePerPiece { get; private set; }

    public Fixed Armor { get; private set; }

    public Fixed Critical { get; private set; }

    public Fixed Dodge { get; private set; }

    public Fixed SpellCritical { get; private set; }

    public Fixed SpellDodge { get; private set; }

    public Fixed FireAffinity { get; private set; }

    public Fixed MetalAffinity { get; private set; }

    public Fixed NatureAffinity { get; private set; }

    public Fixed LightAffinity { get; private set; }

    public Fixed WaterAffinity { get; private set; }

    public Fixed SpellPowerMultiplier { get; private set; }

    public Fixed SpellDurationMultiplier { get; private set; }

    public Fixed MeleeCriticalMultiplier { get; private set; }

    public Fixed SpellCriticalMultiplier { get; private set; }

    private void InitializeAI()
    {
        if (!this.HasAI)
            return;

        this.AI = new DungeonCharacterAIModel(this.Data.Data.ai, this.Content);
    }

    private void InitializeMelee()
    {
        // Melee is built only for characters without AI, so exactly one of Melee and AI is set.
        if (this.HasAI)
            return;

        this.Melee = new DungeonCharacterMeleeModel(this.Content);
    }

    private void PopulateAttributes(bool pvp)
    {
        this.Hp = this.GetAttributeValue(Attribute.HP, "PVP_HP_MULTIPLIER", pvp);
        this.Damage = this.GetAttributeValue(Attribute.DAMAGE, "PVP_DAMAGE_MULTIPLIER", pvp);
        this.Regeneration = this.GetAttributeValue(Attribute.REGENERATION, "PVP_REGENERATION_MULTIPLIER", pvp);
        this.Defense = this.GetAttributeValue(Attribute.DEFENSE, "PVP_DEFENSE_MULTIPLIER", pvp);
        this.Armor = this.GetAttributeValue(Attribute.ARMOR, "PVP_ARMOR_MULTIPLIER", pvp);
        this.Critical = this.GetAttributeValue(Attribute.CRITICAL, "PVP_CRITICAL_MULTIPLIER", pvp);
        this.Dodge = this.GetAttributeValue(Attribute.DODGE, "PVP_DODGE_MULTIPLIER", pvp);
        this.SpellCritical = this.GetAttributeValue(Attribute.SPELL_CRITICAL, "PVP_SPELL_CRITICAL_MULTIPLIER", pvp);
        this.SpellDodge = this.GetAttributeValue(Attribute.SPELL_DODGE, "PVP_SPELL_DODGE_MULTIPLIER", pvp);
        this.FireAffinity = this.GetAttributeValue(Attribute.FIRE_AFFINITY, "PVP_FIRE_AFFINITY_MULTIPLIER", pvp);
        this.MetalAffinity = this.GetAttributeValue(Attribute.METAL_AFFINITY, "PVP_METAL_AFFINITY_MULTIPLIER", pvp);
        this.NatureAffinity = this.GetAttributeValue(Attribute.NATURE_AFFINITY, "PVP_NATURE_AFFINITY_MULTIPLIER", pvp);
        this.LightAffinity = this.GetAttributeValue(Attribute.LIGHT_AFFINITY, "PVP_LIGHT_AFFINITY_MULTIPLIER", pvp);
        this.WaterAffinity = this.GetAttributeValue(Attribute.WATER_AFFINITY, "PVP_WATER_AFFINITY_MULTIPLIER", pvp);
        this.SpellPowerMultiplier = this.GetAttributeValue(Attribute.SPELL_POWER, "PVP_SPELL_POWER_MULTIPLIER", pvp);
        this.SpellDurationMultiplier = this.GetAttributeValue(Attribute.SPELL_DURATION, "PVP_SPELL_DURATION_MULTIPLIER", pvp);
        // The critical multipliers come straight from constants, with no PvP scaling.
        this.MeleeCriticalMultiplier = (Fixed)this.Content.GetNumericConstant("MELEE_CRITICAL_MULTIPLIER", 0);
        this.SpellCriticalMultiplier = (Fixed)this.Content.GetNumericConstant("SPELL_CRITICAL_MULTIPLIER", 0);
        // Example: Defense 30 and a divisor of 4 give 7.5. A result under 1 is raised to 1.
        this.DefensePerPiece = Fixed.Max(1, this.Defense / (Fixed)this.Content.GetNumericConstant("DEFENSE_PER_PIECE_DIVISOR", 0));
    }

    private Fixed GetAttributeValue(Attribute attribute, string multiplierKey, bool pvp)
    {
        var value = (Fixed)this.Data.Attributes[attribute].Value;

        if (!pvp)
            return value;

        var multipliers = this.Content.GetNumericArrayConstant(multiplierKey);

        // A missing or empty table leaves the value unscaled.
        if (multipliers == null || multipliers.Count <= 0)
            return value;

        // Level 1 uses the first entry, and levels past the table use the last: level 5 with 3
        // entries uses index 2.
        var multiplierIndex = System.Math.Min(this.Level - 1, multipliers.Count - 1);
        return value * (Fixed)multipliers[multiplierIndex];
    }
}
