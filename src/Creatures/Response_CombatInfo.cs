/*
 * Converts the combat result message between protocol buffer bytes and a CombatInfo object that
 * holds two lists of integer ids and an optional nested Creature. Each Deserialize overload
 * creates or takes an instance and runs one of three read loops. One loop reads to the end of the
 * stream, one reads to a byte count from a varint prefix, and one reads to a byte count the caller
 * gives. Each loop matches known key bytes directly and hands any other key to the parser to be
 * skipped. Serialize writes fields 1 to 3 in order, and builds the nested creature in a scratch
 * buffer so its byte length can be written in front of it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SilentOrbit.ProtocolBuffers;
namespace creatures{
	public partial class Response{
		[global::System.Serializable]
		public class CombatInfo
		{
			/// <summary>
			/// A key byte is field &lt;&lt; 3 | wire type. So field 1 varint gives 8, field 2
			/// varint gives 16, and field 3 length-delimited gives 26, which are the values the
			/// switch statements match.
			/// </summary>
			public const int area_data_idsFieldID = 1;
			public const int dropped_creatureFieldID = 2;
			public const int friend_leader_creatureFieldID = 3;
			public CombatInfo()
			{
			}
			/// <summary>
			/// Reads the rest of the stream as one message, so nothing else may follow it in the
			/// same stream.
			/// </summary>
			public static creatures.Response.CombatInfo Deserialize(global::System.IO.Stream stream)
			{
				var instance = new creatures.Response.CombatInfo();
				Deserialize(stream, instance);
				return instance;
			}

			/// <summary>
			/// Expects a varint byte count in front of the message, as SerializeLengthDelimited
			/// writes it.
			/// </summary>
			public static creatures.Response.CombatInfo DeserializeLengthDelimited(global::System.IO.Stream stream)
			{
				creatures.Response.CombatInfo instance = new creatures.Response.CombatInfo();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}

			public static creatures.Response.CombatInfo DeserializeLength(global::System.IO.Stream stream, int length)
			{
				creatures.Response.CombatInfo instance = new creatures.Response.CombatInfo();
				DeserializeLength(stream, length, instance);
				return instance;
			}

			/// <summary>
			/// Wraps the whole array in a MemoryStream, so the entire buffer is taken as one
			/// message.
			/// </summary>
			public static creatures.Response.CombatInfo Deserialize(byte[] buffer)
			{
				var instance = new creatures.Response.CombatInfo();
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			/// <summary>
			/// Fills an existing instance. List values from the buffer are added after any already
			/// present, and an existing friend creature is merged into rather than replaced.
			/// </summary>
			public static creatures.Response.CombatInfo Deserialize(byte[] buffer, creatures.Response.CombatInfo instance)
			{
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			public static creatures.Response.CombatInfo Deserialize(global::System.IO.Stream stream, creatures.Response.CombatInfo instance)
			{
				// The lists are created here, so every Deserialize call hands back non-null lists,
				// empty when the message has no such field.
				if(instance.area_data_ids == null)
					instance.area_data_ids = new List<int>();
				if(instance.dropped_creature == null)
					instance.dropped_creature = new List<int>();
				while (true)
				{
					// ReadByte returns -1 only at the end of the stream, which is the only normal
					// way out of this loop.
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
					switch (keyByte)
					{
						case 8:
							// Each key 8 adds one element. The varint is cut to its low 32 bits,
							// so a negative id that Serialize wrote as a ten-byte varint comes
							// back as the same int.
							instance.area_data_ids.Add((int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream));
							continue;
						case 16:
							instance.dropped_creature.Add((int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream));
							continue;
						case 26:
						// A second field 3 in the data is merged into the creature already read
						// instead of replacing it.
						if(instance.friend_leader_creature == null)
							instance.friend_leader_creature = global::creatures.Creature.DeserializeLengthDelimited(stream);
						else
							global::creatures.Creature.DeserializeLengthDelimited(stream, instance.friend_leader_creature);
							continue;
					}
			
					// Any other byte may begin a multi-byte key. ReadKey finishes decoding it and
					// SkipKey discards its value by wire type, so unknown fields are ignored.
					var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
					// Field 0 is not a legal protocol buffer field number, so seeing it means the
					// reader has lost its place in the stream.
					if (key.Field == 0)
						throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
				}
				return instance;
			}

			public static creatures.Response.CombatInfo DeserializeLengthDelimited(global::System.IO.Stream stream, creatures.Response.CombatInfo instance)
			{
				if(instance.area_data_ids == null)
					instance.area_data_ids = new List<int>();
				if(instance.dropped_creature == null)
					instance.dropped_creature = new List<int>();
				// The length prefix is added to the current position to get an absolute end
				// offset, so the stream must report its Position. For example, a prefix of 5 that
				// ends at position 10 gives a limit of 15.
				long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
				limit += stream.Position;
				while (true)
				{
					// Landing exactly on the limit ends the message; going past it means a field
					// value ran over the declared length.
					if (stream.Position >= limit)
						if (stream.Position == limit)
							break;
						else
							throw new global::System.InvalidOperationException("Read past max limit");
			
					int keyByte = stream.ReadByte();
					// Unlike the unbounded reader, running out of bytes here is an error, because
					// the prefix promised more.
					if (keyByte == -1)
						throw new global::System.IO.EndOfStreamException();
					switch (keyByte)
					{
						case 8:
							instance.area_data_ids.Add((int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream));
							continue;
						case 16:
							instance.dropped_creature.Add((int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream));
							continue;
						case 26:
						if(instance.friend_leader_creature == null)
							instance.friend_leader_creature = global::creatures.Creature.DeserializeLengthDelimited(stream);
						else
							global::creatures.Creature.DeserializeLengthDelimited(stream, instance.friend_leader_creature);
							continue;
					}
			
					var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
					if (key.Field == 0)
						throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
				}
				return instance;
			}

			public static creatures.Response.CombatInfo DeserializeLength(global::System.IO.Stream stream, int length, creatures.Response.CombatInfo instance)
			{
				if(instance.area_data_ids == null)
					instance.area_data_ids = new List<int>();
				if(instance.dropped_creature == null)
					instance.dropped_creature = new List<int>();
				// Works like the length-delimited reader, except the byte count comes from the
				// caller. A length of 0 reads nothing, and a negative length throws at once.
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
							instance.area_data_ids.Add((int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream));
							continue;
						case 16:
							instance.dropped_creature.Add((int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream));
							continue;
						case 26:
						if(instance.friend_leader_creature == null)
							instance.friend_leader_creature = global::creatures.Creature.DeserializeLengthDelimited(stream);
						else
							global::creatures.Creature.DeserializeLengthDelimited(stream, instance.friend_leader_creature);
							continue;
					}
			
					var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
					if (key.Field == 0)
						throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
				}
				return instance;
			}
			public static void Serialize(global::System.IO.Stream stream, creatures.Response.CombatInfo instance)
			{
				// The MemoryStream is only a scratch buffer for the nested creature; list values
				// go straight to the output stream.
				using (var ms = new MemoryStream())
				{
					// A null list is skipped and an empty list writes nothing, so both read back
					// as an empty list.
					if(instance.area_data_ids != null)
					{
						foreach(var instance_area_data_ids_item in instance.area_data_ids)
						{
							stream.WriteByte(8);
							// A negative int cast to ulong becomes a very large value. For
							// example, -1 becomes 0xFFFFFFFFFFFFFFFF and takes ten varint bytes.
							global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance_area_data_ids_item);
						}
					}
					if(instance.dropped_creature != null)
					{
						foreach(var instance_dropped_creature_item in instance.dropped_creature)
						{
							stream.WriteByte(16);
							global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance_dropped_creature_item);
						}
					}
					if(instance.friend_leader_creature != null)
					{
						stream.WriteByte(26);
						// Clears the scratch buffer before the creature is written into it.
						ms.SetLength(0);
						global::creatures.Creature.Serialize(ms, instance.friend_leader_creature);
						// The nested message has to be written in full first, so that its byte
						// count is known for the length prefix.
						var msLen = (uint)ms.Length;
						global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msLen);
						// GetBuffer returns the underlying array, which can be longer than the
						// data, so only msLen bytes are copied.
						stream.Write(ms.GetBuffer(), 0, (int)msLen);
					}
				}
			}

			/// <summary>
			/// Writes into a fresh MemoryStream and returns a copy of exactly the bytes written.
			/// </summary>
			public static byte[] SerializeToBytes(creatures.Response.CombatInfo instance)
			{
				using (var ms = new MemoryStream())
				{
					Serialize(ms, instance);
					return ms.ToArray();
				}
			}

			/// <summary>
			/// Writes a varint byte count and then the message, the framing the
			/// DeserializeLengthDelimited overloads read.
			/// </summary>
			public static void SerializeLengthDelimited(Stream stream, creatures.Response.CombatInfo instance)
			{
				var bytes = SerializeToBytes(instance);
				ProtocolParser.WriteUInt32(stream, (uint)bytes.Length);
				stream.Write(bytes, 0, bytes.Length);
			}

		/// <summary>
		/// Never null after a Deserialize call. It can be null on a new instance, and Serialize
		/// treats that as empty.
		/// </summary>
		public List<int> area_data_ids { get; set; }

		public List<int> dropped_creature { get; set; }

		public global::creatures.Creature friend_leader_creature { get; set; }
		}
			
	}
	
}
