/*
 * Reads and writes two nested Response message types in protobuf wire format through SilentOrbit's
 * ProtocolParser. Each key byte is field number shifted left by 3, OR'd with the wire type. For
 * example, 26 is field 3 with wire type 2 (length-delimited string), and 32 is field 4 with wire
 * type 0 (varint). The length-bounded readers stop at a computed limit and throw unless they end
 * exactly on it. The plain stream reader runs to end of stream. Unknown fields are skipped, and
 * field number 0 is rejected.
 */
using System;
using SilentOrbit.ProtocolBuffers;
using System.IO;
using System.Text;

namespace creatures
{
	public partial class Response
	{
        public enum UpgradeType
        {
            NORMAL_UPGRADE = 1,
            GREAT_UPGRADE = 2,
            SUPER_UPGRADE = 3,
        }

		public partial class MyCardAuthInfo
		{
			public string return_code { get; set; }

			public string return_msg { get; set; }

			public string auth_code { get; set; }

			public int trade_seq { get; set; }

			
			/// <summary>
			/// Reads a varint length prefix, then fields until the stream position reaches prefix
			/// plus start position. For example, a prefix of 5 read when the position is 1 gives a
			/// limit of 6.
			/// </summary>
			public static MyCardAuthInfo DeserializeLengthDelimited(Stream stream, MyCardAuthInfo instance)
			{
				long limit = ProtocolParser.ReadUInt32(stream);
				limit += stream.Position;
				while (stream.Position < limit)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
					{
						throw new EndOfStreamException();
					}
					// Keys 10, 18 and 26 are fields 1 to 3 as strings, and 32 is field 4 as a
					// varint. Any other key is decoded fully and skipped.
					switch (keyByte)
					{
					default:
					{
						Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						uint field = key.Field;
						// A field number of 0 is never valid in protobuf, so the read stops with
						// an exception.
						if (field == 0u)
						{
							throw new InvalidDataException("Invalid field id: 0, something went wrong in the stream");
						}
						ProtocolParser.SkipKey(stream, key);
						continue;
					}
					case 10:
						instance.return_code = ProtocolParser.ReadString(stream);
						continue;
					case 18:
						instance.return_msg = ProtocolParser.ReadString(stream);
						continue;
					case 26:
						instance.auth_code = ProtocolParser.ReadString(stream);
						continue;
					case 32:
						// The varint is read as 64 bits and truncated to int. A negative trade_seq
						// written by Serialize as a sign-extended ulong comes back unchanged.
						instance.trade_seq = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case -1:
						break;
					}
					break;
				}
				// A field that runs past the limit leaves the position beyond it, and the read
				// throws instead of returning.
				if (stream.Position == limit)
				{
					return instance;
				}
				throw new InvalidOperationException("Read past max limit");
			}

			/// <summary>
			/// Same loop as DeserializeLengthDelimited, but the caller supplies the length instead
			/// of a prefix in the stream.
			/// </summary>
			public static MyCardAuthInfo DeserializeLength(Stream stream, int length, MyCardAuthInfo instance)
			{
				long limit = stream.Position + length;
				while (stream.Position < limit)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
					{
						throw new EndOfStreamException();
					}
					switch (keyByte)
					{
					default:
					{
						Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						uint field = key.Field;
						if (field == 0u)
						{
							throw new InvalidDataException("Invalid field id: 0, something went wrong in the stream");
						}
						ProtocolParser.SkipKey(stream, key);
						continue;
					}
					case 10:
						instance.return_code = ProtocolParser.ReadString(stream);
						continue;
					case 18:
						instance.return_msg = ProtocolParser.ReadString(stream);
						continue;
					case 26:
						instance.auth_code = ProtocolParser.ReadString(stream);
						continue;
					case 32:
						instance.trade_seq = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case -1:
						break;
					}
					break;
				}
				if (stream.Position == limit)
				{
					return instance;
				}
				throw new InvalidOperationException("Read past max limit");
			}

