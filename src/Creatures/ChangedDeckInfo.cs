/*
 * Reads and writes ChangedDeckInfo, a message with two integer fields, in protocol buffer wire
 * format. Each Deserialize overload either creates an instance or takes one, then fills it field
 * by field. It stops at end of stream, at a length read from a prefix, or at a length the caller
 * gives, and skips unknown fields. Serialize writes both fields, and the byte-array and
 * length-delimited writers build on it.
 */
using System;
using System.Linq;
using System.IO;
using SilentOrbit.ProtocolBuffers;

namespace creatures
{
	public partial class Response
	{
		[global::System.Serializable]
		public class ChangedDeckInfo
		{
			/// <summary>
			/// These are the field numbers on the wire. A varint key byte is the field number
			/// shifted left three bits, so field 1 gives 8 and field 2 gives 16, the values the
			/// Deserialize loops match.
			/// </summary>
			public const int deck_idFieldID = 1;
			public const int costFieldID = 2;

			public static ChangedDeckInfo Deserialize(Stream stream)
			{
				var instance = new ChangedDeckInfo();
				Deserialize(stream, instance);
				return instance;
			}

			public static ChangedDeckInfo DeserializeLengthDelimited(Stream stream)
			{
				var instance = new ChangedDeckInfo();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}

			public static ChangedDeckInfo DeserializeLength(Stream stream, int length)
			{
				var instance = new ChangedDeckInfo();
				DeserializeLength(stream, length, instance);
				return instance;
			}

			public static ChangedDeckInfo Deserialize(byte[] buffer)
			{
				var instance = new ChangedDeckInfo();
				using (var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			public static ChangedDeckInfo Deserialize(byte[] buffer, ChangedDeckInfo instance)
			{
				using (var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			public static ChangedDeckInfo Deserialize(Stream stream, ChangedDeckInfo instance)
			{
				// This reads until ReadByte returns -1, so it consumes the rest of the stream and
				// suits only a stream holding one message. A repeated field overwrites the earlier
				// value.
				while (true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
					switch (keyByte)
					{
						case 8:
							instance.deck_id = (int)ProtocolParser.ReadUInt64(stream);
							continue;
						case 16:
							instance.cost = (int)ProtocolParser.ReadUInt64(stream);
							continue;
					}

					// For any key other than 8 or 16, ReadKey decodes the full key starting from
					// the byte already read, and SkipKey skips its value by wire type.
					var key = ProtocolParser.ReadKey((byte)keyByte, stream);
					if (key.Field == 0)
						throw new InvalidDataException("Invalid field id: 0, something went wrong in the stream");
					ProtocolParser.SkipKey(stream, key);
				}
				return instance;
			}

			public static ChangedDeckInfo DeserializeLengthDelimited(Stream stream, ChangedDeckInfo instance)
			{
				// The prefix is a length counted from the current position, so adding the position
				// gives an absolute end. For example, prefix 4 read at position 0 leaves the
				// stream at 1, so the limit is 5.
				long limit = ProtocolParser.ReadUInt32(stream);
				limit += stream.Position;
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
							instance.deck_id = (int)ProtocolParser.ReadUInt64(stream);
							continue;
						case 16:
							instance.cost = (int)ProtocolParser.ReadUInt64(stream);
							continue;
					}

					var key = ProtocolParser.ReadKey((byte)keyByte, stream);
					if (key.Field == 0)
						throw new InvalidDataException("Invalid field id: 0, something went wrong in the stream");
					ProtocolParser.SkipKey(stream, key);
				}
				return instance;
			}

			public static ChangedDeckInfo DeserializeLength(Stream stream, int length, ChangedDeckInfo instance)
			{
				long limit = stream.Position + length;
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
							instance.deck_id = (int)ProtocolParser.ReadUInt64(stream);
							continue;
						case 16:
							instance.cost = (int)ProtocolParser.ReadUInt64(stream);
							continue;
					}

					var key = ProtocolParser.ReadKey((byte)keyByte, stream);
					if (key.Field == 0)
						throw new InvalidDataException("Invalid field id: 0, something went wrong in the stream");
					ProtocolParser.SkipKey(stream, key);
				}
				return instance;
			}

			public static void Serialize(Stream stream, ChangedDeckInfo instance)
			{
				using (new MemoryStream(0))
				{
					// Both fields are written even when zero, so a default instance becomes 08 00
					// 10 00, and deck_id 5 with cost 300 gives 08 05 10 AC 02. A negative int is
					// sign-extended to 64 bits and takes ten varint bytes, and the (int) cast on
					// reading restores it.
					stream.WriteByte(8);
					ProtocolParser.WriteUInt64(stream, (ulong)instance.deck_id);
					stream.WriteByte(16);
					ProtocolParser.WriteUInt64(stream, (ulong)instance.cost);
				}
			}

			public static byte[] SerializeToBytes(ChangedDeckInfo instance)
			{
				using (var ms = new MemoryStream())
				{
					Serialize(ms, instance);
					return ms.ToArray();
				}
			}

			public static void SerializeLengthDelimited(Stream stream, ChangedDeckInfo instance)
			{
				// The body is serialized first because its byte count must be written as the
				// prefix ahead of it.
				var data = SerializeToBytes(instance);
				ProtocolParser.WriteUInt32(stream, (uint)data.Length);
				stream.Write(data, 0, data.Length);
			}

			public int deck_id { get; set; }
			public int cost { get; set; }
		}
	}
}
