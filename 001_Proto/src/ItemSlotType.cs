using System;
using ProtoBuf;
namespace Proto
{
  /// <summary>
  /// Where an item is worn. NONE_IST must stay 0, the default ItemModel.slotType relies on.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"ItemSlotType")]
  public enum ItemSlotType
  {
    
    [global::ProtoBuf.ProtoEnum(Name=@"NONE_IST", Value=0)]
    NONE_IST = 0,
    
    [global::ProtoBuf.ProtoEnum(Name=@"HEAD", Value=1)]
    HEAD = 1,
    
    [global::ProtoBuf.ProtoEnum(Name=@"SHOULDERS", Value=2)]
    SHOULDERS = 2,
    
    [global::ProtoBuf.ProtoEnum(Name=@"BODY", Value=3)]
    BODY = 3,
    
    [global::ProtoBuf.ProtoEnum(Name=@"HANDS", Value=4)]
    HANDS = 4,
    
    [global::ProtoBuf.ProtoEnum(Name=@"LEGS", Value=5)]
    LEGS = 5,
    
    [global::ProtoBuf.ProtoEnum(Name=@"FEET", Value=6)]
    FEET = 6,
    
    [global::ProtoBuf.ProtoEnum(Name=@"RING", Value=7)]
    RING = 7,
    
    [global::ProtoBuf.ProtoEnum(Name=@"ONE_HANDED_WEAPON", Value=8)]
    ONE_HANDED_WEAPON = 8,
    
    [global::ProtoBuf.ProtoEnum(Name=@"TWO_HANDED_WEAPON", Value=9)]
    TWO_HANDED_WEAPON = 9,
    
    // A potion's: the potion slots take it, so essences and keys (NONE_IST) stay out of them.
    [global::ProtoBuf.ProtoEnum(Name=@"POTION", Value=10)]
    POTION = 10,
    
    // Other spellings the client uses for the same values; they have no wire names of their own.
    Head = HEAD,
    Shoulders = SHOULDERS,
    Body = BODY,
    Hands = HANDS,
    Legs = LEGS,
    Feet = FEET,
    Ring = RING,
    OneHandedWeapon = ONE_HANDED_WEAPON,
    TwoHandedWeapon = TWO_HANDED_WEAPON,
    TwoHand = TWO_HANDED_WEAPON
  }
  
}