			/// <summary>
			/// Writes straight into the given stream; the local MemoryStream is not written to.
			/// </summary>
			public static void Serialize(Stream stream, MyCardAuthInfo instance)
			{
				using (MemoryStream memoryStream = new MemoryStream())
				{
					// Null strings are left out, so they stay null when read back.
					if (instance.return_code != null)
					{
						stream.WriteByte(10);
						ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.return_code));
					}
					if (instance.return_msg != null)
					{
						stream.WriteByte(18);
						ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.return_msg));
					}
					if (instance.auth_code != null)
					{
						stream.WriteByte(26);
						ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.auth_code));
					}
					// trade_seq is always written, even when it is 0.
					stream.WriteByte(32);
					ProtocolParser.WriteUInt64(stream, (ulong)instance.trade_seq);
				}
			}
			
			public static byte[] SerializeToBytes(MyCardAuthInfo instance)
			{
				using (MemoryStream memoryStream = new MemoryStream())
				{
					Response.MyCardAuthInfo.Serialize(memoryStream, instance);
					return memoryStream.ToArray();
				}
			}

			/// <summary>
			/// Serializes to a buffer first so its byte count can be written as the varint prefix
			/// that DeserializeLengthDelimited expects.
			/// </summary>
			public static void SerializeLengthDelimited(Stream stream, MyCardAuthInfo instance)
			{
				byte[] buffer = SerializeToBytes(instance);
				ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}
		}


		[global::System.Serializable]
		public class EventQuest
		{
			/// <summary>
			/// Field numbers matching the key bytes below, e.g. remain_time is 4 and uses key 32 (4
			/// shifted left by 3, wire type 0).
			/// </summary>
			public const int event_seqFieldID = 1;

			public const int tierFieldID = 2;

			public const int valueFieldID = 3;

			public const int remain_timeFieldID = 4;

			public int event_seq { get; set; }

			public int tier { get; set; }

			public int value { get; set; }

			public long remain_time { get; set; }
			
			
			public static EventQuest Deserialize(Stream stream)
			{
				EventQuest eventQuest = new EventQuest();
				Response.EventQuest.Deserialize(stream, eventQuest);
				return eventQuest;
			}

			public static EventQuest DeserializeLengthDelimited(Stream stream)
			{
				EventQuest eventQuest = new EventQuest();
				Response.EventQuest.DeserializeLengthDelimited(stream, eventQuest);
				return eventQuest;
			}

			public static EventQuest DeserializeLength(Stream stream, int length)
			{
				EventQuest eventQuest = new EventQuest();
				Response.EventQuest.DeserializeLength(stream, length, eventQuest);
				return eventQuest;
			}

			public static EventQuest Deserialize(byte[] buffer)
			{
				EventQuest eventQuest = new EventQuest();
				using (MemoryStream memoryStream = new MemoryStream(buffer))
				{
					Response.EventQuest.Deserialize(memoryStream, eventQuest);
				}
				return eventQuest;
			}

			/// <summary>
			/// Fills the supplied instance and returns it.
			/// </summary>
			public static EventQuest Deserialize(byte[] buffer, EventQuest instance)
			{
				using (MemoryStream memoryStream = new MemoryStream(buffer))
				{
					EventQuest eventQuest = Response.EventQuest.Deserialize(memoryStream, instance);
				}
				return instance;
			}

			/// <summary>
			/// Reads until ReadByte returns -1, so it expects the stream to hold exactly one
			/// message with no length prefix.
			/// </summary>
			public static EventQuest Deserialize(Stream stream, EventQuest instance)
			{
				while (true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
					{
						break;
					}
					switch (keyByte)
					{
					default:
					{
						Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						uint field = key.Field;
						if (field == 0u)
						{
							throw new InvalidDataException("Invalid field id: 0, something went wrong in the stream");
						}
						ProtocolParser.SkipKey(stream, key);
						continue;
					}
					case 8:
						instance.event_seq = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 16:
						instance.tier = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 24:
						instance.value = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 32:
						// remain_time keeps the full 64 bits, while the other three fields are
						// truncated to int.
						instance.remain_time = (long)ProtocolParser.ReadUInt64(stream);
						continue;
					}
				}
				return instance;
			}

			public static EventQuest DeserializeLengthDelimited(Stream stream, EventQuest instance)
			{
				long limit = ProtocolParser.ReadUInt32(stream);
				limit += stream.Position;
				while (stream.Position < limit)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
					{
						throw new EndOfStreamException();
					}
					switch (keyByte)
					{
					default:
					{
						Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						uint field = key.Field;
						if (field == 0u)
						{
							throw new InvalidDataException("Invalid field id: 0, something went wrong in the stream");
						}
						ProtocolParser.SkipKey(stream, key);
						continue;
					}
					case 8:
						instance.event_seq = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 16:
						instance.tier = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 24:
						instance.value = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 32:
						instance.remain_time = (long)ProtocolParser.ReadUInt64(stream);
						continue;
					case -1:
						break;
					}
					break;
				}
				if (stream.Position == limit)
				{
					return instance;
				}
				throw new InvalidOperationException("Read past max limit");
			}

			public static EventQuest DeserializeLength(Stream stream, int length, EventQuest instance)
			{
				long limit = stream.Position + length;
				while (stream.Position < limit)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
					{
						throw new EndOfStreamException();
					}
					switch (keyByte)
					{
					default:
					{
						Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						uint field = key.Field;
						if (field == 0u)
						{
							throw new InvalidDataException("Invalid field id: 0, something went wrong in the stream");
						}
						ProtocolParser.SkipKey(stream, key);
						continue;
					}
					case 8:
						instance.event_seq = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 16:
						instance.tier = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 24:
						instance.value = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 32:
						instance.remain_time = (long)ProtocolParser.ReadUInt64(stream);
						continue;
					case -1:
						break;
					}
					break;
				}
				if (stream.Position == limit)
				{
					return instance;
				}
				throw new InvalidOperationException("Read past max limit");
			}

			public static void Serialize(Stream stream, EventQuest instance)
			{
				using (MemoryStream memoryStream = new MemoryStream())
				{
					// All four fields are written every time, including zeros.
					stream.WriteByte(8);
					ProtocolParser.WriteUInt64(stream, (ulong)instance.event_seq);
					stream.WriteByte(16);
					ProtocolParser.WriteUInt64(stream, (ulong)instance.tier);
					stream.WriteByte(24);
					ProtocolParser.WriteUInt64(stream, (ulong)instance.value);
					stream.WriteByte(32);
					ProtocolParser.WriteUInt64(stream, (ulong)instance.remain_time);
				}
			}

			public static byte[] SerializeToBytes(EventQuest instance)
			{
				using (MemoryStream memoryStream = new MemoryStream())
				{
					Response.EventQuest.Serialize(memoryStream, instance);
					return memoryStream.ToArray();
				}
			}

			/// <summary>
			/// The length prefix is the byte count of the SerializeToBytes output. For example,
			/// four one-byte keys with single-byte varint values give a prefix of 8.
			/// </summary>
			public static void SerializeLengthDelimited(Stream stream, EventQuest instance)
			{
				byte[] buffer = EventQuest.SerializeToBytes(instance);
				ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}
		}
	}
}
