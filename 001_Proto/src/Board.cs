/*
 * Holds the match-3 board configuration as two optional nested messages, rules in field 1 and
 * matcher in field 2. Either one stays null when the input leaves it out, so readers must
 * null-check it before reading matchMin or matchDuration through it.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  /// <summary>
  /// The match-3 board's settings.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"Board")]
  [global::System.Serializable]
  public class Board : global::ProtoBuf.IExtensible
  {
    public Board() {}
    
    private BoardRules _rules = null;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"rules", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public BoardRules rules
    {
      get { return _rules; }
      set { _rules = value; }
    }
    private BoardMatcher _matcher = null;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"matcher", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public BoardMatcher matcher
    {
      get { return _matcher; }
      set { _matcher = value; }
    }
    /// <summary>
    /// Keeps fields this class does not declare, so a message that is read and written again still
    /// carries them.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
}
