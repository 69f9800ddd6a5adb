using System;
using ProtoBuf;
namespace Proto
{
  /// <summary>
  /// Player currencies: soft (coins, gold), hard (emeralds, gems; also the publisher wallet's
  /// balance), energy (scrolls), arena energy, arena coins, social (ally points) and the two spell
  /// point currencies. SOFT (alias STANDARD) must stay 0: PackEntry.currency has no initializer and
  /// declares STANDARD as its default. NONE means no currency.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"Currency")]
  public enum Currency
  {
    
    [global::ProtoBuf.ProtoEnum(Name=@"SOFT", Value=0)]
    SOFT = 0,
    
    [global::ProtoBuf.ProtoEnum(Name=@"HARD", Value=1)]
    HARD = 1,
    
    [global::ProtoBuf.ProtoEnum(Name=@"ENERGY", Value=2)]
    ENERGY = 2,
    
    [global::ProtoBuf.ProtoEnum(Name=@"ARENA_ENERGY", Value=3)]
    ARENA_ENERGY = 3,
    
    [global::ProtoBuf.ProtoEnum(Name=@"ARENA_COIN", Value=4)]
    ARENA_COIN = 4,
    
    [global::ProtoBuf.ProtoEnum(Name=@"SOCIAL", Value=5)]
    SOCIAL = 5,
    
    [global::ProtoBuf.ProtoEnum(Name=@"SKILL_UNLOCK", Value=6)]
    SKILL_UNLOCK = 6,
    
    [global::ProtoBuf.ProtoEnum(Name=@"SKILL_UPGRADE", Value=7)]
    SKILL_UPGRADE = 7,
    
    [global::ProtoBuf.ProtoEnum(Name=@"NONE", Value=8)]
    NONE = 8,
    
    // Other spellings the client uses for the same values; they have no wire names of their own.
    None = NONE,
    STANDARD = SOFT,
    Standard = SOFT,
    SoftCurrency = SOFT,
    COIN = SOFT,
    Coin = SOFT,
    GOLD = SOFT,
    Gold = SOFT,
    Cash = SOFT,
    Premium = HARD,
    HardCurrency = HARD,
    EMERALDS = HARD,
    Emerald = HARD,
    GEM = HARD,
    GEMS = HARD,
    Gem = HARD,
    CAD = HARD,
    Energy = ENERGY,
    EnergyCurrency = ENERGY,
    CurrencyEnergy = ENERGY,
    SCROLL = ENERGY,
    ArenaEnergy = ARENA_ENERGY,
    PvpEnergy = ARENA_ENERGY,
    VideoEnergy = ARENA_ENERGY,
    ARENA_SCROLL = ARENA_ENERGY,
    ARENA_COINS = ARENA_COIN,
    ARENA_TOKENS = ARENA_COIN,
    ALLY_POINT = SOCIAL,
    SPELL_UNLOCK = SKILL_UNLOCK,
    UNLOCK_POINT = SKILL_UNLOCK,
    UNLOCK_POINTS = SKILL_UNLOCK,
    UnlockPoints = SKILL_UNLOCK,
    SPELL_UPGRADE = SKILL_UPGRADE,
    UPGRADE_POINT = SKILL_UPGRADE,
    UPGRADE_POINTS = SKILL_UPGRADE,
    UpgradePoints = SKILL_UPGRADE
  }
  
}
