/*
 * Carries three integer weights, named loop, biggest and random, as one protobuf message nested
 * inside CharacterAIMatcher. Each is written as a plain varint and left out when it equals 0, so
 * an absent field and a zero weight read back the same.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
namespace Proto
{
  [global::ProtoBuf.ProtoContract(Name=@"CharacterAIMatcherWeights")]
  [global::System.Serializable]
  public class CharacterAIMatcherWeights : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Encoded as a two's-complement varint. A value of 5 takes one byte, while -1 takes ten bytes,
    /// because int32 is sign-extended to 64 bits.
    /// </summary>
    private int _loopWeight = default(int);
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"loopWeight", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int loopWeight
    {
      get { return _loopWeight; }
      set { _loopWeight = value; }
    }
    private int _biggestWeight = default(int);
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"biggestWeight", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int biggestWeight
    {
      get { return _biggestWeight; }
      set { _biggestWeight = value; }
    }
    private int _randomWeight = default(int);
    [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"randomWeight", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int randomWeight
    {
      get { return _randomWeight; }
      set { _randomWeight = value; }
    }
    /// <summary>
    /// Holds unknown fields read from the wire so that they are written back unchanged on the next
    /// save.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
