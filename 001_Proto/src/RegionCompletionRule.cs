/*
 * Says when a map region counts as complete: a type that is either ALL_LOCATIONS or ANY_LOCATION
 * under tag 1, and a list of location ids under tag 2. The rule is data only, and nothing here
 * checks the ids against any locations.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  [global::ProtoBuf.ProtoContract(Name=@"RegionCompletionRule")]
  [global::System.Serializable]
  public class RegionCompletionRule : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// ALL_LOCATIONS is 0 and the default, so it is never written, and reading a rule with no tag 1
    /// gives ALL_LOCATIONS.
    /// </summary>
    private RegionCompletionRule.Type _type = RegionCompletionRule.Type.ALL_LOCATIONS;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(RegionCompletionRule.Type.ALL_LOCATIONS)]
    public RegionCompletionRule.Type type
    {
      get { return _type; }
      set { _type = value; }
    }
    /// <summary>
    /// The ids are plain ints with no link to MapLocation objects. An empty list is accepted with
    /// either type.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _locationIds = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(2, Name=@"locationIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> locationIds
    {
      get { return _locationIds; }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    /// <summary>
    /// The Value of each ProtoEnum is what goes on the wire, so renumbering a member changes how
    /// stored rules read back.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"Type")]
    public enum Type
    {
            
      [global::ProtoBuf.ProtoEnum(Name=@"ALL_LOCATIONS", Value=0)]
      ALL_LOCATIONS = 0,
            
      [global::ProtoBuf.ProtoEnum(Name=@"ANY_LOCATION", Value=1)]
      ANY_LOCATION = 1
    }
  
  }
  
}
