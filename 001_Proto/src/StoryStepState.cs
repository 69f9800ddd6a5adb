/*
 * Holds switches that a story step applies to play, as a protobuf message: nine bool flags that
 * default to false and three int limits that default to -1. Only fields that differ from their
 * default are written, so a state with every flag false and every limit at -1 encodes to zero
 * bytes, and setting one flag adds two bytes. On StoryStep this message is itself optional and may
 * be null.
 */
using ProtoBuf;
using Proto;
using System.ComponentModel;

namespace Proto
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"StoryStepState")]
    public class StoryStepState : global::ProtoBuf.IExtensible
    {
        public StoryStepState() {}
        
        /// <summary>
        /// Each flag is a varint 0 or 1 under its own tag, 1 through 9. A stored message keeps the
        /// tags, not the property names, so renaming a property leaves data readable, but
        /// renumbering a tag does not.
        /// </summary>
        private bool _disableEnemyEnter;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"disableEnemyEnter", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool disableEnemyEnter
        {
            get { return _disableEnemyEnter; }
            set { _disableEnemyEnter = value; }
        }
        private bool _disableEnemyAttack;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"disableEnemyAttack", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool disableEnemyAttack
        {
            get { return _disableEnemyAttack; }
            set { _disableEnemyAttack = value; }
        }
        private bool _disableEnemyDefense;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"disableEnemyDefense", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool disableEnemyDefense
        {
            get { return _disableEnemyDefense; }
            set { _disableEnemyDefense = value; }
        }
        private bool _disableAttackChances;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"disableAttackChances", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool disableAttackChances
        {
            get { return _disableAttackChances; }
            set { _disableAttackChances = value; }
        }
        private bool _disableSpecialPieces;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"disableSpecialPieces", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool disableSpecialPieces
        {
            get { return _disableSpecialPieces; }
            set { _disableSpecialPieces = value; }
        }
        private bool _disableSpells;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"disableSpells", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool disableSpells
        {
            get { return _disableSpells; }
            set { _disableSpells = value; }
        }
        private bool _disableTagging;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"disableTagging", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool disableTagging
        {
            get { return _disableTagging; }
            set { _disableTagging = value; }
        }
        private bool _disablePlayerDefense;
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"disablePlayerDefense", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool disablePlayerDefense
        {
            get { return _disablePlayerDefense; }
            set { _disablePlayerDefense = value; }
        }
        private bool _disableVictoryScreens;
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"disableVictoryScreens", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool disableVictoryScreens
        {
            get { return _disableVictoryScreens; }
            set { _disableVictoryScreens = value; }
        }
        /// <summary>
        /// The -1 initializer and the -1 DefaultValue must match. The writer skips -1, and a reader
        /// that finds tag 10, 11 or 12 absent leaves the initializer in place, so -1 survives a
        /// round trip.
        /// </summary>
        private int _minMatch = -1;
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"minMatch", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((int)-1)]
        public int minMatch
        {
            get { return _minMatch; }
            set { _minMatch = value; }
        }
        /// <summary>
        /// The percent fields are plain ints with no range check here, so any value, including one
        /// above 100, is stored and written as given. A value of 50 costs two bytes (key plus one
        /// varint byte), while -2 costs eleven.
        /// </summary>
        private int _minPlayerHealthPercent = -1;
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"minPlayerHealthPercent", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((int)-1)]
        public int minPlayerHealthPercent
        {
            get { return _minPlayerHealthPercent; }
            set { _minPlayerHealthPercent = value; }
        }
        private int _minEnemyHealthPercent = -1;
        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"minEnemyHealthPercent", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((int)-1)]
        public int minEnemyHealthPercent
        {
            get { return _minEnemyHealthPercent; }
            set { _minEnemyHealthPercent = value; }
        }
        /// <summary>
        /// Tags read from the stream that no property here claims are kept in this object and
        /// written back out with the known fields.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
