using System;
using ProtoBuf;
namespace Proto
{
  [global::ProtoBuf.ProtoContract(Name=@"Gender")]
  public enum Gender
  {
    
    [global::ProtoBuf.ProtoEnum(Name=@"MALE", Value=0)]
    MALE = 0,
    
    [global::ProtoBuf.ProtoEnum(Name=@"FEMALE", Value=1)]
    FEMALE = 1,
    
    // Other spellings the client uses for the same values; they have no wire names of their own.
    Male = MALE,
    Female = FEMALE
  }
  
}
