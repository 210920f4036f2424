/*
 * Converts a Creature record, with its list of nested Buff records, to and from the protocol
 * buffer wire format using the ProtocolParser helpers for varints, keys and skipping. Every reader
 * takes one key byte at a time, matches the single-byte keys directly and passes any other key to
 * ProtocolParser.ReadKey; that path handles fields 16 and 17, whose keys take two bytes, and any
 * unknown or mistyped field. Deserialize reads to the end of the stream, while the
 * length-delimited and length forms stop at a computed position and demand an exact landing.
 * Serialize writes each Buff behind its byte length, which Buff.DeserializeLengthDelimited reads
 * back.
 */
namespace creatures
{
    /// <summary>
    /// The properties below store whatever is assigned, with no range checks. A read that lacks a
    /// field leaves that property at its current value.
    /// </summary>
    [global::System.Serializable]
    public class Creature
    {
        /// <summary>
        /// Each constant is a field number. Its wire key is the number times eight plus the wire
        /// type, so field 1 as a varint gives key 8 and field 13 as a length-delimited message
        /// gives 106. Those are the literals the read and write code uses.
        /// </summary>
        public const int creature_data_idFieldID = 1;
        public const int levelFieldID = 2;
        public const int skill_levelFieldID = 3;
        public const int plus_levelFieldID = 4;
        /// <summary>
        /// 17 times eight is 136, which needs two varint bytes (136, 1), so this field is matched
        /// after ReadKey rather than in the single-byte switch.
        /// </summary>
        public const int directionFieldID = 17;
        public const int creature_idFieldID = 5;
        public const int expFieldID = 6;
        public const int plus_bonus_rateFieldID = 7;
        /// <summary>
        /// 16 times eight is 128, also a two-byte key (128, 1), handled the same way as field 17.
        /// </summary>
        public const int creature_lockFieldID = 16;
        public const int positionFieldID = 10;
        /// <summary>
        /// Field 12 uses wire type 5, a fixed four-byte value, giving key 12*8+5 = 101.
        /// </summary>
        public const int hpFieldID = 12;
        public const int buff_listFieldID = 13;
        public const int skill_energyFieldID = 14;
        public const int skill_stack_countFieldID = 15;

        /// <summary>
        /// Leaves both lists null. The Deserialize methods create them when null, and Serialize
        /// writes nothing for a null list.
        /// </summary>
        public Creature() {}
        
        private int _creature_data_id;
        public int creature_data_id
        {
            get { return _creature_data_id; }
            set { _creature_data_id = value; }
        }
        
        private int _level;
        public int level
        {
            get { return _level; }
            set { _level = value; }
        }
        
        private int _skill_level;
        public int skill_level
        {
            get { return _skill_level; }
            set { _skill_level = value; }
        }
        
        private int _plus_level;
        public int plus_level
        {
            get { return _plus_level; }
            set { _plus_level = value; }
        }
        
        /// <summary>
        /// Repeated field 17. Each entry is written under its own key, and reads append entries in
        /// stream order. An entry arriving with any wire type other than varint is skipped, not
        /// decoded.
        /// </summary>
        private global::System.Collections.Generic.List<int> _direction;
        public global::System.Collections.Generic.List<int> direction
        {
            get { return _direction; }
            set { _direction = value; }
        }
        

        private int _creature_id;
        public int creature_id
        {
            get { return _creature_id; }
            set { _creature_id = value; }
        }
        
        private int _exp;
        public int exp
        {
            get { return _exp; }
            set { _exp = value; }
        }
        
        private int _plus_bonus_rate;
        public int plus_bonus_rate
        {
            get { return _plus_bonus_rate; }
            set { _plus_bonus_rate = value; }
        }
        
        /// <summary>
        /// Written on every Serialize, so a round trip always sets it explicitly, even to false.
        /// </summary>
        private bool _creature_lock = false;
        public bool creature_lock
        {
            get { return _creature_lock; }
            set { _creature_lock = value; }
        }

        private int _position;
        public int position
        {
            get { return _position; }
            set { _position = value; }
        }
        
        /// <summary>
        /// Travels as four raw bytes, not a varint, so any float bit pattern round-trips unchanged.
        /// </summary>
        private float _hp;
        public float hp
        {
            get { return _hp; }
            set { _hp = value; }
        }
        
