/*
 * Per-playthrough settings for a chapter: which playthrough the entry is for, a difficulty as a
 * double and a loot level. Each field falls back to zero when absent, unlike MapRegion, whose
 * difficulty defaults to 1.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
namespace Proto
{
  [global::ProtoBuf.ProtoContract(Name=@"MapChapterPlaythrough")]
  [global::System.Serializable]
  public class MapChapterPlaythrough : global::ProtoBuf.IExtensible
  {
    private int _playthrough = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"playthrough", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int playthrough
    {
      get { return _playthrough; }
      set { _playthrough = value; }
    }
    /// <summary>
    /// A double whose default is 0.0. A zero difficulty is not written, and an entry with no tag 2
    /// reads back as 0.0.
    /// </summary>
    private double _difficulty = default(double);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"difficulty", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(double))]
    public double difficulty
    {
      get { return _difficulty; }
      set { _difficulty = value; }
    }
    /// <summary>
    /// A plain int with default 0 and no range check here.
    /// </summary>
    private int _lootLevel = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"lootLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int lootLevel
    {
      get { return _lootLevel; }
      set { _lootLevel = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
