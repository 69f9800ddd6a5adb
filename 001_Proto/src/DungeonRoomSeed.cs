/*
 * Pairs a room id with an integer seed; DungeonState keeps a list of these as roomSeeds.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
namespace Proto
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DungeonRoomSeed")]
  public partial class DungeonRoomSeed : global::ProtoBuf.IExtensible
  {
    public DungeonRoomSeed() {}
    
    private int _roomId = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"roomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int roomId
    {
      get { return _roomId; }
      set { _roomId = value; }
    }
    /// <summary>
    /// A seed of 0 is omitted and reads back as 0. A negative seed is written in ten bytes.
    /// </summary>
    private int _seed = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"seed", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int seed
    {
      get { return _seed; }
      set { _seed = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
}
