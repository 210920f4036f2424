/*
 * Reads and writes Response.ChatMessage in protocol-buffer format. Both readers match the one-byte
 * keys of fields 1 to 12 inline. Every other key goes to ReadOtherField, which decodes the full
 * key and sets fields 20 to 33 by number. Serialize writes the fields in number order with key
 * bytes encoded by hand. SerializeToBytes buffers that output, and SerializeLengthDelimited puts
 * its byte count in front, the layout DeserializeLengthDelimited expects.
 */
using System;
using System.IO;
using System.Text;
using SilentOrbit.ProtocolBuffers;


namespace creatures
{
	public partial class Response
	{
		  public partial class ChatMessage{
		      /// <summary>
		      /// Reads a varint length, then decodes fields until Position reaches that absolute
		      /// end. Running out of bytes first, or overshooting the end, throws.
		      /// </summary>
		      public static ChatMessage DeserializeLengthDelimited(Stream stream, ChatMessage instance)
		      {
		        
		        // Only field 25 sets deleted, so it is reset first; otherwise a reused instance
		        // could keep true from an earlier message. Other properties are not reset and keep
		        // earlier values unless the message carries them.
		        instance.deleted = false;
		        long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
		        limit += stream.Position;
		        while(stream.Position < limit)
		        {
		          int keyByte = stream.ReadByte();
		          if(keyByte == -1)
		            throw new System.IO.EndOfStreamException();
		          switch(keyByte)
		          {
		            // Key byte 8 is field 1 as a varint, and the cast keeps all 64 bits for
		            // chat_id.
		            case 8:
		              instance.chat_id = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		              continue;
		            case 32:
		              instance.writer_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		              continue;
		            // Key byte 42 is 5 * 8 + 2, field 5 as a length-delimited string.
		            case 42:
		              instance.writer_name = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
		              continue;
		            case 48:
		              instance.written_time = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		              continue;
		            case 56:
		              instance.parsing_type = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		              continue;
		            case 66:
		              instance.parsing_string = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
		              continue;
		            case 74:
		              instance.ment = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
		              continue;
		            case 82:
		              instance.guild_name = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
		              continue;
		            case 88:
		              instance.guild_member_level = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		              continue;
		            case 96:
		              instance.league = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		              continue;
		            default:
		              // This also takes the first byte of every two-byte key, because fields 16
		              // and up cannot match a one-byte case.
		              ReadOtherField(stream, (byte)keyByte, instance);
		              continue;
		          }
		        }
		        // A field that crossed the limit leaves Position past it, which is caught here.
		        if(stream.Position != limit)
		          throw new global::System.InvalidOperationException("Read past max limit");
		        return instance;
		      }

		     /// <summary>
		     /// Decodes a byte count the caller gives, with no prefix, using the same switch as
		     /// DeserializeLengthDelimited; the two must be changed together.
		     /// </summary>
		     public static ChatMessage DeserializeLength(Stream stream, int length, ChatMessage instance)
		      {
		        instance.deleted = false;
		        long limit = stream.Position + length;
		        while(stream.Position < limit)
		        {
		          int keyByte = stream.ReadByte();
		          if(keyByte == -1)
		            throw new System.IO.EndOfStreamException();
		          switch(keyByte)
		          {
		            case 8:
		              instance.chat_id = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		              continue;
		            case 32:
		              instance.writer_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		              continue;
		            case 42:
		              instance.writer_name = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
		              continue;
		            case 48:
		              instance.written_time = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		              continue;
		            case 56:
		              instance.parsing_type = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		              continue;
		            case 66:
		              instance.parsing_string = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
		              continue;
		            case 74:
		              instance.ment = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
		              continue;
		            case 82:
		              instance.guild_name = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
		              continue;
		            case 88:
		              instance.guild_member_level = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		              continue;
		            case 96:
		              instance.league = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		              continue;
		            default:
		              ReadOtherField(stream, (byte)keyByte, instance);
		              continue;
		          }
		        }
		        if(stream.Position != limit)
		          throw new global::System.InvalidOperationException("Read past max limit");
		        return instance;
		      }

		      /// <summary>
		      /// Decodes the rest of a key whose first byte was not matched and fills fields 20 to
		      /// 33 by field number. Unknown fields, and known ones with an unexpected wire type, are
		      /// skipped with SkipKey so later fields still line up.
		      /// </summary>
		      static void ReadOtherField(Stream stream, byte keyByte, ChatMessage instance)
		      {
		        // The first key byte was already consumed by the caller, and ReadKey reads any
		        // continuation bytes after it.
		        Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey(keyByte, stream);
		        switch (key.Field)
		        {
		          case 0:
		            throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
		          // Field 20 is the lowest here: 20 * 8 = 160 is above 127, so its key takes two
		          // bytes.
		          case 20:
		            if(key.WireType != Wire.Varint)
		              goto default;
		            instance.creature_data_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		            break;
		          case 21:
		            if(key.WireType != Wire.Varint)
		              goto default;
		            instance.level = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		            break;
		          case 22:
		            if(key.WireType != Wire.Varint)
		              goto default;
		            instance.skill_level = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		            break;
		          case 23:
		            if(key.WireType != Wire.Varint)
		              goto default;
		            instance.exp = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		            break;
		          case 24:
		            if(key.WireType != Wire.Varint)
		              goto default;
		            instance.received_creature_count = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		            break;
		          case 25:
		            if(key.WireType != Wire.Varint)
		              goto default;
		            // Field 25 is the only source of deleted; when it is absent, the reset done by
		            // the caller stays.
		            instance.deleted = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
		            break;
		          case 30:
		            if(key.WireType != Wire.Varint)
		              goto default;
		            instance.duel_id = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		            break;
		          case 31:
		            if(key.WireType != Wire.Varint)
		              goto default;
		            instance.ladder_score = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		            break;
		          case 32:
		            if(key.WireType != Wire.Varint)
		              goto default;
		            instance.reward_ladder_score = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		            break;
		          case 33:
		            // Field 33 is the one case in this method that expects a length-delimited
		            // string instead of a varint.
		            if(key.WireType != Wire.LengthDelimited)
		              goto default;
		            instance.opponent_nickname = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
		            break;
		          default:
		            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
		            break;
		        }
		      }

