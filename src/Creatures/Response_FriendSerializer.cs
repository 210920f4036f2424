/*
 * Reads and writes Friend messages in protocol buffer wire format. DeserializeLengthDelimited and
 * DeserializeLength turn a prefix or a caller-given length into an absolute end position and pass
 * it to ReadUntil. ReadUntil fills the instance field by field and skips unknown keys. Serialize
 * writes every field except nickname when it is null, and SerializeToBytes and
 * SerializeLengthDelimited wrap it to give a byte array or a length-prefixed record.
 */
using System;
using System.Linq;
using System.IO;
using System.Text;
using SilentOrbit.ProtocolBuffers;

namespace creatures
{
    public partial class Response
    {
        public partial class Friend
        {
            public static Friend DeserializeLengthDelimited(Stream stream, Friend instance)
            {
                // The prefix length counts from just after the prefix, so the current position is
                // added to get the end. A prefix of 20 read at position 0 gives a limit of 21.
                long limit = ProtocolParser.ReadUInt32(stream);
                limit += stream.Position;
                return ReadUntil(stream, limit, instance);
            }

            public static Friend DeserializeLength(Stream stream, int length, Friend instance)
            {
                long limit = stream.Position + length;
                return ReadUntil(stream, limit, instance);
            }

            /// <summary>
            /// The loop runs until the stream sits exactly on the limit. Overshooting throws
            /// InvalidOperationException, and end of stream before the limit throws
            /// EndOfStreamException. Fields missing from the range keep the values the instance
            /// already had.
            /// </summary>
            static Friend ReadUntil(Stream stream, long limit, Friend instance)
            {
                while (true)
                {
                    if (stream.Position >= limit)
                    {
                        if (stream.Position == limit)
                            break;
                        throw new InvalidOperationException("Read past max limit");
                    }
                    int keyByte = stream.ReadByte();
                    if (keyByte == -1)
                        throw new EndOfStreamException();
                    switch (keyByte)
                    {
                        case 8:
                            instance.facebook_id = ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 16:
                            instance.user_id = (int)ProtocolParser.ReadUInt64(stream);
                            continue;
                        // Key 26 is field 3 with wire type 2, a length-prefixed value read as a
                        // UTF-8 string. Every other key here is a varint with wire type 0.
                        case 26:
                            instance.nickname = ProtocolParser.ReadString(stream);
                            continue;
                        case 32:
                            instance.rank = (int)ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 40:
                            instance.ladder_score = (int)ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 48:
                            instance.leader_creature_data_id = (int)ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 56:
                            instance.rental_creature_time = (long)ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 64:
                            instance.is_logon = ProtocolParser.ReadBool(stream);
                            continue;
                    }

                    // Any other key is decoded in full from its first byte and its value skipped.
                    // Field 0 is never valid and aborts the read.
                    var key = ProtocolParser.ReadKey((byte)keyByte, stream);
                    if (key.Field == 0)
                        throw new InvalidDataException("Invalid field id: 0, something went wrong in the stream");
                    ProtocolParser.SkipKey(stream, key);
                }
                return instance;
            }

            public static void Serialize(Stream stream, Friend instance)
            {
                using (new MemoryStream(0))
                {
                    stream.WriteByte(8);
                    ProtocolParser.WriteUInt64(stream, instance.facebook_id);
                    stream.WriteByte(16);
                    ProtocolParser.WriteUInt64(stream, (ulong)instance.user_id);
                    // A null nickname is left out entirely, so reading the bytes back leaves
                    // nickname at whatever the target instance already held.
                    if (instance.nickname != null)
                    {
                        stream.WriteByte(26);
                        // The string is written as UTF-8 bytes with a length prefix, the form
                        // ReadString reads back for key 26.
                        ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.nickname));
                    }
                    stream.WriteByte(32);
                    ProtocolParser.WriteUInt64(stream, (ulong)instance.rank);
                    stream.WriteByte(40);
                    ProtocolParser.WriteUInt64(stream, (ulong)instance.ladder_score);
                    stream.WriteByte(48);
                    ProtocolParser.WriteUInt64(stream, (ulong)instance.leader_creature_data_id);
                    stream.WriteByte(56);
                    // A negative time is sign-extended to 64 bits and takes ten varint bytes, and
                    // the (long) cast in ReadUntil restores it.
                    ProtocolParser.WriteUInt64(stream, (ulong)instance.rental_creature_time);
                    stream.WriteByte(64);
                    ProtocolParser.WriteBool(stream, instance.is_logon);
                }
            }

            public static byte[] SerializeToBytes(Friend instance)
            {
                using (var ms = new MemoryStream())
                {
                    Serialize(ms, instance);
                    return ms.ToArray();
                }
            }

            public static void SerializeLengthDelimited(Stream stream, Friend instance)
            {
                // The instance is serialized to a temporary array so its length is known before
                // the prefix is written.
                var data = SerializeToBytes(instance);
                ProtocolParser.WriteUInt32(stream, (uint)data.Length);
                stream.Write(data, 0, data.Length);
            }
        }
    }
}
