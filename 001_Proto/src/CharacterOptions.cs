/*
 * Lists the appearance choices offered for one pair of gender and class. Face and hair asset ids
 * are repeated ints, and skin and hair colours are repeated Color messages. The gender and classId
 * fields name the pair, and the four lists hold its options. Each list keeps its order and any
 * duplicates, and an empty list writes nothing.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  /// <summary>
  /// The looks a new hero of one gender and class may get.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"CharacterOptions")]
  [global::System.Serializable]
  public class CharacterOptions : global::ProtoBuf.IExtensible
  {
    public CharacterOptions() {}
    
    /// <summary>
    /// MALE and class 0 are the defaults and are left out, so a message without these fields
    /// describes that pair.
    /// </summary>
    private Gender _gender = Gender.MALE;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"gender", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(Gender.MALE)]
    public Gender gender
    {
      get { return _gender; }
      set { _gender = value; }
    }
    private int _classId = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"classId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int classId
    {
      get { return _classId; }
      set { _classId = value; }
    }
    /// <summary>
    /// The list is not packed, so each id goes out as its own tagged varint. Deserializing into an
    /// existing instance appends to the list.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _faceAssetIds = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(3, Name=@"faceAssetIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> faceAssetIds
    {
      get { return _faceAssetIds; }
    }
  
    private readonly global::System.Collections.Generic.List<int> _hairAssetIds = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(4, Name=@"hairAssetIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> hairAssetIds
    {
      get { return _hairAssetIds; }
    }
  
    /// <summary>
    /// Each Color entry keeps its own id next to its components.
    /// </summary>
    private readonly global::System.Collections.Generic.List<Color> _skinColors = new global::System.Collections.Generic.List<Color>();
    [global::ProtoBuf.ProtoMember(5, Name=@"skinColors", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<Color> skinColors
    {
      get { return _skinColors; }
    }
  
    private readonly global::System.Collections.Generic.List<Color> _hairColors = new global::System.Collections.Generic.List<Color>();
    [global::ProtoBuf.ProtoMember(6, Name=@"hairColors", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<Color> hairColors
    {
      get { return _hairColors; }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
}
