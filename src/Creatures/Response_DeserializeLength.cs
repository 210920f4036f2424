/*
 * Reads one Response message in protocol-buffer wire format from a bounded span of a stream and
 * merges it into an existing instance. It first gives each null repeated field an empty list and
 * resets two scalar fields to defaults. It then loops over keys until the stream position reaches
 * the end of the span. Keys for fields 1 to 15 that fit in one byte are matched by their raw byte
 * value. All other keys are decoded with ProtocolParser.ReadKey and matched by field number, with
 * the wire type checked before the value is read. Nested messages are built or merged through each
 * type's DeserializeLengthDelimited, and unknown fields are skipped.
 */
using SilentOrbit.ProtocolBuffers;
using System;
using System.Collections.Generic;
using System.IO;

namespace creatures
{
	public partial class Response
	{
		/// <summary>
		/// Fills the given instance in place and returns that same reference; a null instance fails
		/// at the first field access. length is the byte count of the message body, and the stream
		/// must be positioned at its first key and support Position. Singular fields absent from
		/// the input keep whatever the instance already held, except the two reset below.
		/// </summary>
		public static Response DeserializeLength(Stream stream, int length, Response instance)
		{
			// Lists are created only when null, so a reused instance keeps its earlier entries and
			// this message's repeated entries are appended after them. Every list that the loop
			// adds to is set up here, which is why the cases below call Add without null checks.
			if (instance.member_list == null)
			{
				instance.member_list = new List<Response.OneLineUserInfo>();
			}
			if (instance.guild_list == null)
			{
				instance.guild_list = new List<Response.GuildInfo>();
			}
			if (instance.raid_list == null)
			{
				instance.raid_list = new List<Response.RaidInfo>();
			}
			if (instance.donator_nickname == null)
			{
				instance.donator_nickname = new List<string>();
			}
			if (instance.rewards == null)
			{
				instance.rewards = new List<Response.Reward>();
			}
			if (instance.friends_info == null)
			{
				instance.friends_info = new List<Response.Friend>();
			}
			if (instance.event_dungeon_list == null)
			{
				instance.event_dungeon_list = new List<Response.EventDungeon>();
			}
			if (instance.creature_book == null)
			{
				instance.creature_book = new List<uint>();
			}
			if (instance.ranking_list == null)
			{
				instance.ranking_list = new List<Response.UserInfo>();
			}
			if (instance.mails == null)
			{
				instance.mails = new List<Response.Mail>();
			}
			if (instance.achievement_progress == null)
			{
				instance.achievement_progress = new List<Response.Achievement>();
			}
			if (instance.duel_records == null)
			{
				instance.duel_records = new List<Response.DuelRecord>();
			}
			if (instance.received_creatures == null)
			{
				instance.received_creatures = new List<Creature>();
			}
			if (instance.shop_items == null)
			{
				instance.shop_items = new List<Response.ShopItem>();
			}
			// Only these two scalars are reset before reading. When the message omits field 73 or
			// field 80, they end as false and NORMAL_UPGRADE, while other scalars such as serial
			// or server_gold keep any earlier value.
			instance.vip_purchase_result = false;
			instance.upgrade_type = Response.UpgradeType.NORMAL_UPGRADE;
			if (instance.levelup_creature_info == null)
			{
				instance.levelup_creature_info = new List<Creature>();
			}
			if (instance.server_notice == null)
			{
				instance.server_notice = new List<Response.ServerNotice>();
			}
			if (instance.hottime_event_list == null)
			{
				instance.hottime_event_list = new List<Response.EventRegion>();
			}
			if (instance.active_event_regions == null)
			{
				instance.active_event_regions = new List<Response.EventRegion>();
			}
			if (instance.popup_item_list == null)
			{
				instance.popup_item_list = new List<Response.PopupItem>();
			}
			if (instance.quest_progress == null)
			{
				instance.quest_progress = new List<Response.Achievement>();
			}
			if (instance.pvp_event_list == null)
			{
				instance.pvp_event_list = new List<Response.PvpEvent>();
			}
			if (instance.event_quest_progress == null)
			{
				instance.event_quest_progress = new List<Response.EventQuest>();
			}
			// The end offset is absolute: a stream at position 100 with length 40 gives a limit of
			// 140. A length of zero skips the loop and passes the final check. A negative length
			// skips the loop and then fails that check.
			long limit = stream.Position + length;
			while (stream.Position < limit)
			{
				// A key is a varint holding the field number shifted left three bits, OR'd with
				// the wire type. For fields 1 to 15 it fits in one byte, so the first byte alone
				// can identify those fields. ReadByte returns -1 at end of stream.
				int keyByte = stream.ReadByte();
				if (keyByte != -1)
				{
					// Each case value is a complete one-byte key. For example, 8 is (1 << 3) | 0,
					// field 1 as a varint; 26 is (3 << 3) | 2, field 3 length-delimited; and 122
					// is (15 << 3) | 2, field 15. A byte matching no case, including a known low
					// field sent with another wire type, leaves this switch for the general path
					// below.
					switch (keyByte)
					{
					case 8:
						// Varints are read as 64-bit values and narrowed to int by keeping the low
						// 32 bits in an unchecked context. A negative int32 written as a ten-byte
						// sign-extended varint, such as -1, therefore comes back as -1.
						instance.serial = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 16:
						instance.error_code = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 26:
						// A singular message field seen a second time is merged into the existing
						// object instead of replacing it, following protocol-buffer merge rules.
						// The same create-or-merge pattern repeats for every nested singular
						// message below.
						if (instance.server_info == null)
						{
							instance.server_info = Response.ServerInfo.DeserializeLengthDelimited(stream);
						}
						else
						{
							Response.ServerInfo.DeserializeLengthDelimited(stream, instance.server_info);
						}
						continue;
					case 34:
						if (instance.my_info == null)
						{
							instance.my_info = Response.MyInfo.DeserializeLengthDelimited(stream);
						}
						else
						{
							Response.MyInfo.DeserializeLengthDelimited(stream, instance.my_info);
						}
						continue;
					case 42:
						if (instance.user_info == null)
						{
							instance.user_info = Response.UserInfo.DeserializeLengthDelimited(stream);
						}
						else
						{
							Response.UserInfo.DeserializeLengthDelimited(stream, instance.user_info);
						}
						continue;
					case 50:
						if (instance.upgrade_creature == null)
						{
							instance.upgrade_creature = Creature.DeserializeLengthDelimited(stream);
						}
						else
						{
							Creature.DeserializeLengthDelimited(stream, instance.upgrade_creature);
						}
						continue;
					case 58:
						// Strings replace the previous value outright, so if the field occurs
						// twice the last occurrence wins.
						instance.nickname = ProtocolParser.ReadString(stream);
						continue;
					case 82:
						if (instance.my_guild_info == null)
						{
							instance.my_guild_info = Response.GuildInfo.DeserializeLengthDelimited(stream);
						}
						else
						{
							Response.GuildInfo.DeserializeLengthDelimited(stream, instance.my_guild_info);
						}
						continue;
					case 90:
						// Repeated message fields add a new object for each occurrence, so three
						// entries with key 90 yield three list items in wire order.
						instance.member_list.Add(Response.OneLineUserInfo.DeserializeLengthDelimited(stream));
						continue;
					case 96:
						instance.raid_damage = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 104:
						instance.changed_level = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 122:
						instance.guild_list.Add(Response.GuildInfo.DeserializeLengthDelimited(stream));
						continue;
					// Case order does not matter here: 114 is (14 << 3) | 2 and 122 is (15 << 3) |
					// 2, both length-delimited.
					case 114:
						instance.donator_nickname.Add(ProtocolParser.ReadString(stream));
						continue;
					}
					// This is reached only when the first byte matched no fast-path case. ReadKey
					// is given the byte already consumed and reads any continuation bytes, so a
					// two-byte key for field 16 or above is decoded whole.
					Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
					int field = (int)key.Field;
					// Field number 0 is never valid in the wire format, so it indicates a
					// misaligned or corrupt stream rather than an unknown field, and parsing stops
					// with an exception.
					if (field == 0)
					{
						throw new InvalidDataException("Invalid field id: 0, something went wrong in the stream");
					}
					// These cases are field numbers, not key bytes: case 26 means field 26 even
					// though key byte 26 above meant field 3, and 34, 50, 82, 90 and 96 likewise
					// name different fields in the two switches. Each case checks the wire type
					// first. On a mismatch, break reaches the skip after the switch; after a
					// successful read, continue moves on to the next key.
					switch (field)
					{
					case 16:
						if (key.WireType != Wire.LengthDelimited)
						{
							break;
						}
						instance.raid_list.Add(Response.RaidInfo.DeserializeLengthDelimited(stream));
						continue;
					case 17:
						if (key.WireType != Wire.LengthDelimited)
						{
							break;
						}
						if (instance.try_raid_info == null)
						{
							instance.try_raid_info = Response.TryRaidInfo.DeserializeLengthDelimited(stream);
						}
						else
						{
							Response.TryRaidInfo.DeserializeLengthDelimited(stream, instance.try_raid_info);
						}
						continue;
					case 18:
						if (key.WireType != Wire.LengthDelimited)
						{
							break;
						}
						if (instance.raid_record == null)
						{
							instance.raid_record = Response.RaidInfo.DeserializeLengthDelimited(stream);
						}
						else
						{
							Response.RaidInfo.DeserializeLengthDelimited(stream, instance.raid_record);
						}
						continue;
					case 19:
						// guild_id is field 19, so its key takes two bytes and always goes through
						// ReadKey.
						if (key.WireType != Wire.Varint)
						{
							break;
						}
						instance.guild_id = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 20:
						if (key.WireType != Wire.Varint)
						{
							break;
						}
						instance.donation_count = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 21:
						if (key.WireType != Wire.LengthDelimited)
						{
							break;
						}
						if (instance.dungeon_info == null)
						{
							instance.dungeon_info = Response.CombatInfo.DeserializeLengthDelimited(stream);
						}
						else
						{
							Response.CombatInfo.DeserializeLengthDelimited(stream, instance.dungeon_info);
						}
						continue;
					case 22:
						if (key.WireType != Wire.LengthDelimited)
						{
							break;
						}
						instance.rewards.Add(Response.Reward.DeserializeLengthDelimited(stream));
						continue;
					case 24:
						if (key.WireType != Wire.LengthDelimited)
						{
							break;
						}
						instance.friends_info.Add(Response.Friend.DeserializeLengthDelimited(stream));
						continue;
					case 26:
						if (key.WireType != Wire.LengthDelimited)
						{
							break;
						}
						instance.event_dungeon_list.Add(Response.EventDungeon.DeserializeLengthDelimited(stream));
						continue;
					case 27:
						if (key.WireType != Wire.Varint)
						{
							break;
						}
						// Each varint-wired occurrence adds one value. A packed encoding would
						// carry wire type LengthDelimited, so it takes the break and is skipped
						// whole.
						instance.creature_book.Add(ProtocolParser.ReadUInt32(stream));
						continue;
					case 30:
						if (key.WireType != Wire.LengthDelimited)
						{
							break;
						}
						if (instance.arena_server_info == null)
						{
							instance.arena_server_info = Response.ServerInfo.DeserializeLengthDelimited(stream);
						}
						else
						{
							Response.ServerInfo.DeserializeLengthDelimited(stream, instance.arena_server_info);
						}
						continue;
					case 31:
						if (key.WireType != Wire.LengthDelimited)
						{
							break;
						}
						if (instance.duel_snapshot == null)
						{
							instance.duel_snapshot = Response.DuelSnapshot.DeserializeLengthDelimited(stream);
						}
						else
						{
							Response.DuelSnapshot.DeserializeLengthDelimited(stream, instance.duel_snapshot);
						}
						continue;
					case 32:
						if (key.WireType != Wire.LengthDelimited)
						{
							break;
						}
						if (instance.changed_deck_info == null)
						{
							instance.changed_deck_info = Response.ChangedDeckInfo.DeserializeLengthDelimited(stream);
						}
						else
						{
							Response.ChangedDeckInfo.DeserializeLengthDelimited(stream, instance.changed_deck_info);
						}
						continue;
					case 33:
						if (key.WireType != Wire.LengthDelimited)
						{
							break;
						}
						if (instance.duel_result == null)
						{
							instance.duel_result = Response.DuelResult.DeserializeLengthDelimited(stream);
						}
						else
						{
							Response.DuelResult.DeserializeLengthDelimited(stream, instance.duel_result);
						}
						continue;
					case 34:
						if (key.WireType != Wire.LengthDelimited)
						{
							break;
						}
						if (instance.command == null)
						{
							instance.command = Command.DeserializeLengthDelimited(stream);
						}
						else
						{
							Command.DeserializeLengthDelimited(stream, instance.command);
						}
						continue;
					case 35:
						if (key.WireType != Wire.Varint)
						{
							break;
						}
						instance.matching_cancelled_reason = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 37:
						if (key.WireType != Wire.LengthDelimited)
						{
							break;
						}
						instance.ranking_list.Add(Response.UserInfo.DeserializeLengthDelimited(stream));
						continue;
					case 38:
						if (key.WireType != Wire.Varint)
						{
							break;
						}
						instance.battle_field_no = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					// Field 50 here is distinct from key byte 50 handled earlier, which is field
					// 6, upgrade_creature, although both hold a Creature.
					case 50:
						if (key.WireType != Wire.LengthDelimited)
						{
							break;
						}
						if (instance.creature_cheat_result == null)
						{
							instance.creature_cheat_result = Creature.DeserializeLengthDelimited(stream);
						}
						else
						{
							Creature.DeserializeLengthDelimited(stream, instance.creature_cheat_result);
						}
						continue;
					case 51:
						if (key.WireType != Wire.Varint)
						{
							break;
						}
						instance.server_gold = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 52:
						if (key.WireType != Wire.Varint)
						{
							break;
						}
						instance.server_gem = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 53:
						if (key.WireType != Wire.Varint)
						{
							break;
						}
						instance.server_cp = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 54:
						if (key.WireType != Wire.Varint)
						{
							break;
						}
						instance.server_ap = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 55:
						if (key.WireType != Wire.Varint)
						{
							break;
						}
						instance.server_bp = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 56:
						if (key.WireType != Wire.Varint)
						{
							break;
						}
						instance.server_raid_point = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 60:
						if (key.WireType != Wire.LengthDelimited)
						{
							break;
						}
						instance.mails.Add(Response.Mail.DeserializeLengthDelimited(stream));
						continue;
					case 61:
						if (key.WireType != Wire.LengthDelimited)
						{
							break;
						}
						instance.achievement_progress.Add(Response.Achievement.DeserializeLengthDelimited(stream));
						continue;
					case 62:
						if (key.WireType != Wire.Varint)
						{
							break;
						}
						instance.new_achieve_data_id = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 64:
						if (key.WireType != Wire.LengthDelimited)
						{
							break;
						}
						instance.duel_records.Add(Response.DuelRecord.DeserializeLengthDelimited(stream));
						continue;
					case 65:
						if (key.WireType != Wire.LengthDelimited)
						{
							break;
						}
						// The whole length-delimited payload becomes a new byte array that
						// replaces any earlier replay_data.
						instance.replay_data = ProtocolParser.ReadBytes(stream);
						continue;
					case 70:
						if (key.WireType != Wire.LengthDelimited)
						{
							break;
						}
						if (instance.chat_msg == null)
						{
							instance.chat_msg = Response.ChatMessage.DeserializeLengthDelimited(stream);
						}
						else
						{
							Response.ChatMessage.DeserializeLengthDelimited(stream, instance.chat_msg);
						}
						continue;
					case 71:
						if (key.WireType != Wire.LengthDelimited)
						{
							break;
						}
						instance.received_creatures.Add(Creature.DeserializeLengthDelimited(stream));
						continue;
					case 72:
						if (key.WireType != Wire.LengthDelimited)
						{
							break;
						}
						instance.shop_items.Add(Response.ShopItem.DeserializeLengthDelimited(stream));
						continue;
					case 73:
						if (key.WireType != Wire.Varint)
						{
							break;
						}
						// Only field 73 can change vip_purchase_result from the false value set
						// before the loop.
						instance.vip_purchase_result = ProtocolParser.ReadBool(stream);
						continue;
					case 75:
						if (key.WireType != Wire.Varint)
						{
							break;
						}
						// The cast to long keeps all 64 bits, so an encoded value at or above 2^63
						// comes back negative.
						instance.season_remain_time = (long)ProtocolParser.ReadUInt64(stream);
						continue;
					case 80:
						if (key.WireType != Wire.Varint)
						{
							break;
						}
						// The varint is narrowed to int and cast to the enum without a range
						// check, so any number becomes an UpgradeType value even when no named
						// member matches it.
						instance.upgrade_type = (Response.UpgradeType)((int)ProtocolParser.ReadUInt64(stream));
						continue;
					case 81:
						if (key.WireType != Wire.LengthDelimited)
						{
							break;
						}
						instance.levelup_creature_info.Add(Creature.DeserializeLengthDelimited(stream));
						continue;
					case 82:
						if (key.WireType != Wire.Varint)
						{
							break;
						}
						instance.need_reconnection = ProtocolParser.ReadBool(stream);
						continue;
					case 83:
						if (key.WireType != Wire.LengthDelimited)
						{
							break;
						}
						instance.url_info = ProtocolParser.ReadString(stream);
						continue;
					case 84:
						if (key.WireType != Wire.LengthDelimited)
						{
							break;
						}
						instance.guest_serial = ProtocolParser.ReadString(stream);
						continue;
					case 85:
						if (key.WireType != Wire.LengthDelimited)
						{
							break;
						}
						if (instance.guest_info == null)
						{
							instance.guest_info = Response.Guest.DeserializeLengthDelimited(stream);
						}
						else
						{
							Response.Guest.DeserializeLengthDelimited(stream, instance.guest_info);
						}
						continue;
					case 90:
						if (key.WireType != Wire.Varint)
						{
							break;
						}
						instance.connected_opponent = ProtocolParser.ReadBool(stream);
						continue;
					case 91:
						if (key.WireType != Wire.LengthDelimited)
						{
							break;
						}
						instance.server_notice.Add(Response.ServerNotice.DeserializeLengthDelimited(stream));
						continue;
					case 92:
						if (key.WireType != Wire.Varint)
						{
							break;
						}
						instance.new_mail_size = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 93:
						if (key.WireType != Wire.Varint)
						{
							break;
						}
						instance.ladder_score = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 94:
						if (key.WireType != Wire.LengthDelimited)
						{
							break;
						}
						instance.hottime_event_list.Add(Response.EventRegion.DeserializeLengthDelimited(stream));
						continue;
					case 95:
						if (key.WireType != Wire.LengthDelimited)
						{
							break;
						}
						instance.active_event_regions.Add(Response.EventRegion.DeserializeLengthDelimited(stream));
						continue;
					case 96:
						if (key.WireType != Wire.LengthDelimited)
						{
							break;
						}
						if (instance.option_view == null)
						{
							instance.option_view = Response.OptionView.DeserializeLengthDelimited(stream);
						}
						else
						{
							Response.OptionView.DeserializeLengthDelimited(stream, instance.option_view);
						}
						continue;
					case 97:
						if (key.WireType != Wire.LengthDelimited)
						{
							break;
						}
						instance.popup_item_list.Add(Response.PopupItem.DeserializeLengthDelimited(stream));
						continue;
					case 98:
						if (key.WireType != Wire.LengthDelimited)
						{
							break;
						}
						instance.quest_progress.Add(Response.Achievement.DeserializeLengthDelimited(stream));
						continue;
					case 99:
						if (key.WireType != Wire.Varint)
						{
							break;
						}
						instance.new_quest_data_id = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 100:
						if (key.WireType != Wire.Varint)
						{
							break;
						}
						instance.remain_time = (long)ProtocolParser.ReadUInt64(stream);
						continue;
					case 101:
						if (key.WireType != Wire.Varint)
						{
							break;
						}
						instance.parsing_type = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 102:
						if (key.WireType != Wire.Varint)
						{
							break;
						}
						instance.support_count = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 103:
						if (key.WireType != Wire.LengthDelimited)
						{
							break;
						}
						instance.pvp_event_list.Add(Response.PvpEvent.DeserializeLengthDelimited(stream));
						continue;
					case 110:
						if (key.WireType != Wire.LengthDelimited)
						{
							break;
						}
						if (instance.mycard_auth_info == null)
						{
							instance.mycard_auth_info = Response.MyCardAuthInfo.DeserializeLengthDelimited(stream);
						}
						else
						{
							Response.MyCardAuthInfo.DeserializeLengthDelimited(stream, instance.mycard_auth_info);
						}
						continue;
					case 120:
						if (key.WireType != Wire.LengthDelimited)
						{
							break;
						}
						instance.event_quest_progress.Add(Response.EventQuest.DeserializeLengthDelimited(stream));
						continue;
					default:
						// Unknown field numbers land here, including fields 1 to 15 that the fast
						// path did not match. They are skipped according to the key's wire type so
						// that the next key is read from the right offset.
						ProtocolParser.SkipKey(stream, key);
						continue;
					}
					// A known field with an unexpected wire type is skipped by that wire type.
					ProtocolParser.SkipKey(stream, key);
				}
				else
				{
					// A -1 byte while the position is still below limit means the stream ended
					// inside the message.
					throw new EndOfStreamException();
				}
			}
			// Each read ends on a field boundary, so a correct length leaves the position exactly
			// at limit. If the last field ran past the end, for example a 10-byte string starting
			// 4 bytes before limit, the position ends 6 beyond it and this throws. The bytes are
			// already consumed and fields already stored remain in instance.
			if (stream.Position != limit)
			{
				throw new InvalidOperationException("Read past max limit");
			}
			// The returned reference is the caller's instance, now holding the merged fields.
			return instance;
		}
	}
}
