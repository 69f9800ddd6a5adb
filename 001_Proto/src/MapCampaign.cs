/*
 * Describes a campaign record: an id, a name, an integer difficulty and two nested PlayerPackEntry
 * rewards, one for completion and one for maximum score. The two rewards are independent
 * references that default to null. A campaign read without tag 4 or 5 therefore has no reward
 * object for it, and callers must test for null. Tags 1 to 5 fix the wire layout, so renumbering
 * one stops data written under the old tag from reading into that field.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  /// <summary>
  /// A playthrough of a map region at one difficulty.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"MapCampaign")]
  [global::System.Serializable]
  public class MapCampaign : global::ProtoBuf.IExtensible
  {
    public MapCampaign() {}
    
    private int _id = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int id
    {
      get { return _id; }
      set { _id = value; }
    }
    private string _name = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string name
    {
      get { return _name; }
      set { _name = value; }
    }
    /// <summary>
    /// A plain int rather than an enum, so any value the sender writes is accepted here without a
    /// range check.
    /// </summary>
    private int _difficulty = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"difficulty", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int difficulty
    {
      get { return _difficulty; }
      set { _difficulty = value; }
    }
    /// <summary>
    /// Null means no reward was sent. A message carrying an empty entry reads back instead as a
    /// non-null object with default fields.
    /// </summary>
    private PlayerPackEntry _completionReward = null;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"completionReward", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public PlayerPackEntry completionReward
    {
      get { return _completionReward; }
      set { _completionReward = value; }
    }
    /// <summary>
    /// Follows the same null rules as completionReward, under tag 5.
    /// </summary>
    private PlayerPackEntry _maxScoreReward = null;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"maxScoreReward", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public PlayerPackEntry maxScoreReward
    {
      get { return _maxScoreReward; }
      set { _maxScoreReward = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
}
