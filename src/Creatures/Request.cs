/*
 * Turns a client request into protocol-buffer bytes and back, using the SilentOrbit
 * ProtocolParser. Each nested class holds one sub-message, with the same three members: a
 * ReadField switch, a Serialize that writes key and value pairs, and a DeserializeLengthDelimited
 * for reading it inside a parent. Request.Serialize writes the top-level fields and hands each
 * sub-message to WriteMessage with that class's Serialize. Request.ReadField calls the matching
 * DeserializeLengthDelimited. SerializeToBytes and Deserialize wrap the whole message in a
 * MemoryStream, so the same class encodes on one side and decodes on the other.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using SilentOrbit.ProtocolBuffers;

namespace creatures
{
	/// <summary>
	/// A client-to-server message. The client fills only the fields its command needs; scalars are
	/// always written, strings, messages and lists only when set. The field numbers are this
	/// project's own: the client and the server stand-in share this class.
	/// </summary>
	[Serializable]
	public class Request
	{
		/// <summary>
		/// Saved as an int in the account file, so the numbers must stay.
		/// </summary>
		public enum SnsType
		{
			GUEST = 0,
			FACEBOOK = 1,
			GOOGLE = 2,
		}

		/// <summary>
		/// Values are written as their enum numbers, so CHANNEL_CHAT goes out as 1. An unset
		/// ChatType is 0, which has no name here, and is still written as 0.
		/// </summary>
		public enum ChatType
		{
			CHANNEL_CHAT = 1,
			GEM_CHAT = 2,
			GUILD_CHAT = 3,
		}

		/// <summary>
		/// Sent in serial (normally 1) with the answer to a friend's match invitation.
		/// </summary>
		public enum MatchingMode
		{
			FRIEND = 2,
		}

		public enum SearchType
		{
			Recommendation = 1,
			Naming = 2,
			Ranking = 3,
		}

		/// <summary>
		/// Account is the only nested message sent under key 26 of Request. Every other nested
		/// class follows the same three-member pattern.
		/// </summary>
		[Serializable]
		public class Account
		{
			public string email { get; set; }
			public string sns_id { get; set; }
			public SnsType sns_type { get; set; }
			public string device_model { get; set; }
			public StoreCode store_code { get; set; }

			/// <summary>
			/// The library's ReadMessage reads the nested message's length first. It then passes
			/// each key inside that length to ReadField, filling the fresh Account it was given.
			/// </summary>
			public static Account DeserializeLengthDelimited(Stream stream)
			{
				return ProtocolParser.ReadMessage(stream, new Account(), ReadField);
			}

			/// <summary>
			/// Each key packs field number and wire type as field &lt;&lt; 3 | type. Type 0 is a
			/// varint and type 2 is a length-delimited value. For example, 24 = 3 &lt;&lt; 3 | 0 is
			/// field 3 as a varint, and 34 = 4 &lt;&lt; 3 | 2 is field 4 as a string. False for any
			/// other key hands that key back to ProtocolParser.
			/// </summary>
			static bool ReadField(Stream stream, uint key, Account instance)
			{
				switch (key)
				{
				case 10: instance.email = ProtocolParser.ReadString(stream); return true;
				case 18: instance.sns_id = ProtocolParser.ReadString(stream); return true;
				// The varint is cast straight to the enum with no range check, so a value of 7
				// becomes (SnsType)7 even though no member has that number.
				case 24: instance.sns_type = (SnsType)ProtocolParser.ReadUInt64(stream); return true;
				case 34: instance.device_model = ProtocolParser.ReadString(stream); return true;
				case 40: instance.store_code = (StoreCode)ProtocolParser.ReadUInt64(stream); return true;
				}
				return false;
			}

			/// <summary>
			/// Writes only key and value pairs, in ascending field number, and no length of its
			/// own. A field left null is absent on the wire and reads back as null. An empty string
			/// is still written, as a key with zero length.
			/// </summary>
			public static void Serialize(Stream stream, Account instance)
			{
				if (instance.email != null)
				{
					ProtocolParser.WriteUInt32(stream, 10);
					ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.email));
				}
				if (instance.sns_id != null)
				{
					ProtocolParser.WriteUInt32(stream, 18);
					ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.sns_id));
				}
				// sns_type has no null test, so an account left at GUEST (0) still writes key 24
				// followed by 0.
				ProtocolParser.WriteUInt32(stream, 24);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.sns_type);
				if (instance.device_model != null)
				{
					ProtocolParser.WriteUInt32(stream, 34);
					ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.device_model));
				}
				ProtocolParser.WriteUInt32(stream, 40);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.store_code);
			}
		}

		[Serializable]
		public class ArenaLoginInfo
		{
			public int user_id { get; set; }
			public int duel_id { get; set; }

			public static ArenaLoginInfo DeserializeLengthDelimited(Stream stream)
			{
				return ProtocolParser.ReadMessage(stream, new ArenaLoginInfo(), ReadField);
			}

			static bool ReadField(Stream stream, uint key, ArenaLoginInfo instance)
			{
				switch (key)
				{
				// The varint is read as a ulong and cast down to int, keeping the low 32 bits. A
				// value written from -1 therefore comes back as -1 in C#'s default unchecked
				// context.
				case 8: instance.user_id = (int)ProtocolParser.ReadUInt64(stream); return true;
				case 16: instance.duel_id = (int)ProtocolParser.ReadUInt64(stream); return true;
				}
				return false;
			}

			public static void Serialize(Stream stream, ArenaLoginInfo instance)
			{
				// (ulong) on a negative int sign-extends, so -1 becomes 18446744073709551615. The
				// protocol-buffer varint for that value takes ten bytes, compared with one byte
				// for 0 to 127.
				ProtocolParser.WriteUInt32(stream, 8);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.user_id);
				ProtocolParser.WriteUInt32(stream, 16);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.duel_id);
			}
		}

		/// <summary>
		/// receipt_code and signature_data are the store's purchase receipt, for the server to verify.
		/// </summary>
		[Serializable]
		public class BuyItemInfo
		{
			/// <summary>
			/// Every int here is written even when 0, so the receiver sees 0 for fields the
			/// purchase did not set. Reading alone cannot tell a missing field from a zero one.
			/// </summary>
			public int shop_data_id { get; set; }
			public int vip_order_id { get; set; }
			public string receipt_code { get; set; }
			public string signature_data { get; set; }
			public StoreCode store_code { get; set; }
			public int popup_seq { get; set; }
			public int base_creature_id { get; set; }
			public int feed_creature_id { get; set; }
			public int user_id { get; set; }
			public string change_name { get; set; }

			public static BuyItemInfo DeserializeLengthDelimited(Stream stream)
			{
				return ProtocolParser.ReadMessage(stream, new BuyItemInfo(), ReadField);
			}

			static bool ReadField(Stream stream, uint key, BuyItemInfo instance)
			{
				switch (key)
				{
				case 8: instance.shop_data_id = (int)ProtocolParser.ReadUInt64(stream); return true;
				case 16: instance.vip_order_id = (int)ProtocolParser.ReadUInt64(stream); return true;
				case 26: instance.receipt_code = ProtocolParser.ReadString(stream); return true;
				case 34: instance.signature_data = ProtocolParser.ReadString(stream); return true;
				case 40: instance.store_code = (StoreCode)ProtocolParser.ReadUInt64(stream); return true;
				case 48: instance.popup_seq = (int)ProtocolParser.ReadUInt64(stream); return true;
				case 56: instance.base_creature_id = (int)ProtocolParser.ReadUInt64(stream); return true;
				case 64: instance.feed_creature_id = (int)ProtocolParser.ReadUInt64(stream); return true;
				case 72: instance.user_id = (int)ProtocolParser.ReadUInt64(stream); return true;
				// 82 = 10 << 3 | 2, so change_name is field 10 as a length-delimited UTF-8 string.
				case 82: instance.change_name = ProtocolParser.ReadString(stream); return true;
				}
				return false;
			}

			public static void Serialize(Stream stream, BuyItemInfo instance)
			{
				ProtocolParser.WriteUInt32(stream, 8);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.shop_data_id);
				ProtocolParser.WriteUInt32(stream, 16);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.vip_order_id);
				if (instance.receipt_code != null)
				{
					ProtocolParser.WriteUInt32(stream, 26);
					// The string is encoded to UTF-8 first, so its length on the wire is counted
					// in bytes, not characters. A two-byte character counts as 2.
					ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.receipt_code));
				}
				if (instance.signature_data != null)
				{
					ProtocolParser.WriteUInt32(stream, 34);
					ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.signature_data));
				}
				ProtocolParser.WriteUInt32(stream, 40);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.store_code);
				ProtocolParser.WriteUInt32(stream, 48);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.popup_seq);
				ProtocolParser.WriteUInt32(stream, 56);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.base_creature_id);
				ProtocolParser.WriteUInt32(stream, 64);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.feed_creature_id);
				ProtocolParser.WriteUInt32(stream, 72);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.user_id);
				if (instance.change_name != null)
				{
					ProtocolParser.WriteUInt32(stream, 82);
					ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.change_name));
				}
			}
		}

		[Serializable]
		public class ChangedGuildSetting
		{
			public bool auto_joining { get; set; }
			public int guild_mark { get; set; }
			public int rank_condition { get; set; }
			public int ladder_score_condition { get; set; }

			public static ChangedGuildSetting DeserializeLengthDelimited(Stream stream)
			{
				return ProtocolParser.ReadMessage(stream, new ChangedGuildSetting(), ReadField);
			}

			static bool ReadField(Stream stream, uint key, ChangedGuildSetting instance)
			{
				switch (key)
				{
				// ReadBool and WriteBool carry the flag as varint field 1 (key 8).
				case 8: instance.auto_joining = ProtocolParser.ReadBool(stream); return true;
				case 16: instance.guild_mark = (int)ProtocolParser.ReadUInt64(stream); return true;
				case 24: instance.rank_condition = (int)ProtocolParser.ReadUInt64(stream); return true;
				case 32: instance.ladder_score_condition = (int)ProtocolParser.ReadUInt64(stream); return true;
				}
				return false;
			}

			public static void Serialize(Stream stream, ChangedGuildSetting instance)
			{
				ProtocolParser.WriteUInt32(stream, 8);
				ProtocolParser.WriteBool(stream, instance.auto_joining);
				ProtocolParser.WriteUInt32(stream, 16);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.guild_mark);
				ProtocolParser.WriteUInt32(stream, 24);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.rank_condition);
				ProtocolParser.WriteUInt32(stream, 32);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.ladder_score_condition);
			}
		}

		[Serializable]
		public class Cheat
		{
			/// <summary>
			/// The type is sent as its number under key 8. The other four ints are written whether
			/// or not that type uses them.
			/// </summary>
			public enum CheatType
			{
				Creature = 1,
				Gem = 2,
				Gold = 3,
				Ap = 4,
				Bp = 5,
				Cp = 6,
				LadderScore = 7,
				Rank = 8,
				ClearDungeon = 9,
			}

			public CheatType type { get; set; }
			public int value { get; set; }
			public int creature_level { get; set; }
			public int upgrade_level { get; set; }
			public int skill_level { get; set; }

			public static Cheat DeserializeLengthDelimited(Stream stream)
			{
				return ProtocolParser.ReadMessage(stream, new Cheat(), ReadField);
			}

			static bool ReadField(Stream stream, uint key, Cheat instance)
			{
				switch (key)
				{
				// If key 8 appears more than once, each assignment overwrites the last, so the
				// final occurrence wins. The same holds for every single-valued field in this
				// file.
				case 8: instance.type = (CheatType)ProtocolParser.ReadUInt64(stream); return true;
				case 16: instance.value = (int)ProtocolParser.ReadUInt64(stream); return true;
				case 24: instance.creature_level = (int)ProtocolParser.ReadUInt64(stream); return true;
				case 32: instance.upgrade_level = (int)ProtocolParser.ReadUInt64(stream); return true;
				case 40: instance.skill_level = (int)ProtocolParser.ReadUInt64(stream); return true;
				}
				return false;
			}

			public static void Serialize(Stream stream, Cheat instance)
			{
				ProtocolParser.WriteUInt32(stream, 8);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.type);
				ProtocolParser.WriteUInt32(stream, 16);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.value);
				ProtocolParser.WriteUInt32(stream, 24);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.creature_level);
				ProtocolParser.WriteUInt32(stream, 32);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.upgrade_level);
				ProtocolParser.WriteUInt32(stream, 40);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.skill_level);
			}
		}

		[Serializable]
		public class Dungeon
		{
			public int region_id { get; set; }
			public int dungeon_id { get; set; }
			public int dungeon_type { get; set; }
			public int friend_user_id { get; set; }

			public static Dungeon DeserializeLengthDelimited(Stream stream)
			{
				return ProtocolParser.ReadMessage(stream, new Dungeon(), ReadField);
			}

			static bool ReadField(Stream stream, uint key, Dungeon instance)
			{
				switch (key)
				{
				case 8: instance.region_id = (int)ProtocolParser.ReadUInt64(stream); return true;
				case 16: instance.dungeon_id = (int)ProtocolParser.ReadUInt64(stream); return true;
				case 24: instance.dungeon_type = (int)ProtocolParser.ReadUInt64(stream); return true;
				case 32: instance.friend_user_id = (int)ProtocolParser.ReadUInt64(stream); return true;
				}
				return false;
			}

			public static void Serialize(Stream stream, Dungeon instance)
			{
				ProtocolParser.WriteUInt32(stream, 8);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.region_id);
				ProtocolParser.WriteUInt32(stream, 16);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.dungeon_id);
				ProtocolParser.WriteUInt32(stream, 24);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.dungeon_type);
				ProtocolParser.WriteUInt32(stream, 32);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.friend_user_id);
			}
		}

		[Serializable]
		public class Guest
		{
			public int base_user_id { get; set; }
			public string sns_id { get; set; }

			public static Guest DeserializeLengthDelimited(Stream stream)
			{
				return ProtocolParser.ReadMessage(stream, new Guest(), ReadField);
			}

			static bool ReadField(Stream stream, uint key, Guest instance)
			{
				switch (key)
				{
				case 8: instance.base_user_id = (int)ProtocolParser.ReadUInt64(stream); return true;
				case 18: instance.sns_id = ProtocolParser.ReadString(stream); return true;
				}
				return false;
			}

			public static void Serialize(Stream stream, Guest instance)
			{
				ProtocolParser.WriteUInt32(stream, 8);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.base_user_id);
				if (instance.sns_id != null)
				{
					ProtocolParser.WriteUInt32(stream, 18);
					ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.sns_id));
				}
			}
		}

		[Serializable]
		public class InitUser
		{
			public string nickname { get; set; }
			public int selected_creature { get; set; }

			public static InitUser DeserializeLengthDelimited(Stream stream)
			{
				return ProtocolParser.ReadMessage(stream, new InitUser(), ReadField);
			}

			static bool ReadField(Stream stream, uint key, InitUser instance)
			{
				switch (key)
				{
				case 10: instance.nickname = ProtocolParser.ReadString(stream); return true;
				case 16: instance.selected_creature = (int)ProtocolParser.ReadUInt64(stream); return true;
				}
				return false;
			}

			public static void Serialize(Stream stream, InitUser instance)
			{
				if (instance.nickname != null)
				{
					ProtocolParser.WriteUInt32(stream, 10);
					ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.nickname));
				}
				ProtocolParser.WriteUInt32(stream, 16);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.selected_creature);
			}
		}

		[Serializable]
		public class ReplayInfo
		{
			public long duel_id { get; set; }
			public string ment { get; set; }
			public string nickname { get; set; }
			public int reward_ladder_score { get; set; }
			public byte[] snapshot { get; set; }

			public static ReplayInfo DeserializeLengthDelimited(Stream stream)
			{
				return ProtocolParser.ReadMessage(stream, new ReplayInfo(), ReadField);
			}

			static bool ReadField(Stream stream, uint key, ReplayInfo instance)
			{
				switch (key)
				{
				// duel_id is a long, read through ulong and cast back. Negative values survive the
				// round trip just as the int fields do.
				case 8: instance.duel_id = (long)ProtocolParser.ReadUInt64(stream); return true;
				case 18: instance.ment = ProtocolParser.ReadString(stream); return true;
				case 26: instance.nickname = ProtocolParser.ReadString(stream); return true;
				case 32: instance.reward_ladder_score = (int)ProtocolParser.ReadUInt64(stream); return true;
				// snapshot is kept as raw bytes with no text decoding. Serialize writes it without
				// any UTF-8 step.
				case 42: instance.snapshot = ProtocolParser.ReadBytes(stream); return true;
				}
				return false;
			}

			public static void Serialize(Stream stream, ReplayInfo instance)
			{
				ProtocolParser.WriteUInt32(stream, 8);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.duel_id);
				if (instance.ment != null)
				{
					ProtocolParser.WriteUInt32(stream, 18);
					ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.ment));
				}
				if (instance.nickname != null)
				{
					ProtocolParser.WriteUInt32(stream, 26);
					ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.nickname));
				}
				ProtocolParser.WriteUInt32(stream, 32);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.reward_ladder_score);
				if (instance.snapshot != null)
				{
					ProtocolParser.WriteUInt32(stream, 42);
					// Unlike the strings above, the byte array is written as is. A zero-length
					// array is still written, as key 42 with length 0.
					ProtocolParser.WriteBytes(stream, instance.snapshot);
				}
			}
		}

		[Serializable]
		public class SearchGuild
		{
			public SearchType type { get; set; }
			public string like_name { get; set; }

			public static SearchGuild DeserializeLengthDelimited(Stream stream)
			{
				return ProtocolParser.ReadMessage(stream, new SearchGuild(), ReadField);
			}

			static bool ReadField(Stream stream, uint key, SearchGuild instance)
			{
				switch (key)
				{
				case 8: instance.type = (SearchType)ProtocolParser.ReadUInt64(stream); return true;
				case 18: instance.like_name = ProtocolParser.ReadString(stream); return true;
				}
				return false;
			}

			public static void Serialize(Stream stream, SearchGuild instance)
			{
				ProtocolParser.WriteUInt32(stream, 8);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.type);
				if (instance.like_name != null)
				{
					ProtocolParser.WriteUInt32(stream, 18);
					ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.like_name));
				}
			}
		}

		/// <summary>
		/// The board a reconnecting opponent is rebuilt from: both troops in formation order.
		/// </summary>
		[Serializable]
		public class SimpleSnapshot
		{
			public int random_count { get; set; }
			public int skill_table_index { get; set; }
			public int sync_serial { get; set; }
			public List<int> field_skill_position { get; set; }
			public List<Object> objects { get; set; }
			public List<Creature> blue_troop { get; set; }
			public List<Creature> red_troop { get; set; }

			public static SimpleSnapshot DeserializeLengthDelimited(Stream stream)
			{
				return ProtocolParser.ReadMessage(stream, new SimpleSnapshot(), ReadField);
			}

			/// <summary>
			/// Four of these fields repeat. Each occurrence of their key adds one element, so a
			/// list with three entries is sent as three separate keys.
			/// </summary>
			static bool ReadField(Stream stream, uint key, SimpleSnapshot instance)
			{
				switch (key)
				{
				case 8: instance.random_count = (int)ProtocolParser.ReadUInt64(stream); return true;
				case 16: instance.skill_table_index = (int)ProtocolParser.ReadUInt64(stream); return true;
				case 24: instance.sync_serial = (int)ProtocolParser.ReadUInt64(stream); return true;
				// ??= creates the list on the first element only. Positions 5 then 9 arrive as two
				// key-32 entries and build [5, 9] in arrival order.
				case 32: (instance.field_skill_position ??= new List<int>()).Add((int)ProtocolParser.ReadUInt64(stream)); return true;
				case 42: (instance.objects ??= new List<Object>()).Add(Object.DeserializeLengthDelimited(stream)); return true;
				case 50: (instance.blue_troop ??= new List<Creature>()).Add(Creature.DeserializeLengthDelimited(stream)); return true;
				case 58: (instance.red_troop ??= new List<Creature>()).Add(Creature.DeserializeLengthDelimited(stream)); return true;
				}
				return false;
			}

			public static void Serialize(Stream stream, SimpleSnapshot instance)
			{
				ProtocolParser.WriteUInt32(stream, 8);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.random_count);
				ProtocolParser.WriteUInt32(stream, 16);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.skill_table_index);
				ProtocolParser.WriteUInt32(stream, 24);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.sync_serial);
				// A null or empty list writes nothing. Either one therefore reads back as null,
				// not as an empty list, so readers of these fields must test for null.
				if (instance.field_skill_position != null)
					foreach (var i in instance.field_skill_position)
					{
						ProtocolParser.WriteUInt32(stream, 32);
						ProtocolParser.WriteUInt64(stream, (ulong)i);
					}
				if (instance.objects != null)
					foreach (var i in instance.objects)
						ProtocolParser.WriteMessage(stream, 42, i, Object.Serialize);
				if (instance.blue_troop != null)
					foreach (var i in instance.blue_troop)
						ProtocolParser.WriteMessage(stream, 50, i, Creature.Serialize);
				if (instance.red_troop != null)
					foreach (var i in instance.red_troop)
						ProtocolParser.WriteMessage(stream, 58, i, Creature.Serialize);
			}
		}

		[Serializable]
		public class SupportCreatureInfo
		{
			public int target_user_id { get; set; }
			public long chat_id { get; set; }
			public List<int> creature_ids { get; set; }

			public static SupportCreatureInfo DeserializeLengthDelimited(Stream stream)
			{
				return ProtocolParser.ReadMessage(stream, new SupportCreatureInfo(), ReadField);
			}

			static bool ReadField(Stream stream, uint key, SupportCreatureInfo instance)
			{
				switch (key)
				{
				case 8: instance.target_user_id = (int)ProtocolParser.ReadUInt64(stream); return true;
				case 16: instance.chat_id = (long)ProtocolParser.ReadUInt64(stream); return true;
				// creature_ids uses the same one-key-per-element form as the snapshot lists. An
				// unsent list stays null.
				case 24: (instance.creature_ids ??= new List<int>()).Add((int)ProtocolParser.ReadUInt64(stream)); return true;
				}
				return false;
			}

			public static void Serialize(Stream stream, SupportCreatureInfo instance)
			{
				ProtocolParser.WriteUInt32(stream, 8);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.target_user_id);
				ProtocolParser.WriteUInt32(stream, 16);
				ProtocolParser.WriteUInt64(stream, (ulong)instance.chat_id);
				if (instance.creature_ids != null)
					foreach (var i in instance.creature_ids)
					{
						ProtocolParser.WriteUInt32(stream, 24);
						ProtocolParser.WriteUInt64(stream, (ulong)i);
					}
			}
		}

		/// <summary>
		/// The top-level fields cover every command, and one request fills only those its command
		/// needs. Because scalars are always written, a chat request still carries raid_id 0,
		/// damage 0 and the rest.
		/// </summary>
		public int serial { get; set; }
		public string version { get; set; }
		public Account account_info { get; set; }
		public int user_id { get; set; }
		public string auth_id { get; set; }
		public int guild_id { get; set; }
		public long chat_id { get; set; }
		public bool reject { get; set; }
		public string chat_ment { get; set; }
		public ChatType chat_type { get; set; }
		public string guild_name { get; set; }
		public string changed_guild_notice { get; set; }
		public ChangedGuildSetting changed_guild_setting { get; set; }
		public int changed_level { get; set; }
		public SearchGuild search_guild { get; set; }
		public long raid_id { get; set; }
		public int raid_history_index { get; set; }
		public int damage { get; set; }
		public int creature_id { get; set; }
		public List<int> creature_list { get; set; }
		public int feed_id { get; set; }
		public bool creature_lock { get; set; }
		public List<int> formation { get; set; }
		public long mail_id { get; set; }
		public Dungeon dungeon_info { get; set; }
		public int event_dungeon_type { get; set; }
		public int region_id { get; set; }
		public int tutorial_index { get; set; }
		public InitUser init_user { get; set; }
		public ulong facebook_id { get; set; }
		public List<ulong> facebook_ids { get; set; }
		public bool friendly_match { get; set; }
		public bool tutorial_match { get; set; }
		public bool top_ranking { get; set; }
		public int achieve_func { get; set; }
		public int quest_func { get; set; }
		public int event_seq { get; set; }
		public long duel_id { get; set; }
		public ReplayInfo replay_info { get; set; }
		public BuyItemInfo buy_item_info { get; set; }
		public SupportCreatureInfo support_creature_info { get; set; }
		public string guest_serial { get; set; }
		public Guest guest_info { get; set; }
		public string sns_id { get; set; }
		public SnsType sns_type { get; set; }
		public ArenaLoginInfo arena_login_info { get; set; }
		public Command command { get; set; }
		public SyncCheck sync_check { get; set; }
		public SimpleSnapshot simple_snapshot { get; set; }
		public Cheat cheat { get; set; }

		/// <summary>
		/// The top-level message has no length prefix. ReadFields is given buffer.Length and reads
		/// keys until the whole buffer is used up.
		/// </summary>
		public static Request Deserialize(byte[] buffer)
		{
			using (var stream = new MemoryStream(buffer))
				return ProtocolParser.ReadFields(stream, buffer.Length, new Request(), ReadField);
		}

		/// <summary>
		/// From field 16 on, the key no longer fits in seven bits. For example, 128 = 16 &lt;&lt; 3
		/// | 0 and 402 = 50 &lt;&lt; 3 | 2, so these keys take two varint bytes on the wire.
		/// </summary>
		static bool ReadField(Stream stream, uint key, Request instance)
		{
			switch (key)
			{
			case 8: instance.serial = (int)ProtocolParser.ReadUInt64(stream); return true;
			case 18: instance.version = ProtocolParser.ReadString(stream); return true;
			case 26: instance.account_info = Account.DeserializeLengthDelimited(stream); return true;
			case 32: instance.user_id = (int)ProtocolParser.ReadUInt64(stream); return true;
			case 42: instance.auth_id = ProtocolParser.ReadString(stream); return true;
			case 48: instance.guild_id = (int)ProtocolParser.ReadUInt64(stream); return true;
			case 56: instance.chat_id = (long)ProtocolParser.ReadUInt64(stream); return true;
			case 64: instance.reject = ProtocolParser.ReadBool(stream); return true;
			case 74: instance.chat_ment = ProtocolParser.ReadString(stream); return true;
			case 80: instance.chat_type = (ChatType)ProtocolParser.ReadUInt64(stream); return true;
			case 90: instance.guild_name = ProtocolParser.ReadString(stream); return true;
			case 98: instance.changed_guild_notice = ProtocolParser.ReadString(stream); return true;
			case 106: instance.changed_guild_setting = ChangedGuildSetting.DeserializeLengthDelimited(stream); return true;
			case 112: instance.changed_level = (int)ProtocolParser.ReadUInt64(stream); return true;
			case 122: instance.search_guild = SearchGuild.DeserializeLengthDelimited(stream); return true;
			case 128: instance.raid_id = (long)ProtocolParser.ReadUInt64(stream); return true;
			case 136: instance.raid_history_index = (int)ProtocolParser.ReadUInt64(stream); return true;
			case 144: instance.damage = (int)ProtocolParser.ReadUInt64(stream); return true;
			case 152: instance.creature_id = (int)ProtocolParser.ReadUInt64(stream); return true;
			// creature_list and formation repeat like the snapshot lists. Three creatures arrive
			// as three key-160 entries and are appended in order.
			case 160: (instance.creature_list ??= new List<int>()).Add((int)ProtocolParser.ReadUInt64(stream)); return true;
			case 168: instance.feed_id = (int)ProtocolParser.ReadUInt64(stream); return true;
			case 176: instance.creature_lock = ProtocolParser.ReadBool(stream); return true;
			case 184: (instance.formation ??= new List<int>()).Add((int)ProtocolParser.ReadUInt64(stream)); return true;
			case 192: instance.mail_id = (long)ProtocolParser.ReadUInt64(stream); return true;
			case 202: instance.dungeon_info = Dungeon.DeserializeLengthDelimited(stream); return true;
			case 208: instance.event_dungeon_type = (int)ProtocolParser.ReadUInt64(stream); return true;
			case 216: instance.region_id = (int)ProtocolParser.ReadUInt64(stream); return true;
			case 224: instance.tutorial_index = (int)ProtocolParser.ReadUInt64(stream); return true;
			case 234: instance.init_user = InitUser.DeserializeLengthDelimited(stream); return true;
			// facebook_id is already a ulong, so it needs no cast either when read or when
			// written.
			case 240: instance.facebook_id = ProtocolParser.ReadUInt64(stream); return true;
			case 248: (instance.facebook_ids ??= new List<ulong>()).Add(ProtocolParser.ReadUInt64(stream)); return true;
			case 256: instance.friendly_match = ProtocolParser.ReadBool(stream); return true;
			case 264: instance.tutorial_match = ProtocolParser.ReadBool(stream); return true;
			case 272: instance.top_ranking = ProtocolParser.ReadBool(stream); return true;
			case 280: instance.achieve_func = (int)ProtocolParser.ReadUInt64(stream); return true;
			case 288: instance.quest_func = (int)ProtocolParser.ReadUInt64(stream); return true;
			case 296: instance.event_seq = (int)ProtocolParser.ReadUInt64(stream); return true;
			case 304: instance.duel_id = (long)ProtocolParser.ReadUInt64(stream); return true;
			case 314: instance.replay_info = ReplayInfo.DeserializeLengthDelimited(stream); return true;
			case 322: instance.buy_item_info = BuyItemInfo.DeserializeLengthDelimited(stream); return true;
			case 330: instance.support_creature_info = SupportCreatureInfo.DeserializeLengthDelimited(stream); return true;
			case 338: instance.guest_serial = ProtocolParser.ReadString(stream); return true;
			case 346: instance.guest_info = Guest.DeserializeLengthDelimited(stream); return true;
			case 354: instance.sns_id = ProtocolParser.ReadString(stream); return true;
			case 360: instance.sns_type = (SnsType)ProtocolParser.ReadUInt64(stream); return true;
			case 370: instance.arena_login_info = ArenaLoginInfo.DeserializeLengthDelimited(stream); return true;
			case 378: instance.command = Command.DeserializeLengthDelimited(stream); return true;
			case 386: instance.sync_check = SyncCheck.DeserializeLengthDelimited(stream); return true;
			case 394: instance.simple_snapshot = SimpleSnapshot.DeserializeLengthDelimited(stream); return true;
			case 402: instance.cheat = Cheat.DeserializeLengthDelimited(stream); return true;
			}
			return false;
		}

		/// <summary>
		/// Fields are written in ascending field number, 8 through 402. ReadField accepts them in
		/// any order, so the order matters only when comparing bytes.
		/// </summary>
		public static void Serialize(Stream stream, Request instance)
		{
			ProtocolParser.WriteUInt32(stream, 8);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.serial);
			if (instance.version != null)
			{
				ProtocolParser.WriteUInt32(stream, 18);
				ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.version));
			}
			// Each nested message goes through WriteMessage with its key and its class's
			// Serialize. The matching DeserializeLengthDelimited reads it back.
			ProtocolParser.WriteMessage(stream, 26, instance.account_info, Account.Serialize);
			ProtocolParser.WriteUInt32(stream, 32);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.user_id);
			if (instance.auth_id != null)
			{
				ProtocolParser.WriteUInt32(stream, 42);
				ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.auth_id));
			}
			ProtocolParser.WriteUInt32(stream, 48);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.guild_id);
			ProtocolParser.WriteUInt32(stream, 56);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.chat_id);
			ProtocolParser.WriteUInt32(stream, 64);
			ProtocolParser.WriteBool(stream, instance.reject);
			if (instance.chat_ment != null)
			{
				ProtocolParser.WriteUInt32(stream, 74);
				ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.chat_ment));
			}
			ProtocolParser.WriteUInt32(stream, 80);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.chat_type);
			if (instance.guild_name != null)
			{
				ProtocolParser.WriteUInt32(stream, 90);
				ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.guild_name));
			}
			if (instance.changed_guild_notice != null)
			{
				ProtocolParser.WriteUInt32(stream, 98);
				ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.changed_guild_notice));
			}
			ProtocolParser.WriteMessage(stream, 106, instance.changed_guild_setting, ChangedGuildSetting.Serialize);
			ProtocolParser.WriteUInt32(stream, 112);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.changed_level);
			ProtocolParser.WriteMessage(stream, 122, instance.search_guild, SearchGuild.Serialize);
			ProtocolParser.WriteUInt32(stream, 128);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.raid_id);
			ProtocolParser.WriteUInt32(stream, 136);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.raid_history_index);
			ProtocolParser.WriteUInt32(stream, 144);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.damage);
			ProtocolParser.WriteUInt32(stream, 152);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.creature_id);
			if (instance.creature_list != null)
				foreach (var i in instance.creature_list)
				{
					ProtocolParser.WriteUInt32(stream, 160);
					ProtocolParser.WriteUInt64(stream, (ulong)i);
				}
			ProtocolParser.WriteUInt32(stream, 168);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.feed_id);
			ProtocolParser.WriteUInt32(stream, 176);
			ProtocolParser.WriteBool(stream, instance.creature_lock);
			if (instance.formation != null)
				foreach (var i in instance.formation)
				{
					ProtocolParser.WriteUInt32(stream, 184);
					ProtocolParser.WriteUInt64(stream, (ulong)i);
				}
			ProtocolParser.WriteUInt32(stream, 192);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.mail_id);
			ProtocolParser.WriteMessage(stream, 202, instance.dungeon_info, Dungeon.Serialize);
			ProtocolParser.WriteUInt32(stream, 208);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.event_dungeon_type);
			ProtocolParser.WriteUInt32(stream, 216);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.region_id);
			ProtocolParser.WriteUInt32(stream, 224);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.tutorial_index);
			ProtocolParser.WriteMessage(stream, 234, instance.init_user, InitUser.Serialize);
			ProtocolParser.WriteUInt32(stream, 240);
			// The id is written as an unsigned 64-bit varint with no sign handling.
			ProtocolParser.WriteUInt64(stream, instance.facebook_id);
			if (instance.facebook_ids != null)
				foreach (var i in instance.facebook_ids)
				{
					ProtocolParser.WriteUInt32(stream, 248);
					ProtocolParser.WriteUInt64(stream, i);
				}
			ProtocolParser.WriteUInt32(stream, 256);
			ProtocolParser.WriteBool(stream, instance.friendly_match);
			ProtocolParser.WriteUInt32(stream, 264);
			ProtocolParser.WriteBool(stream, instance.tutorial_match);
			ProtocolParser.WriteUInt32(stream, 272);
			ProtocolParser.WriteBool(stream, instance.top_ranking);
			ProtocolParser.WriteUInt32(stream, 280);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.achieve_func);
			ProtocolParser.WriteUInt32(stream, 288);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.quest_func);
			ProtocolParser.WriteUInt32(stream, 296);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.event_seq);
			ProtocolParser.WriteUInt32(stream, 304);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.duel_id);
			ProtocolParser.WriteMessage(stream, 314, instance.replay_info, ReplayInfo.Serialize);
			ProtocolParser.WriteMessage(stream, 322, instance.buy_item_info, BuyItemInfo.Serialize);
			ProtocolParser.WriteMessage(stream, 330, instance.support_creature_info, SupportCreatureInfo.Serialize);
			if (instance.guest_serial != null)
			{
				ProtocolParser.WriteUInt32(stream, 338);
				ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.guest_serial));
			}
			ProtocolParser.WriteMessage(stream, 346, instance.guest_info, Guest.Serialize);
			if (instance.sns_id != null)
			{
				ProtocolParser.WriteUInt32(stream, 354);
				ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.sns_id));
			}
			ProtocolParser.WriteUInt32(stream, 360);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.sns_type);
			ProtocolParser.WriteMessage(stream, 370, instance.arena_login_info, ArenaLoginInfo.Serialize);
			ProtocolParser.WriteMessage(stream, 378, instance.command, Command.Serialize);
			ProtocolParser.WriteMessage(stream, 386, instance.sync_check, SyncCheck.Serialize);
			ProtocolParser.WriteMessage(stream, 394, instance.simple_snapshot, SimpleSnapshot.Serialize);
			ProtocolParser.WriteMessage(stream, 402, instance.cheat, Cheat.Serialize);
		}

		/// <summary>
		/// Serializes into a fresh MemoryStream and returns its contents as a new array. Passing
		/// that array to Deserialize gives back an equal request, except that empty lists become
		/// null.
		/// </summary>
		public static byte[] SerializeToBytes(Request instance)
		{
			using (var stream = new MemoryStream())
			{
				Serialize(stream, instance);
				return stream.ToArray();
			}
		}
	}
}
