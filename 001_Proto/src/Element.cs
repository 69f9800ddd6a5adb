using System;
using ProtoBuf;
namespace Proto
{
  /// <summary>
  /// Elemental affinity of pieces, skills, items and locations. Each of the elements 1-5 beats the
  /// next one (fire, metal, nature, light, water; water beats fire). AIR marks the defence piece,
  /// which is no element. NONE is 0, so an absent field reads as no element.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"Element")]
  public enum Element
  {
    
    [global::ProtoBuf.ProtoEnum(Name=@"NONE", Value=0)]
    NONE = 0,
    
    [global::ProtoBuf.ProtoEnum(Name=@"FIRE", Value=1)]
    FIRE = 1,
    
    [global::ProtoBuf.ProtoEnum(Name=@"METAL", Value=2)]
    METAL = 2,
    
    [global::ProtoBuf.ProtoEnum(Name=@"NATURE", Value=3)]
    NATURE = 3,
    
    [global::ProtoBuf.ProtoEnum(Name=@"LIGHT", Value=4)]
    LIGHT = 4,
    
    [global::ProtoBuf.ProtoEnum(Name=@"WATER", Value=5)]
    WATER = 5,
    
    [global::ProtoBuf.ProtoEnum(Name=@"AIR", Value=6)]
    AIR = 6,
    
    // Other spellings the client uses for the same values; they have no wire names of their own.
    None = NONE,
    ElementNone = NONE,
    ELEMENT_NONE = NONE,
    NEUTRAL = NONE,
    Undefined = NONE,
    Fire = FIRE,
    Metal = METAL,
    Nature = NATURE,
    Light = LIGHT,
    Earth = LIGHT,
    Water = WATER,
    Air = AIR,
    Kai = AIR
  }
  
}
