/*
 * Carries a single int, the refill period, as a one-field protobuf-net message.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  /// <summary>
  /// How the player's energy refills.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"EnergyFillRule")]
  [global::System.Serializable]
  public class EnergyFillRule : global::ProtoBuf.IExtensible
  {
    public EnergyFillRule() {}
    
    /// <summary>
    /// A period of 0 is the default and is left off the wire, so an empty message yields 0 and any
    /// refill time computed from it gets a zero interval. Example: period 30 means one refill every
    /// 30 minutes.
    /// </summary>
    private int _period = default(int);
    /// <summary>
    /// Minutes between energy refills.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"period", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int period
    {
      get { return _period; }
      set { _period = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
}
