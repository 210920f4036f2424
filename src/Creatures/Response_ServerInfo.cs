/*
 * Reads and writes a seven-field record in protocol buffers wire format through
 * SilentOrbit.ProtocolBuffers: two UTF-8 strings, server_ip and auth_id, four int varints and one
 * bool. Three readers share one switch and differ only in where they stop: at end of stream, at a
 * varint length prefix, or after a byte count the caller gives. Serialize requires server_ip and
 * writes auth_id only when it is set. SerializeToBytes and SerializeLengthDelimited build on
 * Serialize, the latter producing the prefix that DeserializeLengthDelimited reads.
 */
using System;
using System.IO;

namespace creatures
{
    public partial class Response {
      public partial class ServerInfo {
        /// <summary>
        /// Reads until ReadByte reports end of stream, so the stream must hold only this message;
        /// fields not present keep the values already in instance.
        /// </summary>
        public static creatures.Response.ServerInfo Deserialize(global::System.IO.Stream stream, creatures.Response.ServerInfo instance)
        {
          while (true)
          {var keyByte = stream.ReadByte();
            if (keyByte == -1)
              break;
            switch (keyByte)
            {
            // Key 10 is field 1 with wire type 2, length-delimited, the form strings take; it
            // pairs with the UTF-8 WriteBytes call in Serialize.
            case 10:
              instance.server_ip = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
              continue;
            case 16:
              instance.server_port = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
              continue;
            case 24:
              instance.user_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
              continue;
            // Key 34 is field 4, the second string, also length-delimited.
            case 34:
              instance.auth_id = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
              continue;
            case 40:
              instance.duel_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
              continue;
            case 48:
              // Key 48 is field 6 as a varint, read back as a bool.
              instance.has_user_info = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
              continue;
            case 56:
              instance.guild_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
              continue;
            default:
              // Longer or unexpected keys go through ReadKey; field 0 cannot occur in valid data
              // and aborts the read, while other unknown fields are skipped by wire type.
              var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte) keyByte, stream);
              if (key.Field == 0)
                throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
              global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
              continue;
            }
          }



          return instance;
        }
        
        public static creatures.Response.ServerInfo DeserializeLengthDelimited(global::System.IO.Stream stream, creatures.Response.ServerInfo instance)
        {
          // Adds the position after the prefix to get an absolute end: a one-byte prefix of 20
          // read at offset 100 leaves Position at 101, so the end is 121.
          long length = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
          length += stream.Position;
          while (stream.Position < length)
          {
            var keyByte = stream.ReadByte();
            // Missing bytes before the end mean truncated data, so this throws rather than
            // returning a partial record.
            if (keyByte == -1)
              throw new global::System.IO.EndOfStreamException();
            switch (keyByte)
            {default:
              var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte) keyByte, stream);
              if (key.Field == 0)
                throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
              global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
              continue;
            case 10:
              instance.server_ip = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
              continue;
            case 16:
              instance.server_port = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
              continue;
            case 24:
              instance.user_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
              continue;
            case 34:
              instance.auth_id = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
              continue;
            case 40:
              instance.duel_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
              continue;
            case 48:
              instance.has_user_info = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
              continue;
            case 56:
              instance.guild_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
              continue;
            }
          }

          // A value straddling the declared end leaves Position past it, which is reported here.
          if (stream.Position != length)
            throw new global::System.InvalidOperationException("Read past max limit");

          return instance;
        }
        
        public static ServerInfo DeserializeLength(Stream stream, int length, ServerInfo instance)
        {
          // The bound comes from the caller instead of a prefix; a length of 0 reads nothing, and
          // a negative one fails the final check.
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
              case 10:
                instance.server_ip = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                continue;
              case 16:
                instance.server_port = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                continue;
              case 24:
                instance.user_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                continue;
              case 34:
                instance.auth_id = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                continue;
              case 40:
                instance.duel_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                continue;
              case 48:
                instance.has_user_info = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
                continue;
              case 56:
                instance.guild_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                continue;
            }
          }
          if (stream.Position != limit)
            throw new InvalidOperationException("Read past max limit");
          return instance;
        }
        
        /// <summary>
        /// The key bytes come from my_guild_infoFieldID, raid_listFieldID, friends_infoFieldID,
        /// commandFieldID and server_raid_pointFieldID as they stand, with 40 and 48 written
        /// literally.
        /// </summary>
        public static void Serialize(global::System.IO.Stream stream, creatures.Response.ServerInfo instance)
        {
          using (var memStream = new MemoryStream(0))
          {
        // This check runs before any write, so a missing server_ip throws with nothing yet written
        // to stream.
        if (instance.server_ip == null)
            throw new global::System.ArgumentNullException("server_ip", "Required by proto specification.");
          stream.WriteByte(my_guild_infoFieldID);
          global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.server_ip));

          stream.WriteByte(raid_listFieldID);
          global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.server_port);

          stream.WriteByte(friends_infoFieldID);
          global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.user_id);

          // auth_id is optional: when it is null neither key nor bytes are written, and a fresh
          // instance read back keeps auth_id null.
          if (instance.auth_id != null)
          {
            stream.WriteByte(commandFieldID);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.auth_id));
          }
          // The remaining ints and the bool are always written, zeros included; casting a negative
          // int to ulong makes it a ten-byte varint.
          stream.WriteByte(40);
          global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.duel_id);

          stream.WriteByte(48);
          global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBool(stream, instance.has_user_info);

          stream.WriteByte(server_raid_pointFieldID);
          global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.guild_id);
          }
        }
        
        /// <summary>
        /// ToArray copies just the written bytes; no length prefix is added.
        /// </summary>
        public static byte[] SerializeToBytes(creatures.Response.ServerInfo instance)
        {
          using (var stream = new global::System.IO.MemoryStream())
          {
            global::creatures.Response.ServerInfo.Serialize(stream, instance);
            return stream.ToArray();
          }
        }
        
        /// <summary>
        /// Building the whole message first lets its byte count go out as a varint ahead of the
        /// data.
        /// </summary>
        public static void SerializeLengthDelimited(global::System.IO.Stream stream, creatures.Response.ServerInfo instance)
        {
          byte[] data = global::creatures.Response.ServerInfo.SerializeToBytes(instance);
          global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
          stream.Write(data, 0, data.Length);
        }

        /// <summary>
        /// On a new instance these start as null, 0 or false, and a reader sets only those it
        /// finds.
        /// </summary>
        public string server_ip { get; set; }

        public int server_port { get; set; }

        public int user_id { get; set; }

        public string auth_id { get; set; }

        public int duel_id { get; set; }

        public bool has_user_info { get; set; }

        public int guild_id { get; set; }
      }
    }
}
