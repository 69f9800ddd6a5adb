/*
 * Describes one chapter as a number under tag 1, a list of region ids the chapter may use under
 * tag 2, and a list of MapChapterPlaythrough entries under tag 3. The region ids are plain ints,
 * not references to MapRegion objects.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  [global::ProtoBuf.ProtoContract(Name=@"MapChapter")]
  [global::System.Serializable]
  public class MapChapter : global::ProtoBuf.IExtensible
  {
    private int _number = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"number", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int number
    {
      get { return _number; }
      set { _number = value; }
    }
    /// <summary>
    /// Each id is written as its own varint under tag 2, since IsPacked is not set. Duplicate ids
    /// and ids with no matching region pass through unchanged.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _possibleRegionIds = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(2, Name=@"possibleRegionIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> possibleRegionIds
    {
      get { return _possibleRegionIds; }
    }
  
    /// <summary>
    /// Entries keep their encoded order, and nothing here enforces one entry per playthrough
    /// number.
    /// </summary>
    private readonly global::System.Collections.Generic.List<MapChapterPlaythrough> _playthroughs = new global::System.Collections.Generic.List<MapChapterPlaythrough>();
    [global::ProtoBuf.ProtoMember(3, Name=@"playthroughs", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<MapChapterPlaythrough> playthroughs
    {
      get { return _playthroughs; }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
