/*
 * Converts an Object record of two int fields to and from the protocol buffer wire format, using
 * the same ProtocolParser helpers and method shapes as the Creature code. Field 1 travels under
 * key 8 and field 2 under key 16, both varints. Any other key is decoded with ReadKey and skipped,
 * and field number 0 aborts the read. Deserialize reads to the end of the stream, the
 * length-delimited and length forms stop at a computed position and throw if the last field runs
 * past it, and Serialize always writes both fields.
 */
namespace creatures
{
    /// <summary>
    /// Both properties start at 0. A read that lacks a field leaves that property's value
    /// unchanged.
    /// </summary>
    [global::System.Serializable]
    public class Object
    {
        /// <summary>
        /// The keys come from these numbers: 1*8+0 = 8 and 2*8+0 = 16.
        /// </summary>
        public const int data_idFieldID = 1;
        public const int positionFieldID = 2;

        public Object() {}
        
        private int _data_id;
        public int data_id
        {
            get { return _data_id; }
            set { _data_id = value; }
        }
        
        private int _position;
        public int position
        {
            get { return _position; }
            set { _position = value; }
        }
        
        /// <summary>
        /// These three overloads start from a fresh instance and fill it through the stream-based
        /// readers.
        /// </summary>
        public static Object Deserialize(global::System.IO.Stream stream)
        {
            Object instance = new Object();
            Deserialize(stream, instance);
            return instance;
        }
        
        public static Object DeserializeLengthDelimited(global::System.IO.Stream stream)
        {
            Object instance = new Object();
            DeserializeLengthDelimited(stream, instance);
            return instance;
        }
        
        public static Object DeserializeLength(global::System.IO.Stream stream, int length)
        {
            Object instance = new Object();
            DeserializeLength(stream, length, instance);
            return instance;
        }

        /// <summary>
        /// Wrapping the array in a MemoryStream makes the read-to-end form stop at the array's end.
        /// </summary>
        public static Object Deserialize(byte[] buffer)
        {
            Object instance = new Object();
            using (var ms = new global::System.IO.MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

        /// <summary>
        /// Fills the caller's instance; fields present overwrite old values, and absent fields keep
        /// them.
        /// </summary>
        public static Object Deserialize(byte[] buffer, Object instance)
        {
            using (var ms = new global::System.IO.MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

        /// <summary>
        /// Exits normally only when ReadByte returns -1, so everything up to the end of the stream
        /// is read as one Object.
        /// </summary>
        public static Object Deserialize(global::System.IO.Stream stream, Object instance)
        {
            while (true)
            {
                int key = stream.ReadByte();
                if (key == -1)
                    break;
                switch (key)
                {
                    case 8:
                        // The cast keeps the low 32 bits of the decoded varint, so a negative
                        // value written sign-extended reads back unchanged.
                        instance.data_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;

                    case 16:
                        instance.position = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    // Also reached when field 1 or 2 is sent with another wire type, e.g. key 10
                    // (field 1, length-delimited); such a value is skipped rather than decoded.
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


            return instance;
        }
        
        /// <summary>
        /// Uses Stream.Position, so the stream must support it. The end is the position after the
        /// prefix plus the prefix value.
        /// </summary>
        public static Object DeserializeLengthDelimited(global::System.IO.Stream stream, Object instance)
        {
            long length = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            length += stream.Position;
            while (stream.Position < length)
            {
                int key = stream.ReadByte();
                // Data ending inside the declared span throws here, unlike the read-to-end form.
                if (key == -1)
                    throw new global::System.IO.EndOfStreamException();
                switch (key)
                {
                    case 8:
                        instance.data_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;

                    case 16:
                        instance.position = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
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

            // Throws when the last field ends beyond the declared span.
            if (stream.Position != length)
                throw new global::System.InvalidOperationException("Read past max limit");


            return instance;
        }
        
        /// <summary>
        /// The caller gives the span from the current position. For example, length 4 at position 0
        /// covers keys 8 and 16, each with a one-byte value.
        /// </summary>
        public static Object DeserializeLength(global::System.IO.Stream stream, int length, Object instance)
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
                        instance.data_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;

                    case 16:
                        instance.position = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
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
        /// Writes four bytes when both values are 0 to 127. A negative value sign-extends to a
        /// ten-byte varint, making its field eleven bytes with the key.
        /// </summary>
        public static void Serialize(global::System.IO.Stream stream, Object instance)
        {
            using (var ms = new global::System.IO.MemoryStream(0))
            {
                stream.WriteByte(8);
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.data_id);
                stream.WriteByte(16);
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.position);
            }
        }
        
        /// <summary>
        /// Returns a copy of exactly the bytes Serialize wrote.
        /// </summary>
        public static byte[] SerializeToBytes(Object instance)
        {
            using (var ms = new global::System.IO.MemoryStream())
            {
                Serialize(ms, instance);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Serializes to an array first so the varint length can precede the body, matching
        /// DeserializeLengthDelimited.
        /// </summary>
        public static void SerializeLengthDelimited(global::System.IO.Stream stream, Object instance)
        {
            byte[] buffer = SerializeToBytes(instance);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
            stream.Write(buffer, 0, buffer.Length);
        }
    }
    
}
