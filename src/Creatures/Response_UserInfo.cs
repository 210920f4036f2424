/*
 * Reads and writes a player's profile in protocol buffer wire form through SilentOrbit's
 * ProtocolParser. Both deserializers share ReadField, which dispatches on the key and either fills
 * a scalar or appends a creature read by Creature.DeserializeLengthDelimited. Serialize writes the
 * same keys back.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using SilentOrbit.ProtocolBuffers;

namespace creatures
{
	public partial class Response
	{
		/// <summary>
		/// The rest of UserInfo (Response_MyInfoAndUserInfo.cs holds its field numbers and the unbounded reads).
		/// </summary>
		public partial class UserInfo
		{
			public int user_id { get; set; }
			public string nickname { get; set; }
			public int rank { get; set; }
			public int league { get; set; }
			public int ladder_score { get; set; }
			public int win { get; set; }
			public int lose { get; set; }
			public string guild_name { get; set; }
			public int guild_mark { get; set; }
			public List<Creature> creature_list { get; set; }
			public int ranking { get; set; }
			public int leader_creature_data_id { get; set; }

			public static UserInfo DeserializeLengthDelimited(Stream stream, UserInfo instance)
			{
				return ProtocolParser.ReadMessage(stream, instance, ReadField);
			}

			/// <summary>
			/// Takes the length from the caller instead of the stream and stops at stream.Position
			/// + length. With Position 100 and length 30, it reads fields up to byte 130 and leaves
			/// the rest.
			/// </summary>
			public static UserInfo DeserializeLength(Stream stream, int length, UserInfo instance)
			{
				return ProtocolParser.ReadFields(stream, stream.Position + length, instance, ReadField);
			}

			/// <summary>
			/// Field numbers do not follow declaration order: user_id is field 11 (key 88),
			/// nickname field 1 (key 10), creature_list field 8 (key 66) and guild_mark field 12
			/// (key 96). The switch matches keys, so field order in the stream does not matter.
			/// </summary>
			static bool ReadField(Stream stream, uint key, UserInfo instance)
			{
				switch (key)
				{
				case 88: instance.user_id = (int)ProtocolParser.ReadUInt64(stream); return true;
				case 10: instance.nickname = ProtocolParser.ReadString(stream); return true;
				case 16: instance.rank = (int)ProtocolParser.ReadUInt64(stream); return true;
				case 24: instance.league = (int)ProtocolParser.ReadUInt64(stream); return true;
				case 32: instance.ladder_score = (int)ProtocolParser.ReadUInt64(stream); return true;
				case 40: instance.win = (int)ProtocolParser.ReadUInt64(stream); return true;
				case 48: instance.lose = (int)ProtocolParser.ReadUInt64(stream); return true;
				case 58: instance.guild_name = ProtocolParser.ReadString(stream); return true;
				case 96: instance.guild_mark = (int)ProtocolParser.ReadUInt64(stream); return true;
				// Each key 66 appends one nested Creature. The list is created on the first one,
				// so a player with no creatures keeps creature_list null.
				case 66: (instance.creature_list ??= new List<Creature>()).Add(Creature.DeserializeLengthDelimited(stream)); return true;
				case 72: instance.ranking = (int)ProtocolParser.ReadUInt64(stream); return true;
				case 80: instance.leader_creature_data_id = (int)ProtocolParser.ReadUInt64(stream); return true;
				}
				return false;
			}

			/// <summary>
			/// Writes in declaration order, not field-number order, so user_id (field 11) comes
			/// first. Null strings and a null creature list are left out; everything else is
			/// written even when zero.
			/// </summary>
			public static void Serialize(Stream stream, UserInfo instance)
			{
				ProtocolParser.WriteUInt32(stream, 88);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.user_id);
				if (instance.nickname != null)
				{
					ProtocolParser.WriteUInt32(stream, 10);
					ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.nickname));
				}
				ProtocolParser.WriteUInt32(stream, 16);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.rank);
				ProtocolParser.WriteUInt32(stream, 24);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.league);
				ProtocolParser.WriteUInt32(stream, 32);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.ladder_score);
				ProtocolParser.WriteUInt32(stream, 40);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.win);
				ProtocolParser.WriteUInt32(stream, 48);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.lose);
				if (instance.guild_name != null)
				{
					ProtocolParser.WriteUInt32(stream, 58);
					ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.guild_name));
				}
				ProtocolParser.WriteUInt32(stream, 96);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.guild_mark);
				if (instance.creature_list != null)
					foreach (var i in instance.creature_list)
						ProtocolParser.WriteMessage(stream, 66, i, Creature.Serialize);
				ProtocolParser.WriteUInt32(stream, 72);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.ranking);
				ProtocolParser.WriteUInt32(stream, 80);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.leader_creature_data_id);
			}
		}
	}
}
