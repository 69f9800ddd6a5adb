/*
 * Wraps a repeated list of ItemModelQuantity entries in one message, so the whole list can be sent
 * or stored as a single protobuf object.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Proto
{
    [Serializable, ProtoContract(Name = @"ItemModelQuantityList")]
    public class ItemModelQuantityList : IExtensible
    {
        /// <summary>
        /// The list starts empty, and each entry is written as its own tag-1 sub-message.
        /// </summary>
        private readonly List<ItemModelQuantity> _quantities = new List<ItemModelQuantity>();

        [ProtoMember(1, Name = @"quantities", DataFormat = DataFormat.Default)]
        public List<ItemModelQuantity> quantities
        {
            get { return _quantities; }
        }

        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
