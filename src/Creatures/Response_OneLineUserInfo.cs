/*
 * Reads and writes one guild member list entry in protocol buffer wire form with SilentOrbit's
 * ProtocolParser. DeserializeLengthDelimited passes ReadField to ProtocolParser.ReadMessage, and
 * ReadField sets one property per key; Serialize writes each field as its key followed by its
 * value.
 */
using System;
using System.IO;
using System.Text;
using SilentOrbit.ProtocolBuffers;

namespace creatures
{
	public partial class Response
	{
		/// <summary>
		/// A guild member's line in the member list. Field numbers are this project's own.
		/// </summary>
		[Serializable]
		public class OneLineUserInfo
		{
			public int user_id { get; set; }
			public string nickname { get; set; }
			public int rank { get; set; }
			public int league { get; set; }
			public int guild_member_level { get; set; }
			public int leader_creature_data_id { get; set; }
			public long last_logout_time { get; set; }
			public bool guild_attended { get; set; }
			public int supported_creature_count { get; set; }
			public int received_creature_count { get; set; }

			public static OneLineUserInfo DeserializeLengthDelimited(Stream stream)
			{
				return ProtocolParser.ReadMessage(stream, new OneLineUserInfo(), ReadField);
			}

			/// <summary>
			/// Each key is the field number times 8 plus the wire type: 8 is field 1 as a varint,
			/// and 18 is field 2 as length-delimited bytes. A key not listed returns false and is
			/// left to ProtocolParser, and a field missing from the stream keeps its default.
			/// </summary>
			static bool ReadField(Stream stream, uint key, OneLineUserInfo instance)
			{
				switch (key)
				{
				// Integers travel as 64-bit varints and are cast back, so a negative int
				// round-trips: -1 is written as (ulong)-1 and reads back as -1 after the (int)
				// cast.
				case 8: instance.user_id = (int)ProtocolParser.ReadUInt64(stream); return true;
				case 18: instance.nickname = ProtocolParser.ReadString(stream); return true;
				case 24: instance.rank = (int)ProtocolParser.ReadUInt64(stream); return true;
				case 32: instance.league = (int)ProtocolParser.ReadUInt64(stream); return true;
				case 40: instance.guild_member_level = (int)ProtocolParser.ReadUInt64(stream); return true;
				case 48: instance.leader_creature_data_id = (int)ProtocolParser.ReadUInt64(stream); return true;
				case 56: instance.last_logout_time = (long)ProtocolParser.ReadUInt64(stream); return true;
				case 64: instance.guild_attended = ProtocolParser.ReadBool(stream); return true;
				case 72: instance.supported_creature_count = (int)ProtocolParser.ReadUInt64(stream); return true;
				case 80: instance.received_creature_count = (int)ProtocolParser.ReadUInt64(stream); return true;
				}
				return false;
			}

			public static void Serialize(Stream stream, OneLineUserInfo instance)
			{
				ProtocolParser.WriteUInt32(stream, 8);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.user_id);
				// A null nickname is left out entirely, so reading it back gives null rather than
				// an empty string.
				if (instance.nickname != null)
				{
					ProtocolParser.WriteUInt32(stream, 18);
					ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.nickname));
				}
				// Every number and the bool are written even when zero or false, in field-number
				// order.
				ProtocolParser.WriteUInt32(stream, 24);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.rank);
				ProtocolParser.WriteUInt32(stream, 32);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.league);
				ProtocolParser.WriteUInt32(stream, 40);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.guild_member_level);
				ProtocolParser.WriteUInt32(stream, 48);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.leader_creature_data_id);
				ProtocolParser.WriteUInt32(stream, 56);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.last_logout_time);
				ProtocolParser.WriteUInt32(stream, 64);
				ProtocolParser.WriteBool(stream, instance.guild_attended);
				ProtocolParser.WriteUInt32(stream, 72);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.supported_creature_count);
				ProtocolParser.WriteUInt32(stream, 80);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.received_creature_count);
			}
		}
	}
}
