/*
 * Encodes and decodes several nested Response message types in the Protocol Buffers wire format,
 * using the SilentOrbit ProtocolParser helpers for varints, strings, nested lengths and skipping
 * unmapped keys. Serialize writes each integer field unconditionally behind a hard-coded key byte
 * and throws on a null required string. SerializeToBytes buffers that output in a MemoryStream,
 * and SerializeLengthDelimited puts the buffered byte count in front as a varint. The Deserialize
 * overloads either allocate a new instance or fill a given one, and each ends in one of three
 * loops: read until the stream ends, read a length prefix and stop there, or stop after a length
 * the caller supplies. Decoding overwrites scalar fields and appends to repeated ones, so a reused
 * instance keeps its earlier list items.
 */
namespace creatures
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using SilentOrbit.ProtocolBuffers;


public partial class Response {

	public partial class DuelSnapshot {
		
		public partial class DuelerInfo {
            public int user_id { get; set; }
            public string nickname { get; set; }
            public int rank { get; set; }
            public int league { get; set; }
            public int ladder_score { get; set; }
            public int deck_count { get; set; }
            public int selected_deck_id { get; set; }
            public int selected_deck_cost { get; set; }
            public string guild_name { get; set; }
            public int guild_mark { get; set; }
            /// <summary>
            /// Each Creature in troop becomes its own field-11 entry. A null list and an empty list
            /// both write nothing, so the wire cannot tell them apart.
            /// </summary>
            public List<Creature> troop { get; set; }

