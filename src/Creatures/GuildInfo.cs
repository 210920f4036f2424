/*
 * Decodes protocol-buffer bytes into a Response.GuildInfo, including two repeated lists of
 * ChatMessage entries. There are three ways to read: to the end of a stream or buffer, as a
 * message with a length prefix, or over a byte count the caller gives. Each way fills either a new
 * instance or one the caller passes in. Every loop reads one key byte and matches one-byte keys
 * for fields 1 to 15 directly. Any other byte goes to ProtocolParser.ReadKey, which sets fields 16
 * to 30 by number and skips the rest. A scalar keeps the last value seen, and each list entry is
 * appended.
 */
using System;
using System.IO;
using System.Collections.Generic;
using SilentOrbit.ProtocolBuffers;


namespace creatures
{
	public partial class Response
	{
		public partial class GuildInfo
		{
		  /// <summary>
		  /// These are the field numbers used in wire keys. A key is field * 8 + wire type, so
		  /// fields 1 to 15 fit in one byte: notice is 10 * 8 + 2 = 82, the length-delimited case
		  /// below. Fields 16 and up need two key bytes and are decoded in the default branch.
		  /// </summary>
		  public const int guild_nameFieldID = 1;
		  public const int guild_idFieldID = 2;
		  public const int master_nameFieldID = 3;
		  public const int markFieldID = 4;
		  public const int auto_joiningFieldID = 5;
		  public const int rank_conditionFieldID = 6;
		  public const int ladder_score_conditionFieldID = 7;
		  public const int member_countFieldID = 8;
		  /// <summary>
		  /// Field numbers with no constant here, such as 9, 12 and 13, reach the inner default and
		  /// are skipped.
		  /// </summary>
		  public const int noticeFieldID = 10;
		  public const int my_member_levelFieldID = 11;
		  public const int chat_listFieldID = 14;
		  public const int modified_chat_listFieldID = 15;
		  public const int fixed_raid_list_noFieldID = 16;
		  public const int master_league_noFieldID = 17;
		  public const int attendance_countFieldID = 18;
		  public const int last_attendance_countFieldID = 19;
		  public const int attendedFieldID = 26;
		  public const int master_idFieldID = 30;

		  /// <summary>
		  /// The constructor leaves chat_list and modified_chat_list null; every Deserialize path
		  /// creates them before reading.
		  /// </summary>
		  public GuildInfo() {}

		  /// <summary>
		  /// Reads until ReadByte returns -1, so the stream must hold nothing after this message.
		  /// </summary>
		  public static GuildInfo Deserialize(Stream stream)
		  {
		    var instance = new GuildInfo();
		    Deserialize(stream, instance);
		    return instance;
		  }
		  
		  /// <summary>
		  /// Expects a varint byte count before the fields, the layout read by
		  /// DeserializeLengthDelimited(Stream, GuildInfo).
		  /// </summary>
		  public static GuildInfo DeserializeLengthDelimited(Stream stream)
		  {
		    GuildInfo instance = new GuildInfo();
		    DeserializeLengthDelimited(stream, instance);
		    return instance;
		  }
		  
		  /// <summary>
		  /// Here the caller supplies the byte count, so no length prefix is read from the stream.
		  /// </summary>
		  public static GuildInfo DeserializeLength(Stream stream, int length)
		  {
		    GuildInfo instance = new GuildInfo();
		    DeserializeLength(stream, length, instance);
		    return instance;
		  }
		  
		  /// <summary>
		  /// The whole buffer is one message; the MemoryStream is disposed once decoding ends.
		  /// </summary>
		  public static GuildInfo Deserialize(byte[] buffer)
		  {
		    GuildInfo instance = new GuildInfo();
		    using (var ms = new MemoryStream(buffer))
		      Deserialize(ms, instance);
		    return instance;
		  }
		  
		  /// <summary>
		  /// Fills the given instance, so its lists get new entries appended to the old ones and
		  /// its scalars are overwritten only where the buffer has them.
		  /// </summary>
		  public static GuildInfo Deserialize(byte[] buffer, GuildInfo instance)
		  {
		    using (var ms = new MemoryStream(buffer))
		      Deserialize(ms, instance);
		    return instance;
		  }
		
