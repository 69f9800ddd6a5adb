/*
 * Carries the request body for finishing a story section, with one optional nested
 * PlayerCharacterCreate message at field 1.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  /// <summary>
  /// Request body that completes a story section.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"CompleteStorySection")]
  [global::System.Serializable]
  public class CompleteStorySection : global::ProtoBuf.IExtensible
  {
    public CompleteStorySection() {}
    
    /// <summary>
    /// Left null, and then not written, for sections that create no hero, so check for null before
    /// reading it.
    /// </summary>
    private PlayerCharacterCreate _character = null;
    /// <summary>
    /// Set when the section created a hero.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"character", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public PlayerCharacterCreate character
    {
      get { return _character; }
      set { _character = value; }
    }
    /// <summary>
    /// Keeps unknown fields across a read and a write.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
}
