/*
 * Wraps a repeated list of CharacterPartyMember messages as tag 1 with no other fields, so a party
 * is just its ordered members.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
namespace Proto
{
  [global::ProtoBuf.ProtoContract(Name=@"CharacterParty")]
  [global::System.Serializable]
  public class CharacterParty : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// The list is created with the object and has no setter, and protobuf-net adds decoded members
    /// to this same list. An empty party therefore writes nothing and reads back as an empty list,
    /// not null.
    /// </summary>
    private readonly global::System.Collections.Generic.List<CharacterPartyMember> _members = new global::System.Collections.Generic.List<CharacterPartyMember>();
    [global::ProtoBuf.ProtoMember(1, Name=@"members", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<CharacterPartyMember> members
    {
      get { return _members; }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