		      /// <summary>
		      /// Writes the fields without a length prefix. Numeric and bool fields are always
		      /// written, even when zero, and strings only when they are not null.
		      /// </summary>
		      public static void Serialize(Stream stream, ChatMessage instance)
		      {
		        using(MemoryStream ms = new MemoryStream(0))
		        {
		          stream.WriteByte(8);
		          // Casting a negative int to ulong sign-extends it, so -1 is written as a
		          // ten-byte varint; the (int) cast on reading restores -1.
		          global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.chat_id);
		          stream.WriteByte(32);
		          global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.writer_id);
		          // A null string writes nothing, so on reading, that property keeps whatever the
		          // instance already held.
		          if(instance.writer_name != null)
		          {
		            stream.WriteByte(42);
		            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.writer_name));
		          }
		          stream.WriteByte(48);
		          global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.written_time);
		          stream.WriteByte(56);
		          global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.parsing_type);
		          if(instance.parsing_string != null)
		          {
		            stream.WriteByte(66);
		            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.parsing_string));
		          }
		          if(instance.ment != null)
		          {
		            stream.WriteByte(74);
		            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.ment));
		          }
		          if(instance.guild_name != null)
		          {
		            stream.WriteByte(82);
		            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.guild_name));
		          }
		          stream.WriteByte(88);
		          global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.guild_member_level);
		          stream.WriteByte(96);
		          global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.league);
		          // This is the two-byte varint key for field 20 as a varint. 160 & 127 = 32, plus
		          // the continuation bit, gives 160, and 160 >> 7 = 1.
		          stream.Write(new byte[]{160, 1}, 0, 2);
		          global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.creature_data_id);
		          stream.Write(new byte[]{168, 1}, 0, 2);
		          global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.level);
		          stream.Write(new byte[]{176, 1}, 0, 2);
		          global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.skill_level);
		          stream.Write(new byte[]{184, 1}, 0, 2);
		          global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.exp);
		          stream.Write(new byte[]{192, 1}, 0, 2);
		          global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.received_creature_count);
		          // Key bytes 200, 1 are field 25 (25 * 8 = 200), the deleted flag written as a
		          // varint bool.
		          stream.Write(new byte[]{200, 1}, 0, 2);
		          global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBool(stream, instance.deleted);
		          stream.Write(new byte[]{240, 1}, 0, 2);
		          global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.duel_id);
		          stream.Write(new byte[]{248, 1}, 0, 2);
		          global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.ladder_score);
		          // Field 32 gives 256. Its low seven bits are 0, so the first byte is 128 with
		          // the continuation bit set, and 256 >> 7 = 2.
		          stream.Write(new byte[]{128, 2}, 0, 2);
		          global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.reward_ladder_score);
		          if(instance.opponent_nickname != null)
		          {
		            // Field 33 with wire type 2 gives 266. 266 & 127 = 10, plus the continuation
		            // bit, gives 138, and 266 >> 7 = 2.
		            stream.Write(new byte[]{138, 2}, 0, 2);
		            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.opponent_nickname));
		          }
		        }
		      }
		      
		      /// <summary>
		      /// Returns the encoded fields with no length prefix.
		      /// </summary>
		      public static byte[] SerializeToBytes(ChatMessage instance)
		      {
		        using(MemoryStream ms = new MemoryStream())
		        {
		          Serialize(ms, instance);
		          return ms.ToArray();
		        }
		      }
		      
		      /// <summary>
		      /// The message is buffered first so its byte count is known before the prefix is
		      /// written ahead of it.
		      /// </summary>
		      public static void SerializeLengthDelimited(Stream stream, ChatMessage instance)
		      {
		        byte[] buffer = SerializeToBytes(instance);
		        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
		        stream.Write(buffer, 0, buffer.Length);
		      }

		      /// <summary>
		      /// chat_id, written_time and duel_id are long; the other numbers are int and are
		      /// narrowed from 64-bit varints on reading.
		      /// </summary>
		      public long chat_id { get; set; }
		      public int writer_id { get; set; }
		      public string writer_name { get; set; }
	
		      public long written_time { get; set; }
		      public int parsing_type { get; set; }
		      public string parsing_string { get; set; }
		      public string ment { get; set; }
		      public string guild_name { get; set; }
		      public int guild_member_level { get; set; }
		      public int league { get; set; }
		      public int creature_data_id { get; set; }
		      public int level { get; set; }
		      public int skill_level { get; set; }
		      public int exp { get; set; }
		      public int received_creature_count { get; set; }
		      /// <summary>
		      /// Reset to false at the start of each read, and set again only by field 25.
		      /// </summary>
		      public bool deleted { get; set; }
		      public long duel_id { get; set; }
		      public int ladder_score { get; set; }
		      public int reward_ladder_score { get; set; }
		      /// <summary>
		      /// Written under the two-byte key 138, 2 only when it is not null.
		      /// </summary>
		      public string opponent_nickname { get; set; }
		    }
	}
}
