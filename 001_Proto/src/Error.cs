/*
 * Represents an error as a code and a text message in a protobuf-net message, with the code enum
 * nested in the class. The code defaults to INTERNAL, value 0, so a message with no code field
 * reads as an internal error.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  /// <summary>
  /// An error the server (or a client-side service) reports.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"Error")]
  [global::System.Serializable]
  public class Error : global::ProtoBuf.IExtensible
  {
    public Error() {}
    
    /// <summary>
    /// Because INTERNAL is both the initializer and the DefaultValue, an INTERNAL code is never
    /// written, and a reader gets it back from the initializer.
    /// </summary>
    private Error.Code _code = Error.Code.INTERNAL;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(Error.Code.INTERNAL)]
    public Error.Code code
    {
      get { return _code; }
      set { _code = value; }
    }
    /// <summary>
    /// Written only when it differs from its default, so an error without text costs no bytes for
    /// this field.
    /// </summary>
    private string _message = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"message", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string message
    {
      get { return _message; }
      set { _message = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
    /// <summary>
    /// Nested, so code outside the class refers to it as Error.Code. Tag 1 carries its numeric
    /// value as a varint.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"Code")]
    public enum Code
    {
      
      [global::ProtoBuf.ProtoEnum(Name=@"INTERNAL", Value=0)]
      INTERNAL = 0,
      
      [global::ProtoBuf.ProtoEnum(Name=@"CONNECTIVITY", Value=1)]
      CONNECTIVITY = 1,
      
      [global::ProtoBuf.ProtoEnum(Name=@"INVALID_PARAMETER", Value=2)]
      INVALID_PARAMETER = 2,
      
      [global::ProtoBuf.ProtoEnum(Name=@"INVALID_VERSION", Value=3)]
      INVALID_VERSION = 3,
      
      [global::ProtoBuf.ProtoEnum(Name=@"NOT_FOUND", Value=4)]
      NOT_FOUND = 4,
      
      [global::ProtoBuf.ProtoEnum(Name=@"PERMISSION", Value=5)]
      PERMISSION = 5,
      
      [global::ProtoBuf.ProtoEnum(Name=@"SESSION", Value=6)]
      SESSION = 6,
      
      /// <summary>
      /// Codes 7 and 8 have no alternate spelling in the alias list. The wire number, not the name,
      /// decides which member a reader gets.
      /// </summary>
      [global::ProtoBuf.ProtoEnum(Name=@"CLIENT_NETWORK_LCD_ERROR", Value=7)]
      CLIENT_NETWORK_LCD_ERROR = 7,
      
      [global::ProtoBuf.ProtoEnum(Name=@"CLIENT_NETWORK_LCD_RETRYABLE_ERROR", Value=8)]
      CLIENT_NETWORK_LCD_RETRYABLE_ERROR = 8,
      
      // Other spellings the client uses for the same values; they have no wire names of their own.
      Internal = INTERNAL,
      /// <summary>
      /// Each alias shares its target's number, so Enum.ToString on such a value may return either
      /// spelling, and comparisons must use the value.
      /// </summary>
      Connectivity = CONNECTIVITY,
      InvalidParameter = INVALID_PARAMETER,
      InvalidVersion = INVALID_VERSION,
      NotFound = NOT_FOUND,
      Permission = PERMISSION,
      Session = SESSION
    }
  
  }
  
}
