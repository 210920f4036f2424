/*
 * Reads and writes a five-integer record in protocol buffers wire format through the
 * SilentOrbit.ProtocolBuffers parser: deck_id and four creature ids, field numbers 1 to 5, all
 * varints. Every reader ends in one of three loops that differ only in where they stop: at end of
 * stream, at a varint length prefix, or after a byte count the caller gives. Readers fill a fresh
 * or supplied instance one field at a time, so fields absent from the data keep their prior
 * values. Serialize writes all five fields every time, and SerializeLengthDelimited puts their
 * byte count in front so DeserializeLengthDelimited can find the end in a shared stream.
 */
using System;
using System.IO;

namespace creatures {
  
    public partial class Response {
      [global::System.Serializable]
      public class Deck {
        public Deck() {
        }

        /// <summary>
        /// Uses the read-to-end loop, so the stream must hold this one message and nothing after
        /// it.
        /// </summary>
        public static creatures.Response.Deck Deserialize(global::System.IO.Stream stream)
        {
          creatures.Response.Deck instance = new creatures.Response.Deck();
          Deserialize(stream, instance);
          return instance;
        }
        
        /// <summary>
        /// Counterpart of SerializeLengthDelimited; it stops at the prefixed end and leaves the
        /// stream at whatever follows.
        /// </summary>
        public static Response.Deck DeserializeLengthDelimited(Stream stream)
        {
            Response.Deck instance = new Response.Deck();
            DeserializeLengthDelimited(stream, instance);
            return instance;
        }

        /// <summary>
        /// For data with no prefix whose size is known from elsewhere; exactly length bytes are
        /// consumed.
        /// </summary>
        public static Response.Deck DeserializeLength(Stream stream, int length)
        {
            Response.Deck instance = new Response.Deck();
            DeserializeLength(stream, length, instance);
            return instance;
        }

        /// <summary>
        /// The whole array is taken as one message; the MemoryStream is disposed once reading
        /// returns.
        /// </summary>
        public static Response.Deck Deserialize(byte[] buffer)
        {
            Response.Deck instance = new Response.Deck();
            using (var ms = new MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

        /// <summary>
        /// Fills the caller's instance, so fields missing from buffer keep the values it already
        /// had.
        /// </summary>
        public static Response.Deck Deserialize(byte[] buffer, creatures.Response.Deck instance)
        {
            using (global::System.IO.MemoryStream memoryStream = new global::System.IO.MemoryStream(buffer))
                creatures.Response.Deck.Deserialize(memoryStream, instance);
            return instance;
        }

        public static Response.Deck Deserialize(System.IO.Stream stream, creatures.Response.Deck instance)
        {
          // Here a ReadByte result of -1 between fields is the normal way out, unlike the bounded
          // readers, which throw on it.
          while (true)
          {var keyByte = stream.ReadByte();
            if (keyByte == -1)
              break;
            switch (keyByte)
            {
            // A key is (field number << 3) | wire type, and wire type 0 is varint, so 8 is field
            // 1, 16 field 2, and so on up to 40 for field 5.
            case 8:
              // The varint is read as 64 bits and narrowed to int; a negative id that Serialize
              // wrote as 0xFFFFFFFFFFFFFFFF narrows back to -1 in the default unchecked context.
              // If a key repeats, the later value wins.
              instance.deck_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
              continue;
            case 16:
              instance.creature1_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
              continue;
            case 24:
              instance.creature2_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
              continue;
            case 32:
              instance.creature3_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
              continue;
            case 40:
              instance.creature4_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
              continue;
            default:
              // Any other byte starts a key that ReadKey finishes decoding. Field number 0 never
              // occurs in valid data, so it points to a misaligned stream; other unknown fields
              // are skipped by wire type, so messages carrying extra fields still parse.
              var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte) keyByte, stream);
              if (key.Field == 0)
                throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
              global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
              continue;
            }
          }



          return instance;
        }
        
        public static Response.Deck DeserializeLengthDelimited(System.IO.Stream stream, creatures.Response.Deck instance)
        {
          // The prefix counts from the current position, so adding Position gives an absolute end:
          // a one-byte prefix of 10 read from offset 0 gives an end of 11. The stream must report
          // Position.
          long length = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
          length += stream.Position;
          while (stream.Position < length)
          {
            var keyByte = stream.ReadByte();
            // Inside a bounded message, running out of bytes means the data was cut short.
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
              instance.deck_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
              continue;
            case 16:
              instance.creature1_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
              continue;
            case 24:
              instance.creature2_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
              continue;
            case 32:
              instance.creature3_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
              continue;
            case 40:
              instance.creature4_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
              continue;
            }
          }

          // A field whose bytes run past the declared end leaves Position beyond length and is
          // reported here.
          if (stream.Position != length)
            throw new global::System.InvalidOperationException("Read past max limit");

          return instance;
        }
        
        public static Deck DeserializeLength(Stream stream, int length, Deck instance)
        {
          // A length of 0 returns the instance unchanged; a negative length puts the limit behind
          // Position, skips the loop and fails the final check.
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
                instance.deck_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                continue;
              case 16:
                instance.creature1_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                continue;
              case 24:
                instance.creature2_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                continue;
              case 32:
                instance.creature3_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                continue;
              case 40:
                instance.creature4_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                continue;
            }
          }
          if (stream.Position != limit)
            throw new InvalidOperationException("Read past max limit");
          return instance;
        }

        /// <summary>
        /// Nothing in the output records its own length, so a caller sharing the stream with other
        /// data should use SerializeLengthDelimited.
        /// </summary>
        public static void Serialize(global::System.IO.Stream stream, creatures.Response.Deck instance)
        {
          using (var memStream = new MemoryStream(0))
          {
        // Each field goes out as a key byte and a varint, in order 1 to 5, zeros included; the key
        // bytes for fields 2 to 4 come from raid_listFieldID, friends_infoFieldID and
        // changed_deck_infoFieldID as they stand.
        stream.WriteByte(8);
          global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.deck_id);

          stream.WriteByte(raid_listFieldID);
          global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.creature1_id);

          stream.WriteByte(friends_infoFieldID);
          global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.creature2_id);

          stream.WriteByte(changed_deck_infoFieldID);
          global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.creature3_id);

          stream.WriteByte(40);
          global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.creature4_id);
          }
        }
        
        /// <summary>
        /// ToArray copies only the written bytes, with no length prefix.
        /// </summary>
        public static byte[] SerializeToBytes(creatures.Response.Deck instance)
        {
          using (var stream = new global::System.IO.MemoryStream())
          {
            global::creatures.Response.Deck.Serialize(stream, instance);
            return stream.ToArray();
          }
        }
        
        /// <summary>
        /// The message is built first so its byte count is known; the count is written as a varint,
        /// then the bytes.
        /// </summary>
        public static void SerializeLengthDelimited(global::System.IO.Stream stream, creatures.Response.Deck instance)
        {
          byte[] data = global::creatures.Response.Deck.SerializeToBytes(instance);
          global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
          stream.Write(data, 0, data.Length);
        }

        /// <summary>
        /// The key byte for each field is its number shifted left three bits, e.g. 5 becomes 40,
        /// the case matched in the readers.
        /// </summary>
        public const int deck_idFieldID = 1;
        public int deck_id { get; set; }

        public const int creature1_idFieldID = 2;
        public int creature1_id { get; set; }

        public const int creature2_idFieldID = 3;
        public int creature2_id { get; set; }

        public const int creature3_idFieldID = 4;
        public int creature3_id { get; set; }

        public const int creature4_idFieldID = 5;
        public int creature4_id { get; set; }
      }
    }
}