		  /// <summary>
		  /// This variant has no length bound and stops only at the end of the stream. The other
		  /// two variants below repeat the same field switch, so a field change must be made in all
		  /// three.
		  /// </summary>
		  public static GuildInfo Deserialize(Stream stream, GuildInfo instance)
		  {
		    // The lists are created only when null. On a reused instance, earlier chat entries
		    // stay and new ones are appended after them.
		    if(instance.chat_list==null)
		      instance.chat_list = new List<ChatMessage>();
		    if(instance.modified_chat_list==null)
		      instance.modified_chat_list = new List<ChatMessage>();
		    while(true)
		    {
		      int keyByte = stream.ReadByte();
		      if(keyByte == -1)
		        break;
		      switch(keyByte)
		      {
		        // Key byte 10 is field 1 with wire type 2, a length-delimited UTF-8 string.
		        case 10:
		          instance.guild_name = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
		          continue;
		        case 16:
		          // Varints are read as ulong and cast to int. In an unchecked context the cast
		          // keeps the low 32 bits, so -1, written as a ten-byte varint of
		          // 0xFFFFFFFFFFFFFFFF, comes back as -1.
		          instance.guild_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		          continue;
		        case 26:
		          instance.master_name = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
		          continue;
		        case 32:
		          instance.mark = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		          continue;
		        case 40:
		          instance.auto_joining = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
		          continue;
		        case 48:
		          instance.rank_condition = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		          continue;
		        case 56:
		          instance.ladder_score_condition = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		          continue;
		        case 64:
		          instance.member_count = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		          continue;
		        case 82:
		          instance.notice = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
		          continue;
		        case 88:
		          instance.my_member_level = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		          continue;
		        case 114:
		          // Each entry carries its own length prefix, and entries are appended in stream
		          // order.
		          instance.chat_list.Add(ChatMessage.DeserializeLengthDelimited(stream));
		          continue;
		        case 122:
		          instance.modified_chat_list.Add(ChatMessage.DeserializeLengthDelimited(stream));
		          continue;
		        // This branch takes keys of fields 16 and up, whose first byte has the
		        // continuation bit set. It also takes any unmatched one-byte key, for example 18,
		        // which is field 2 sent as length-delimited.
		        default:
		          Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
		          switch (key.Field)
		          {
		            // Field number 0 never appears in a valid key, so the stream is treated as
		            // corrupt.
		            case 0:
		              throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
		            case 16:
		              if(key.WireType != Wire.Varint)
		                break;
		              instance.fixed_raid_list_no = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		              continue;
		            case 17:
		              if(key.WireType != Wire.Varint)
		                break;
		              instance.master_league_no = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		              continue;
		            case 18:
		              if(key.WireType != Wire.Varint)
		                break;
		              instance.attendance_count = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		              continue;
		            case 19:
		              if(key.WireType != Wire.Varint)
		                break;
		              instance.last_attendance_count = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		              continue;
		            // Here 26 is the field number (attended), not the key byte. Key byte 26 above
		            // is master_name, field 3.
		            case 26:
		              if(key.WireType != Wire.Varint)
		                break;
		              instance.attended = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
		              continue;
		            case 30:
		              if(key.WireType != Wire.Varint)
		                break;
		              instance.master_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		              continue;
		            // Skipping unknown fields by their wire type keeps the following fields
		            // aligned.
		            default:
		              global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
		              continue;
		          }
		          // A known field with an unexpected wire type is skipped by that wire type.
		          global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
		          continue;
		      }
		    }
		    return instance;
		  }
		  /// <summary>
		  /// Reads a varint length and then decodes exactly that many bytes. It needs a stream
		  /// whose Position can be read.
		  /// </summary>
		  public static GuildInfo DeserializeLengthDelimited(Stream stream, GuildInfo instance)
		  {
		    if(instance.chat_list==null)
		      instance.chat_list = new List<ChatMessage>();
		    if(instance.modified_chat_list==null)
		      instance.modified_chat_list = new List<ChatMessage>();
		    long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
		    // The limit is absolute. If the prefix is 5 and the stream stands at 3 after reading
		    // it, the fields end at position 8.
		    limit += stream.Position;
		    while(stream.Position < limit)
		    {
		      int keyByte = stream.ReadByte();
		      // Inside the limit, running out of bytes is an error, unlike the unbounded variant,
		      // where -1 is a normal end.
		      if(keyByte == -1)
		        throw new System.IO.EndOfStreamException();
		      switch(keyByte)
		      {
		        case 10:
		          instance.guild_name = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
		          continue;
		        case 16:
		          instance.guild_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		          continue;
		        case 26:
		          instance.master_name = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
		          continue;
		        case 32:
		          instance.mark = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		          continue;
		        case 40:
		          instance.auto_joining = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
		          continue;
		        case 48:
		          instance.rank_condition = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		          continue;
		        case 56:
		          instance.ladder_score_condition = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		          continue;
		        case 64:
		          instance.member_count = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		          continue;
		        case 82:
		          instance.notice = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
		          continue;
		        case 88:
		          instance.my_member_level = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		          continue;
		        case 114:
		          instance.chat_list.Add(ChatMessage.DeserializeLengthDelimited(stream));
		          continue;
		        case 122:
		          instance.modified_chat_list.Add(ChatMessage.DeserializeLengthDelimited(stream));
		          continue;
		        default:
		          Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
		          switch (key.Field)
		          {
		            case 0:
		              throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
		            case 16:
		              if(key.WireType != Wire.Varint)
		                break;
		              instance.fixed_raid_list_no = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		              continue;
		            case 17:
		              if(key.WireType != Wire.Varint)
		                break;
		              instance.master_league_no = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		              continue;
		            case 18:
		              if(key.WireType != Wire.Varint)
		                break;
		              instance.attendance_count = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		              continue;
		            case 19:
		              if(key.WireType != Wire.Varint)
		                break;
		              instance.last_attendance_count = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		              continue;
		            case 26:
		              if(key.WireType != Wire.Varint)
		                break;
		              instance.attended = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
		              continue;
		            case 30:
		              if(key.WireType != Wire.Varint)
		                break;
		              instance.master_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		              continue;
		            default:
		              global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
		              continue;
		          }
		          // A known field with an unexpected wire type is skipped by that wire type.
		          global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
		          continue;
		      }
		    }
		    // A field that runs across the limit ends the loop with Position beyond it, and that
		    // is reported here.
		    if(stream.Position != limit)
		      throw new global::System.InvalidOperationException("Read past max limit");
		    return instance;
		  }
		  