        /// <summary>
        /// Repeated field 13. Each element is a nested message written as key 106, a varint length,
        /// then the Buff's bytes.
        /// </summary>
        private global::System.Collections.Generic.List<Creature.Buff> _buff_list;
        public global::System.Collections.Generic.List<Creature.Buff> buff_list
        {
            get { return _buff_list; }
            set { _buff_list = value; }
        }
        

        private int _skill_energy;
        public int skill_energy
        {
            get { return _skill_energy; }
            set { _skill_energy = value; }
        }
        
        private int _skill_stack_count;
        public int skill_stack_count
        {
            get { return _skill_stack_count; }
            set { _skill_stack_count = value; }
        }
        
        /// <summary>
        /// These three overloads start from a fresh instance, so the lists begin empty and only
        /// hold what this read appends.
        /// </summary>
        public static Creature Deserialize(global::System.IO.Stream stream)
        {
            Creature instance = new Creature();
            Deserialize(stream, instance);
            return instance;
        }
        
        public static Creature DeserializeLengthDelimited(global::System.IO.Stream stream)
        {
            Creature instance = new Creature();
            DeserializeLengthDelimited(stream, instance);
            return instance;
        }
        
        public static Creature DeserializeLength(global::System.IO.Stream stream, int length)
        {
            Creature instance = new Creature();
            DeserializeLength(stream, length, instance);
            return instance;
        }

        /// <summary>
        /// Wrapping the array in a MemoryStream makes the read-to-end form stop exactly at the
        /// array's end. A null array fails in the MemoryStream constructor.
        /// </summary>
        public static Creature Deserialize(byte[] buffer)
        {
            Creature instance = new Creature();
            using (var ms = new global::System.IO.MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

        /// <summary>
        /// Fills the caller's instance: scalars present in the buffer overwrite old values, absent
        /// ones keep them, and list entries are appended to existing ones.
        /// </summary>
        public static Creature Deserialize(byte[] buffer, Creature instance)
        {
            using (var ms = new global::System.IO.MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

        /// <summary>
        /// Treats everything left in the stream as one Creature, because the only normal exit is
        /// ReadByte returning -1. Bytes following the record would be parsed as further fields of
        /// it.
        /// </summary>
        public static Creature Deserialize(global::System.IO.Stream stream, Creature instance)
        {
            // Used only for hp. ReadSingle takes four bytes in little-endian order. The reader is
            // never disposed, so the stream stays open after the call.
            global::System.IO.BinaryReader br = new global::System.IO.BinaryReader(stream);
            // Lists are created only when null, so deserializing into a reused instance extends
            // its existing lists rather than replacing them.
            if(instance.direction == null)
                instance.direction = new global::System.Collections.Generic.List<int>();
            if(instance.buff_list == null)
                instance.buff_list = new global::System.Collections.Generic.List<Creature.Buff>();
            while (true)
            {
                int key = stream.ReadByte();
                // -1 here means the stream ended cleanly between fields, which is the success case
                // for this form.
                if (key == -1)
                    break;
                // Only one-byte keys can match these cases, e.g. 80 is field 10 and 120 is field
                // 15, both varints.
                switch (key)
                {
                    case 8:
                        // ReadUInt64 decodes a varint and the cast keeps its low 32 bits. A
                        // negative int written as a sign-extended ten-byte varint therefore reads
                        // back as the same value, e.g. -1 returns as -1.
                        instance.creature_data_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;

                    case 16:
                        instance.level = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;

                    case 24:
                        instance.skill_level = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;

                    case 32:
                        instance.plus_level = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;

                    case 40:
                        instance.creature_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;

                    case 48:
                        instance.exp = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;

                    case 56:
                        instance.plus_bonus_rate = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;

                    case 80:
                        instance.position = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;

                    // Key 101 promises exactly four bytes, so no length is read before them.
                    case 101:
                        instance.hp = br.ReadSingle();
                        continue;

                    case 106:
                        // DeserializeLengthDelimited reads this Buff's length prefix and stops at
                        // that boundary. The loop then resumes with the next Creature key, right
                        // after the nested bytes.
                        instance.buff_list.Add(Creature.Buff.DeserializeLengthDelimited(stream));
                        continue;

                    case 112:
                        instance.skill_energy = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;

                    case 120:
                        instance.skill_stack_count = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    // Reached by the two-byte keys, by unknown fields, and by known fields sent
                    // with an unexpected wire type (e.g. key 18, field 2 length-delimited).
                    // ReadKey receives the byte already read and decodes any remaining key bytes.
                    default:
                    {
                        global::SilentOrbit.ProtocolBuffers.Key k = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)key, stream);
                        switch (k.Field)
                        {
                            case 0:
                                // A field number of 0 never occurs in a valid key, so the stream
                                // is misaligned or corrupt and reading stops with this exception.
                                throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
                            case  17: if(k.WireType == global::SilentOrbit.ProtocolBuffers.Wire.Varint) { instance.direction.Add((int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream));
                                // If the wire type does not match, nothing is read here, and the
                                // value is skipped below the switch by its wire type.
                                continue; } break;
                            // ReadBool reads the varint that follows the two-byte key 128, 1.
                            case 16: if(k.WireType == global::SilentOrbit.ProtocolBuffers.Wire.Varint) { instance.creature_lock = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream); continue; } break;
                            default:
                                // Unknown fields are skipped according to their wire type, so
                                // extra data in the input doesn't stop decoding.
                                global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, k);
                                continue;
                        }
                        // A known field with an unexpected wire type is skipped by that wire type.
                        global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, k);
                        // Leaves the outer switch. The while loop then reads the next key.
                        break;
                    }
                }
            }


