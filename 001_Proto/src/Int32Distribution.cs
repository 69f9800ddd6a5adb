/*
 * Describes an integer distribution as a step size under tag 1 and a list of Int32DistributionStep
 * entries under tag 2, each step pairing an index with a value. How the steps turn into numbers is
 * left to the code that reads them.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  [global::ProtoBuf.ProtoContract(Name=@"Int32Distribution")]
  [global::System.Serializable]
  public class Int32Distribution : global::ProtoBuf.IExtensible
  {
    private int _stepSize = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"stepSize", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int stepSize
    {
      get { return _stepSize; }
      set { _stepSize = value; }
    }
    /// <summary>
    /// Steps keep their encoded order. Nothing here sorts them or checks that their index values
    /// are unique or contiguous.
    /// </summary>
    private readonly global::System.Collections.Generic.List<Int32DistributionStep> _steps = new global::System.Collections.Generic.List<Int32DistributionStep>();
    [global::ProtoBuf.ProtoMember(2, Name=@"steps", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<Int32DistributionStep> steps
    {
      get { return _steps; }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