		  /// <summary>
		  /// With a length of 0 the loop never runs, and the instance comes back changed only by
		  /// the list creation above.
		  /// </summary>
		  public static GuildInfo DeserializeLength(Stream stream, int length, GuildInfo instance)
		  {
		    if(instance.chat_list==null)
		      instance.chat_list = new List<ChatMessage>();
		    if(instance.modified_chat_list==null)
		      instance.modified_chat_list = new List<ChatMessage>();
		    // The bound is measured from the current Position, so the stream must already stand at
		    // the first key byte.
		    long limit = stream.Position + length;
		    while(stream.Position < limit)
		    {
		      int keyByte = stream.ReadByte();
		      if(keyByte == -1)
		        throw new System.IO.EndOfStreamException();
		      switch(keyByte)
		      {
		        case 10:
		          instance.guild_name = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
		          continue;
		        case 16:
		          instance.guild_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		          continue;
		        case 26:
		          instance.master_name = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
		          continue;
		        case 32:
		          instance.mark = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		          continue;
		        case 40:
		          instance.auto_joining = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
		          continue;
		        case 48:
		          instance.rank_condition = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		          continue;
		        case 56:
		          instance.ladder_score_condition = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		          continue;
		        case 64:
		          instance.member_count = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		          continue;
		        case 82:
		          instance.notice = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
		          continue;
		        case 88:
		          instance.my_member_level = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		          continue;
		        case 114:
		          instance.chat_list.Add(ChatMessage.DeserializeLengthDelimited(stream));
		          continue;
		        case 122:
		          instance.modified_chat_list.Add(ChatMessage.DeserializeLengthDelimited(stream));
		          continue;
		        default:
		          Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
		          switch (key.Field)
		          {
		            case 0:
		              throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
		            case 16:
		              if(key.WireType != Wire.Varint)
		                break;
		              instance.fixed_raid_list_no = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		              continue;
		            case 17:
		              if(key.WireType != Wire.Varint)
		                break;
		              instance.master_league_no = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		              continue;
		            case 18:
		              if(key.WireType != Wire.Varint)
		                break;
		              instance.attendance_count = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		              continue;
		            case 19:
		              if(key.WireType != Wire.Varint)
		                break;
		              instance.last_attendance_count = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		              continue;
		            case 26:
		              if(key.WireType != Wire.Varint)
		                break;
		              instance.attended = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
		              continue;
		            case 30:
		              if(key.WireType != Wire.Varint)
		                break;
		              instance.master_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
		              continue;
		            default:
		              global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
		              continue;
		          }
		          // A known field with an unexpected wire type is skipped by that wire type.
		          global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
		          continue;
		      }
		    }
		    if(stream.Position != limit)
		      throw new global::System.InvalidOperationException("Read past max limit");
		    return instance;
		  }

		}	
	}
}
