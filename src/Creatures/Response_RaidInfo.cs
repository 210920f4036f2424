/*
 * Reads and writes a guild raid and its members in protocol buffer wire form through SilentOrbit's
 * ProtocolParser. RaidInfo.ReadField fills scalar fields and appends to two repeated fields:
 * donator nicknames, and nested members read through RaidMemberInfo.DeserializeLengthDelimited.
 * RaidInfo.Serialize writes the members back through ProtocolParser.WriteMessage with
 * RaidMemberInfo.Serialize. Both types use the same key rule, the field number times 8 plus the
 * wire type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using SilentOrbit.ProtocolBuffers;

namespace creatures
{
	public partial class Response
	{
		/// <summary>
		/// A guild raid; remain_time is in seconds. Field numbers are this project's own.
		/// </summary>
		[Serializable]
		public class RaidInfo
		{
			/// <summary>
			/// Only Summoning is named; state keeps whatever number the stream holds, including the
			/// default 0 when field 13 (key 104) is absent.
			/// </summary>
			public enum RaidState
			{
				Summoning = 1,
			}

			public long raid_id { get; set; }
			public int raid_data_id { get; set; }
			public int boss_data_id { get; set; }
			public int boss_level { get; set; }
			public int boss_hp { get; set; }
			/// <summary>
			/// remain_time and limited_remain_time are sent as varints and cast to long, so a
			/// negative value survives the round trip.
			/// </summary>
			public long remain_time { get; set; }
			public long limited_remain_time { get; set; }
			public int trying_raid_user_count { get; set; }
			public int donation_count { get; set; }
			public List<string> donator_nickname { get; set; }
			public int history_size { get; set; }
			public int raid_point { get; set; }
			public RaidState state { get; set; }
			public List<RaidMemberInfo> members { get; set; }

			public static RaidInfo DeserializeLengthDelimited(Stream stream)
			{
				return DeserializeLengthDelimited(stream, new RaidInfo());
			}

			/// <summary>
			/// Fills the given instance rather than a new one. ReadField only sets fields whose
			/// keys appear, so others keep their old values, and nicknames and members are added to
			/// any lists the instance already holds.
			/// </summary>
			public static RaidInfo DeserializeLengthDelimited(Stream stream, RaidInfo instance)
			{
				return ProtocolParser.ReadMessage(stream, instance, ReadField);
			}

			static bool ReadField(Stream stream, uint key, RaidInfo instance)
			{
				switch (key)
				{
				case 8: instance.raid_id = (long)ProtocolParser.ReadUInt64(stream); return true;
				case 16: instance.raid_data_id = (int)ProtocolParser.ReadUInt64(stream); return true;
				case 24: instance.boss_data_id = (int)ProtocolParser.ReadUInt64(stream); return true;
				case 32: instance.boss_level = (int)ProtocolParser.ReadUInt64(stream); return true;
				case 40: instance.boss_hp = (int)ProtocolParser.ReadUInt64(stream); return true;
				case 48: instance.remain_time = (long)ProtocolParser.ReadUInt64(stream); return true;
				case 56: instance.limited_remain_time = (long)ProtocolParser.ReadUInt64(stream); return true;
				case 64: instance.trying_raid_user_count = (int)ProtocolParser.ReadUInt64(stream); return true;
				case 72: instance.donation_count = (int)ProtocolParser.ReadUInt64(stream); return true;
				// Key 82 is field 10 as length-delimited bytes. Each occurrence appends one name,
				// and the list is created only on the first one, so a raid with no donators leaves
				// donator_nickname null, not empty.
				case 82: (instance.donator_nickname ??= new List<string>()).Add(ProtocolParser.ReadString(stream)); return true;
				case 88: instance.history_size = (int)ProtocolParser.ReadUInt64(stream); return true;
				case 96: instance.raid_point = (int)ProtocolParser.ReadUInt64(stream); return true;
				case 104: instance.state = (RaidState)ProtocolParser.ReadUInt64(stream); return true;
				// Key 114 is field 14 as a nested message; each occurrence is read as one
				// RaidMemberInfo and appended in stream order.
				case 114: (instance.members ??= new List<RaidMemberInfo>()).Add(RaidMemberInfo.DeserializeLengthDelimited(stream)); return true;
				}
				return false;
			}

			public static void Serialize(Stream stream, RaidInfo instance)
			{
				ProtocolParser.WriteUInt32(stream, 8);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.raid_id);
				ProtocolParser.WriteUInt32(stream, 16);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.raid_data_id);
				ProtocolParser.WriteUInt32(stream, 24);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.boss_data_id);
				ProtocolParser.WriteUInt32(stream, 32);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.boss_level);
				ProtocolParser.WriteUInt32(stream, 40);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.boss_hp);
				ProtocolParser.WriteUInt32(stream, 48);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.remain_time);
				ProtocolParser.WriteUInt32(stream, 56);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.limited_remain_time);
				ProtocolParser.WriteUInt32(stream, 64);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.trying_raid_user_count);
				ProtocolParser.WriteUInt32(stream, 72);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.donation_count);
				// Each name gets its own key 82 before its bytes, and a null list writes nothing.
				// Entries must be non-null, since Encoding.UTF8.GetBytes throws
				// ArgumentNullException on a null string.
				if (instance.donator_nickname != null)
					foreach (var i in instance.donator_nickname)
					{
						ProtocolParser.WriteUInt32(stream, 82);
						ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(i));
					}
				ProtocolParser.WriteUInt32(stream, 88);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.history_size);
				ProtocolParser.WriteUInt32(stream, 96);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.raid_point);
				ProtocolParser.WriteUInt32(stream, 104);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.state);
				if (instance.members != null)
					foreach (var i in instance.members)
						ProtocolParser.WriteMessage(stream, 114, i, RaidMemberInfo.Serialize);
			}
		}

		/// <summary>
		/// One member's part in a raid; damage_grade 0 to 3 is the S, A, B or C rank.
		/// </summary>
		[Serializable]
		public class RaidMemberInfo
		{
			public int user_id { get; set; }
			public string nickname { get; set; }
			public int rank { get; set; }
			public int leader_creature_data_id { get; set; }
			public int attack_count { get; set; }
			public int damage { get; set; }
			public int damage_grade { get; set; }
			public bool donated_creature { get; set; }

			/// <summary>
			/// Reads one member as a length-delimited message; RaidInfo.ReadField calls it for key
			/// 114.
			/// </summary>
			public static RaidMemberInfo DeserializeLengthDelimited(Stream stream)
			{
				return ProtocolParser.ReadMessage(stream, new RaidMemberInfo(), ReadField);
			}

			/// <summary>
			/// Same key layout as OneLineUserInfo up to key 64: 8 is field 1 as a varint, and 18 is
			/// field 2 as bytes. Unlisted keys return false.
			/// </summary>
			static bool ReadField(Stream stream, uint key, RaidMemberInfo instance)
			{
				switch (key)
				{
				case 8: instance.user_id = (int)ProtocolParser.ReadUInt64(stream); return true;
				case 18: instance.nickname = ProtocolParser.ReadString(stream); return true;
				case 24: instance.rank = (int)ProtocolParser.ReadUInt64(stream); return true;
				case 32: instance.leader_creature_data_id = (int)ProtocolParser.ReadUInt64(stream); return true;
				case 40: instance.attack_count = (int)ProtocolParser.ReadUInt64(stream); return true;
				// The (int) cast keeps only the low 32 bits, so a wire value of 4294967297 (2^32 +
				// 1) becomes 1.
				case 48: instance.damage = (int)ProtocolParser.ReadUInt64(stream); return true;
				case 56: instance.damage_grade = (int)ProtocolParser.ReadUInt64(stream); return true;
				case 64: instance.donated_creature = ProtocolParser.ReadBool(stream); return true;
				}
				return false;
			}

			/// <summary>
			/// Writes every field except a null nickname, in field-number order, with no outer key
			/// or length; RaidInfo.Serialize adds those through WriteMessage.
			/// </summary>
			public static void Serialize(Stream stream, RaidMemberInfo instance)
			{
				ProtocolParser.WriteUInt32(stream, 8);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.user_id);
				if (instance.nickname != null)
				{
					ProtocolParser.WriteUInt32(stream, 18);
					ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.nickname));
				}
				ProtocolParser.WriteUInt32(stream, 24);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.rank);
				ProtocolParser.WriteUInt32(stream, 32);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.leader_creature_data_id);
				ProtocolParser.WriteUInt32(stream, 40);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.attack_count);
				ProtocolParser.WriteUInt32(stream, 48);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.damage);
				ProtocolParser.WriteUInt32(stream, 56);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.damage_grade);
				ProtocolParser.WriteUInt32(stream, 64);
				ProtocolParser.WriteBool(stream, instance.donated_creature);
			}
		}
	}
}
