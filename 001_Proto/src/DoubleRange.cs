/*
 * Carries a min and a max as two optional double fields in one protobuf-net message.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  /// <summary>
  /// Range of real numbers.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"DoubleRange")]
  [global::System.Serializable]
  public class DoubleRange : global::ProtoBuf.IExtensible
  {
    public DoubleRange() {}
    
    /// <summary>
    /// Both bounds start at 0 and are written only when they differ from 0, so an absent bound and
    /// an explicit 0 read back the same. The type keeps no order between min and max.
    /// </summary>
    private double _min = default(double);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"min", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(double))]
    public double min
    {
      get { return _min; }
      set { _min = value; }
    }
    /// <summary>
    /// Example: min 0.5 with max 0 writes only tag 1, and a reader gets max back as 0 from the
    /// initializer.
    /// </summary>
    private double _max = default(double);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"max", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(double))]
    public double max
    {
      get { return _max; }
      set { _max = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
}
