/*
 * Converts the raid attempt message, with remain_boss_hp in field 1 and gem_attack_id in field 2,
 * between protocol buffer bytes and a TryRaidInfo object. The Deserialize overloads create or take
 * an instance and run one of three read loops. One reads to the end of the stream, one to a byte
 * count from a varint prefix, and one to a byte count the caller gives. Serialize always writes
 * both fields, and the length-delimited writer puts the size of that output in front of it.
 */
using System;
using System.IO;
using SilentOrbit.ProtocolBuffers;
namespace creatures{
	public partial class Response{
		[global::System.Serializable]
		public class TryRaidInfo
		{
			/// <summary>
			/// Key bytes are field &lt;&lt; 3 | 0 for varints, which gives 8 and 16.
			/// </summary>
			public const int remain_boss_hpFieldID = 1;
			public const int gem_attack_idFieldID = 2;
			/// <summary>
			/// Signed but sent as an unsigned varint. A negative value such as -1 is written as ten
			/// bytes and read back as -1 through the int cast.
			/// </summary>
			public int remain_boss_hp { get; set; }
			public int gem_attack_id { get; set; }
			public TryRaidInfo()
			{
			}
			/// <summary>
			/// Reads the stream all the way to its end.
			/// </summary>
			public static creatures.Response.TryRaidInfo Deserialize(global::System.IO.Stream stream)
			{
				var instance = new creatures.Response.TryRaidInfo();
				Deserialize(stream, instance);
				return instance;
			}

			/// <summary>
			/// Expects a varint byte count in front of the message.
			/// </summary>
			public static creatures.Response.TryRaidInfo DeserializeLengthDelimited(global::System.IO.Stream stream)
			{
				creatures.Response.TryRaidInfo instance = new creatures.Response.TryRaidInfo();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}

			public static creatures.Response.TryRaidInfo DeserializeLength(global::System.IO.Stream stream, int length)
			{
				creatures.Response.TryRaidInfo instance = new creatures.Response.TryRaidInfo();
				DeserializeLength(stream, length, instance);
				return instance;
			}

			public static creatures.Response.TryRaidInfo Deserialize(byte[] buffer)
			{
				var instance = new creatures.Response.TryRaidInfo();
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			/// <summary>
			/// Overwrites the fields found and keeps the others in the given instance.
			/// </summary>
			public static creatures.Response.TryRaidInfo Deserialize(byte[] buffer, creatures.Response.TryRaidInfo instance)
			{
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			public static creatures.Response.TryRaidInfo Deserialize(global::System.IO.Stream stream, creatures.Response.TryRaidInfo instance)
			{
				while (true)
				{
					int keyByte = stream.ReadByte();
					// Reaching the end of the stream is the only normal way out here.
					if (keyByte == -1)
						break;
					switch (keyByte)
					{
						case 8:
						// A later occurrence of a field overwrites an earlier one.
						instance.remain_boss_hp = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 16:
						instance.gem_attack_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
					}
			
					// Unknown keys, even multi-byte ones, are decoded and skipped by wire type. A
					// field number of 0 means the reader has lost its place in the stream.
					var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
					if (key.Field == 0)
						throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
				}
				return instance;
			}

			public static creatures.Response.TryRaidInfo DeserializeLengthDelimited(global::System.IO.Stream stream, creatures.Response.TryRaidInfo instance)
			{
				// The prefix plus the current position gives an absolute stop offset. For example,
				// a prefix of 4 read ending at position 2 stops at 6.
				long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
				limit += stream.Position;
				while (true)
				{
					// Landing exactly on the limit ends the message; passing it means a value ran
					// across the declared boundary.
					if (stream.Position >= limit)
						if (stream.Position == limit)
							break;
						else
							throw new global::System.InvalidOperationException("Read past max limit");
			
					int keyByte = stream.ReadByte();
					// Ending before the limit is an error, because the prefix promised more bytes.
					if (keyByte == -1)
						throw new global::System.IO.EndOfStreamException();
					switch (keyByte)
					{
						case 8:
						instance.remain_boss_hp = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 16:
						instance.gem_attack_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
					}
			
					var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
					if (key.Field == 0)
						throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
				}
				return instance;
			}

			public static creatures.Response.TryRaidInfo DeserializeLength(global::System.IO.Stream stream, int length, creatures.Response.TryRaidInfo instance)
			{
				// The caller's length takes the place of the prefix. A length of 0 reads nothing,
				// and a negative one throws at once.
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
						instance.remain_boss_hp = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 16:
						instance.gem_attack_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
					}
			
					var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
					if (key.Field == 0)
						throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
				}
				return instance;
			}
			public static void Serialize(global::System.IO.Stream stream, creatures.Response.TryRaidInfo instance)
			{
				using (var ms = new MemoryStream())
				{
					// Both fields are written even when they are zero.
					stream.WriteByte(8);
					// For example, 1000 hp is written as key 8 followed by the varint 0xE8 0x07.
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.remain_boss_hp);
					stream.WriteByte(16);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.gem_attack_id);
				}
			}

			/// <summary>
			/// Returns a copy of exactly the bytes written.
			/// </summary>
			public static byte[] SerializeToBytes(creatures.Response.TryRaidInfo instance)
			{
				using (var ms = new MemoryStream())
				{
					Serialize(ms, instance);
					return ms.ToArray();
				}
			}

			/// <summary>
			/// Pairs with DeserializeLengthDelimited. For example, hp 1000 and gem id 1 give the
			/// body 08 E8 07 10 01, so the prefix is 5.
			/// </summary>
			public static void SerializeLengthDelimited(Stream stream, creatures.Response.TryRaidInfo instance)
			{
				var bytes = SerializeToBytes(instance);
				ProtocolParser.WriteUInt32(stream, (uint)bytes.Length);
				stream.Write(bytes, 0, bytes.Length);
			}
		}
			
	}
	
}
