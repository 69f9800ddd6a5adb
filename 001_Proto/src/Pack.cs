/*
 * Holds one pack definition as a protobuf-net contract: scalar settings for ids, text and reset
 * timing, an optional draws range, and a list of PackEntry records, each describing one possible
 * content of the pack. Every property is a bare field accessor with no validation, so any range or
 * sign rule on these values has to be enforced by whatever fills or reads the object. A member
 * equal to its DefaultValue is not written, and when it is absent on read the field keeps its
 * initializer, so each initializer has to agree with its attribute.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace Proto
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"Pack")]
    public class Pack : global::ProtoBuf.IExtensible
    {
        private int _id;
        private Int32Range _draws;
        /// <summary>
        /// Readonly and allocated with the object, so entries is not null, and decoding adds the
        /// decoded PackEntry items to this same list rather than replacing it.
        /// </summary>
        private readonly global::System.Collections.Generic.List<PackEntry> _entries = new global::System.Collections.Generic.List<PackEntry>();
        private int _assetId;
        private string _name = "";
        private string _description = "";
        private string _details = "";
        private int _mapAssetId;
        private int _resetSeconds;
        /// <summary>
        /// Initialized to 5 to match DefaultValue(5): a value of 5 is skipped on write, so a reader
        /// starting from 0 would turn it into 0 after a round trip.
        /// </summary>
        private int _selectionResetCount = 5;
        private bool _singleDrop;
        /// <summary>
        /// Created on demand to keep fields whose numbers this contract does not declare, so they
        /// survive a decode followed by a re-encode.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"draws", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public Int32Range draws
        {
            get { return _draws; }
            set { _draws = value; }
        }

        /// <summary>
        /// There is no setter, so callers fill the list in place; each element is written as its
        /// own length-delimited PackEntry message under field 3.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, Name = @"entries", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<PackEntry> entries
        {
            get { return _entries; }
        }

        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"assetId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int assetId
        {
            get { return _assetId; }
            set { _assetId = value; }
        }

        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"description", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string description
        {
            get { return _description; }
            set { _description = value; }
        }

        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"details", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string details
        {
            get { return _details; }
            set { _details = value; }
        }

        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"mapAssetId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int mapAssetId
        {
            get { return _mapAssetId; }
            set { _mapAssetId = value; }
        }

        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"resetSeconds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int resetSeconds
        {
            get { return _resetSeconds; }
            set { _resetSeconds = value; }
        }

        /// <summary>
        /// Example: a stored 5 produces no bytes for field 10, while any other value, 0 included,
        /// is written.
        /// </summary>
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"selectionResetCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((int)5)]
        public int selectionResetCount
        {
            get { return _selectionResetCount; }
            set { _selectionResetCount = value; }
        }

        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"singleDrop", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool singleDrop
        {
            get { return _singleDrop; }
            set { _singleDrop = value; }
        }
        /// <summary>
        /// Explicit IExtensible member used by protobuf-net; with false it returns the existing
        /// store, which may be null, and with true it creates one and keeps it in extensionObject.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
