/*
 * Describes an integer random distribution by four ints, min, max, mean and falloff, under tags 1
 * to 4, and CharacterAIMatcher and CharacterAISkillUser use it for their intervals. Nothing here
 * draws a value or checks that min is at most max or that mean lies between them.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
namespace Proto
{
  [global::ProtoBuf.ProtoContract(Name=@"RandomDistribution")]
  [global::System.Serializable]
  public class RandomDistribution : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// An all-default instance has every field at 0 and encodes to an empty message. It is still
    /// present in its parent, unlike a null reference, which is left out.
    /// </summary>
    private int _min = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"min", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int min
    {
      get { return _min; }
      set { _min = value; }
    }
    private int _max = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"max", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int max
    {
      get { return _max; }
      set { _max = value; }
    }
    /// <summary>
    /// Kept as an int like min and max, so a mean between two whole numbers cannot be stored.
    /// </summary>
    private int _mean = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"mean", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int mean
    {
      get { return _mean; }
      set { _mean = value; }
    }
    /// <summary>
    /// A plain int with no unit or range given here.
    /// </summary>
    private int _falloff = default(int);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"falloff", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int falloff
    {
      get { return _falloff; }
      set { _falloff = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
