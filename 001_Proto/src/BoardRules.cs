/*
 * Describes which tile groupings count as a match: a minimum count plus four on/off shapes, each
 * its own optional field numbered 1 to 5. Every member falls back to 0 or false, and those
 * defaults are not written, so an empty message turns every option off and sets the minimum to 0.
 * The field numbers fix the wire layout, so renumbering one would misread existing data.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  /// <summary>
  /// What counts as a match on the board.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"BoardRules")]
  [global::System.Serializable]
  public class BoardRules : global::ProtoBuf.IExtensible
  {
    public BoardRules() {}
    
    /// <summary>
    /// Nothing here checks the value, so a zero or negative minimum is stored and sent as given.
    /// </summary>
    private int _matchMin = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"matchMin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int matchMin
    {
      get { return _matchMin; }
      set { _matchMin = value; }
    }
    /// <summary>
    /// Each flag is written only when true, so a sender that omits it leaves the flag false.
    /// </summary>
    private bool _allowAngular = default(bool);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"allowAngular", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool allowAngular
    {
      get { return _allowAngular; }
      set { _allowAngular = value; }
    }
    private bool _allowDirectionChange = default(bool);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"allowDirectionChange", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool allowDirectionChange
    {
      get { return _allowDirectionChange; }
      set { _allowDirectionChange = value; }
    }
    private bool _allowLines = default(bool);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"allowLines", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool allowLines
    {
      get { return _allowLines; }
      set { _allowLines = value; }
    }
    private bool _allowLoops = default(bool);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"allowLoops", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool allowLoops
    {
      get { return _allowLoops; }
      set { _allowLoops = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
}
