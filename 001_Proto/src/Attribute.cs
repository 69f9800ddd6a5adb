/*
 * Assigns the numeric codes that serialized messages use for character and item stats: twenty-two
 * wire values, 0 through 21, each tagged with its protobuf schema name. The aliases after
 * AREA_OF_EFFECT add names but no new values, so any alias equals its canonical member in code and
 * on the wire. Fields such as CharacterAttribute.type store these codes as plain numbers, so
 * renumbering a member changes what already-stored data means.
 */
using System;
using ProtoBuf;
namespace Proto
{
  /// <summary>
  /// Character and item attributes. STRENGTH must stay 0: EquipmentAttribute and
  /// EquipmentAttributeLevel declare it as their default. A resist is also the element's affinity.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"Attribute")]
  public enum Attribute
  {
    
    /// <summary>
    /// CharacterAttribute uses STRENGTH as its default and leaves it off the wire, so a stat entry
    /// with no type field decodes as STRENGTH.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"STRENGTH", Value=0)]
    STRENGTH = 0,
    
    [global::ProtoBuf.ProtoEnum(Name=@"DEXTERITY", Value=1)]
    DEXTERITY = 1,
    
    [global::ProtoBuf.ProtoEnum(Name=@"INTELLIGENCE", Value=2)]
    INTELLIGENCE = 2,
    
    [global::ProtoBuf.ProtoEnum(Name=@"ARMOR", Value=3)]
    ARMOR = 3,
    
    [global::ProtoBuf.ProtoEnum(Name=@"DEFENSE", Value=4)]
    DEFENSE = 4,
    
    [global::ProtoBuf.ProtoEnum(Name=@"HIT_POINTS", Value=5)]
    HIT_POINTS = 5,
    
    [global::ProtoBuf.ProtoEnum(Name=@"REGENERATION", Value=6)]
    REGENERATION = 6,
    
    [global::ProtoBuf.ProtoEnum(Name=@"DAMAGE", Value=7)]
    DAMAGE = 7,
    
    [global::ProtoBuf.ProtoEnum(Name=@"DODGE", Value=8)]
    DODGE = 8,
    
    [global::ProtoBuf.ProtoEnum(Name=@"CRITICAL", Value=9)]
    CRITICAL = 9,
    
    [global::ProtoBuf.ProtoEnum(Name=@"SPELL_DODGE", Value=10)]
    SPELL_DODGE = 10,
    
    [global::ProtoBuf.ProtoEnum(Name=@"SPELL_CRITICAL", Value=11)]
    SPELL_CRITICAL = 11,
    
    [global::ProtoBuf.ProtoEnum(Name=@"FIRE_RESIST", Value=12)]
    FIRE_RESIST = 12,
    
    [global::ProtoBuf.ProtoEnum(Name=@"WATER_RESIST", Value=13)]
    WATER_RESIST = 13,
    
    [global::ProtoBuf.ProtoEnum(Name=@"NATURE_RESIST", Value=14)]
    NATURE_RESIST = 14,
    
    [global::ProtoBuf.ProtoEnum(Name=@"METAL_RESIST", Value=15)]
    METAL_RESIST = 15,
    
    [global::ProtoBuf.ProtoEnum(Name=@"LIGHT_RESIST", Value=16)]
    LIGHT_RESIST = 16,
    
    [global::ProtoBuf.ProtoEnum(Name=@"SPELL_POWER", Value=17)]
    SPELL_POWER = 17,
    
    [global::ProtoBuf.ProtoEnum(Name=@"SPELL_DURATION", Value=18)]
    SPELL_DURATION = 18,
    
    [global::ProtoBuf.ProtoEnum(Name=@"ACCURACY", Value=19)]
    ACCURACY = 19,
    
    [global::ProtoBuf.ProtoEnum(Name=@"CRITICAL_FACTOR", Value=20)]
    CRITICAL_FACTOR = 20,
    
    [global::ProtoBuf.ProtoEnum(Name=@"AREA_OF_EFFECT", Value=21)]
    AREA_OF_EFFECT = 21,
    
    // Other spellings the client uses for the same values; they have no wire names of their own.
    Strength = STRENGTH,
    /// <summary>
    /// An alias shares its member's value, so a switch may carry only one of the names as a case
    /// label, since both would be a duplicate case. Enum.ToString on a shared value may return any
    /// of its names.
    /// </summary>
    Dexterity = DEXTERITY,
    Intelligence = INTELLIGENCE,
    Armor = ARMOR,
    Defense = DEFENSE,
    /// <summary>
    /// HP, MaxHp and Vigor all equal 5, so code cannot tell which of the three names was used.
    /// </summary>
    HP = HIT_POINTS,
    MaxHp = HIT_POINTS,
    Vigor = HIT_POINTS,
    Regeneration = REGENERATION,
    Damage = DAMAGE,
    /// <summary>
    /// Power maps to DAMAGE (7), while PowerBonus further down maps to SPELL_POWER (17). The two
    /// similar names are different stats.
    /// </summary>
    Power = DAMAGE,
    MeleeDodgeChance = DODGE,
    CriticalChance = CRITICAL,
    CRITICAL_CHANCE = CRITICAL,
    SpellDodgeChance = SPELL_DODGE,
    SpellCriticalChance = SPELL_CRITICAL,
    FIRE_AFFINITY = FIRE_RESIST,
    FireResist = FIRE_RESIST,
    Fire = FIRE_RESIST,
    WATER_AFFINITY = WATER_RESIST,
    WaterResist = WATER_RESIST,
    Cold = WATER_RESIST,
    ColdResist = WATER_RESIST,
    NATURE_AFFINITY = NATURE_RESIST,
    NatureResist = NATURE_RESIST,
    METAL_AFFINITY = METAL_RESIST,
    MetalResist = METAL_RESIST,
    LIGHT_AFFINITY = LIGHT_RESIST,
    LightResist = LIGHT_RESIST,
    Shadow = LIGHT_RESIST,
    ShadowResist = LIGHT_RESIST,
    PowerBonus = SPELL_POWER
  }
  
}
