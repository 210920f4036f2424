/*
 * Converts the event dungeon message, with a region id in field 1 and an end time in field 2,
 * between protocol buffer bytes and an EventDungeon object. The Deserialize overloads each end in
 * one of three read loops that differ only in where they stop: at the end of the stream, at a
 * length prefix read from the stream, or at a length the caller gives. Serialize writes both
 * fields every time, zero values included. The length-delimited writer puts a varint byte count in
 * front of that output.
 */
using System;
using System.IO;
using SilentOrbit.ProtocolBuffers;
namespace creatures{
	public partial class Response{
		[global::System.Serializable]
		public class EventDungeon
		{
			/// <summary>
			/// Key bytes follow field &lt;&lt; 3 | wire type, so field 1 varint is 8 and field 2
			/// varint is 16.
			/// </summary>
			public const int region_data_idFieldID = 1;
			public const int end_timeFieldID = 2;
			public int region_data_id { get; set; }
			/// <summary>
			/// Stored as signed but sent as an unsigned varint; a negative value survives the trip
			/// through the long cast.
			/// </summary>
			public long end_time { get; set; }
			public EventDungeon()
			{
			}
			/// <summary>
			/// Takes every remaining byte of the stream as this one message.
			/// </summary>
			public static creatures.Response.EventDungeon Deserialize(global::System.IO.Stream stream)
			{
				var instance = new creatures.Response.EventDungeon();
				Deserialize(stream, instance);
				return instance;
			}

			public static creatures.Response.EventDungeon DeserializeLengthDelimited(global::System.IO.Stream stream)
			{
				creatures.Response.EventDungeon instance = new creatures.Response.EventDungeon();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}

			public static creatures.Response.EventDungeon DeserializeLength(global::System.IO.Stream stream, int length)
			{
				creatures.Response.EventDungeon instance = new creatures.Response.EventDungeon();
				DeserializeLength(stream, length, instance);
				return instance;
			}

			public static creatures.Response.EventDungeon Deserialize(byte[] buffer)
			{
				var instance = new creatures.Response.EventDungeon();
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			/// <summary>
			/// Fields found in the buffer overwrite those of the given instance, and fields not
			/// present keep their current values.
			/// </summary>
			public static creatures.Response.EventDungeon Deserialize(byte[] buffer, creatures.Response.EventDungeon instance)
			{
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			public static creatures.Response.EventDungeon Deserialize(global::System.IO.Stream stream, creatures.Response.EventDungeon instance)
			{
				while (true)
				{
					int keyByte = stream.ReadByte();
					// Reaching the end of the stream is the normal end of an unframed message.
					if (keyByte == -1)
						break;
					switch (keyByte)
					{
						case 8:
						// A repeated field 1 overwrites the earlier value, so the last occurrence
						// wins.
						instance.region_data_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 16:
						instance.end_time = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
					}
			
					// Keys that don't match, including multi-byte keys for field numbers above 15,
					// are decoded and skipped, so unknown fields don't stop the read.
					var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
					if (key.Field == 0)
						throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
				}
				return instance;
			}

			public static creatures.Response.EventDungeon DeserializeLengthDelimited(global::System.IO.Stream stream, creatures.Response.EventDungeon instance)
			{
				// The prefix counts bytes from here; adding Position turns it into an absolute
				// stop offset, so the stream must report its position.
				long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
				limit += stream.Position;
				while (true)
				{
					// Exactly at the limit ends the message; past it means a value ran over the
					// declared length.
					if (stream.Position >= limit)
						if (stream.Position == limit)
							break;
						else
							throw new global::System.InvalidOperationException("Read past max limit");
			
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new global::System.IO.EndOfStreamException();
					switch (keyByte)
					{
						case 8:
						instance.region_data_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 16:
						instance.end_time = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
					}
			
					var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
					if (key.Field == 0)
						throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
				}
				return instance;
			}

			public static creatures.Response.EventDungeon DeserializeLength(global::System.IO.Stream stream, int length, creatures.Response.EventDungeon instance)
			{
				// The caller gives the byte count here. A length of 0 returns the instance
				// unchanged, and a negative length throws at once.
				long limit = stream.Position + length;
				while (true)
				{
					if (stream.Position >= limit)
						if (stream.Position == limit)
							break;
						else
							throw new global::System.InvalidOperationException("Read past max limit");
			
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new global::System.IO.EndOfStreamException();
					switch (keyByte)
					{
						case 8:
						instance.region_data_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 16:
						instance.end_time = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
					}
			
					var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
					if (key.Field == 0)
						throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
				}
				return instance;
			}
			public static void Serialize(global::System.IO.Stream stream, creatures.Response.EventDungeon instance)
			{
				using (var ms = new MemoryStream())
				{
					// Both fields are written even when zero, so the output is never empty.
					stream.WriteByte(8);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.region_data_id);
					stream.WriteByte(16);
					// For example, an end_time of 300 is written as key 16 followed by the varint
					// bytes 0xAC 0x02.
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.end_time);
				}
			}

			/// <summary>
			/// Serializes into a fresh MemoryStream and returns a copy sized to the bytes written.
			/// </summary>
			public static byte[] SerializeToBytes(creatures.Response.EventDungeon instance)
			{
				using (var ms = new MemoryStream())
				{
					Serialize(ms, instance);
					return ms.ToArray();
				}
			}

			/// <summary>
			/// Frames the message with a varint byte count for DeserializeLengthDelimited. For
			/// example, a region id of 1 and an end time of 300 give the 5-byte body 08 01 10 AC
			/// 02, so the prefix is the single byte 5.
			/// </summary>
			public static void SerializeLengthDelimited(Stream stream, creatures.Response.EventDungeon instance)
			{
				var bytes = SerializeToBytes(instance);
				ProtocolParser.WriteUInt32(stream, (uint)bytes.Length);
				stream.Write(bytes, 0, bytes.Length);
			}
		}
			
	}
	
}
