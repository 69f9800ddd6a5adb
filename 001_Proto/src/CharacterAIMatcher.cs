/*
 * Holds protobuf-serializable settings for a character AI. These are a RandomDistribution under
 * tag 1 and two CharacterAIMatcherWeights messages under tags 2 and 3, one tied to minimum health
 * and one to maximum health. All three are nested messages that stay null until they are set or
 * read, and a null one is left off the wire.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
namespace Proto
{
  [global::ProtoBuf.ProtoContract(Name=@"CharacterAIMatcher")]
  [global::System.Serializable]
  public class CharacterAIMatcher : global::ProtoBuf.IExtensible
  {
    private RandomDistribution _interval = null;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"interval", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public RandomDistribution interval
    {
      get { return _interval; }
      set { _interval = value; }
    }
    private CharacterAIMatcherWeights _minHealthWeights = null;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"minHealthWeights", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public CharacterAIMatcherWeights minHealthWeights
    {
      get { return _minHealthWeights; }
      set { _minHealthWeights = value; }
    }
    /// <summary>
    /// Has the same shape as minHealthWeights above, and nothing here checks whether the two differ
    /// or picks between them.
    /// </summary>
    private CharacterAIMatcherWeights _maxHealthWeights = null;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"maxHealthWeights", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public CharacterAIMatcherWeights maxHealthWeights
    {
      get { return _maxHealthWeights; }
      set { _maxHealthWeights = value; }
    }
    /// <summary>
    /// protobuf-net keeps any unknown fields met while reading here and writes them back on save,
    /// so fields from a newer schema survive a round trip. GetExtensionObject creates the holder
    /// only when createIfMissing is true.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
