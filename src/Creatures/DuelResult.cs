/*
 * Reads and writes DuelResult, a twelve-field protocol buffer message, moving data between streams
 * or byte arrays and an instance. ReadField holds the key-to-field mapping. The end-of-stream
 * reader and ReadUntil both use it, and ReadUntil serves the length-delimited and length-given
 * readers with an absolute end position. Keys ReadField does not match go to SkipUnknown.
 * Serialize writes all twelve fields in field-number order, and SerializeToBytes and
 * SerializeLengthDelimited build on it.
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
		public class DuelResult
		{
			/// <summary>
			/// These numeric values are what field 2 carries on the wire. A new DuelResult holds 0,
			/// which matches no named member and is written as 0.
			/// </summary>
			public enum Result
			{
				VICTORY = 1,
				DEFEAT = 2,
				DRAW = 3,
				CANCELED = 4
			}

			public const int user_idFieldID = 1;
			public const int victory_of_defeatFieldID = 2;
			public const int mmrFieldID = 3;
			public const int ladder_scoreFieldID = 4;
			public const int leagueFieldID = 5;
			public const int winFieldID = 6;
			public const int loseFieldID = 7;
			public const int straight_winFieldID = 8;
			public const int straight_countFieldID = 9;
			public const int reward_goldFieldID = 10;
			public const int reward_cpFieldID = 11;
			public const int duel_idFieldID = 12;

			public static DuelResult Deserialize(Stream stream)
			{
				var instance = new DuelResult();
				Deserialize(stream, instance);
				return instance;
			}

			public static DuelResult DeserializeLengthDelimited(Stream stream)
			{
				var instance = new DuelResult();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}

			public static DuelResult DeserializeLength(Stream stream, int length)
			{
				var instance = new DuelResult();
				DeserializeLength(stream, length, instance);
				return instance;
			}

			public static DuelResult Deserialize(byte[] buffer)
			{
				var instance = new DuelResult();
				using (var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			public static DuelResult Deserialize(byte[] buffer, DuelResult instance)
			{
				using (var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			/// <summary>
			/// This matches single key bytes only, which covers these fields because the highest,
			/// field 12, gives 12 &lt;&lt; 3 = 96, below 128. It returns true after storing a
			/// value, and false for any other byte without reading further.
			/// </summary>
			static bool ReadField(Stream stream, int keyByte, DuelResult instance)
			{
				switch (keyByte)
				{
					case 8:
						instance.user_id = (int)ProtocolParser.ReadUInt64(stream);
						return true;
					case 16:
						// The varint is cast straight to Result, so a number outside 1 to 4 is
						// stored as it is.
						instance.victory_of_defeat = (Result)ProtocolParser.ReadUInt64(stream);
						return true;
					case 24:
						instance.mmr = (int)ProtocolParser.ReadUInt64(stream);
						return true;
					case 32:
						instance.ladder_score = (int)ProtocolParser.ReadUInt64(stream);
						return true;
					case 40:
						instance.league = (int)ProtocolParser.ReadUInt64(stream);
						return true;
					case 48:
						instance.win = (int)ProtocolParser.ReadUInt64(stream);
						return true;
					case 56:
						instance.lose = (int)ProtocolParser.ReadUInt64(stream);
						return true;
					case 64:
						instance.straight_win = ProtocolParser.ReadBool(stream);
						return true;
					case 72:
						instance.straight_count = (int)ProtocolParser.ReadUInt64(stream);
						return true;
					case 80:
						instance.reward_gold = (int)ProtocolParser.ReadUInt64(stream);
						return true;
					case 88:
						instance.reward_cp = (int)ProtocolParser.ReadUInt64(stream);
						return true;
					case 96:
						// Casting ulong to long keeps all 64 bits, so the full value survives.
						instance.duel_id = (long)ProtocolParser.ReadUInt64(stream);
						return true;
				}
				return false;
			}

			/// <summary>
			/// ReadKey decodes the whole key, which may continue past the first byte, and SkipKey
			/// then consumes the value by its wire type. Field 0 cannot appear in valid data, so it
			/// stops the parse.
			/// </summary>
			static void SkipUnknown(Stream stream, int keyByte)
			{
				var key = ProtocolParser.ReadKey((byte)keyByte, stream);
				if (key.Field == 0)
					throw new InvalidDataException("Invalid field id: 0, something went wrong in the stream");
				ProtocolParser.SkipKey(stream, key);
			}

			public static DuelResult Deserialize(Stream stream, DuelResult instance)
			{
				// This runs until end of stream, so it reads everything left. A later copy of a
				// field replaces an earlier one.
				while (true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
					if (ReadField(stream, keyByte, instance))
						continue;
					SkipUnknown(stream, keyByte);
				}
				return instance;
			}

			public static DuelResult DeserializeLengthDelimited(Stream stream, DuelResult instance)
			{
				// The current position is added to the prefix length to make an absolute limit.
				// For a prefix of 10 read starting at position 3, the one-byte prefix leaves the
				// stream at 4, so the limit is 14.
				long limit = ProtocolParser.ReadUInt32(stream);
				limit += stream.Position;
				return ReadUntil(stream, limit, instance);
			}

			public static DuelResult DeserializeLength(Stream stream, int length, DuelResult instance)
			{
				long limit = stream.Position + length;
				return ReadUntil(stream, limit, instance);
			}

			static DuelResult ReadUntil(Stream stream, long limit, DuelResult instance)
			{
				while (true)
				{
					// The loop ends only when the stream sits exactly on the limit. Being past it
					// means a field overran the message, and end of stream before it means the
					// data was cut short.
					if (stream.Position >= limit)
					{
						if (stream.Position == limit)
							break;
						throw new InvalidOperationException("Read past max limit");
					}
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new EndOfStreamException();
					if (ReadField(stream, keyByte, instance))
						continue;
					SkipUnknown(stream, keyByte);
				}
				return instance;
			}

			public static void Serialize(Stream stream, DuelResult instance)
			{
				using (new MemoryStream(0))
				{
					// Every field is written even when zero. Each key byte is field << 3, for
					// example 96 for duel_id.
					stream.WriteByte(8);
					ProtocolParser.WriteUInt64(stream, (ulong)instance.user_id);
					stream.WriteByte(16);
					ProtocolParser.WriteUInt64(stream, (ulong)(int)instance.victory_of_defeat);
					stream.WriteByte(24);
					ProtocolParser.WriteUInt64(stream, (ulong)instance.mmr);
					stream.WriteByte(32);
					ProtocolParser.WriteUInt64(stream, (ulong)instance.ladder_score);
					stream.WriteByte(40);
					ProtocolParser.WriteUInt64(stream, (ulong)instance.league);
					stream.WriteByte(48);
					ProtocolParser.WriteUInt64(stream, (ulong)instance.win);
					stream.WriteByte(56);
					ProtocolParser.WriteUInt64(stream, (ulong)instance.lose);
					stream.WriteByte(64);
					// straight_win uses the bool writer, which matches ReadBool for key 64.
					ProtocolParser.WriteBool(stream, instance.straight_win);
					stream.WriteByte(72);
					ProtocolParser.WriteUInt64(stream, (ulong)instance.straight_count);
					stream.WriteByte(80);
					ProtocolParser.WriteUInt64(stream, (ulong)instance.reward_gold);
					stream.WriteByte(88);
					ProtocolParser.WriteUInt64(stream, (ulong)instance.reward_cp);
					stream.WriteByte(96);
					ProtocolParser.WriteUInt64(stream, (ulong)instance.duel_id);
				}
			}

			public static byte[] SerializeToBytes(DuelResult instance)
			{
				using (var ms = new MemoryStream())
				{
					Serialize(ms, instance);
					return ms.ToArray();
				}
			}

			public static void SerializeLengthDelimited(Stream stream, DuelResult instance)
			{
				// The instance is serialized to a buffer first so its byte count can be written as
				// a prefix ahead of the body.
				var data = SerializeToBytes(instance);
				ProtocolParser.WriteUInt32(stream, (uint)data.Length);
				stream.Write(data, 0, data.Length);
			}

			public int user_id { get; set; }
			public Result victory_of_defeat { get; set; }
			public int mmr { get; set; }
			public int ladder_score { get; set; }
			public int league { get; set; }
			public int win { get; set; }
			public int lose { get; set; }
			public bool straight_win { get; set; }
			public int straight_count { get; set; }
			public int reward_gold { get; set; }
			public int reward_cp { get; set; }
			public long duel_id { get; set; }
		}
	}
}
