/*
 * An empty protobuf message: every field in incoming data is held in its extension object and
 * written back unchanged.
 */
using System;
using ProtoBuf;

namespace Proto
{
    [Serializable, ProtoContract(Name = @"Potion")]
    public class Potion : IExtensible
    {
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
