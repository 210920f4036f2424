/*
 * Builds protocol messages in memory, writes them with SerializeToBytes, reads them back with
 * Deserialize and checks both the values and the bytes. A shared helper fills a creature used at
 * several nesting depths, and a hand-written byte table checks skipping of known fields that
 * arrive with the wrong wire type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using creatures;
using Xunit;

namespace Creatures.Tests
{
	/// <summary>
	/// The protocol messages through their own Serialize and Deserialize.
	/// </summary>
	public class ProtocolTests
	{
		/// <summary>
		/// Fills a float, a bool, a repeated int and a repeated nested message, so every message
		/// that embeds a creature exercises those kinds too; the id tells the copies apart after
		/// reading.
		/// </summary>
		static Creature NewCreature(int id)
		{
			var creature = new Creature { creature_id = id, creature_data_id = 110000001, level = 30, hp = 123.5f, skill_energy = 2, creature_lock = true };
			creature.direction = new List<int> { 1, 3 };
			creature.buff_list = new List<Creature.Buff> { new Creature.Buff { skill_data_id = 7, duration = 2, skill_level = 1 } };
			return creature;
		}

		// Varints (negative and 64-bit), strings, nested and repeated messages, and the three
		// fields that Serialize once wrote under another number than Deserialize reads.
		[Fact]
		public void ResponseRoundTripsByteForByte()
		{
			// Values sit at encoding edges: a negative int, a long past 32 bits, uint.MaxValue, a
			// non-ASCII string, and creatures nested two levels deep inside raid and user lists.
			var response = new Response
			{
				error_code = -1,
				season_remain_time = 1L << 40,
				vip_purchase_result = true,
				upgrade_type = Response.UpgradeType.GREAT_UPGRADE,
				server_info = new Response.ServerInfo { server_ip = "127.0.0.1", server_port = 7001, auth_id = "a1", has_user_info = true },
				upgrade_creature = NewCreature(5),
				donator_nickname = new List<string> { "kim", "\uD55C\uAE00" },
				creature_book = new List<uint> { 1, uint.MaxValue },
				rewards = new List<Response.Reward> { new Response.Reward { type = 3, value = 9, creature = NewCreature(6) } },
				my_guild_info = new Response.GuildInfo { guild_name = "guild", guild_id = 4, notice = "notice" },
				member_list = new List<Response.OneLineUserInfo> { new Response.OneLineUserInfo { user_id = 8, nickname = "lee", last_logout_time = 99, guild_attended = true } },
				user_info = new Response.UserInfo { user_id = 11, nickname = "park", guild_mark = 12, creature_list = new List<Creature> { NewCreature(7) } },
				raid_list = new List<Response.RaidInfo> { new Response.RaidInfo { raid_id = 1L << 33, state = Response.RaidInfo.RaidState.Summoning,
					donator_nickname = new List<string> { "choi" }, members = new List<Response.RaidMemberInfo> { new Response.RaidMemberInfo { nickname = "jung", damage_grade = 2, donated_creature = true } } } },
				command = new Command { type = Command.CommandType.SKILL, target_creature = 2, target_pos = 15 },
			};
			byte[] bytes = Response.SerializeToBytes(response);

			Response read = Response.Deserialize(bytes);

			// Writing what was read must reproduce the same bytes, so a field dropped or read
			// under another number shows up here even when no value assert below covers it.
			Assert.Equal(bytes, Response.SerializeToBytes(read));
			Assert.Equal(-1, read.error_code);
			Assert.Equal(1L << 40, read.season_remain_time);
			Assert.Equal("127.0.0.1", read.server_info.server_ip);
			// 123.5 has an exact binary form, so exact equality on the float is sound.
			Assert.Equal(123.5f, read.upgrade_creature.hp);
			Assert.Equal(1, read.upgrade_creature.buff_list[0].skill_level);
			Assert.Equal(new List<string> { "kim", "\uD55C\uAE00" }, read.donator_nickname);
			Assert.Equal(uint.MaxValue, read.creature_book[1]);
			Assert.Equal(6, read.rewards[0].creature.creature_id);
			Assert.Equal("notice", read.my_guild_info.notice);
			Assert.Equal("lee", read.member_list[0].nickname);
			Assert.Equal(7, read.user_info.creature_list[0].creature_id);
			Assert.Equal("jung", read.raid_list[0].members[0].nickname);
			Assert.Equal(Command.CommandType.SKILL, read.command.type);
		}

		// A required string left out is refused when writing; a cut-off or malformed body when
		// reading.
		[Fact]
		public void ResponseRejectsMissingRequiredTruncatedAndMalformed()
		{
			// server_info is present but its server_ip is null, so the refusal comes from the
			// required field of the nested message, not the outer one.
			Assert.Throws<ArgumentNullException>(() => Response.SerializeToBytes(new Response { server_info = new Response.ServerInfo() }));

			byte[] bytes = Response.SerializeToBytes(new Response { server_info = new Response.ServerInfo { server_ip = "127.0.0.1" } });
			// The range keeps only the first ten bytes, so the reader hits the end of the body
			// while it still expects more and must throw end-of-stream rather than return a
			// partial message.
			Assert.Throws<EndOfStreamException>(() => Response.Deserialize(bytes[..10]));
			// Both two-byte bodies must be refused as invalid data, a separate outcome from the
			// end-of-stream case above.
			Assert.Throws<InvalidDataException>(() => Response.Deserialize(new byte[] { 0x00, 0x01 }));
			Assert.Throws<InvalidDataException>(() => Response.Deserialize(new byte[] { 0x0B, 0x01 }));
		}

		// A known field sent with another wire type (a guild id, a lock or a card id sent
		// length-delimited) is skipped, and the field after it still reads, in each nested message.
		[Fact]
		public void AKnownFieldWithAnotherWireTypeIsSkippedInEachNestedMessage()
		{
			byte[] bytes =
			{
				0x22, 6, 0xA2, 0x01, 1, 5, 0x78, 7,        // my_info: guild_id, then inventory_size 7
				0x32, 6, 0x82, 0x01, 1, 1, 0x10, 30,       // upgrade_creature: creature_lock, then level 30
				0x52, 6, 0x82, 0x01, 1, 5, 0x10, 4,        // my_guild_info: fixed_raid_list_no, then guild_id 4
				0xB2, 0x04, 6, 0xA2, 0x01, 1, 5, 0x08, 9,  // chat_msg: creature_data_id, then chat_id 9
			};

			// Reading must succeed; a throw here would mean one of the mistyped fields was not
			// skipped.
			Response read = Response.Deserialize(bytes);

			// Only the field that follows each skipped one is checked, which shows the reader
			// resumed at the right byte in each nested message.
			Assert.Equal(7, read.my_info.inventory_size);
			Assert.Equal(30, read.upgrade_creature.level);
			Assert.Equal(4, read.my_guild_info.guild_id);
			Assert.Equal(9, read.chat_msg.chat_id);
		}

		// Every kind of field the client sets, read back as a server would read it.
		[Fact]
		public void RequestRoundTripsByteForByte()
		{
			// serial takes an enum value cast to int; user_id is negative and chat_id,
			// facebook_ids and snapshot hold the largest values and bytes 0 and 255.
			var request = new Request
			{
				serial = (int)Request.MatchingMode.FRIEND,
				version = "1.0",
				user_id = -5,
				chat_id = long.MaxValue,
				facebook_ids = new List<ulong> { ulong.MaxValue, 3 },
				formation = new List<int> { 4, 3, 2, 1 },
				creature_lock = true,
				chat_type = Request.ChatType.GUILD_CHAT,
				account_info = new Request.Account { email = "e", sns_id = "s", sns_type = Request.SnsType.GUEST, store_code = StoreCode.GOOGLE },
				replay_info = new Request.ReplayInfo { duel_id = 77, snapshot = new byte[] { 0, 255, 7 } },
				cheat = new Request.Cheat { type = Request.Cheat.CheatType.ClearDungeon, value = 1 },
				command = new Command { type = Command.CommandType.MOVE, target_pos = 9 },
				sync_check = new SyncCheck { serial = 3, blue_hp = new List<int> { 10, 0, 0, 0 }, red_hp = new List<int> { 0, 20, 0, 0 } },
				simple_snapshot = new Request.SimpleSnapshot
				{
					random_count = 12,
					objects = new List<creatures.Object> { new creatures.Object { data_id = 1, position = 2 } },
					blue_troop = new List<Creature> { NewCreature(1), new Creature() },
				},
			};
			byte[] bytes = Request.SerializeToBytes(request);

			Request read = Request.Deserialize(bytes);

			// Same byte-for-byte check as for Response, here covering every field kind the client
			// sets.
			Assert.Equal(bytes, Request.SerializeToBytes(read));
			Assert.Equal(-5, read.user_id);
			Assert.Equal(long.MaxValue, read.chat_id);
			Assert.Equal(ulong.MaxValue, read.facebook_ids[0]);
			Assert.Equal(Request.ChatType.GUILD_CHAT, read.chat_type);
			Assert.Equal("s", read.account_info.sns_id);
			Assert.Equal(new byte[] { 0, 255, 7 }, read.replay_info.snapshot);
			Assert.Equal(Request.Cheat.CheatType.ClearDungeon, read.cheat.type);
			Assert.Equal(9, read.command.target_pos);
			Assert.Equal(20, read.sync_check.red_hp[1]);
			Assert.Equal(2, read.simple_snapshot.objects[0].position);
			// The float of a creature nested inside the snapshot's repeated troop list survives
			// the round trip.
			Assert.Equal(123.5f, read.simple_snapshot.blue_troop[0].hp);
		}
	}
}