			/// <summary>
			/// Writes the fields in ascending field order straight to stream. nickname is required,
			/// while guild_name and troop are optional. Output reaches stream as it is produced, so
			/// a throw on a null nickname leaves the user_id entry already written.
			/// </summary>
			public static void Serialize(Stream stream, creatures.Response.DuelSnapshot.DuelerInfo instance)
			{
                 // Scratch buffer reused for every Creature in troop, so each nested message can
                 // be measured before its length prefix is written.
                 using (MemoryStream memoryStream = new MemoryStream(0))
                 {
	                // A key byte is field << 3 | wire type. Key 8 is 1 << 3 | 0, field 1 as a
	                // varint, and the later integer keys step the same way: 24 is field 3 and 80
	                // is field 10.
	                stream.WriteByte(8);
	                // A negative int cast to ulong is sign-extended. user_id = -1 is written as
	                // 0xFFFFFFFFFFFFFFFF, a ten-byte varint, and casting the decoded value back to
	                // int restores -1.
	                ProtocolParser.WriteUInt64(stream, (ulong)instance.user_id);
	                if (instance.nickname == null) 
	                    throw new ArgumentNullException("nickname", "Required by proto specification.");
	                // Key 18 = 2 << 3 | 2, field 2 as a length-delimited value. WriteBytes emits
	                // the UTF-8 byte count as a varint and then the bytes, so a three-character
	                // ASCII nickname costs one key byte, one length byte and three data bytes.
	                stream.WriteByte(18);
	                ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.nickname));
	                stream.WriteByte(24);
	                ProtocolParser.WriteUInt64(stream, (ulong)instance.rank);
	                stream.WriteByte(32);
	                ProtocolParser.WriteUInt64(stream, (ulong)instance.league);
	                stream.WriteByte(40);
	                ProtocolParser.WriteUInt64(stream, (ulong)instance.ladder_score);
	                stream.WriteByte(48);
	                ProtocolParser.WriteUInt64(stream, (ulong)instance.deck_count);
	                stream.WriteByte(56);
	                ProtocolParser.WriteUInt64(stream, (ulong)instance.selected_deck_id);
	                stream.WriteByte(64);
	                ProtocolParser.WriteUInt64(stream, (ulong)instance.selected_deck_cost);
	                // guild_name (key 74 = 9 << 3 | 2) is left out entirely when null. An empty
	                // string is still written, as a zero length.
	                if (instance.guild_name != null) {
		                stream.WriteByte(74);
		                ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.guild_name));
                    }
	                // guild_mark (field 10) is written even when guild_name was skipped.
	                stream.WriteByte(80);
	                ProtocolParser.WriteUInt64(stream, (ulong)instance.guild_mark);
	                if (instance.troop != null) {
		                foreach (Creature creature in instance.troop)
		                {
			                // Key 90 = 11 << 3 | 2. Each creature is a separate length-delimited
			                // entry, so the repeated field is written one element at a time.
			                stream.WriteByte(90);
                            // Truncating to zero clears the previous creature's bytes but keeps
                            // the allocated buffer, so the length taken next covers only this
                            // creature.
                            memoryStream.SetLength(0L);
			                creatures.Creature.Serialize(memoryStream, creature);
			                uint length = (uint)memoryStream.Length;
			                ProtocolParser.WriteUInt32(stream, length);
			                // GetBuffer returns the whole underlying array, which can be longer
			                // than the data, so only the first length bytes are copied out.
			                stream.Write(memoryStream.GetBuffer(), 0, (int)length);
		                }
	                }
                 }
			}

			/// <summary>
			/// Collects the full encoding in a fresh MemoryStream. ToArray copies exactly the
			/// written bytes, so nothing reaches a caller's stream if Serialize throws midway.
			/// </summary>
			public static byte[] SerializeToBytes(creatures.Response.DuelSnapshot.DuelerInfo instance)
			{
				byte[] result;
				using (MemoryStream memoryStream = new MemoryStream())
				{
					creatures.Response.DuelSnapshot.DuelerInfo.Serialize(memoryStream, instance);
					result = memoryStream.ToArray();
				}
				return result;
			}

			/// <summary>
			/// Writes the message length as a varint before the message so a reader knows where it
			/// ends. A 300-byte message gets the prefix bytes 0xAC 0x02. This is the layout the
			/// DeserializeLengthDelimited methods below read.
			/// </summary>
			public static void SerializeLengthDelimited(Stream stream, creatures.Response.DuelSnapshot.DuelerInfo instance)
			{
				byte[] buffer = creatures.Response.DuelSnapshot.DuelerInfo.SerializeToBytes(instance);
				ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}

        }

        /// <summary>
        /// Members start at 1, so default(State), which is 0, matches no named member.
        /// </summary>
        public enum State {
            
            REPLAY = 1,
            
            PLAYER_WAITING = 2,
            
            CHOICE_DECK = 3,
            
            FIELD_LOADING = 4,
            
            BATTLE = 5,
        }

        /// <summary>
        /// As with State, the zero default is not a named member. Any other integer cast into this
        /// enum is kept as-is, since C# enums do not check their range.
        /// </summary>
        public enum Team {
            
            BLUE = 1,
            
            RED = 2,
        }

	}


    /// <summary>
    /// Holds one mail entry. The FieldID constants give the protobuf field numbers behind the
    /// hard-coded key bytes: item_typeFieldID 7 gives key 7 &lt;&lt; 3 | 0 = 56.
    /// </summary>
    [System.Serializable]
	public class Mail
	{
        public const int mail_idFieldID = 1;
        public const int typeFieldID = 2;
        public const int titleFieldID = 3;
        public const int contentFieldID = 4;
        public const int dateFieldID = 5;
        public const int item_typeFieldID = 7;
        public const int item_valueFieldID = 8;
    
		public Mail()
		{
		}

		/// <summary>
		/// Reads until the stream reports end of data, so the stream must hold this message and
		/// nothing after it. For a message embedded in a larger stream, use
		/// DeserializeLengthDelimited or DeserializeLength.
		/// </summary>
		public static creatures.Response.Mail Deserialize(Stream stream)
		{
			creatures.Response.Mail mail = new creatures.Response.Mail();
			creatures.Response.Mail.Deserialize(stream, mail);
			return mail;
		}

		/// <summary>
		/// Reads one length-prefixed entry and leaves stream just past it, so consecutive entries
		/// can be read with repeated calls.
		/// </summary>
		public static creatures.Response.Mail DeserializeLengthDelimited(Stream stream)
		{
			creatures.Response.Mail mail = new creatures.Response.Mail();
			creatures.Response.Mail.DeserializeLengthDelimited(stream, mail);
			return mail;
		}

		/// <summary>
		/// length is a message size the caller already knows; no prefix is read here.
		/// </summary>
		public static creatures.Response.Mail DeserializeLength(Stream stream, int length)
		{
			creatures.Response.Mail mail = new creatures.Response.Mail();
			creatures.Response.Mail.DeserializeLength(stream, length, mail);
			return mail;
		}

		/// <summary>
		/// The whole array is treated as one message, because the MemoryStream ends where the
		/// buffer ends.
		/// </summary>
		public static creatures.Response.Mail Deserialize(byte[] buffer)
		{
			creatures.Response.Mail mail = new creatures.Response.Mail();
			using (MemoryStream memoryStream = new MemoryStream(buffer))
			{
				creatures.Response.Mail.Deserialize(memoryStream, mail);
			}
			return mail;
		}

		/// <summary>
		/// Fills an existing instance. Fields present in buffer overwrite its values, absent ones
		/// keep theirs, and repeated items are appended to its lists.
		/// </summary>
		public static creatures.Response.Mail Deserialize(byte[] buffer, creatures.Response.Mail instance)
		{
			using (MemoryStream memoryStream = new MemoryStream(buffer))
			{
				creatures.Response.Mail.Deserialize(memoryStream, instance);
			}
			return instance;
		}

        public long mail_id { get; set; }
        public int type { get; set; }
        public string title { get; set; }
        public string content { get; set; }
        public long date { get; set; }
        /// <summary>
        /// item_type and item_value are filled and written independently, one entry per element;
        /// nothing here compares their lengths.
        /// </summary>
        public List<int> item_type { get; set; }
        public List<int> item_value { get; set; }

		/// <summary>
		/// Decoding loop behind the whole-stream and byte-array overloads. The lists are created
		/// first, so they are never null afterward, even when the stream holds no items.
		/// </summary>
		public static creatures.Response.Mail Deserialize(Stream stream, creatures.Response.Mail instance)
		{
            if (instance.item_type == null)
                instance.item_type = new List<int>();
            if (instance.item_value == null)
                instance.item_value = new List<int>();
            while (true)
            {
			    // One byte is enough for the keys handled below because all their field numbers
			    // are under 16. ReadByte returns -1 only at end of stream, which is the normal
			    // exit from this loop.
			    int keyByte = stream.ReadByte();
                if (keyByte == -1)
				    break;
                else
                    switch (keyByte)
	                {
		                // Scalar fields are overwritten, so if a key appears twice the last value
		                // wins.
		                case 8:
			                instance.mail_id = (long)ProtocolParser.ReadUInt64(stream);
			                continue;
		                // The varint is cast to int with no range check. In the default unchecked
		                // context, a value of 4294967297 becomes 1.
		                case 16:
			                instance.type = (int)ProtocolParser.ReadUInt64(stream);
			                continue;
		                case 26:
			                instance.title = ProtocolParser.ReadString(stream);
			                continue;
		                case 34:
			                instance.content = ProtocolParser.ReadString(stream);
			                continue;
		                case 40:
			                instance.date = (long)ProtocolParser.ReadUInt64(stream);
			                continue;
		                // Each occurrence appends one element, so three key-56 entries give a
		                // three-item list in stream order.
		                case 56:
			                instance.item_type.Add((int)ProtocolParser.ReadUInt64(stream));
			                continue;
		                case 64:
			                instance.item_value.Add((int)ProtocolParser.ReadUInt64(stream));
			                continue;
	                }
                // Any other byte starts a key this class does not map, or a known field in another
                // wire type. ReadKey decodes it and reads further bytes if the key is a multi-byte
                // varint.
                Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
                uint field = key.Field;
                // Field number 0 never appears in a valid encoding, so it means the reader has
                // lost step with the message boundaries.
                if (field == 0U)
                    throw new InvalidDataException("Invalid field id: 0, something went wrong in the stream");
                // SkipKey moves past the value according to the key's wire type, so unrecognised
                // fields are passed over and decoding goes on.
                ProtocolParser.SkipKey(stream, key);
            }
			return instance;
        }

		/// <summary>
		/// Bounded loop: it reads a varint length prefix and stops exactly at the end it declares.
		/// The stream must support Position, and the lists are prepared as in the whole-stream
		/// loop.
		/// </summary>
		public static creatures.Response.Mail DeserializeLengthDelimited(Stream stream, creatures.Response.Mail instance)
		{
            if (instance.item_type == null)
                instance.item_type = new List<int>();
            if (instance.item_value == null)
                instance.item_value = new List<int>();
			// The prefix is added to the Position just after it. A one-byte prefix of 10 read at
			// Position 4 leaves Position 5, so limit is 15.
			long limit = ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
            while (true)
            {
                // Landing exactly on limit ends the message. Landing beyond it means a field's
                // value crossed the declared boundary, which is reported rather than letting the
                // reader consume the next message's bytes.
                if (stream.Position >= limit)
                {
                    if (stream.Position == limit)
                        break;
                    else
                        throw new InvalidOperationException("Read past max limit");
                }
                else
                {
                    int keyByte = stream.ReadByte();
                    if (keyByte == -1)
                    {
                        // Running out of data before limit means the prefix promised more bytes
                        // than the stream holds.
                        throw new EndOfStreamException();
                    }
                    else
                        switch (keyByte)
                        {
                            case 8:
                                instance.mail_id = (long)ProtocolParser.ReadUInt64(stream);
                                continue;
                            case 16:
                                instance.type = (int)ProtocolParser.ReadUInt64(stream);
                                continue;
                            case 26:
                                instance.title = ProtocolParser.ReadString(stream);
                                continue;
                            case 34:
                                instance.content = ProtocolParser.ReadString(stream);
                                continue;
                            case 40:
                                instance.date = (long)ProtocolParser.ReadUInt64(stream);
                                continue;
                            case 56:
                                instance.item_type.Add((int)ProtocolParser.ReadUInt64(stream));
                                continue;
                            case 64:
                                instance.item_value.Add((int)ProtocolParser.ReadUInt64(stream));
                                continue;
                        }
                    Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
                    uint field = key.Field;
                    if (field == 0U)
                        throw new InvalidDataException("Invalid field id: 0, something went wrong in the stream");
                    ProtocolParser.SkipKey(stream, key);
                    continue;
                }
            }
			return instance;
		}

		/// <summary>
		/// Same bounded loop as DeserializeLengthDelimited, but limit comes from length. A length
		/// of 0 returns at once, with only the lists initialised.
		/// </summary>
		public static creatures.Response.Mail DeserializeLength(Stream stream, int length, creatures.Response.Mail instance)
		{
            if (instance.item_type == null)
                instance.item_type = new List<int>();
            if (instance.item_value == null)
                instance.item_value = new List<int>();
			// limit is relative to the current Position, so the stream must be positioned at the
			// message's first key byte.
			long limit = stream.Position + length;
            while (true)
            {
                if (stream.Position >= limit)
                {
                    if (stream.Position == limit)
                        break;
                    else
                        throw new InvalidOperationException("Read past max limit");
                }
                else
                {
                    int keyByte = stream.ReadByte();
                    if (keyByte == -1)
                    {
                        throw new EndOfStreamException();
                    }
                    else
                        switch (keyByte)
                        {
                            case 8:
                                instance.mail_id = (long)ProtocolParser.ReadUInt64(stream);
                                continue;
                            case 16:
                                instance.type = (int)ProtocolParser.ReadUInt64(stream);
                                continue;
                            case 26:
                                instance.title = ProtocolParser.ReadString(stream);
                                continue;
                            case 34:
                                instance.content = ProtocolParser.ReadString(stream);
                                continue;
                            case 40:
                                instance.date = (long)ProtocolParser.ReadUInt64(stream);
                                continue;
                            case 56:
                                instance.item_type.Add((int)ProtocolParser.ReadUInt64(stream));
                                continue;
                            case 64:
                                instance.item_value.Add((int)ProtocolParser.ReadUInt64(stream));
                                continue;
                        }
                    Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
                    uint field = key.Field;
                    if (field == 0U)
                        throw new InvalidDataException("Invalid field id: 0, something went wrong in the stream");
                    ProtocolParser.SkipKey(stream, key);
                    continue;
                }
            }
			return instance;
		}

		/// <summary>
		/// Writes fields 1 to 8 in order. title and content are required, so a null one throws
		/// after earlier entries such as mail_id and type have already reached stream. Use
		/// SerializeToBytes when a throw must leave the destination untouched.
		/// </summary>
		public static void Serialize(Stream stream, creatures.Response.Mail instance)
		{
            using (MemoryStream memoryStream = new MemoryStream(0))
            {
	            stream.WriteByte(8);
	            ProtocolParser.WriteUInt64(stream, (ulong)instance.mail_id);
	            stream.WriteByte(16);
	            ProtocolParser.WriteUInt64(stream, (ulong)instance.type);
	            if (instance.title == null) 
	                throw new ArgumentNullException("title", "Required by proto specification.");
	            stream.WriteByte(26);
	            ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.title));
	            if (instance.content == null)
		            throw new ArgumentNullException("content", "Required by proto specification.");
	            stream.WriteByte(34);
	            ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.content));
	            stream.WriteByte(40);
	            ProtocolParser.WriteUInt64(stream, (ulong)instance.date);
	            // Repeated values are written unpacked, one key byte per element. A null list and
	            // an empty list both produce no bytes, and either one decodes back as an empty
	            // list.
	            if (instance.item_type != null) {
		            foreach (int itemType in instance.item_type)
		            {
			            stream.WriteByte(56);
			            // The int is widened to long before the ulong cast, so negative items are
			            // sign-extended to a ten-byte varint and come back intact through the int
			            // cast on read.
			            ProtocolParser.WriteUInt64(stream, (ulong)((long)itemType));
		            }
	            }
	            if (instance.item_value != null) {
		            foreach (int itemValue in instance.item_value)
		            {
			            stream.WriteByte(64);
			            ProtocolParser.WriteUInt64(stream, (ulong)((long)itemValue));
		            }
	            }
            }
		}

		/// <summary>
		/// Buffers one complete Mail encoding and returns a copy sized exactly to the written
		/// bytes.
		/// </summary>
		public static byte[] SerializeToBytes(creatures.Response.Mail instance)
		{
			byte[] result;
			using (MemoryStream memoryStream = new MemoryStream())
			{
				creatures.Response.Mail.Serialize(memoryStream, instance);
				result = memoryStream.ToArray();
			}
			return result;
		}

		/// <summary>
		/// The length prefix is computed from the fully buffered bytes, which is why the message
		/// goes into an array first instead of being streamed.
		/// </summary>
		public static void SerializeLengthDelimited(Stream stream, creatures.Response.Mail instance)
		{
			byte[] buffer = creatures.Response.Mail.SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
			stream.Write(buffer, 0, buffer.Length);
		}

	}


    /// <summary>
    /// Three integer fields keyed 8, 16 and 24, which are fields 1 to 3, all varints. With no
    /// strings or lists there is no null check in Serialize.
    /// </summary>
    [System.Serializable]
	public class Achievement
	{
        public const int func_noFieldID = 1;
        public const int tierFieldID = 2;
        public const int valueFieldID = 3;
    
		public Achievement()
		{
		}

		/// <summary>
		/// Reads until end of stream, so the stream must contain only this one achievement.
		/// </summary>
		public static creatures.Response.Achievement Deserialize(Stream stream)
		{
			creatures.Response.Achievement achievement = new creatures.Response.Achievement();
			creatures.Response.Achievement.Deserialize(stream, achievement);
			return achievement;
		}

		/// <summary>
		/// Consumes one length-prefixed achievement and leaves stream after it, ready for the next.
		/// </summary>
		public static creatures.Response.Achievement DeserializeLengthDelimited(Stream stream)
		{
			creatures.Response.Achievement achievement = new creatures.Response.Achievement();
			creatures.Response.Achievement.DeserializeLengthDelimited(stream, achievement);
			return achievement;
		}

		public static creatures.Response.Achievement DeserializeLength(Stream stream, int length)
		{
			creatures.Response.Achievement achievement = new creatures.Response.Achievement();
			creatures.Response.Achievement.DeserializeLength(stream, length, achievement);
			return achievement;
		}

		public static creatures.Response.Achievement Deserialize(byte[] buffer)
		{
			creatures.Response.Achievement achievement = new creatures.Response.Achievement();
			using (MemoryStream memoryStream = new MemoryStream(buffer))
			{
				creatures.Response.Achievement.Deserialize(memoryStream, achievement);
			}
			return achievement;
		}

		public static creatures.Response.Achievement Deserialize(byte[] buffer, creatures.Response.Achievement instance)
		{
			using (MemoryStream memoryStream = new MemoryStream(buffer))
			{
				creatures.Response.Achievement.Deserialize(memoryStream, instance);
			}
			return instance;
		}

        public int func_no { get; set; }
        public int tier { get; set; }
        public int value { get; set; }

		/// <summary>
		/// Same whole-stream loop as Mail's, without list setup. An empty stream returns the
		/// instance unchanged.
		/// </summary>
		public static creatures.Response.Achievement Deserialize(Stream stream, creatures.Response.Achievement instance)
		{
            while (true)
            {
			    int keyByte = stream.ReadByte();
                if (keyByte == -1)
				    break;
                else
                    switch (keyByte)
	                {
		                case 8:
			                instance.func_no = (int)ProtocolParser.ReadUInt64(stream);
			                continue;
		                case 16:
			                instance.tier = (int)ProtocolParser.ReadUInt64(stream);
			                continue;
		                case 24:
			                instance.value = (int)ProtocolParser.ReadUInt64(stream);
			                continue;
	                }
                Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
                uint field = key.Field;
                if (field == 0U)
                    throw new InvalidDataException("Invalid field id: 0, something went wrong in the stream");
                ProtocolParser.SkipKey(stream, key);
            }
			return instance;
        }

		/// <summary>
		/// Prefix-bounded variant. The prefix is read as a 32-bit varint and added to the current
		/// Position to give the stopping point.
		/// </summary>
		public static creatures.Response.Achievement DeserializeLengthDelimited(Stream stream, creatures.Response.Achievement instance)
		{
			long limit = ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
            while (true)
            {
                if (stream.Position >= limit)
                {
                    if (stream.Position == limit)
                        break;
                    else
                        throw new InvalidOperationException("Read past max limit");
                }
                else
                {
                    int keyByte = stream.ReadByte();
                    if (keyByte == -1)
                    {
                        throw new EndOfStreamException();
                    }
                    else
                        switch (keyByte)
                        {
                            case 8:
                                instance.func_no = (int)ProtocolParser.ReadUInt64(stream);
                                continue;
                            case 16:
                                instance.tier = (int)ProtocolParser.ReadUInt64(stream);
                                continue;
                            case 24:
                                instance.value = (int)ProtocolParser.ReadUInt64(stream);
                                continue;
                        }
                    Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
                    uint field = key.Field;
                    if (field == 0U)
                        throw new InvalidDataException("Invalid field id: 0, something went wrong in the stream");
                    ProtocolParser.SkipKey(stream, key);
                    continue;
                }
            }
			return instance;
		}

		public static creatures.Response.Achievement DeserializeLength(Stream stream, int length, creatures.Response.Achievement instance)
		{
			// Stops after length bytes counted from the current Position, and throws if a value
			// runs past that point.
			long limit = stream.Position + length;
            while (true)
            {
                if (stream.Position >= limit)
                {
                    if (stream.Position == limit)
                        break;
                    else
                        throw new InvalidOperationException("Read past max limit");
                }
                else
                {
                    int keyByte = stream.ReadByte();
                    if (keyByte == -1)
                    {
                        throw new EndOfStreamException();
                    }
                    else
                        switch (keyByte)
                        {
                            case 8:
                                instance.func_no = (int)ProtocolParser.ReadUInt64(stream);
                                continue;
                            case 16:
                                instance.tier = (int)ProtocolParser.ReadUInt64(stream);
                                continue;
                            case 24:
                                instance.value = (int)ProtocolParser.ReadUInt64(stream);
                                continue;
                        }
                    Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
                    uint field = key.Field;
                    if (field == 0U)
                        throw new InvalidDataException("Invalid field id: 0, something went wrong in the stream");
                    ProtocolParser.SkipKey(stream, key);
                    continue;
                }
            }
			return instance;
		}

		/// <summary>
		/// Always writes all three fields, even when zero, so the smallest output is six bytes:
		/// three keys, each followed by a one-byte 0 varint.
		/// </summary>
		public static void Serialize(Stream stream, creatures.Response.Achievement instance)
		{
            using (MemoryStream memoryStream = new MemoryStream(0))
            {
	            stream.WriteByte(8);
	            ProtocolParser.WriteUInt64(stream, (ulong)instance.func_no);
	            stream.WriteByte(16);
	            ProtocolParser.WriteUInt64(stream, (ulong)instance.tier);
	            stream.WriteByte(24);
	            ProtocolParser.WriteUInt64(stream, (ulong)instance.value);
            }
		}

		public static byte[] SerializeToBytes(creatures.Response.Achievement instance)
		{
			byte[] result;
			using (MemoryStream memoryStream = new MemoryStream())
			{
				creatures.Response.Achievement.Serialize(memoryStream, instance);
				result = memoryStream.ToArray();
			}
			return result;
		}

		/// <summary>
		/// Length-prefixed form that the DeserializeLengthDelimited method above reads.
		/// </summary>
		public static void SerializeLengthDelimited(Stream stream, creatures.Response.Achievement instance)
		{
			byte[] buffer = creatures.Response.Achievement.SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
			stream.Write(buffer, 0, buffer.Length);
		}

	}


	[System.Serializable]
	public partial class DuelRecord
	{
		/// <summary>
		/// Field numbers 1 to 8, in the same order as the key bytes in Serialize. dateFieldID 8
		/// gives key 8 &lt;&lt; 3 | 0 = 64.
		/// </summary>
		public const int duel_idFieldID = 1;
		public const int leagueFieldID = 2;
		public const int nicknameFieldID = 3;
		public const int ladder_scoreFieldID = 4;
		public const int leader_data_idFieldID = 5;
		public const int victory_of_defeatFieldID = 6;
		public const int reward_ladder_scoreFieldID = 7;
		public const int dateFieldID = 8;

        public long duel_id { get; set; }
        public int league { get; set; }
        public string nickname { get; set; }
        public int ladder_score { get; set; }
        public int leader_data_id { get; set; }
        /// <summary>
        /// victory_of_defeat travels as a varint of the enum's integer value. Decoding casts
        /// whatever integer arrives into DuelRecord.Result without checking that it is a defined
        /// member.
        /// </summary>
        public DuelRecord.Result victory_of_defeat { get; set; }
        public int reward_ladder_score { get; set; }
        public long date { get; set; }

        public DuelRecord()
		{
		}

		/// <summary>
		/// Reads to end of stream, so the stream must hold exactly one record.
		/// </summary>
		public static creatures.Response.DuelRecord Deserialize(Stream stream)
		{
			creatures.Response.DuelRecord duelRecord = new creatures.Response.DuelRecord();
			creatures.Response.DuelRecord.Deserialize(stream, duelRecord);
			return duelRecord;
		}

		/// <summary>
		/// Reads one length-prefixed record and leaves stream after it, so a sequence of records
		/// can be read one call at a time.
		/// </summary>
		public static creatures.Response.DuelRecord DeserializeLengthDelimited(Stream stream)
		{
			creatures.Response.DuelRecord duelRecord = new creatures.Response.DuelRecord();
			creatures.Response.DuelRecord.DeserializeLengthDelimited(stream, duelRecord);
			return duelRecord;
		}

		public static creatures.Response.DuelRecord DeserializeLength(Stream stream, int length)
		{
			creatures.Response.DuelRecord duelRecord = new creatures.Response.DuelRecord();
			creatures.Response.DuelRecord.DeserializeLength(stream, length, duelRecord);
			return duelRecord;
		}

		public static creatures.Response.DuelRecord Deserialize(byte[] buffer)
		{
			creatures.Response.DuelRecord duelRecord = new creatures.Response.DuelRecord();
			using (MemoryStream memoryStream = new MemoryStream(buffer))
			{
				creatures.Response.DuelRecord.Deserialize(memoryStream, duelRecord);
			}
			return duelRecord;
		}

		public static creatures.Response.DuelRecord Deserialize(byte[] buffer, creatures.Response.DuelRecord instance)
		{
			using (MemoryStream memoryStream = new MemoryStream(buffer))
			{
				creatures.Response.DuelRecord.Deserialize(memoryStream, instance);
			}
			return instance;
		}

		/// <summary>
		/// Whole-stream loop. nickname, key 26 = 3 &lt;&lt; 3 | 2, is the only length-delimited
		/// field; every other mapped key is a varint.
		/// </summary>
		public static creatures.Response.DuelRecord Deserialize(Stream stream, creatures.Response.DuelRecord instance)
		{
            while (true)
            {
			    int keyByte = stream.ReadByte();
			    if (keyByte == -1)
				    break;

			    switch (keyByte)
			    {
			        case 8:
				        instance.duel_id = (long)ProtocolParser.ReadUInt64(stream);
				        continue;
			        case 16:
				        instance.league = (int)ProtocolParser.ReadUInt64(stream);
				        continue;
			        case 26:
				        instance.nickname = ProtocolParser.ReadString(stream);
				        continue;
			        case 32:
				        instance.ladder_score = (int)ProtocolParser.ReadUInt64(stream);
				        continue;
			        case 40:
				        instance.leader_data_id = (int)ProtocolParser.ReadUInt64(stream);
				        continue;
			        case 48:
				        // The varint is narrowed to int and then reinterpreted as the enum, so an
				        // undefined value such as 7 is stored as-is.
				        instance.victory_of_defeat = (DuelRecord.Result)((int)ProtocolParser.ReadUInt64(stream));
				        continue;
			        case 56:
				        instance.reward_ladder_score = (int)ProtocolParser.ReadUInt64(stream);
				        continue;
			        case 64:
				        instance.date = (long)ProtocolParser.ReadUInt64(stream);
				        continue;
			    }
			    Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
			    uint field = key.Field;
			    if (field == 0U)
				    throw new InvalidDataException("Invalid field id: 0, something went wrong in the stream");
			    ProtocolParser.SkipKey(stream, key);
            }
			return instance;
		}

		public static creatures.Response.DuelRecord DeserializeLengthDelimited(Stream stream, creatures.Response.DuelRecord instance)
		{
			// limit is the prefix value plus the Position reached after reading the prefix.
			long limit = ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
            while (true)
            {
                if (stream.Position >= limit)
                {
                    if (stream.Position == limit)
                        break;
                    else
                        throw new InvalidOperationException("Read past max limit");
                }
                else
                {
                    int keyByte = stream.ReadByte();
                    if (keyByte == -1)
                    {
                        throw new EndOfStreamException();
                    }
                    else
                        switch (keyByte)
                        {
                            case 8:
                                instance.duel_id = (long)ProtocolParser.ReadUInt64(stream);
                                continue;
                            case 16:
                                instance.league = (int)ProtocolParser.ReadUInt64(stream);
                                continue;
                            case 26:
                                instance.nickname = ProtocolParser.ReadString(stream);
                                continue;
                            case 32:
                                instance.ladder_score = (int)ProtocolParser.ReadUInt64(stream);
                                continue;
                            case 40:
                                instance.leader_data_id = (int)ProtocolParser.ReadUInt64(stream);
                                continue;
                            case 48:
                                instance.victory_of_defeat = (DuelRecord.Result)((int)ProtocolParser.ReadUInt64(stream));
                                continue;
                            case 56:
                                instance.reward_ladder_score = (int)ProtocolParser.ReadUInt64(stream);
                                continue;
                            case 64:
                                instance.date = (long)ProtocolParser.ReadUInt64(stream);
                                continue;
                        }
                    Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
                    uint field = key.Field;
                    if (field == 0U)
                        throw new InvalidDataException("Invalid field id: 0, something went wrong in the stream");
                    ProtocolParser.SkipKey(stream, key);
                    continue;
                }
            }
			return instance;
		}

		public static creatures.Response.DuelRecord DeserializeLength(Stream stream, int length, creatures.Response.DuelRecord instance)
		{
			// length counts bytes from the current Position; reading exactly that many ends the
			// loop, and reading more throws.
			long limit = stream.Position + length;
            while (true)
            {
                if (stream.Position >= limit)
                {
                    if (stream.Position == limit)
                        break;
                    else
                        throw new InvalidOperationException("Read past max limit");
                }
                else
                {
                    int keyByte = stream.ReadByte();
                    if (keyByte == -1)
                    {
                        throw new EndOfStreamException();
                    }
                    else
                        switch (keyByte)
                        {
                            case 8:
                                instance.duel_id = (long)ProtocolParser.ReadUInt64(stream);
                                continue;
                            case 16:
                                instance.league = (int)ProtocolParser.ReadUInt64(stream);
                                continue;
                            case 26:
                                instance.nickname = ProtocolParser.ReadString(stream);
                                continue;
                            case 32:
                                instance.ladder_score = (int)ProtocolParser.ReadUInt64(stream);
                                continue;
                            case 40:
                                instance.leader_data_id = (int)ProtocolParser.ReadUInt64(stream);
                                continue;
                            case 48:
                                instance.victory_of_defeat = (DuelRecord.Result)((int)ProtocolParser.ReadUInt64(stream));
                                continue;
                            case 56:
                                instance.reward_ladder_score = (int)ProtocolParser.ReadUInt64(stream);
                                continue;
                            case 64:
                                instance.date = (long)ProtocolParser.ReadUInt64(stream);
                                continue;
                        }
                    Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
                    uint field = key.Field;
                    if (field == 0U)
                        throw new InvalidDataException("Invalid field id: 0, something went wrong in the stream");

                    ProtocolParser.SkipKey(stream, key);
                    continue;
                }
            }
			return instance;
		}

		/// <summary>
		/// Integer fields are written unconditionally. Only nickname is checked, and its null check
		/// runs after duel_id and league are already on stream.
		/// </summary>
		public static void Serialize(Stream stream, creatures.Response.DuelRecord instance)
		{
            using (MemoryStream memoryStream = new MemoryStream(0))
            {
	            stream.WriteByte(8);
	            ProtocolParser.WriteUInt64(stream, (ulong)instance.duel_id);
	            stream.WriteByte(16);
	            ProtocolParser.WriteUInt64(stream, (ulong)instance.league);
	            if (instance.nickname == null)
		            throw new ArgumentNullException("nickname", "Required by proto specification.");
	            stream.WriteByte(26);
	            ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.nickname));
	            stream.WriteByte(32);
	            ProtocolParser.WriteUInt64(stream, (ulong)instance.ladder_score);
	            stream.WriteByte(40);
	            ProtocolParser.WriteUInt64(stream, (ulong)instance.leader_data_id);
	            stream.WriteByte(48);
	            // The enum is cast straight to ulong, so its underlying integer value is what goes
	            // on the wire.
	            ProtocolParser.WriteUInt64(stream, (ulong)instance.victory_of_defeat);
	            stream.WriteByte(56);
	            ProtocolParser.WriteUInt64(stream, (ulong)instance.reward_ladder_score);
	            stream.WriteByte(64);
	            ProtocolParser.WriteUInt64(stream, (ulong)instance.date);
            }
        }

		/// <summary>
		/// Buffers one DuelRecord encoding and returns exactly the written bytes, so a throw on a
		/// null nickname leaves no partial output for the caller.
		/// </summary>
		public static byte[] SerializeToBytes(creatures.Response.DuelRecord instance)
		{
			byte[] result;
			using (MemoryStream memoryStream = new MemoryStream())
			{
				creatures.Response.DuelRecord.Serialize(memoryStream, instance);
				result = memoryStream.ToArray();
			}
			return result;
		}
	}
    
}
}
