/*
 * Reads and writes a record of two int varints, type and value, and an optional nested Creature
 * message, in protocol buffers wire format through SilentOrbit.ProtocolBuffers. The readers
 * dispatch on single key bytes; for the nested field they hand the stream to Creature's
 * length-delimited reader, either creating a Creature or passing in the one already attached.
 * Serialize first writes the Creature into a scratch MemoryStream so its size can go ahead of it
 * on the wire, the layout that reader takes.
 */
using System;
using System.IO;

namespace creatures {
    public partial class Response {
      [global::System.Serializable]
      public class Reward {
        public Reward() {
        }

        /// <summary>
        /// Uses the read-to-end loop, so nothing may follow the message in the stream.
        /// </summary>
        public static creatures.Response.Reward Deserialize(System.IO.Stream stream)
        {
          creatures.Response.Reward instance = new creatures.Response.Reward();
          Deserialize(stream, instance);
          return instance;
        }

        /// <summary>
        /// Reads through a varint length prefix such as SerializeLengthDelimited writes.
        /// </summary>
        public static Response.Reward DeserializeLengthDelimited(Stream stream)
        {
          Response.Reward instance = new Response.Reward();
          DeserializeLengthDelimited(stream, instance);
          return instance;
        }

        /// <summary>
        /// For data without a prefix whose size the caller already knows.
        /// </summary>
        public static Response.Reward DeserializeLength(Stream stream, int length)
        {
          Response.Reward instance = new Response.Reward();
          DeserializeLength(stream, length, instance);
          return instance;
        }

        /// <summary>
        /// The whole array is one message; the MemoryStream is disposed after the read.
        /// </summary>
        public static Response.Reward Deserialize(byte[] buffer)
        {
          Response.Reward instance = new Response.Reward();
          using (var ms = new MemoryStream(buffer))
            Deserialize(ms, instance);
          return instance;
        }

        /// <summary>
        /// Fills the caller's instance, so fields absent from buffer keep their values.
        /// </summary>
        public static Response.Reward Deserialize(byte[] buffer, creatures.Response.Reward instance)
        {
          using (global::System.IO.MemoryStream memoryStream = new global::System.IO.MemoryStream(buffer))
            creatures.Response.Reward.Deserialize(memoryStream, instance);
          return instance;
        }

        public static Response.Reward Deserialize(System.IO.Stream stream, creatures.Response.Reward instance)
        {
          // A ReadByte result of -1 between fields ends the message normally here.
          while (true)
          {var keyByte = stream.ReadByte();
            if (keyByte == -1)
              break;
            switch (keyByte)
            {
            case 8:
              instance.type = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
              continue;
            case 16:
              instance.value = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
              continue;
            // Key 26 is field 3 with wire type 2: a varint byte count followed by the Creature's
            // own encoding. When instance already holds a Creature, that object is passed in to be
            // filled instead of a new one being created.
            case 26:
              if (instance.creature == null)
								instance.creature = Creature.DeserializeLengthDelimited(stream);
							else
								Creature.DeserializeLengthDelimited(stream, instance.creature);
              continue;
            default:
              // Field 0 never appears in valid data and aborts the read; any other unknown field
              // is skipped by wire type.
              var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte) keyByte, stream);
              if (key.Field == 0)
                throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
              global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
              continue;
            }
          }



          return instance;
        }
        
        public static Response.Reward DeserializeLengthDelimited(System.IO.Stream stream, creatures.Response.Reward instance)
        {
          // Turns the prefix into an absolute end; nested Creature reads move Position too, so
          // this bound covers them.
          long length = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
          length += stream.Position;
          while (stream.Position < length)
          {
            var keyByte = stream.ReadByte();
            // Missing bytes before the end mean the message was cut short.
            if (keyByte == -1)
              throw new global::System.IO.EndOfStreamException();
            switch (keyByte)
            {default:
              var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte) keyByte, stream);
              if (key.Field == 0)
                throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
              global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
              continue;
            case 8:
              instance.type = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
              continue;
            case 16:
              instance.value = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
              continue;
            case 26:
              if (instance.creature == null)
								instance.creature = Creature.DeserializeLengthDelimited(stream);
							else
								Creature.DeserializeLengthDelimited(stream, instance.creature);
              continue;
            }
          }

          // A field whose bytes reach past this Reward's declared end leaves Position beyond it
          // and throws here.
          if (stream.Position != length)
            throw new global::System.InvalidOperationException("Read past max limit");

          return instance;
        }
        
        public static Reward DeserializeLength(Stream stream, int length, Reward instance)
        {
          // A length of 0 reads nothing; a negative length puts the limit behind Position and
          // fails the final check.
          long limit = stream.Position + length;
          while (stream.Position < limit)
          {
            int keyByte = stream.ReadByte();
            if (keyByte == -1)
              throw new EndOfStreamException();
            switch (keyByte)
            {
              default:
                global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte) keyByte, stream);
                if (key.Field == 0)
                  throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                continue;
              case 8:
                instance.type = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                continue;
              case 16:
                instance.value = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                continue;
              case 26:
                if (instance.creature == null)
									instance.creature = Creature.DeserializeLengthDelimited(stream);
								else
									Creature.DeserializeLengthDelimited(stream, instance.creature);
                continue;
            }
          }
          if (stream.Position != limit)
            throw new InvalidOperationException("Read past max limit");
          return instance;
        }
        
        /// <summary>
        /// type and value are always written, with key bytes 8 and raid_listFieldID; creature is
        /// written only when it is non-null, keyed by event_dungeon_listFieldID.
        /// </summary>
        public static void Serialize(global::System.IO.Stream stream, creatures.Response.Reward instance)
        {
          using (var memStream = new MemoryStream(0))
          {
          stream.WriteByte(8);
          global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.type);

          stream.WriteByte(raid_listFieldID);
          global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.value);

          if (instance.creature != null)
          {
            stream.WriteByte(event_dungeon_listFieldID);
            // Truncating first ensures the scratch stream holds only this Creature's bytes.
            memStream.SetLength(0);
						Creature.Serialize(memStream, instance.creature);
						// GetBuffer returns the underlying array, which may be longer than Length,
						// so exactly objSize bytes are copied: a Creature encoded in 12 bytes goes
						// out as the key, the varint 12, then those 12 bytes.
						uint objSize = (uint)memStream.Length;
						global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, objSize);
						stream.Write(memStream.GetBuffer(), 0, (int)objSize);
          }
          }
        }
        
        /// <summary>
        /// ToArray returns only the bytes written, without a length prefix.
        /// </summary>
        public static byte[] SerializeToBytes(creatures.Response.Reward instance)
        {
          using (var stream = new global::System.IO.MemoryStream())
          {
            global::creatures.Response.Reward.Serialize(stream, instance);
            return stream.ToArray();
          }
        }
        
        /// <summary>
        /// The message is built in full so its size can be written as a varint before it.
        /// </summary>
        public static void SerializeLengthDelimited(global::System.IO.Stream stream, creatures.Response.Reward instance)
        {
          byte[] data = global::creatures.Response.Reward.SerializeToBytes(instance);
          global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
          stream.Write(data, 0, data.Length);
        }

        /// <summary>
        /// The key is the number shifted left three bits OR the wire type: type 1 gives 8, value 2
        /// gives 16, creature 3 with wire type 2 gives 26.
        /// </summary>
        public const int typeFieldID = 1;
        public int type { get; set; }

        public const int valueFieldID = 2;
        public int value { get; set; }

        public const int creatureFieldID = 3;
        public Creature creature { get; set; }
      }
    }
}
