/*
 * Reads and writes four response messages in the protocol buffers wire format using the
 * SilentOrbit ProtocolParser helpers, and defines the DuelRecord result and ServerNotice kind
 * enums. Each message class has three ways to bound a read: until the stream ends, until a length
 * prefix read from the stream is used up, or until a byte count given by the caller is used up.
 * The overloads without an instance create a fresh object and forward to the overloads that fill a
 * given instance. Reading checks each first key byte against the one-byte keys of known fields and
 * passes any other key to ReadKey and SkipKey. ShopItem, Guest and ServerNotice write through
 * Serialize, and SerializeToBytes and SerializeLengthDelimited build on that.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::SilentOrbit.ProtocolBuffers;
using System;
using System.IO;
namespace creatures
{
  #region Messages
  public partial class Response
  {
    public partial class DuelRecord
    {
      /// <summary>
      /// Buffers the whole DuelRecord first because the varint length prefix must come before the
      /// body, and the body's size is only known once it is encoded. A 3-byte body goes out as 03
      /// followed by those three bytes.
      /// </summary>
      public static void SerializeLengthDelimited(System.IO.Stream stream, DuelRecord instance)
      {
        byte[] buffer = SerializeToBytes(instance);
        pb.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
        stream.Write(buffer, 0, buffer.Length);
      }
      /// <summary>
      /// Members start at 1, so a Result holding the default value 0 matches no member.
      /// </summary>
      [global::System.Serializable]
      public enum Result
      {
        VICTORY = 1,
        DEFEAT = 2,
        DRAW = 3,
      }
    }
  
    /// <summary>
    /// Three scalar fields, all varints with field numbers 1 to 3. Serialize writes all three even
    /// when they hold 0 or false.
    /// </summary>
    [global::System.Serializable]
    public class ShopItem
    {
      
      public ShopItem() {}
      /// <summary>
      /// Reads until the stream reports its end, so the stream must hold exactly one ShopItem body
      /// and nothing after it.
      /// </summary>
      public static ShopItem Deserialize(System.IO.Stream stream) { var instance = new ShopItem(); Deserialize(stream, instance); return instance; }
      /// <summary>
      /// Reads the varint length prefix that SerializeLengthDelimited writes, so it can take one
      /// message out of a stream that holds several.
      /// </summary>
      public static ShopItem DeserializeLengthDelimited(System.IO.Stream stream)
      {
        ShopItem instance = new ShopItem();
        DeserializeLengthDelimited(stream, instance);
        return instance;
      }
      /// <summary>
      /// For callers that already know the body size, so no prefix is read. The stream must sit at
      /// the body's first byte.
      /// </summary>
      public static ShopItem DeserializeLength(System.IO.Stream stream, int length)
      {
        ShopItem instance = new ShopItem();
        DeserializeLength(stream, length, instance);
        return instance;
      }
      /// <summary>
      /// Wraps the array in a MemoryStream and reads to its end, so the array must contain only
      /// this message's body.
      /// </summary>
      public static ShopItem Deserialize(byte[] buffer) { var instance = new ShopItem(); using (var ms = new MemoryStream(buffer)) Deserialize(ms, instance); return instance; }
      /// <summary>
      /// Fills an existing instance. Any field missing from the data keeps the value the instance
      /// already had.
      /// </summary>
      public static ShopItem Deserialize(byte[] buffer, ShopItem instance) { using (var ms = new MemoryStream(buffer)) Deserialize(ms, instance); return instance; }
      public static ShopItem Deserialize(System.IO.Stream stream, ShopItem instance)
      {
        // Running out of bytes at a key position is the normal exit here. Any field that never
        // appears is left untouched, so a fresh instance reads as 0, 0 and false.
        while (true)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            break;
          
          // Each case is a one-byte key, which is the field number shifted left three bits, OR the
          // wire type. 8, 16 and 24 are fields 1, 2 and 3 with wire type 0 (varint). A repeated
          // field overwrites the earlier value, so the last one read wins.
          switch (keyByte)
          {
            case 8:
              // The varint is read as 64 bits and then narrowed. A shop_data_id of -1 goes out as
              // the ten-byte varint of 0xFFFFFFFFFFFFFFFF, and the unchecked cast to int turns it
              // back into -1.
              instance.shop_data_id = (int)pb.ProtocolParser.ReadUInt64(stream);
              continue;
            case 16:
              instance.end_time = (long)pb.ProtocolParser.ReadUInt64(stream);
              continue;
            case 24:
              instance.sold_out = pb.ProtocolParser.ReadBool(stream);
              continue;
          }
          
          // Any other first byte may be the start of a multi-byte key, or a known field with an
          // unexpected wire type. ReadKey decodes it and SkipKey discards the value, so unknown
          // fields are passed over and reading goes on.
          var key = pb.ProtocolParser.ReadKey((byte)keyByte, stream);
          // Field number 0 is invalid in protobuf, so seeing it means the reader has lost its
          // place in the data.
          if (key.Field == 0)
            throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
          pb.ProtocolParser.SkipKey(stream, key);
        }
        return instance;
      }
      public static ShopItem DeserializeLengthDelimited(System.IO.Stream stream, ShopItem instance)
      {
        // The prefix is read before Position is taken, so limit is the absolute position just past
        // the body. For example, a one-byte prefix of 6 read at position 10 leaves Position at 11
        // and limit at 17. The stream must let Position be read.
        long limit = pb.ProtocolParser.ReadUInt32(stream);
        limit += stream.Position;
        while (true)
        {
          // Landing exactly on limit ends the message. Going past it means the last value crossed
          // the boundary, and the code throws rather than treat the next message's bytes as its
          // own.
          if (stream.Position >= limit)
          { 
            if (stream.Position == limit)
              break;
            else
              throw new System.InvalidOperationException("Read past max limit");
          }
          
          int keyByte = stream.ReadByte();
          // Unlike Deserialize, reaching end of stream before limit means the body was cut short,
          // so it is an error and not a stop.
          if (keyByte == -1)
            throw new System.IO.EndOfStreamException();
          
          switch (keyByte)
          {
            case 8:
              instance.shop_data_id = (int)pb.ProtocolParser.ReadUInt64(stream);
              continue;
            case 16:
              instance.end_time = (long)pb.ProtocolParser.ReadUInt64(stream);
              continue;
            case 24:
              instance.sold_out = pb.ProtocolParser.ReadBool(stream);
              continue;
          }
          
          var key = pb.ProtocolParser.ReadKey((byte)keyByte, stream);
          if (key.Field == 0)
            throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
          pb.ProtocolParser.SkipKey(stream, key);
        }
        return instance;
      }
      public static ShopItem DeserializeLength(System.IO.Stream stream, int length, ShopItem instance)
      {
        // The limit is the caller's length added to the current position. A length of 0 returns at
        // once with nothing read and the instance unchanged.
        long limit = stream.Position + length;
        while (true)
        {
          if (stream.Position >= limit)
          { 
            if (stream.Position == limit)
              break;
            else
              throw new System.InvalidOperationException("Read past max limit");
          }
          
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new System.IO.EndOfStreamException();
          
          switch (keyByte)
          {
            case 8:
              instance.shop_data_id = (int)pb.ProtocolParser.ReadUInt64(stream);
              continue;
            case 16:
              instance.end_time = (long)pb.ProtocolParser.ReadUInt64(stream);
              continue;
            case 24:
              instance.sold_out = pb.ProtocolParser.ReadBool(stream);
              continue;
          }
          
          var key = pb.ProtocolParser.ReadKey((byte)keyByte, stream);
          if (key.Field == 0)
            throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
          pb.ProtocolParser.SkipKey(stream, key);
        }
        return instance;
      }
      /// <summary>
      /// Writes straight to the target stream with no length prefix. shop_data_id 5, end_time 0 and
      /// sold_out true give the six bytes 08 05 10 00 18 01 in hex.
      /// </summary>
      public static void Serialize(System.IO.Stream stream, ShopItem instance)
      {
        using (var ms = new System.IO.MemoryStream(0))
        {
          stream.WriteByte(8);
          pb.ProtocolParser.WriteUInt64(stream, (ulong)instance.shop_data_id);
          stream.WriteByte(16);
          pb.ProtocolParser.WriteUInt64(stream, (ulong)instance.end_time);
          stream.WriteByte(24);
          pb.ProtocolParser.WriteBool(stream, instance.sold_out);
        }
      }
      /// <summary>
      /// Encodes into a growable MemoryStream and returns an array holding exactly the written
      /// bytes.
      /// </summary>
      public static byte[] SerializeToBytes(ShopItem instance)
      {
        using (var ms = new System.IO.MemoryStream())
        {
          Serialize(ms, instance);
          return ms.ToArray();
        }
      }
      /// <summary>
      /// The prefix is the body's byte count as a varint, so the six-byte example above is written
      /// as 06 08 05 10 00 18 01. DeserializeLengthDelimited reads this form back.
      /// </summary>
      public static void SerializeLengthDelimited(System.IO.Stream stream, ShopItem instance)
      {
        byte[] buffer = SerializeToBytes(instance);
        pb.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
        stream.Write(buffer, 0, buffer.Length);
      }
      // Number
      public const int shop_data_idFieldID = 1;
      
      // Number
      public const int end_timeFieldID = 2;
      
      // Number
      public const int sold_outFieldID = 3;
      
      // Number
      public int shop_data_id { get; set; }
      
      // Number
      public long end_time { get; set; }
      
      // Number
      public bool sold_out { get; set; }
    }
  
    /// <summary>
    /// Same read and write pattern as ShopItem, except that field 2 is a length-delimited string
    /// and is written only when it is not null.
    /// </summary>
    [global::System.Serializable]
    public class Guest
    {
      
      public Guest() {}
      public static Guest Deserialize(System.IO.Stream stream) { var instance = new Guest(); Deserialize(stream, instance); return instance; }
      public static Guest DeserializeLengthDelimited(System.IO.Stream stream)
      {
        Guest instance = new Guest();
        DeserializeLengthDelimited(stream, instance);
        return instance;
      }
      public static Guest DeserializeLength(System.IO.Stream stream, int length)
      {
        Guest instance = new Guest();
        DeserializeLength(stream, length, instance);
        return instance;
      }
      public static Guest Deserialize(byte[] buffer) { var instance = new Guest(); using (var ms = new MemoryStream(buffer)) Deserialize(ms, instance); return instance; }
      public static Guest Deserialize(byte[] buffer, Guest instance) { using (var ms = new MemoryStream(buffer)) Deserialize(ms, instance); return instance; }
      public static Guest Deserialize(System.IO.Stream stream, Guest instance)
      {
        while (true)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            break;
          
          // Key 18 is field 2 with wire type 2 (2 << 3 | 2), a length-delimited value. Keys 8 and
          // 24 are the varints for fields 1 and 3.
          switch (keyByte)
          {
            case 8:
              instance.user_id = (int)pb.ProtocolParser.ReadUInt64(stream);
              continue;
            case 18:
              // Reads the string that Serialize writes with WriteBytes over the UTF-8 encoding of
              // nickname.
              instance.nickname = pb.ProtocolParser.ReadString(stream);
              continue;
            case 24:
              instance.rank = (int)pb.ProtocolParser.ReadUInt64(stream);
              continue;
          }
          
          var key = pb.ProtocolParser.ReadKey((byte)keyByte, stream);
          if (key.Field == 0)
            throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
          pb.ProtocolParser.SkipKey(stream, key);
        }
        return instance;
      }
      public static Guest DeserializeLengthDelimited(System.IO.Stream stream, Guest instance)
      {
        // Same bounding as ShopItem.DeserializeLengthDelimited. A nickname whose bytes run past
        // the prefix's limit is caught by the Position check on the next pass.
        long limit = pb.ProtocolParser.ReadUInt32(stream);
        limit += stream.Position;
        while (true)
        {
          if (stream.Position >= limit)
          { 
            if (stream.Position == limit)
              break;
            else
              throw new System.InvalidOperationException("Read past max limit");
          }
          
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new System.IO.EndOfStreamException();
          
          switch (keyByte)
          {
            case 8:
              instance.user_id = (int)pb.ProtocolParser.ReadUInt64(stream);
              continue;
            case 18:
              instance.nickname = pb.ProtocolParser.ReadString(stream);
              continue;
            case 24:
              instance.rank = (int)pb.ProtocolParser.ReadUInt64(stream);
              continue;
          }
          
          var key = pb.ProtocolParser.ReadKey((byte)keyByte, stream);
          if (key.Field == 0)
            throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
          pb.ProtocolParser.SkipKey(stream, key);
        }
        return instance;
      }
      public static Guest DeserializeLength(System.IO.Stream stream, int length, Guest instance)
      {
        // The stream must be positioned at the body's first byte when this is called.
        long limit = stream.Position + length;
        while (true)
        {
          if (stream.Position >= limit)
          { 
            if (stream.Position == limit)
              break;
            else
              throw new System.InvalidOperationException("Read past max limit");
          }
          
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new System.IO.EndOfStreamException();
          
          switch (keyByte)
          {
            case 8:
              instance.user_id = (int)pb.ProtocolParser.ReadUInt64(stream);
              continue;
            case 18:
              instance.nickname = pb.ProtocolParser.ReadString(stream);
              continue;
            case 24:
              instance.rank = (int)pb.ProtocolParser.ReadUInt64(stream);
              continue;
          }
          
          var key = pb.ProtocolParser.ReadKey((byte)keyByte, stream);
          if (key.Field == 0)
            throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
          pb.ProtocolParser.SkipKey(stream, key);
        }
        return instance;
      }
      /// <summary>
      /// user_id and rank are always written, even when they are 0. A nickname of "Al" with user_id
      /// 1 and rank 0 gives 08 01 12 02 41 6C 18 00 in hex.
      /// </summary>
      public static void Serialize(System.IO.Stream stream, Guest instance)
      {
        using (var ms = new System.IO.MemoryStream(0))
        {
          stream.WriteByte(8);
          pb.ProtocolParser.WriteUInt64(stream, (ulong)instance.user_id);
          // A null nickname is left out, so it reads back as null. An empty string is still
          // written, as key 18 with a length of 0 (hex 12 00).
          if(instance.nickname != null)
          {
            stream.WriteByte(18);
            pb.ProtocolParser.WriteBytes(stream, System.Text.Encoding.UTF8.GetBytes(instance.nickname));
          }
          stream.WriteByte(24);
          pb.ProtocolParser.WriteUInt64(stream, (ulong)instance.rank);
        }
      }
      /// <summary>
      /// Serialize goes into an in-memory buffer first so the caller gets a self-contained byte
      /// array.
      /// </summary>
      public static byte[] SerializeToBytes(Guest instance)
      {
        using (var ms = new System.IO.MemoryStream())
        {
          Serialize(ms, instance);
          return ms.ToArray();
        }
      }
      /// <summary>
      /// Pairs with Guest.DeserializeLengthDelimited, which uses the prefix to stop at this
      /// message's end.
      /// </summary>
      public static void SerializeLengthDelimited(System.IO.Stream stream, Guest instance)
      {
        byte[] buffer = SerializeToBytes(instance);
        pb.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
        stream.Write(buffer, 0, buffer.Length);
      }
      // Number
      public const int user_idFieldID = 1;
      
      // Number
      public int user_id { get; set; }
      
      // String
      public const int nicknameFieldID = 2;
      
      // String
      public string nickname { get; set; }
      
      // Number
      public const int rankFieldID = 3;
      
      // Number
      public int rank { get; set; }
    }
  
    /// <summary>
    /// A notice kind, the strings title, content and url, and a remain_time varint. The strings are
    /// optional on the wire, while the kind and remain_time are always written.
    /// </summary>
    [global::System.Serializable]
    public class ServerNotice
    {
      /// <summary>
      /// Members run from 1 to 4 with no zero member. Because of this, the Deserialize overloads
      /// set POPUP as the default.
      /// </summary>
      [global::System.Serializable]
      public enum NoticeType
      {
        POPUP = 1,
        WEBVIEW = 2,
        CHAT = 3,
        MAINTENANCE = 4,
      }

      
      public ServerNotice() {}
      public static ServerNotice Deserialize(System.IO.Stream stream) { var instance = new ServerNotice(); Deserialize(stream, instance); return instance; }
      public static ServerNotice DeserializeLengthDelimited(System.IO.Stream stream)
      {
        ServerNotice instance = new ServerNotice();
        DeserializeLengthDelimited(stream, instance);
        return instance;
      }
      public static ServerNotice DeserializeLength(System.IO.Stream stream, int length)
      {
        ServerNotice instance = new ServerNotice();
        DeserializeLength(stream, length, instance);
        return instance;
      }
      public static ServerNotice Deserialize(byte[] buffer) { var instance = new ServerNotice(); using (var ms = new MemoryStream(buffer)) Deserialize(ms, instance); return instance; }
      public static ServerNotice Deserialize(byte[] buffer, ServerNotice instance) { using (var ms = new MemoryStream(buffer)) Deserialize(ms, instance); return instance; }
      public static ServerNotice Deserialize(System.IO.Stream stream, ServerNotice instance)
      {
        // Setting POPUP before reading means a message without field 1 yields POPUP instead of 0,
        // which matches no NoticeType member. This also overwrites any kind the passed-in instance
        // already held.
        instance.notice_type = global::creatures.Response.ServerNotice.NoticeType.POPUP;
        while (true)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            break;
          
          // Keys 8 and 40 are varints for fields 1 and 5. Keys 18, 26 and 34 are length-delimited
          // strings for fields 2, 3 and 4; for example, 34 is 4 << 3 | 2.
          switch (keyByte)
          {
            case 8:
              // The varint is cast straight to the enum with no range check, so a wire value of 7
              // is stored as a NoticeType that names no member.
              instance.notice_type = (global::creatures.Response.ServerNotice.NoticeType)pb.ProtocolParser.ReadUInt64(stream);
              continue;
            case 18:
              instance.title = pb.ProtocolParser.ReadString(stream);
              continue;
            case 26:
              instance.content = pb.ProtocolParser.ReadString(stream);
              continue;
            case 34:
              instance.url = pb.ProtocolParser.ReadString(stream);
              continue;
            case 40:
              instance.remain_time = (long)pb.ProtocolParser.ReadUInt64(stream);
              continue;
          }
          
          var key = pb.ProtocolParser.ReadKey((byte)keyByte, stream);
          if (key.Field == 0)
            throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
          pb.ProtocolParser.SkipKey(stream, key);
        }
        return instance;
      }
      public static ServerNotice DeserializeLengthDelimited(System.IO.Stream stream, ServerNotice instance)
      {
        // The same POPUP default is set before the length prefix is read, so a body of length 0
        // also gives POPUP.
        instance.notice_type = global::creatures.Response.ServerNotice.NoticeType.POPUP;
        long limit = pb.ProtocolParser.ReadUInt32(stream);
        limit += stream.Position;
        while (true)
        {
          if (stream.Position >= limit)
          { 
            if (stream.Position == limit)
              break;
            else
              throw new System.InvalidOperationException("Read past max limit");
          }
          
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new System.IO.EndOfStreamException();
          
          switch (keyByte)
          {
            case 8:
              instance.notice_type = (global::creatures.Response.ServerNotice.NoticeType)pb.ProtocolParser.ReadUInt64(stream);
              continue;
            case 18:
              instance.title = pb.ProtocolParser.ReadString(stream);
              continue;
            case 26:
              instance.content = pb.ProtocolParser.ReadString(stream);
              continue;
            case 34:
              instance.url = pb.ProtocolParser.ReadString(stream);
              continue;
            case 40:
              instance.remain_time = (long)pb.ProtocolParser.ReadUInt64(stream);
              continue;
          }
          
          var key = pb.ProtocolParser.ReadKey((byte)keyByte, stream);
          if (key.Field == 0)
            throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
          pb.ProtocolParser.SkipKey(stream, key);
        }
        return instance;
      }
      public static ServerNotice DeserializeLength(System.IO.Stream stream, int length, ServerNotice instance)
      {
        // The default is set here too, so all three read paths agree on what an absent field 1
        // means.
        instance.notice_type = global::creatures.Response.ServerNotice.NoticeType.POPUP;
        long limit = stream.Position + length;
        while (true)
        {
          if (stream.Position >= limit)
          { 
            if (stream.Position == limit)
              break;
            else
              throw new System.InvalidOperationException("Read past max limit");
          }
          
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new System.IO.EndOfStreamException();
          
          switch (keyByte)
          {
            case 8:
              instance.notice_type = (global::creatures.Response.ServerNotice.NoticeType)pb.ProtocolParser.ReadUInt64(stream);
              continue;
            case 18:
              instance.title = pb.ProtocolParser.ReadString(stream);
              continue;
            case 26:
              instance.content = pb.ProtocolParser.ReadString(stream);
              continue;
            case 34:
              instance.url = pb.ProtocolParser.ReadString(stream);
              continue;
            case 40:
              instance.remain_time = (long)pb.ProtocolParser.ReadUInt64(stream);
              continue;
          }
          
          var key = pb.ProtocolParser.ReadKey((byte)keyByte, stream);
          if (key.Field == 0)
            throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
          pb.ProtocolParser.SkipKey(stream, key);
        }
        return instance;
      }
      /// <summary>
      /// Each string is emitted only when it is not null. notice_type CHAT, title "Hi", no content
      /// or url, and remain_time 0 give 08 03 12 02 48 69 28 00 in hex.
      /// </summary>
      public static void Serialize(System.IO.Stream stream, ServerNotice instance)
      {
        using (var ms = new System.IO.MemoryStream(0))
        {
          stream.WriteByte(8);
          // Goes through the enum's underlying int, so any value stored in notice_type, named or
          // not, is written as its number.
          pb.ProtocolParser.WriteUInt64(stream, (ulong)instance.notice_type);
          if(instance.title != null)
          {
            stream.WriteByte(18);
            pb.ProtocolParser.WriteBytes(stream, System.Text.Encoding.UTF8.GetBytes(instance.title));
          }
          if(instance.content != null)
          {
            stream.WriteByte(26);
            pb.ProtocolParser.WriteBytes(stream, System.Text.Encoding.UTF8.GetBytes(instance.content));
          }
          if(instance.url != null)
          {
            stream.WriteByte(34);
            pb.ProtocolParser.WriteBytes(stream, System.Text.Encoding.UTF8.GetBytes(instance.url));
          }
          stream.WriteByte(40);
          // remain_time 0 is still written, so a reader cannot tell it apart from a value that was
          // deliberately set to 0.
          pb.ProtocolParser.WriteUInt64(stream, (ulong)instance.remain_time);
        }
      }
      /// <summary>
      /// Any field left null by the caller is simply missing from the returned bytes.
      /// </summary>
      public static byte[] SerializeToBytes(ServerNotice instance)
      {
        using (var ms = new System.IO.MemoryStream())
        {
          Serialize(ms, instance);
          return ms.ToArray();
        }
      }
      /// <summary>
      /// The length prefix lets several ServerNotice bodies sit back to back in one stream.
      /// </summary>
      public static void SerializeLengthDelimited(System.IO.Stream stream, ServerNotice instance)
      {
        byte[] buffer = SerializeToBytes(instance);
        pb.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
        stream.Write(buffer, 0, buffer.Length);
      }
      // Number
      public const int notice_typeFieldID = 1;
      
      // Number
      public global::creatures.Response.ServerNotice.NoticeType notice_type { get; set; }
      
      // String
      public const int titleFieldID = 2;
      
      // String
      public string title { get; set; }
      
      // String
      public const int contentFieldID = 3;
      
      // String
      public string content { get; set; }
      
      // String
      public const int urlFieldID = 4;
      
      // String
      public string url { get; set; }
      
      // Number
      public const int remain_timeFieldID = 5;
      
      // Number
      public long remain_time { get; set; }
    }
  
    [global::System.Serializable]
    public partial class EventRegion
    {
      
      public EventRegion() {}
      /// <summary>
      /// Reads varints only: seven fields, each with its own one-byte key.
      /// </summary>
      public static EventRegion Deserialize(System.IO.Stream stream) { var instance = new EventRegion(); Deserialize(stream, instance); return instance; }
      public static EventRegion DeserializeLengthDelimited(System.IO.Stream stream)
      {
        EventRegion instance = new EventRegion();
        DeserializeLengthDelimited(stream, instance);
        return instance;
      }
      public static EventRegion DeserializeLength(System.IO.Stream stream, int length)
      {
        EventRegion instance = new EventRegion();
        DeserializeLength(stream, length, instance);
        return instance;
      }
      public static EventRegion Deserialize(byte[] buffer) { var instance = new EventRegion(); using (var ms = new MemoryStream(buffer)) Deserialize(ms, instance); return instance; }
      public static EventRegion Deserialize(byte[] buffer, EventRegion instance) { using (var ms = new MemoryStream(buffer)) Deserialize(ms, instance); return instance; }
      public static EventRegion Deserialize(System.IO.Stream stream, EventRegion instance)
      {
        while (true)
        {
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            break;
          
          // The keys go up by 8 from 8 to 56, which are fields 1 to 7, all with wire type 0.
          switch (keyByte)
          {
            case 8:
              instance.region_index = (int)pb.ProtocolParser.ReadUInt64(stream);
              continue;
            case 16:
              instance.action_point_bonus = (int)pb.ProtocolParser.ReadUInt64(stream);
              continue;
            case 24:
              instance.exp_bonus = (int)pb.ProtocolParser.ReadUInt64(stream);
              continue;
            case 32:
              instance.gold_bonus = (int)pb.ProtocolParser.ReadUInt64(stream);
              continue;
            case 40:
              instance.drop_bonus = (int)pb.ProtocolParser.ReadUInt64(stream);
              continue;
            case 48:
              // start_time and end_time keep the full 64-bit value. The other five fields are
              // narrowed to int in the same way as ShopItem.shop_data_id.
              instance.start_time = (long)pb.ProtocolParser.ReadUInt64(stream);
              continue;
            case 56:
              instance.end_time = (long)pb.ProtocolParser.ReadUInt64(stream);
              continue;
          }
          
          var key = pb.ProtocolParser.ReadKey((byte)keyByte, stream);
          if (key.Field == 0)
            throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
          pb.ProtocolParser.SkipKey(stream, key);
        }
        return instance;
      }
      public static EventRegion DeserializeLengthDelimited(System.IO.Stream stream, EventRegion instance)
      {
        // The limit is the absolute position just past the body, as in
        // ShopItem.DeserializeLengthDelimited.
        long limit = pb.ProtocolParser.ReadUInt32(stream);
        limit += stream.Position;
        while (true)
        {
          if (stream.Position >= limit)
          { 
            if (stream.Position == limit)
              break;
            else
              throw new System.InvalidOperationException("Read past max limit");
          }
          
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new System.IO.EndOfStreamException();
          
          switch (keyByte)
          {
            case 8:
              instance.region_index = (int)pb.ProtocolParser.ReadUInt64(stream);
              continue;
            case 16:
              instance.action_point_bonus = (int)pb.ProtocolParser.ReadUInt64(stream);
              continue;
            case 24:
              instance.exp_bonus = (int)pb.ProtocolParser.ReadUInt64(stream);
              continue;
            case 32:
              instance.gold_bonus = (int)pb.ProtocolParser.ReadUInt64(stream);
              continue;
            case 40:
              instance.drop_bonus = (int)pb.ProtocolParser.ReadUInt64(stream);
              continue;
            case 48:
              instance.start_time = (long)pb.ProtocolParser.ReadUInt64(stream);
              continue;
            case 56:
              instance.end_time = (long)pb.ProtocolParser.ReadUInt64(stream);
              continue;
          }
          
          var key = pb.ProtocolParser.ReadKey((byte)keyByte, stream);
          if (key.Field == 0)
            throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
          pb.ProtocolParser.SkipKey(stream, key);
        }
        return instance;
      }
      public static EventRegion DeserializeLength(System.IO.Stream stream, int length, EventRegion instance)
      {
        // The stream must already sit at the body's first byte. A length that reaches past the
        // data ends in EndOfStreamException.
        long limit = stream.Position + length;
        while (true)
        {
          if (stream.Position >= limit)
          { 
            if (stream.Position == limit)
              break;
            else
              throw new System.InvalidOperationException("Read past max limit");
          }
          
          int keyByte = stream.ReadByte();
          if (keyByte == -1)
            throw new System.IO.EndOfStreamException();
          
          switch (keyByte)
          {
            case 8:
              instance.region_index = (int)pb.ProtocolParser.ReadUInt64(stream);
              continue;
            case 16:
              instance.action_point_bonus = (int)pb.ProtocolParser.ReadUInt64(stream);
              continue;
            case 24:
              instance.exp_bonus = (int)pb.ProtocolParser.ReadUInt64(stream);
              continue;
            case 32:
              instance.gold_bonus = (int)pb.ProtocolParser.ReadUInt64(stream);
              continue;
            case 40:
              instance.drop_bonus = (int)pb.ProtocolParser.ReadUInt64(stream);
              continue;
            case 48:
              instance.start_time = (long)pb.ProtocolParser.ReadUInt64(stream);
              continue;
            case 56:
              instance.end_time = (long)pb.ProtocolParser.ReadUInt64(stream);
              continue;
          }
          
          var key = pb.ProtocolParser.ReadKey((byte)keyByte, stream);
          if (key.Field == 0)
            throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
          pb.ProtocolParser.SkipKey(stream, key);
        }
        return instance;
      }
      /// <summary>
      /// Each field number equals its key byte shifted right three bits. For example, key 56
      /// shifted right by 3 gives 7, the number for end_time.
      /// </summary>
      public const int region_indexFieldID = 1;
      public const int action_point_bonusFieldID = 2;
      public const int exp_bonusFieldID = 3;
      public const int gold_bonusFieldID = 4;
      public const int drop_bonusFieldID = 5;
      public const int start_timeFieldID = 6;
      public const int end_timeFieldID = 7;
    }
  }
  #endregion
}

#pragma warning restore 1591, 0612, 3021
#endregion
