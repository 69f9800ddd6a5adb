/*
 * Carries the choices from hero creation: gender, a class id, face, skin colour, hair and hair
 * colour ids, a hero name and a player name. All eight fields are optional and have defaults
 * (MALE, 0 or ""). protobuf-net omits any field equal to its default, so a fresh instance
 * serializes only the fields the caller changed. A receiver cannot tell an unset id from an
 * explicit 0, or a default MALE from a chosen one, so both sides must read these values the same
 * way.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  /// <summary>
  /// The hero chosen on the creation screen.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"PlayerCharacterCreate")]
  [global::System.Serializable]
  public class PlayerCharacterCreate : global::ProtoBuf.IExtensible
  {
    public PlayerCharacterCreate() {}
    
    /// <summary>
    /// MALE is both the initializer and the DefaultValue, so choosing MALE sends nothing under tag
    /// 1 and the receiver falls back to its own MALE default.
    /// </summary>
    private Gender _gender = Gender.MALE;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"gender", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(Gender.MALE)]
    public Gender gender
    {
      get { return _gender; }
      set { _gender = value; }
    }
    /// <summary>
    /// A plain varint, and this class does not check it against any table.
    /// </summary>
    private int _classId = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"classId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int classId
    {
      get { return _classId; }
      set { _classId = value; }
    }
    private int _faceAssetId = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"faceAssetId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int faceAssetId
    {
      get { return _faceAssetId; }
      set { _faceAssetId = value; }
    }
    /// <summary>
    /// Skin and hair colours are integer ids here, not nested Color messages as in League.
    /// </summary>
    private int _skinColorId = default(int);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"skinColorId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int skinColorId
    {
      get { return _skinColorId; }
      set { _skinColorId = value; }
    }
    private int _hairAssetId = default(int);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"hairAssetId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int hairAssetId
    {
      get { return _hairAssetId; }
      set { _hairAssetId = value; }
    }
    private int _hairColorId = default(int);
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"hairColorId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int hairColorId
    {
      get { return _hairColorId; }
      set { _hairColorId = value; }
    }
    /// <summary>
    /// name and playerName are separate strings under tags 7 and 8. Both start as "", so an unset
    /// one reads back empty, not null.
    /// </summary>
    private string _name = "";
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string name
    {
      get { return _name; }
      set { _name = value; }
    }
    private string _playerName = "";
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"playerName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string playerName
    {
      get { return _playerName; }
      set { _playerName = value; }
    }
    /// <summary>
    /// Keeps fields unknown to this schema so that a round trip preserves them.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
}
