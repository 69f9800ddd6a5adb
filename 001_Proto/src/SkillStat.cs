/*
 * Describes one stat of a skill item as a protobuf-net message: which stat it is, the unit its
 * numbers are in, and double ranges for its value and its duration. Both nested enums are written
 * by number, and each member also has a second spelling that shares that number. Fields left at
 * their defaults (HEALTH, AMOUNT, null, null) are not written, so an unset field and a default one
 * look the same on the wire.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  /// <summary>
  /// A stat a skill item shows, with its value and duration ranges.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"SkillStat")]
  [global::System.Serializable]
  public class SkillStat : global::ProtoBuf.IExtensible
  {
    public SkillStat() {}
    
    /// <summary>
    /// Field 1. HEALTH is both the initializer and the declared default, so a HEALTH stat writes
    /// nothing here. A message lacking field 1 reads back as HEALTH rather than as an error.
    /// </summary>
    private SkillStat.Type _type = SkillStat.Type.HEALTH;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(SkillStat.Type.HEALTH)]
    public SkillStat.Type type
    {
      get { return _type; }
      set { _type = value; }
    }
    /// <summary>
    /// Field 2, independent of type: the class accepts any Unit with any Type. AMOUNT, like HEALTH
    /// above, is never written and is what a missing field reads as.
    /// </summary>
    private SkillStat.Unit _unit = SkillStat.Unit.AMOUNT;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"unit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(SkillStat.Unit.AMOUNT)]
    public SkillStat.Unit unit
    {
      get { return _unit; }
      set { _unit = value; }
    }
    /// <summary>
    /// Field 3, a nested message. It starts null and null is not written, so a stat read without a
    /// value has value null. Code that reads the range bounds must check for null first.
    /// </summary>
    private DoubleRange _value = null;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"value", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public DoubleRange value
    {
      get { return _value; }
      set { _value = value; }
    }
    /// <summary>
    /// Handled like value: null by default and omitted while null, so a stat without a duration
    /// reads back with duration null.
    /// </summary>
    private DoubleRange _duration = null;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"duration", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public DoubleRange duration
    {
      get { return _duration; }
      set { _duration = value; }
    }
    /// <summary>
    /// Holds fields this class has no member for. protobuf-net keeps them while reading so they are
    /// written again on the next serialization. The interface method below creates the holder only
    /// when asked with createIfMissing true.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
    /// <summary>
    /// The numbers are what goes on the wire. Renaming a member leaves stored and sent data
    /// unchanged, but renumbering one changes what existing data means.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"Type")]
    public enum Type
    {
      
      /// <summary>
      /// Zero is the default, so HEALTH is also how any stat whose type was never written reads.
      /// </summary>
      [global::ProtoBuf.ProtoEnum(Name=@"HEALTH", Value=0)]
      HEALTH = 0,
      
      [global::ProtoBuf.ProtoEnum(Name=@"REGENERATION", Value=1)]
      REGENERATION = 1,
      
      [global::ProtoBuf.ProtoEnum(Name=@"SHIELD", Value=2)]
      SHIELD = 2,
      
      [global::ProtoBuf.ProtoEnum(Name=@"SPEED", Value=3)]
      SPEED = 3,
      
      [global::ProtoBuf.ProtoEnum(Name=@"ATTACK_POWER", Value=4)]
      ATTACK_POWER = 4,
      
      [global::ProtoBuf.ProtoEnum(Name=@"ARMOR_PENETRATION", Value=5)]
      ARMOR_PENETRATION = 5,
      
      [global::ProtoBuf.ProtoEnum(Name=@"DEFENSE_PENALTY", Value=6)]
      DEFENSE_PENALTY = 6,
      
      [global::ProtoBuf.ProtoEnum(Name=@"ENEMY_DEFENSE_PENALTY", Value=7)]
      ENEMY_DEFENSE_PENALTY = 7,
      
      [global::ProtoBuf.ProtoEnum(Name=@"FIRE_AFFINITY", Value=8)]
      FIRE_AFFINITY = 8,
      
      [global::ProtoBuf.ProtoEnum(Name=@"METAL_AFFINITY", Value=9)]
      METAL_AFFINITY = 9,
      
      [global::ProtoBuf.ProtoEnum(Name=@"NATURE_AFFINITY", Value=10)]
      NATURE_AFFINITY = 10,
      
      [global::ProtoBuf.ProtoEnum(Name=@"LIGHT_AFFINITY", Value=11)]
      LIGHT_AFFINITY = 11,
      
      [global::ProtoBuf.ProtoEnum(Name=@"WATER_AFFINITY", Value=12)]
      WATER_AFFINITY = 12,
      
      [global::ProtoBuf.ProtoEnum(Name=@"MELEE_DAMAGE", Value=13)]
      MELEE_DAMAGE = 13,
      
      [global::ProtoBuf.ProtoEnum(Name=@"MELEE_CRITICAL_HIT", Value=14)]
      MELEE_CRITICAL_HIT = 14,
      
      [global::ProtoBuf.ProtoEnum(Name=@"MELEE_DODGE", Value=15)]
      MELEE_DODGE = 15,
      
      [global::ProtoBuf.ProtoEnum(Name=@"MELEE_MISS", Value=16)]
      MELEE_MISS = 16,
      
      [global::ProtoBuf.ProtoEnum(Name=@"MELEE_REFLECT_DAMAGE", Value=17)]
      MELEE_REFLECT_DAMAGE = 17,
      
      [global::ProtoBuf.ProtoEnum(Name=@"MELEE_REFLECT_HEAL", Value=18)]
      MELEE_REFLECT_HEAL = 18,
      
      [global::ProtoBuf.ProtoEnum(Name=@"MELEE_RUNE", Value=19)]
      MELEE_RUNE = 19,
      
      [global::ProtoBuf.ProtoEnum(Name=@"MELEE_RUNE_FIRE_COST", Value=20)]
      MELEE_RUNE_FIRE_COST = 20,
      
      [global::ProtoBuf.ProtoEnum(Name=@"MELEE_RUNE_METAL_COST", Value=21)]
      MELEE_RUNE_METAL_COST = 21,
      
      [global::ProtoBuf.ProtoEnum(Name=@"MELEE_RUNE_NATURE_COST", Value=22)]
      MELEE_RUNE_NATURE_COST = 22,
      
      [global::ProtoBuf.ProtoEnum(Name=@"MELEE_RUNE_LIGHT_COST", Value=23)]
      MELEE_RUNE_LIGHT_COST = 23,
      
      [global::ProtoBuf.ProtoEnum(Name=@"MELEE_RUNE_WATER_COST", Value=24)]
      MELEE_RUNE_WATER_COST = 24,
      
      [global::ProtoBuf.ProtoEnum(Name=@"SPELL_DAMAGE", Value=25)]
      SPELL_DAMAGE = 25,
      
      [global::ProtoBuf.ProtoEnum(Name=@"SPELL_CRITICAL_HIT", Value=26)]
      SPELL_CRITICAL_HIT = 26,
      
      [global::ProtoBuf.ProtoEnum(Name=@"SPELL_DODGE", Value=27)]
      SPELL_DODGE = 27,
      
      [global::ProtoBuf.ProtoEnum(Name=@"SPELL_MISS", Value=28)]
      SPELL_MISS = 28,
      
      [global::ProtoBuf.ProtoEnum(Name=@"SPELL_REFLECT_DAMAGE", Value=29)]
      SPELL_REFLECT_DAMAGE = 29,
      
      [global::ProtoBuf.ProtoEnum(Name=@"SPELL_REFLECT_HEAL", Value=30)]
      SPELL_REFLECT_HEAL = 30,
      
      [global::ProtoBuf.ProtoEnum(Name=@"SPELL_RUNE", Value=31)]
      SPELL_RUNE = 31,
      
      [global::ProtoBuf.ProtoEnum(Name=@"STUNNED", Value=32)]
      STUNNED = 32,
      
      [global::ProtoBuf.ProtoEnum(Name=@"ENEMY_DAMAGE_INSTANT", Value=33)]
      ENEMY_DAMAGE_INSTANT = 33,
      
      [global::ProtoBuf.ProtoEnum(Name=@"ENEMY_DAMAGE_TICKS", Value=34)]
      ENEMY_DAMAGE_TICKS = 34,
      
      [global::ProtoBuf.ProtoEnum(Name=@"ENEMY_DAMAGE_STACK", Value=35)]
      ENEMY_DAMAGE_STACK = 35,
      
      [global::ProtoBuf.ProtoEnum(Name=@"ENEMY_DAMAGE_MULTI", Value=36)]
      ENEMY_DAMAGE_MULTI = 36,
      
      /// <summary>
      /// The highest wire number so far. Every number from 0 to 37 is taken, so a member given one
      /// of them becomes an alias of an existing member.
      /// </summary>
      [global::ProtoBuf.ProtoEnum(Name=@"ENEMY_DAMAGE_MAX", Value=37)]
      ENEMY_DAMAGE_MAX = 37,
      
      // Other spellings the client uses for the same values; they have no wire names of their own.
      Health = HEALTH,
      /// <summary>
      /// Each alias shares its number with an upper-case member, so the two are one value. Health
      /// equals HEALTH, a switch cannot list both as separate cases, and ToString on such a value
      /// may return either name.
      /// </summary>
      Regeneration = REGENERATION,
      Shield = SHIELD,
      Speed = SPEED,
      AttackPower = ATTACK_POWER,
      ArmorPenetration = ARMOR_PENETRATION,
      DefensePenalty = DEFENSE_PENALTY,
      EnemyDefensePenalty = ENEMY_DEFENSE_PENALTY,
      FireAffinity = FIRE_AFFINITY,
      MetalAffinity = METAL_AFFINITY,
      NatureAffinity = NATURE_AFFINITY,
      LightAffinity = LIGHT_AFFINITY,
      WaterAffinity = WATER_AFFINITY,
      MeleeDamage = MELEE_DAMAGE,
      MeleeCriticalHit = MELEE_CRITICAL_HIT,
      MeleeDodge = MELEE_DODGE,
      MeleeMiss = MELEE_MISS,
      MeleeReflectDamage = MELEE_REFLECT_DAMAGE,
      MeleeReflectHeal = MELEE_REFLECT_HEAL,
      MeleeRune = MELEE_RUNE,
      MeleeRuneFireCost = MELEE_RUNE_FIRE_COST,
      MeleeRuneMetalCost = MELEE_RUNE_METAL_COST,
      MeleeRuneNatureCost = MELEE_RUNE_NATURE_COST,
      MeleeRuneLightCost = MELEE_RUNE_LIGHT_COST,
      MeleeRuneWaterCost = MELEE_RUNE_WATER_COST,
      SpellDamage = SPELL_DAMAGE,
      SpellCriticalHit = SPELL_CRITICAL_HIT,
      SpellDodge = SPELL_DODGE,
      SpellMiss = SPELL_MISS,
      SpellReflectDamage = SPELL_REFLECT_DAMAGE,
      SpellReflectHeal = SPELL_REFLECT_HEAL,
      SpellRune = SPELL_RUNE,
      Stunned = STUNNED,
      EnemyDamageInstant = ENEMY_DAMAGE_INSTANT,
      EnemyDamageTicks = ENEMY_DAMAGE_TICKS,
      EnemyDamageStack = ENEMY_DAMAGE_STACK,
      EnemyDamageMulti = ENEMY_DAMAGE_MULTI,
      EnemyDamageMax = ENEMY_DAMAGE_MAX
    }
  
    /// <summary>
    /// Written by number, 0 to 5. As with Type, renumbering a member changes the meaning of
    /// existing data.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"Unit")]
    public enum Unit
    {
      
      /// <summary>
      /// AMOUNT holds the zero slot, so it is both the field initializer and what a missing unit
      /// reads as.
      /// </summary>
      [global::ProtoBuf.ProtoEnum(Name=@"AMOUNT", Value=0)]
      AMOUNT = 0,
      
      [global::ProtoBuf.ProtoEnum(Name=@"CHANCE", Value=1)]
      CHANCE = 1,
      
      [global::ProtoBuf.ProtoEnum(Name=@"MULTIPLIER", Value=2)]
      MULTIPLIER = 2,
      
      [global::ProtoBuf.ProtoEnum(Name=@"PERCENT", Value=3)]
      PERCENT = 3,
      
      [global::ProtoBuf.ProtoEnum(Name=@"RATE", Value=4)]
      RATE = 4,
      
      [global::ProtoBuf.ProtoEnum(Name=@"QUANTITY", Value=5)]
      QUANTITY = 5,
      
      // Other spellings the client uses for the same values; they have no wire names of their own.
      Amount = AMOUNT,
      /// <summary>
      /// These aliases share numbers the same way as the Type aliases: Chance and CHANCE, for
      /// example, are one value.
      /// </summary>
      Chance = CHANCE,
      Multiplier = MULTIPLIER,
      Percent = PERCENT,
      Rate = RATE,
      Quantity = QUANTITY
    }
  
  }
  
}
