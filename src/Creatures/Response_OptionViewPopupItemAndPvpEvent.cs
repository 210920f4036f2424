/*
 * Encodes small response records in the protocol buffer wire format and decodes them back, using
 * the SilentOrbit ProtocolParser helpers for varints, strings and keys. Each record writes its
 * fields in field-number order, as a one-byte key followed by either a varint or a length-prefixed
 * UTF-8 string. The stream readers loop over keys until the stream ends. The length readers
 * instead stop at a byte limit computed from the stream position, and the byte-array readers wrap
 * a MemoryStream and hand it to the stream reader. Length-delimited writing encodes to a byte
 * array first, so that the size can be written as a varint prefix before the payload.
 */
namespace creatures
{
	public partial class Response
	{
		public partial class EventRegion
		{
			/// <summary>
			/// Writes all seven fields every time, zeros included, each as a key byte followed by
			/// the value as a varint. Nothing is length-prefixed here, so a caller embedding the
			/// record in a larger message has to use SerializeLengthDelimited.
			/// </summary>
			public static void Serialize(global::System.IO.Stream stream, creatures.Response.EventRegion instance)
			{
				using (global::System.IO.MemoryStream ms = new global::System.IO.MemoryStream(0))
				{
					// Key 8 is field 1 with wire type 0, since (1 << 3) | 0 = 8. Each following
					// key steps up by 8, so 56 is field 7.
					stream.WriteByte(8);
					// The int is sign-extended when cast to ulong. A negative value such as -1
					// becomes 0xFFFFFFFFFFFFFFFF and takes ten varint bytes, while values from 0
					// to 127 take one byte.
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.region_index);
					stream.WriteByte(16);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.action_point_bonus);
					stream.WriteByte(24);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.exp_bonus);
					stream.WriteByte(32);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.gold_bonus);
					stream.WriteByte(40);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.drop_bonus);
					stream.WriteByte(48);
					// start_time and end_time are longs, so the ulong cast keeps all 64 bits, and
					// a reader that casts back to long gets the same value.
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.start_time);
					stream.WriteByte(56);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.end_time);
				}
			}
			
			/// <summary>
			/// Collects the encoded record in a fresh MemoryStream and returns a copy of its
			/// contents through ToArray, so the array stays valid after the stream is disposed.
			/// </summary>
			public static byte[] SerializeToBytes(creatures.Response.EventRegion instance)
			{
				using (var ms = new global::System.IO.MemoryStream())
				{
					Serialize(ms, instance);
					return ms.ToArray();
				}
			}
			
			/// <summary>
			/// Writes a varint byte count and then the payload, which is the framing
			/// DeserializeLengthDelimited expects. With every field zero the body is 7 keys plus 7
			/// one-byte values, 14 bytes, so a single prefix byte of 14 is written and 15 bytes go
			/// out in total.
			/// </summary>
			public static void SerializeLengthDelimited(global::System.IO.Stream stream, creatures.Response.EventRegion instance)
			{
				// The body has to be fully encoded first, because its length must come before it
				// on the stream.
				byte[] buffer = SerializeToBytes(instance);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}
			
			/// <summary>
			/// The seven properties map to wire fields 1 through 7 in declaration order, matching
			/// keys 8 through 56 in Serialize.
			/// </summary>
			public int region_index { get; set; }
			
			public int action_point_bonus { get; set; }
			
			public int exp_bonus { get; set; }
			
			public int gold_bonus { get; set; }
			
			public int drop_bonus { get; set; }
			
			public long start_time { get; set; }
			
			public long end_time { get; set; }
			
		}
			
		/// <summary>
		/// Holds four int view settings as wire fields 1 to 4, with reading, writing and
		/// length-delimited framing in both directions.
		/// </summary>
		[global::System.Serializable]
		public class OptionView
		{
			public OptionView() {}
			/// <summary>
			/// For these varint fields the key byte is the field ID times 8; for example,
			/// popup_viewFieldID 4 gives key 32.
			/// </summary>
			public const int option_viewFieldID = 1;
			public const int info_viewFieldID = 2;
			public const int provision_viewFieldID = 3;
			public const int popup_viewFieldID = 4;
			/// <summary>
			/// Creates a new instance and reads the stream into it up to the end of the stream.
			/// </summary>
			public static creatures.Response.OptionView Deserialize(global::System.IO.Stream stream)
			{
				creatures.Response.OptionView instance = new creatures.Response.OptionView();
				Deserialize(stream, instance);
				return instance;
			}
			/// <summary>
			/// Reads a varint length prefix, then exactly that many bytes, into a new instance.
			/// </summary>
			public static creatures.Response.OptionView DeserializeLengthDelimited(global::System.IO.Stream stream)
			{
				creatures.Response.OptionView instance = new creatures.Response.OptionView();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}
			
			/// <summary>
			/// Reads exactly length bytes from the current position into a new instance. The stream
			/// must support Position.
			/// </summary>
			public static creatures.Response.OptionView DeserializeLength(global::System.IO.Stream stream, int length)
			{
				creatures.Response.OptionView instance = new creatures.Response.OptionView();
				DeserializeLength(stream, length, instance);
				return instance;
			}
			
			/// <summary>
			/// The whole buffer is read as one record, so it must hold no length prefix and nothing
			/// after the record.
			/// </summary>
			public static creatures.Response.OptionView Deserialize(byte[] buffer)
			{
				creatures.Response.OptionView instance = new creatures.Response.OptionView();
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}
			
			/// <summary>
			/// Merges the buffer's fields into an existing instance. Fields missing from the buffer
			/// keep their current values, and the same instance is returned.
			/// </summary>
			public static creatures.Response.OptionView Deserialize(byte[] buffer, creatures.Response.OptionView instance)
			{
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}
			
			/// <summary>
			/// Reads keys until ReadByte returns -1, so the record must run to the end of the
			/// stream; on a shared stream it would treat any data that follows as more fields. A
			/// field that appears twice keeps the last value read.
			/// </summary>
			public static creatures.Response.OptionView Deserialize(global::System.IO.Stream stream, creatures.Response.OptionView instance)
			{
				while (true)
				{
					// Every known key fits in one byte, so the switch can match the raw first byte
					// before any multi-byte key parsing.
					int keyByte = stream.ReadByte();
					// Here, reaching the end of the stream between fields is the normal way out of
					// the loop. In DeserializeLength it is an error.
					if (keyByte == -1)
						break;
						
					switch(keyByte)
					{
						case 8:
							// The varint is read as 64 bits and truncated to int. A negative int
							// that Serialize wrote as ten bytes therefore comes back as the same
							// negative value.
							instance.option_view = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 16:
							instance.info_view = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 24:
							instance.provision_view = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 32:
							instance.popup_view = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						// Any other byte lands here and is skipped, not stored. That includes a
						// known field number sent with a different wire type, such as key 10 for
						// field 1 as length-delimited.
						default:
							// ReadKey treats the byte already consumed as the start of the key and
							// keeps reading from the stream if the key varint is longer than one
							// byte.
							var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
							// The wire format does not allow field number 0, so getting one means
							// the reader is out of step with the data.
							if(key.Field == 0)
								throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
							// SkipKey moves past the value according to its wire type. This lets
							// fields this class does not know be ignored without ending the loop.
							global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							continue;
					}
				}
				return instance;
			}
			
			/// <summary>
			/// The prefix is read as a 32-bit varint, and that length then bounds the read through
			/// DeserializeLength.
			/// </summary>
			public static creatures.Response.OptionView DeserializeLengthDelimited(global::System.IO.Stream stream, creatures.Response.OptionView instance)
			{
				long len = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
				return DeserializeLength(stream, (int)len, instance);
			}
			
			public static creatures.Response.OptionView DeserializeLength(global::System.IO.Stream stream, int length, creatures.Response.OptionView instance)
			{
				// limit is an absolute stream position. For example, Position 10 and length 8 give
				// a limit of 18, and the loop ends cleanly only when a field ends exactly at 18.
				long limit = stream.Position + length;
				while (true)
				{
					// This check runs before each key. A field whose value runs past the limit is
					// therefore only caught after it has been read and assigned.
					if (stream.Position >= limit)
					{
						// Landing exactly on the limit ends the record. Going past it means the
						// length prefix and the field data disagree.
						if (stream.Position == limit)
							break;
						else
							throw new global::System.InvalidOperationException("Read past max limit");
					}
					// Inside the declared length, running out of stream is an error, because the
					// prefix promised more bytes.
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new global::System.IO.EndOfStreamException();
						
					switch(keyByte)
					{
						case 8:
							instance.option_view = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 16:
							instance.info_view = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 24:
							instance.provision_view = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 32:
							instance.popup_view = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						default:
							var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
							if(key.Field == 0)
								throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
							global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							continue;
					}
				}
				return instance;
			}
			
			/// <summary>
			/// Writes the four varint fields with keys 8, 16, 24 and 32, zeros included. With all
			/// values zero the record is 8 bytes.
			/// </summary>
			public static void Serialize(global::System.IO.Stream stream, creatures.Response.OptionView instance)
			{
				using (global::System.IO.MemoryStream ms = new global::System.IO.MemoryStream(0))
				{
					stream.WriteByte(8);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.option_view);
					stream.WriteByte(16);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.info_view);
					stream.WriteByte(24);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.provision_view);
					stream.WriteByte(32);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.popup_view);
				}
			}
			
			public static byte[] SerializeToBytes(creatures.Response.OptionView instance)
			{
				using (var ms = new global::System.IO.MemoryStream())
				{
					Serialize(ms, instance);
					return ms.ToArray();
				}
			}
			
			public static void SerializeLengthDelimited(global::System.IO.Stream stream, creatures.Response.OptionView instance)
			{
				byte[] buffer = SerializeToBytes(instance);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}
			
			public int option_view { get; set; }
			
			public int info_view { get; set; }
			
			public int provision_view { get; set; }
			
			public int popup_view { get; set; }
			
		}
			
		/// <summary>
		/// Holds seven fields, six varints and the url string. The url is the one length-delimited
		/// field among the records that this file writes.
		/// </summary>
		[global::System.Serializable]
		public class PopupItem
		{
			public PopupItem() {}
			public const int seqFieldID = 1;
			public const int shop_indexFieldID = 2;
			public const int popup_typeFieldID = 3;
			/// <summary>
			/// urlFieldID 4 pairs with key 34 rather than 32 because strings use wire type 2: (4
			/// &lt;&lt; 3) | 2 = 34.
			/// </summary>
			public const int urlFieldID = 4;
			public const int first_periodFieldID = 5;
			public const int second_periodFieldID = 6;
			public const int last_purchased_timeFieldID = 7;
			public static creatures.Response.PopupItem Deserialize(global::System.IO.Stream stream)
			{
				creatures.Response.PopupItem instance = new creatures.Response.PopupItem();
				Deserialize(stream, instance);
				return instance;
			}
			public static creatures.Response.PopupItem DeserializeLengthDelimited(global::System.IO.Stream stream)
			{
				creatures.Response.PopupItem instance = new creatures.Response.PopupItem();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}
			
			public static creatures.Response.PopupItem DeserializeLength(global::System.IO.Stream stream, int length)
			{
				creatures.Response.PopupItem instance = new creatures.Response.PopupItem();
				DeserializeLength(stream, length, instance);
				return instance;
			}
			
			public static creatures.Response.PopupItem Deserialize(byte[] buffer)
			{
				creatures.Response.PopupItem instance = new creatures.Response.PopupItem();
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}
			
			public static creatures.Response.PopupItem Deserialize(byte[] buffer, creatures.Response.PopupItem instance)
			{
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}
			
			public static creatures.Response.PopupItem Deserialize(global::System.IO.Stream stream, creatures.Response.PopupItem instance)
			{
				while (true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
						
					switch(keyByte)
					{
						case 8:
							instance.seq = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 16:
							instance.shop_index = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 24:
							instance.popup_type = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						// ReadString reads a varint byte count, then that many bytes, as the
						// string value.
						case 34:
							instance.url = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
							continue;
						case 40:
							instance.first_period = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 48:
							instance.second_period = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 56:
							// The 64-bit varint is cast to long, so a value written by Serialize
							// from a long comes back unchanged, negative values included.
							instance.last_purchased_time = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						default:
							var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
							if(key.Field == 0)
								throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
							global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							continue;
					}
				}
				return instance;
			}
			
			public static creatures.Response.PopupItem DeserializeLengthDelimited(global::System.IO.Stream stream, creatures.Response.PopupItem instance)
			{
				long len = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
				return DeserializeLength(stream, (int)len, instance);
			}
			
			public static creatures.Response.PopupItem DeserializeLength(global::System.IO.Stream stream, int length, creatures.Response.PopupItem instance)
			{
				long limit = stream.Position + length;
				while (true)
				{
					if (stream.Position >= limit)
					{
						if (stream.Position == limit)
							break;
						else
							throw new global::System.InvalidOperationException("Read past max limit");
					}
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new global::System.IO.EndOfStreamException();
						
					switch(keyByte)
					{
						case 8:
							instance.seq = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 16:
							instance.shop_index = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 24:
							instance.popup_type = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 34:
							instance.url = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
							continue;
						case 40:
							instance.first_period = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 48:
							instance.second_period = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 56:
							instance.last_purchased_time = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						default:
							var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
							if(key.Field == 0)
								throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
							global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							continue;
					}
				}
				return instance;
			}
			
			/// <summary>
			/// Writes the fields in order 1 to 7. The six numeric fields are always written; url is
			/// written only when it is not null.
			/// </summary>
			public static void Serialize(global::System.IO.Stream stream, creatures.Response.PopupItem instance)
			{
				using (global::System.IO.MemoryStream ms = new global::System.IO.MemoryStream(0))
				{
					stream.WriteByte(8);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.seq);
					stream.WriteByte(16);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.shop_index);
					stream.WriteByte(24);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.popup_type);
					// A null url is left out of the output entirely, so reading it back leaves url
					// at its earlier value, which is null in a fresh instance. An empty string is
					// still written, as key 34 with length 0.
					if(instance.url != null)
					{
						stream.WriteByte(34);
						// The string is turned into UTF-8 bytes, and WriteBytes writes their
						// varint length before them. For example, "ab" becomes key 34, length 2,
						// then two bytes.
						global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.url));
					}
					stream.WriteByte(40);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.first_period);
					stream.WriteByte(48);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.second_period);
					// With url null and every number zero, the whole record is 12 bytes: six keys
					// and six one-byte zeros.
					stream.WriteByte(56);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.last_purchased_time);
				}
			}
			
			public static byte[] SerializeToBytes(creatures.Response.PopupItem instance)
			{
				using (var ms = new global::System.IO.MemoryStream())
				{
					Serialize(ms, instance);
					return ms.ToArray();
				}
			}
			
			public static void SerializeLengthDelimited(global::System.IO.Stream stream, creatures.Response.PopupItem instance)
			{
				byte[] buffer = SerializeToBytes(instance);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}
			
			public int seq { get; set; }
			
			public int shop_index { get; set; }
			
			public int popup_type { get; set; }
			
			public string url { get; set; }
			
			public int first_period { get; set; }
			
			public int second_period { get; set; }
			
			public long last_purchased_time { get; set; }
			
		}
			
		/// <summary>
		/// Holds four int bonuses and a start and end time as varint fields 1 to 6, with reading
		/// and writing in the same layout as the other records.
		/// </summary>
		[global::System.Serializable]
		public class PvpEvent
		{
			public PvpEvent() {}
			/// <summary>
			/// Field IDs 1 to 6 give keys 8 to 48, because each of these fields uses wire type 0.
			/// </summary>
			public const int ladder_bonusFieldID = 1;
			public const int gold_bonusFieldID = 2;
			public const int creature_point_bonusFieldID = 3;
			public const int battle_point_bonusFieldID = 4;
			public const int start_timeFieldID = 5;
			public const int end_timeFieldID = 6;
			public static creatures.Response.PvpEvent Deserialize(global::System.IO.Stream stream)
			{
				creatures.Response.PvpEvent instance = new creatures.Response.PvpEvent();
				Deserialize(stream, instance);
				return instance;
			}
			public static creatures.Response.PvpEvent DeserializeLengthDelimited(global::System.IO.Stream stream)
			{
				creatures.Response.PvpEvent instance = new creatures.Response.PvpEvent();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}
			
			public static creatures.Response.PvpEvent DeserializeLength(global::System.IO.Stream stream, int length)
			{
				creatures.Response.PvpEvent instance = new creatures.Response.PvpEvent();
				DeserializeLength(stream, length, instance);
				return instance;
			}
			
			public static creatures.Response.PvpEvent Deserialize(byte[] buffer)
			{
				creatures.Response.PvpEvent instance = new creatures.Response.PvpEvent();
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}
			
			public static creatures.Response.PvpEvent Deserialize(byte[] buffer, creatures.Response.PvpEvent instance)
			{
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}
			
			public static creatures.Response.PvpEvent Deserialize(global::System.IO.Stream stream, creatures.Response.PvpEvent instance)
			{
				while (true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
						
					switch(keyByte)
					{
						case 8:
							instance.ladder_bonus = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 16:
							instance.gold_bonus = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 24:
							instance.creature_point_bonus = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 32:
							instance.battle_point_bonus = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 40:
							// start_time and end_time are the only 64-bit fields in this record.
							// The cast back to long undoes the ulong cast in Serialize.
							instance.start_time = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 48:
							instance.end_time = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						default:
							var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
							if(key.Field == 0)
								throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
							global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							continue;
					}
				}
				return instance;
			}
			
			public static creatures.Response.PvpEvent DeserializeLengthDelimited(global::System.IO.Stream stream, creatures.Response.PvpEvent instance)
			{
				long len = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
				return DeserializeLength(stream, (int)len, instance);
			}
			
			/// <summary>
			/// Works like the other length-bounded readers, applied to keys 8 through 48. A record
			/// of 12 bytes with all fields zero ends exactly on the limit.
			/// </summary>
			public static creatures.Response.PvpEvent DeserializeLength(global::System.IO.Stream stream, int length, creatures.Response.PvpEvent instance)
			{
				long limit = stream.Position + length;
				while (true)
				{
					if (stream.Position >= limit)
					{
						if (stream.Position == limit)
							break;
						else
							throw new global::System.InvalidOperationException("Read past max limit");
					}
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new global::System.IO.EndOfStreamException();
						
					switch(keyByte)
					{
						case 8:
							instance.ladder_bonus = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 16:
							instance.gold_bonus = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 24:
							instance.creature_point_bonus = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 32:
							instance.battle_point_bonus = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 40:
							instance.start_time = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 48:
							instance.end_time = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						default:
							var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
							if(key.Field == 0)
								throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
							global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							continue;
					}
				}
				return instance;
			}
			
			/// <summary>
			/// Writes all six fields even when they are zero, so a reader cannot tell an unset
			/// value from an explicit zero.
			/// </summary>
			public static void Serialize(global::System.IO.Stream stream, creatures.Response.PvpEvent instance)
			{
				using (global::System.IO.MemoryStream ms = new global::System.IO.MemoryStream(0))
				{
					stream.WriteByte(8);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.ladder_bonus);
					stream.WriteByte(16);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.gold_bonus);
					stream.WriteByte(24);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.creature_point_bonus);
					stream.WriteByte(32);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.battle_point_bonus);
					stream.WriteByte(40);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.start_time);
					stream.WriteByte(48);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.end_time);
				}
			}
			
			public static byte[] SerializeToBytes(creatures.Response.PvpEvent instance)
			{
				using (var ms = new global::System.IO.MemoryStream())
				{
					Serialize(ms, instance);
					return ms.ToArray();
				}
			}
			
			public static void SerializeLengthDelimited(global::System.IO.Stream stream, creatures.Response.PvpEvent instance)
			{
				byte[] buffer = SerializeToBytes(instance);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}
			
			public int ladder_bonus { get; set; }
			
			public int gold_bonus { get; set; }
			
			public int creature_point_bonus { get; set; }
			
			public int battle_point_bonus { get; set; }
			
			public long start_time { get; set; }
			
			public long end_time { get; set; }
			
		}
			
		[global::System.Serializable]
		public partial class MyCardAuthInfo
		{
			public MyCardAuthInfo() {}
			/// <summary>
			/// The three string fields use keys 10, 18 and 26, which is (n &lt;&lt; 3) | 2 for n =
			/// 1 to 3. trade_seq uses key 32, field 4 as a varint.
			/// </summary>
			public const int return_codeFieldID = 1;
			public const int return_msgFieldID = 2;
			public const int auth_codeFieldID = 3;
			public const int trade_seqFieldID = 4;
			
			/// <summary>
			/// Creates a new instance and fills it from the stream up to the end of the stream.
			/// </summary>
			public static creatures.Response.MyCardAuthInfo Deserialize(global::System.IO.Stream stream)
			{
				creatures.Response.MyCardAuthInfo instance = new creatures.Response.MyCardAuthInfo();
				Deserialize(stream, instance);
				return instance;
			}
			/// <summary>
			/// Reads a varint length prefix, then that many bytes, into a new instance.
			/// </summary>
			public static creatures.Response.MyCardAuthInfo DeserializeLengthDelimited(global::System.IO.Stream stream)
			{
				creatures.Response.MyCardAuthInfo instance = new creatures.Response.MyCardAuthInfo();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}
			
			public static creatures.Response.MyCardAuthInfo DeserializeLength(global::System.IO.Stream stream, int length)
			{
				creatures.Response.MyCardAuthInfo instance = new creatures.Response.MyCardAuthInfo();
				DeserializeLength(stream, length, instance);
				return instance;
			}
			
			/// <summary>
			/// Wraps the buffer in a MemoryStream, so the buffer must hold exactly one record with
			/// no prefix.
			/// </summary>
			public static creatures.Response.MyCardAuthInfo Deserialize(byte[] buffer)
			{
				creatures.Response.MyCardAuthInfo instance = new creatures.Response.MyCardAuthInfo();
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}
			
			public static creatures.Response.MyCardAuthInfo Deserialize(byte[] buffer, creatures.Response.MyCardAuthInfo instance)
			{
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}
			
			/// <summary>
			/// Reads key by key until the stream ends, storing the three strings and trade_seq.
			/// Unmatched keys are checked for field 0 and skipped, as in the other readers.
			/// </summary>
			public static creatures.Response.MyCardAuthInfo Deserialize(global::System.IO.Stream stream, creatures.Response.MyCardAuthInfo instance)
			{
				while (true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
						
					switch(keyByte)
					{
						// Key 10 is field 1 with wire type 2, so the value is read as a
						// length-prefixed string, not a varint.
						case 10:
							instance.return_code = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
							continue;
						case 18:
							instance.return_msg = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
							continue;
						case 26:
							instance.auth_code = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
							continue;
						// trade_seq is read as a 64-bit varint and truncated to int.
						case 32:
							instance.trade_seq = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						// A numeric key sent for one of the string fields, such as key 8, ends up
						// here and is skipped instead of assigned.
						default:
							var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
							if(key.Field == 0)
								throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
							global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							continue;
					}
				}
				return instance;
			}
			
		}
	}
}