            return instance;
        }
        
        /// <summary>
        /// Reads a varint length prefix and adds the current position to it to get the end of this
        /// record. For example, at position 10 a one-byte prefix of 20 moves to 11 and sets the end
        /// to 31. It relies on Stream.Position, so the stream must support it.
        /// </summary>
        public static Creature DeserializeLengthDelimited(global::System.IO.Stream stream, Creature instance)
        {
            global::System.IO.BinaryReader br = new global::System.IO.BinaryReader(stream);
            if(instance.direction == null)
                instance.direction = new global::System.Collections.Generic.List<int>();
            if(instance.buff_list == null)
                instance.buff_list = new global::System.Collections.Generic.List<Creature.Buff>();
            long length = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            // The prefix counts only the bytes after itself, so the position is read after the
            // prefix has been consumed.
            length += stream.Position;
            while (stream.Position < length)
            {
                int key = stream.ReadByte();
                if (key == -1)
                    throw new global::System.IO.EndOfStreamException();
                switch (key)
                {
                    case 8:
                        instance.creature_data_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;

                    case 16:
                        instance.level = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;

                    case 24:
                        instance.skill_level = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;

                    case 32:
                        instance.plus_level = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;

                    case 40:
                        instance.creature_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;

                    case 48:
                        instance.exp = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;

                    case 56:
                        instance.plus_bonus_rate = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;

                    case 80:
                        instance.position = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;

                    case 101:
                        instance.hp = br.ReadSingle();
                        continue;

                    case 106:
                        // A nested Buff is bounded by its own prefix, so it can't read into the
                        // remaining fields of this Creature.
                        instance.buff_list.Add(Creature.Buff.DeserializeLengthDelimited(stream));
                        continue;

                    case 112:
                        instance.skill_energy = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;

                    case 120:
                        instance.skill_stack_count = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    default:
                    {
                        global::SilentOrbit.ProtocolBuffers.Key k = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)key, stream);
                        switch (k.Field)
                        {
                            case 0:
                                throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
                            case  17: if(k.WireType == global::SilentOrbit.ProtocolBuffers.Wire.Varint) { instance.direction.Add((int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream));
                                continue; } break;
                            case 16: if(k.WireType == global::SilentOrbit.ProtocolBuffers.Wire.Varint) { instance.creature_lock = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream); continue; } break;
                            default:
                                global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, k);
                                continue;
                        }
                        // A known field with an unexpected wire type is skipped by that wire type.
                        global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, k);
                        break;
                    }
                }
            }

        // A field whose bytes cross the declared end leaves the position past it, and the call
        // throws. The instance keeps whatever fields were set before the throw.
        if(stream.Position != length)
            throw new global::System.InvalidOperationException("Read past max limit");

            return instance;
        }
        
        /// <summary>
        /// Same loop as the length-delimited form, except the caller supplies the span length
        /// instead of reading a prefix. A length of 0 reads nothing beyond creating the lists.
        /// </summary>
        public static Creature DeserializeLength(global::System.IO.Stream stream, int length, Creature instance)
        {
            global::System.IO.BinaryReader br = new global::System.IO.BinaryReader(stream);
            if(instance.direction == null)
                instance.direction = new global::System.Collections.Generic.List<int>();
            if(instance.buff_list == null)
                instance.buff_list = new global::System.Collections.Generic.List<Creature.Buff>();
            // The limit is relative to where the stream stands on entry, so the caller must
            // position it at the record's first key.
            long limit = stream.Position + length;
            while (stream.Position < limit)
            {
                int key = stream.ReadByte();
                if (key == -1)
                    throw new global::System.IO.EndOfStreamException();
                switch (key)
                {
                    case 8:
                        instance.creature_data_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;

                    case 16:
                        instance.level = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;

                    case 24:
                        instance.skill_level = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;

                    case 32:
                        instance.plus_level = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;

                    case 40:
                        instance.creature_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;

                    case 48:
                        instance.exp = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;

                    case 56:
                        instance.plus_bonus_rate = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;

                    case 80:
                        instance.position = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;

                    case 101:
                        instance.hp = br.ReadSingle();
                        continue;

                    case 106:
                        instance.buff_list.Add(Creature.Buff.DeserializeLengthDelimited(stream));
                        continue;

                    case 112:
                        instance.skill_energy = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;

                    case 120:
                        instance.skill_stack_count = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    default:
                    {
                        global::SilentOrbit.ProtocolBuffers.Key k = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)key, stream);
                        switch (k.Field)
                        {
                            case 0:
                                throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
                            case  17: if(k.WireType == global::SilentOrbit.ProtocolBuffers.Wire.Varint) { instance.direction.Add((int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream));
                                continue; } break;
                            case 16: if(k.WireType == global::SilentOrbit.ProtocolBuffers.Wire.Varint) { instance.creature_lock = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream); continue; } break;
                            default:
                                global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, k);
                                continue;
                        }
                        // A known field with an unexpected wire type is skipped by that wire type.
                        global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, k);
                        break;
                    }
                }
            }

        // The end must be hit exactly, as in DeserializeLengthDelimited.
        if(stream.Position != limit)
            throw new global::System.InvalidOperationException("Read past max limit");
            return instance;
        }
        
        /// <summary>
        /// Writes fields in a fixed order that differs from field-number order (17 after 4, 16
        /// after 7); the readers accept any order. Every scalar is written even when zero, so for
        /// example, a creature_data_id of 0 still costs two bytes.
        /// </summary>
        public static void Serialize(global::System.IO.Stream stream, Creature instance)
        {
            // Used only for hp. It writes the float as four little-endian bytes, matching
            // ReadSingle on the read side.
            global::System.IO.BinaryWriter bw = new global::System.IO.BinaryWriter(stream);
            // Scratch buffer reused for each Buff, so a Buff's byte length is known before the
            // Buff is copied out after its length prefix.
            using (var ms = new global::System.IO.MemoryStream(0))
            {
            stream.WriteByte(8);
            // The cast to ulong sign-extends a negative int, so -1 becomes 2^64-1 and is written
            // as a ten-byte varint.
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.creature_data_id);
            stream.WriteByte(16);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.level);
            stream.WriteByte(24);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.skill_level);
            stream.WriteByte(32);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.plus_level);
                // A null list writes nothing, and each entry gets its own key rather than one
                // packed block.
                if(instance.direction != null)
                {
                    foreach(int ie in instance.direction)
                    {
            // 136, 1 is the two-byte varint form of key 136: field 17, varint wire type.
            stream.Write(new byte[]{ 136, 1 }, 0, 2);
                        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)ie);
                    }
                }
            stream.WriteByte(40);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.creature_id);
            stream.WriteByte(48);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.exp);
            stream.WriteByte(56);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.plus_bonus_rate);
                    // field: 16
                    stream.Write(new byte[]{ 128, 1 }, 0, 2);
                    // The boolean is written as a one-byte varint after the two-byte key.
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBool(stream, instance.creature_lock);
            stream.WriteByte(80);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.position);
            stream.WriteByte(101);
            // No length precedes the float, because wire type 5 is always four bytes.
            bw.Write(instance.hp);
                if(instance.buff_list != null)
                {
                    foreach(Creature.Buff ie in instance.buff_list)
                    {
            stream.WriteByte(106);
                        // Clearing the buffer before each Buff keeps earlier entries out of it.
                        // Without this step, the length and bytes of one Buff would include the
                        // ones before it.
                        ms.SetLength(0);
                        Creature.Buff.Serialize(ms, ie);
                        // The prefix is the nested byte count. For example, a Buff whose three
                        // values are all below 128 takes six bytes, so 106, 6 precedes those six
                        // bytes.
                        uint length = (uint)ms.Length;
                        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, length);
                        // WriteTo copies the buffer's contents regardless of its current position,
                        // so no rewind is needed after Serialize.
                        ms.WriteTo(stream);
                    }
                }
            stream.WriteByte(112);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.skill_energy);
            stream.WriteByte(120);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.skill_stack_count);
            }
        }
        
        /// <summary>
        /// Serializes into a growable MemoryStream and returns a copy of exactly the bytes written.
        /// </summary>
        public static byte[] SerializeToBytes(Creature instance)
        {
            using (var ms = new global::System.IO.MemoryStream())
            {
                Serialize(ms, instance);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Serializes to an array first because the length prefix has to precede the body.
        /// DeserializeLengthDelimited reads this layout back.
        /// </summary>
        public static void SerializeLengthDelimited(global::System.IO.Stream stream, Creature instance)
        { 
            byte[] buffer = SerializeToBytes(instance);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
            stream.Write(buffer, 0, buffer.Length);
        }
        /// <summary>
        /// Nested message with three varint fields under keys 8, 16 and 24. It has no lists, so its
        /// readers need no setup before the loop.
        /// </summary>
        [global::System.Serializable]
        public class Buff
        {
            public const int skill_data_idFieldID = 1;
            public const int durationFieldID = 2;
            public const int skill_levelFieldID = 3;

            public Buff() {}
            
            private int _skill_data_id;
            public int skill_data_id
            {
                get { return _skill_data_id; }
                set { _skill_data_id = value; }
            }
            

            private int _duration;
            public int duration
            {
                get { return _duration; }
                set { _duration = value; }
            }
            
            private int _skill_level;
            public int skill_level
            {
                get { return _skill_level; }
                set { _skill_level = value; }
            }
            
            /// <summary>
            /// These wrappers mirror Creature's: they create a fresh instance and fill it through
            /// the stream-based reader.
            /// </summary>
            public static Creature.Buff Deserialize(global::System.IO.Stream stream)
            {
                Creature.Buff instance = new Creature.Buff();
                Deserialize(stream, instance);
                return instance;
            }
            
            public static Creature.Buff DeserializeLengthDelimited(global::System.IO.Stream stream)
            {
                Creature.Buff instance = new Creature.Buff();
                DeserializeLengthDelimited(stream, instance);
                return instance;
            }
            
            public static Creature.Buff DeserializeLength(global::System.IO.Stream stream, int length)
            {
                Creature.Buff instance = new Creature.Buff();
                DeserializeLength(stream, length, instance);
                return instance;
            }

            public static Creature.Buff Deserialize(byte[] buffer)
            {
                Creature.Buff instance = new Creature.Buff();
                using (var ms = new global::System.IO.MemoryStream(buffer))
                    Deserialize(ms, instance);
                return instance;
            }

            /// <summary>
            /// Fills the caller's instance; fields absent from the buffer keep their prior values.
            /// </summary>
            public static Creature.Buff Deserialize(byte[] buffer, Creature.Buff instance)
            {
                using (var ms = new global::System.IO.MemoryStream(buffer))
                    Deserialize(ms, instance);
                return instance;
            }

            /// <summary>
            /// Reads until ReadByte returns -1. Inside a Creature, buffs are read through
            /// DeserializeLengthDelimited instead, since this form would consume the rest of the
            /// outer record as Buff fields.
            /// </summary>
            public static Creature.Buff Deserialize(global::System.IO.Stream stream, Creature.Buff instance)
            {
                while (true)
                {
                    int key = stream.ReadByte();
                    if (key == -1)
                        break;
                    switch (key)
                    {
                        case 8:
                            instance.skill_data_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;

                        case 16:
                            instance.duration = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;

                        case 24:
                            instance.skill_level = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;
                        default:

                        {
                            // Any key other than 8, 16 or 24 lands here, including a known field
                            // sent with another wire type. All of them are skipped except field 0,
                            // which throws.
                            global::SilentOrbit.ProtocolBuffers.Key k = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)key, stream);
                            switch (k.Field)
                            {
                                default:
                                {
                                    if (k.Field == 0)
                                        throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
                                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, k);
                                    break;
                                }
                            }

                            // Leaves the outer switch so the loop reads the next key.
                            break;
                        }
                    }
                }


                return instance;
            }
            
            /// <summary>
            /// Creature calls this once per key 106. The prefix bounds this Buff, so the outer loop
            /// resumes right after it.
            /// </summary>
            public static Creature.Buff DeserializeLengthDelimited(global::System.IO.Stream stream, Creature.Buff instance)
            {
                long length = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
                // The end is computed after the prefix bytes have been read, because the prefix
                // counts only the message body.
                length += stream.Position;
                while (stream.Position < length)
                {
                    int key = stream.ReadByte();
                    if (key == -1)
                        throw new global::System.IO.EndOfStreamException();
                    switch (key)
                    {
                        case 8:
                            instance.skill_data_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;

                        case 16:
                            instance.duration = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;

                        case 24:
                            instance.skill_level = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;
                        default:

                        {
                            global::SilentOrbit.ProtocolBuffers.Key k = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)key, stream);
                            switch (k.Field)
                            {
                                default:
                                {
                                    if (k.Field == 0)
                                        throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
                                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, k);
                                    break;
                                }
                            }

                            break;
                        }
                    }
                }

                // Overrunning the end means the nested bytes and their declared length disagree,
                // so the read is rejected.
                if (stream.Position != length)
                    throw new global::System.InvalidOperationException("Read past max limit");


                return instance;
            }
            
            /// <summary>
            /// The caller supplies the span instead of a prefix, measured from the current
            /// position. A length of 0 leaves the instance untouched.
            /// </summary>
            public static Creature.Buff DeserializeLength(global::System.IO.Stream stream, int length, Creature.Buff instance)
            {
                long limit = stream.Position + length;
                while (stream.Position < limit)
                {
                    int key = stream.ReadByte();
                    if (key == -1)
                        throw new global::System.IO.EndOfStreamException();
                    switch (key)
                    {
                        case 8:
                            instance.skill_data_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;

                        case 16:
                            instance.duration = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;

                        case 24:
                            instance.skill_level = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;
                        default:

                        {
                            global::SilentOrbit.ProtocolBuffers.Key k = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)key, stream);
                            switch (k.Field)
                            {
                                default:
                                {
                                    if (k.Field == 0)
                                        throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
                                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, k);
                                    break;
                                }
                            }

                            break;
                        }
                    }
                }

                if (stream.Position != limit)
                    throw new global::System.InvalidOperationException("Read past max limit");

                return instance;
            }
            
            /// <summary>
            /// Writes all three fields in order, zeros included, so a Buff always yields at least
            /// six bytes: three one-byte keys, each followed by a varint of at least one byte.
            /// </summary>
            public static void Serialize(global::System.IO.Stream stream, Creature.Buff instance)
            {
                using (var ms = new global::System.IO.MemoryStream(0))
                {
                    stream.WriteByte(8);
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.skill_data_id);
                    stream.WriteByte(16);
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.duration);
                    stream.WriteByte(24);
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.skill_level);
                }
            }
            
            /// <summary>
            /// Returns a copy of exactly the bytes Serialize wrote.
            /// </summary>
            public static byte[] SerializeToBytes(Creature.Buff instance)
            {
                using (var ms = new global::System.IO.MemoryStream())
                {
                    Serialize(ms, instance);
                    return ms.ToArray();
                }
            }

            /// <summary>
            /// Writes the body's length as a varint, then the body. This is the layout
            /// DeserializeLengthDelimited expects.
            /// </summary>
            public static void SerializeLengthDelimited(global::System.IO.Stream stream, Creature.Buff instance)
            {
                byte[] buffer = SerializeToBytes(instance);
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
                stream.Write(buffer, 0, buffer.Length);
            }
        }
    }
    
}
