/*
 * Reports how one dungeon run went, as a location id plus two independent flags, heroesSurvived
 * and timeMet. Both flags default to false and are then left off the wire, so a message carrying
 * only locationId means neither condition was set. Each flag is its own field, so any of the four
 * combinations can be sent.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  /// <summary>
  /// How a dungeon run went.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"PlayerDungeon")]
  [global::System.Serializable]
  public class PlayerDungeon : global::ProtoBuf.IExtensible
  {
    public PlayerDungeon() {}
    
    private int _locationId = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"locationId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int locationId
    {
      get { return _locationId; }
      set { _locationId = value; }
    }
    /// <summary>
    /// Written only when true. A reader sees false both for an explicit false and for a missing
    /// field.
    /// </summary>
    private bool _heroesSurvived = default(bool);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"heroesSurvived", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool heroesSurvived
    {
      get { return _heroesSurvived; }
      set { _heroesSurvived = value; }
    }
    /// <summary>
    /// Set independently of heroesSurvived, so timeMet can be true even when heroesSurvived is
    /// false.
    /// </summary>
    private bool _timeMet = default(bool);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"timeMet", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool timeMet
    {
      get { return _timeMet; }
      set { _timeMet = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
}
