/*
 * Pairs a Character message with a DungeonCharacter message as tags 1 and 2, so one party entry
 * can carry both. Either may be null, and nothing here requires both or keeps them in step.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
namespace Proto
{
  [global::ProtoBuf.ProtoContract(Name=@"CharacterPartyMember")]
  [global::System.Serializable]
  public class CharacterPartyMember : global::ProtoBuf.IExtensible
  {
    private Character _character = null;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"character", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public Character character
    {
      get { return _character; }
      set { _character = value; }
    }
    /// <summary>
    /// Reads back as null when the encoded entry has no tag 2, so callers must check it before use.
    /// </summary>
    private DungeonCharacter _dungeonCharacter = null;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"dungeonCharacter", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public DungeonCharacter dungeonCharacter
    {
      get { return _dungeonCharacter; }
      set { _dungeonCharacter = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
