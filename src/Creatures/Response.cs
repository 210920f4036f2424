/*
 * Reads one protocol buffer message from a stream into a Response, using the SilentOrbit
 * ProtocolBuffers parser. The stream and byte-array overloads pass their work to
 * Deserialize(Stream, Response). That method first makes sure each repeated-field list exists and
 * resets two scalars. It then reads tags until ReadByte reports the end of the stream. A set of
 * one-byte tags is matched directly; any other tag is decoded into a field number and wire type,
 * then checked and either read or skipped. Repeated fields append, nested messages already present
 * are read into the same object, and other scalars keep the last value read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SilentOrbit.ProtocolBuffers;

namespace creatures
{
    [global::System.Serializable]
    public partial class Response
    {
        /// <summary>
        /// Field numbers from the message schema. The tag on the wire is the number times eight
        /// plus the wire type, so serial (1) as a varint (type 0) is tag 8, and server_info (3) as
        /// length-delimited (type 2) is tag 26. These match the case labels in Deserialize.
        /// </summary>
        public const int serialFieldID = 1;
        public const int error_codeFieldID = 2;
        public const int server_infoFieldID = 3;
        public const int my_infoFieldID = 4;
        public const int user_infoFieldID = 5;
        public const int upgrade_creatureFieldID = 6;
        public const int nicknameFieldID = 7;
        public const int my_guild_infoFieldID = 10;
        public const int member_listFieldID = 11;
        public const int raid_damageFieldID = 12;
        public const int changed_levelFieldID = 13;
        public const int guild_listFieldID = 15;
        public const int raid_listFieldID = 16;
        /// <summary>
        /// From field 16 upward the tag no longer fits in one byte, because 16 * 8 = 128 sets the
        /// varint continuation bit. These fields are therefore recognized only through ReadKey in
        /// the default branch.
        /// </summary>
        public const int try_raid_infoFieldID = 17;
        public const int raid_recordFieldID = 18;
        public const int guild_idFieldID = 19;
        public const int donation_countFieldID = 20;
        public const int donator_nicknameFieldID = 14;
        public const int dungeon_infoFieldID = 21;
        public const int rewardsFieldID = 22;
        public const int friends_infoFieldID = 24;
        public const int event_dungeon_listFieldID = 26;
        public const int creature_bookFieldID = 27;
        public const int arena_server_infoFieldID = 30;
        public const int duel_snapshotFieldID = 31;
        public const int changed_deck_infoFieldID = 32;
        public const int duel_resultFieldID = 33;
        public const int commandFieldID = 34;
        public const int matching_cancelled_reasonFieldID = 35;
        public const int ranking_listFieldID = 37;
        public const int battle_field_noFieldID = 38;
        public const int creature_cheat_resultFieldID = 50;
        public const int server_goldFieldID = 51;
        public const int server_gemFieldID = 52;
        public const int server_cpFieldID = 53;
        public const int server_apFieldID = 54;
        public const int server_bpFieldID = 55;
        public const int server_raid_pointFieldID = 56;
        public const int mailsFieldID = 60;
        public const int achievement_progressFieldID = 61;
        public const int new_achieve_data_idFieldID = 62;
        public const int duel_recordsFieldID = 64;
        public const int replay_dataFieldID = 65;
        public const int chat_msgFieldID = 70;
        public const int received_creaturesFieldID = 71;
        public const int shop_itemsFieldID = 72;
        public const int vip_purchase_resultFieldID = 73;
        public const int season_remain_timeFieldID = 75;
        public const int upgrade_typeFieldID = 80;
        public const int levelup_creature_infoFieldID = 81;
        public const int need_reconnectionFieldID = 82;
        public const int url_infoFieldID = 83;
        public const int guest_serialFieldID = 84;
        public const int guest_infoFieldID = 85;
        public const int connected_opponentFieldID = 90;
        public const int server_noticeFieldID = 91;
        public const int new_mail_sizeFieldID = 92;
        public const int ladder_scoreFieldID = 93;
        public const int hottime_event_listFieldID = 94;
        public const int active_event_regionsFieldID = 95;
        public const int option_viewFieldID = 96;
        public const int popup_item_listFieldID = 97;
        public const int quest_progressFieldID = 98;
        public const int new_quest_data_idFieldID = 99;
        public const int remain_timeFieldID = 100;
        public const int parsing_typeFieldID = 101;
        public const int support_countFieldID = 102;
        public const int pvp_event_listFieldID = 103;
        public const int mycard_auth_infoFieldID = 110;
        public const int event_quest_progressFieldID = 120;
        /// <summary>
        /// Creates an empty instance. The instance overload of Deserialize allocates any list that
        /// is still null before it reads anything.
        /// </summary>
        public Response()
        {
        }

        /// <summary>
        /// Reads until ReadByte reports the end of the stream, so the stream should hold exactly
        /// one message; any bytes after it are parsed as more fields of the same Response.
        /// </summary>
        public static Response Deserialize(Stream stream)
        {
            Response instance = new Response();
            Response.Deserialize(stream, instance);
            return instance;
        }

        /// <summary>
        /// Creates a fresh instance, passes it to the two-argument overload of the same name, and
        /// returns that instance.
        /// </summary>
        public static Response DeserializeLengthDelimited(Stream stream)
        {
            Response instance = new Response();
            Response.DeserializeLengthDelimited(stream, instance);
            return instance;
        }

        /// <summary>
        /// Same as above, with length passed through unchanged to the three-argument overload.
        /// </summary>
        public static Response DeserializeLength(Stream stream, int length)
        {
            Response instance = new Response();
            Response.DeserializeLength(stream, length, instance);
            return instance;
        }

        /// <summary>
        /// Wraps the buffer in a MemoryStream so the whole array is parsed as one message. The
        /// using block disposes the stream once parsing returns. A null buffer makes the
        /// MemoryStream constructor throw ArgumentNullException.
        /// </summary>
        public static Response Deserialize(byte[] buffer)
        {
            Response instance = new Response();
            using (var ms = new MemoryStream(buffer))
                Response.Deserialize(ms, instance);
            return instance;
        }

        /// <summary>
        /// Reads the buffer into the caller's instance rather than a new one, so lists that already
        /// hold items gain more. The return value is that same instance, passed back from the
        /// stream overload.
        /// </summary>
        public static Response Deserialize(byte[] buffer, Response instance)
        {
            using (var ms = new MemoryStream(buffer))
                return Response.Deserialize(ms, instance);
        }

        /// <summary>
        /// Reads fields from the stream into instance, which must not be null because its lists are
        /// touched first. The loop exits normally when ReadByte returns -1. A tag that decodes to
        /// field 0 throws InvalidDataException instead.
        /// </summary>
        public static Response Deserialize(Stream stream, Response instance)
        {
            // Each repeated field needs a list before the loop, because the cases below call Add
            // without a null check. Lists that already exist are kept, so a reused instance
            // appends to its earlier contents.
            if (instance.member_list == null)
                instance.member_list = new List<OneLineUserInfo>();
            if (instance.guild_list == null)
                instance.guild_list = new List<GuildInfo>();
            if (instance.raid_list == null)
                instance.raid_list = new List<RaidInfo>();
            if (instance.donator_nickname == null)
                instance.donator_nickname = new List<string>();
            if (instance.rewards == null)
                instance.rewards = new List<Reward>();
            if (instance.friends_info == null)
                instance.friends_info = new List<Friend>();
            if (instance.event_dungeon_list == null)
                instance.event_dungeon_list = new List<EventDungeon>();
            if (instance.creature_book == null)
                instance.creature_book = new List<uint>();
            if (instance.ranking_list == null)
                instance.ranking_list = new List<UserInfo>();
            if (instance.mails == null)
                instance.mails = new List<Mail>();
            if (instance.achievement_progress == null)
                instance.achievement_progress = new List<Achievement>();
            if (instance.duel_records == null)
                instance.duel_records = new List<DuelRecord>();
            if (instance.received_creatures == null)
                instance.received_creatures = new List<Creature>();
            if (instance.shop_items == null)
                instance.shop_items = new List<ShopItem>();
            // Unlike the other scalar fields, these two are reset before reading. On a reused
            // instance they fall back to false and NORMAL_UPGRADE whenever the stream leaves out
            // fields 73 or 80, while the other scalars keep whatever value they held.
            instance.vip_purchase_result = false;
            instance.upgrade_type = UpgradeType.NORMAL_UPGRADE;
            if (instance.levelup_creature_info == null)
                instance.levelup_creature_info = new List<Creature>();
            if (instance.server_notice == null)
                instance.server_notice = new List<ServerNotice>();
            if (instance.hottime_event_list == null)
                instance.hottime_event_list = new List<EventRegion>();
            if (instance.active_event_regions == null)
                instance.active_event_regions = new List<EventRegion>();
            if (instance.popup_item_list == null)
                instance.popup_item_list = new List<PopupItem>();
            if (instance.quest_progress == null)
                instance.quest_progress = new List<Achievement>();
            if (instance.pvp_event_list == null)
                instance.pvp_event_list = new List<PvpEvent>();
            if (instance.event_quest_progress == null)
                instance.event_quest_progress = new List<EventQuest>();

            // Each pass consumes one whole field: its tag and then its value, or its tag and a
            // skip over its value.
            while (true)
            {
                // The first tag byte is read raw so that one-byte tags can be matched without
                // decoding a varint.
                int b = stream.ReadByte();
                // -1 means end of stream. Reaching it between fields is how a message read this
                // way finishes.
                if (b == -1)
                    break;
            
                // Each label is a complete one-byte tag, number * 8 + wire type, with the high bit
                // clear: 82 is field 10 with type 2, 104 is field 13 with type 0, and 122 is field
                // 15 with type 2. A byte that matches none of them, including the first byte of
                // any multi-byte tag, goes to default.
                switch (b)
                {
                    case 8:
                        // The varint is read as 64 bits and narrowed to int. In an unchecked
                        // context the cast keeps the low 32 bits, so a negative int32 written as
                        // the ten-byte varint 0xFFFFFFFFFFFFFFFF comes back as -1.
                        instance.serial = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 16:
                        // Tag 16 is field 2 with wire type 0. It is narrowed the same way as
                        // serial.
                        instance.error_code = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 26:
                        // When server_info already exists, a later occurrence is read into that
                        // same object through the instance overload instead of allocating a new
                        // one.
                        if (instance.server_info == null)
                            instance.server_info = ServerInfo.DeserializeLengthDelimited(stream);
                        else
                            ServerInfo.DeserializeLengthDelimited(stream, instance.server_info);
                        continue;
                    case 34:
                        if (instance.my_info == null)
                            instance.my_info = MyInfo.DeserializeLengthDelimited(stream);
                        else
                            MyInfo.DeserializeLengthDelimited(stream, instance.my_info);
                        continue;
                    case 42:
                        if (instance.user_info == null)
                            instance.user_info = UserInfo.DeserializeLengthDelimited(stream);
                        else
                            UserInfo.DeserializeLengthDelimited(stream, instance.user_info);
                        continue;
                    case 50:
                        // upgrade_creature holds a single Creature. Several other fields below
                        // also use the Creature reader but collect into lists.
                        if (instance.upgrade_creature == null)
                            instance.upgrade_creature = Creature.DeserializeLengthDelimited(stream);
                        else
                            Creature.DeserializeLengthDelimited(stream, instance.upgrade_creature);
                        continue;
                    case 58:
                        // Tag 58 is field 7 with wire type 2. A later occurrence of the string
                        // replaces the earlier one.
                        instance.nickname = ProtocolParser.ReadString(stream);
                        continue;
                    case 82:
                        // my_guild_info is a single GuildInfo, while guild_list (tag 122) collects
                        // GuildInfo objects into a list.
                        if (instance.my_guild_info == null)
                            instance.my_guild_info = GuildInfo.DeserializeLengthDelimited(stream);
                        else
                            GuildInfo.DeserializeLengthDelimited(stream, instance.my_guild_info);
                        continue;
                    case 90:
                        // Tag 90 is field 11 with wire type 2. Each occurrence adds one element,
                        // so entries keep their stream order.
                        instance.member_list.Add(OneLineUserInfo.DeserializeLengthDelimited(stream));
                        continue;
                    case 96:
                        // Tag 96 is 12 * 8 + 0, the varint form of field 12.
                        instance.raid_damage = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 104:
                        // Tag 104 is 13 * 8 + 0, the varint form of field 13.
                        instance.changed_level = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 122:
                        // Tag 122 (field 15) is listed before 114 (field 14). The order has no
                        // effect, since each label is a distinct byte.
                        instance.guild_list.Add(GuildInfo.DeserializeLengthDelimited(stream));
                        continue;
                    case 114:
                        // Each length-delimited string for field 14 is appended, so several
                        // donator names can arrive in one message.
                        instance.donator_nickname.Add(ProtocolParser.ReadString(stream));
                        continue;
                
                    default:
                        // ReadKey receives the first byte that was already consumed, so it can
                        // finish the varint from the stream and split it into field number and
                        // wire type. For example, bytes 0x82 0x01 give 2 + 1 * 128 = 130, which is
                        // field 16 with wire type 2, the raid_list tag.
                        Key key = ProtocolParser.ReadKey((byte)b, stream);
                        switch (key.Field)
                        {
                            // Field 0 is not a legal field number, so a zero means the reader has
                            // lost its place, and reading stops with an exception.
                            case 0:
                                throw new System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
                      
                            // Each known field accepts only its declared wire type. On a match the
                            // value is read, and continue moves on to the next tag.
                            case 16:
                                if(key.WireType == Wire.LengthDelimited)
                                {
                                    instance.raid_list.Add(RaidInfo.DeserializeLengthDelimited(stream));
                                    continue;
                                }
                                // Leaving the inner switch on a wire type mismatch reaches the
                                // SkipKey call after it.
                                break;
                            case 17:
                                if(key.WireType == Wire.LengthDelimited)
                                {
                                    // try_raid_info arrives as field 17. A repeat is read into the
                                    // object already held rather than a new one.
                                    if(instance.try_raid_info == null)
                                        instance.try_raid_info = TryRaidInfo.DeserializeLengthDelimited(stream);
                                    else
                                        TryRaidInfo.DeserializeLengthDelimited(stream, instance.try_raid_info);
                                    continue;
                                }
                                break;
                            case 18:
                                if(key.WireType == Wire.LengthDelimited)
                                {
                                    // raid_record uses the same RaidInfo reader as raid_list but
                                    // holds one object rather than a list.
                                    if(instance.raid_record == null)
                                        instance.raid_record = RaidInfo.DeserializeLengthDelimited(stream);
                                    else
                                        RaidInfo.DeserializeLengthDelimited(stream, instance.raid_record);
                                    continue;
                                }
                                break;
                            case 19:
                                if(key.WireType == Wire.Varint)
                                {
                                    // Field 19 as a varint, narrowed to int like the one-byte
                                    // varint fields.
                                    instance.guild_id = (int)ProtocolParser.ReadUInt64(stream);
                                    continue;
                                }
                                break;
                            case 20:
                                if(key.WireType == Wire.Varint)
                                {
                                    // Field 20 as a varint. The last occurrence wins.
                                    instance.donation_count = (int)ProtocolParser.ReadUInt64(stream);
                                    continue;
                                }
                                break;
                            case 21:
                                if(key.WireType == Wire.LengthDelimited)
                                {
                                    // dungeon_info is read with the CombatInfo reader, and a
                                    // repeat is read into the existing object.
                                    if(instance.dungeon_info == null)
                                        instance.dungeon_info = CombatInfo.DeserializeLengthDelimited(stream);
                                    else
                                        CombatInfo.DeserializeLengthDelimited(stream, instance.dungeon_info);
                                    continue;
                                }
                                break;
                            case 22:
                                if(key.WireType == Wire.LengthDelimited)
                                {
                                    instance.rewards.Add(Reward.DeserializeLengthDelimited(stream));
                                    continue;
                                }
                                break;
                            case 24:
                                if(key.WireType == Wire.LengthDelimited)
                                {
                                    instance.friends_info.Add(Friend.DeserializeLengthDelimited(stream));
                                    continue;
                                }
                                break;
                            case 26:
                                if(key.WireType == Wire.LengthDelimited)
                                {
                                    instance.event_dungeon_list.Add(EventDungeon.DeserializeLengthDelimited(stream));
                                    continue;
                                }
                                break;
                            case 27:
                                if(key.WireType == Wire.Varint)
                                {
                                    // Each varint occurrence of field 27 adds one uint, read as
                                    // unsigned instead of narrowed from ReadUInt64. A
                                    // length-delimited occurrence of field 27 takes the mismatch
                                    // path and is skipped whole.
                                    instance.creature_book.Add(ProtocolParser.ReadUInt32(stream));
                                    continue;
                                }
                                break;
                            case 30:
                                if(key.WireType == Wire.LengthDelimited)
                                {
                                    // arena_server_info shares the ServerInfo type with field 3
                                    // but is kept in a separate object.
                                    if(instance.arena_server_info == null)
                                        instance.arena_server_info = ServerInfo.DeserializeLengthDelimited(stream);
                                    else
                                        ServerInfo.DeserializeLengthDelimited(stream, instance.arena_server_info);
                                    continue;
                                }
                                break;
                            case 31:
                                if(key.WireType == Wire.LengthDelimited)
                                {
                                    // duel_snapshot, field 31. A repeat updates the object already
                                    // held.
                                    if(instance.duel_snapshot == null)
                                        instance.duel_snapshot = DuelSnapshot.DeserializeLengthDelimited(stream);
                                    else
                                        DuelSnapshot.DeserializeLengthDelimited(stream, instance.duel_snapshot);
                                    continue;
                                }
                                break;
                            case 32:
                                if(key.WireType == Wire.LengthDelimited)
                                {
                                    // changed_deck_info, field 32, follows the same
                                    // create-or-reuse rule as the other single nested messages.
                                    if(instance.changed_deck_info == null)
                                        instance.changed_deck_info = ChangedDeckInfo.DeserializeLengthDelimited(stream);
                                    else
                                        ChangedDeckInfo.DeserializeLengthDelimited(stream, instance.changed_deck_info);
                                    continue;
                                }
                                break;
                            case 33:
                                if(key.WireType == Wire.LengthDelimited)
                                {
                                    if(instance.duel_result == null)
                                        instance.duel_result = DuelResult.DeserializeLengthDelimited(stream);
                                    else
                                        DuelResult.DeserializeLengthDelimited(stream, instance.duel_result);
                                    continue;
                                }
                                break;
                            case 34:
                                if(key.WireType == Wire.LengthDelimited)
                                {
                                    // command, field 34. Note that one-byte tag 34 above is field
                                    // 4, not this field.
                                    if(instance.command == null)
                                        instance.command = Command.DeserializeLengthDelimited(stream);
                                    else
                                        Command.DeserializeLengthDelimited(stream, instance.command);
                                    continue;
                                }
                                break;
                            case 35:
                                if(key.WireType == Wire.Varint)
                                {
                                    // Field 35 as a varint, narrowed to int.
                                    instance.matching_cancelled_reason = (int)ProtocolParser.ReadUInt64(stream);
                                    continue;
                                }
                                break;
                            case 37:
                                if(key.WireType == Wire.LengthDelimited)
                                {
                                    // ranking_list collects UserInfo entries in stream order,
                                    // separate from the single user_info read under tag 42.
                                    instance.ranking_list.Add(UserInfo.DeserializeLengthDelimited(stream));
                                    continue;
                                }
                                break;
                            case 38:
                                if(key.WireType == Wire.Varint)
                                {
                                    // Field 38 as a varint, narrowed to int.
                                    instance.battle_field_no = (int)ProtocolParser.ReadUInt64(stream);
                                    continue;
                                }
                                break;
                            case 50:
                                if(key.WireType == Wire.LengthDelimited)
                                {
                                    // creature_cheat_result, field 50. One-byte tag 50 above is
                                    // field 6, so the two never collide.
                                    if(instance.creature_cheat_result == null)
                                        instance.creature_cheat_result = Creature.DeserializeLengthDelimited(stream);
                                    else
                                        Creature.DeserializeLengthDelimited(stream, instance.creature_cheat_result);
                                    continue;
                                }
                                break;
                            case 51:
                                if(key.WireType == Wire.Varint)
                                {
                                    // Fields 51 through 56 are all varints narrowed to int, and
                                    // each keeps only its last occurrence.
                                    instance.server_gold = (int)ProtocolParser.ReadUInt64(stream);
                                    continue;
                                }
                                break;
                            case 52:
                                if(key.WireType == Wire.Varint)
                                {
                                    instance.server_gem = (int)ProtocolParser.ReadUInt64(stream);
                                    continue;
                                }
                                break;
                            case 53:
                                if(key.WireType == Wire.Varint)
                                {
                                    instance.server_cp = (int)ProtocolParser.ReadUInt64(stream);
                                    continue;
                                }
                                break;
                            case 54:
                                if(key.WireType == Wire.Varint)
                                {
                                    instance.server_ap = (int)ProtocolParser.ReadUInt64(stream);
                                    continue;
                                }
                                break;
                            case 55:
                                if(key.WireType == Wire.Varint)
                                {
                                    instance.server_bp = (int)ProtocolParser.ReadUInt64(stream);
                                    continue;
                                }
                                break;
                            case 56:
                                if(key.WireType == Wire.Varint)
                                {
                                    instance.server_raid_point = (int)ProtocolParser.ReadUInt64(stream);
                                    continue;
                                }
                                break;
                            case 60:
                                if(key.WireType == Wire.LengthDelimited)
                                {
                                    // mails collects one Mail per occurrence of field 60.
                                    instance.mails.Add(Mail.DeserializeLengthDelimited(stream));
                                    continue;
                                }
                                break;
                            case 61:
                                if(key.WireType == Wire.LengthDelimited)
                                {
                                    // achievement_progress uses the Achievement reader, which
                                    // quest_progress (field 98) also uses.
                                    instance.achievement_progress.Add(Achievement.DeserializeLengthDelimited(stream));
                                    continue;
                                }
                                break;
                            case 62:
                                if(key.WireType == Wire.Varint)
                                {
                                    // Field 62 as a varint, narrowed to int.
                                    instance.new_achieve_data_id = (int)ProtocolParser.ReadUInt64(stream);
                                    continue;
                                }
                                break;
                            case 64:
                                if(key.WireType == Wire.LengthDelimited)
                                {
                                    // duel_records collects one DuelRecord per occurrence of field
                                    // 64.
                                    instance.duel_records.Add(DuelRecord.DeserializeLengthDelimited(stream));
                                    continue;
                                }
                                break;
                            case 65:
                                if(key.WireType == Wire.LengthDelimited)
                                {
                                    // replay_data takes the raw bytes of the length-delimited
                                    // value. A second occurrence replaces the first array rather
                                    // than adding to it.
                                    instance.replay_data = ProtocolParser.ReadBytes(stream);
                                    continue;
                                }
                                break;
                            case 70:
                                if(key.WireType == Wire.LengthDelimited)
                                {
                                    // chat_msg, field 70. A repeat is read into the existing
                                    // ChatMessage.
                                    if(instance.chat_msg == null)
                                        instance.chat_msg = ChatMessage.DeserializeLengthDelimited(stream);
                                    else
                                        ChatMessage.DeserializeLengthDelimited(stream, instance.chat_msg);
                                    continue;
                                }
                                break;
                            case 71:
                                if(key.WireType == Wire.LengthDelimited)
                                {
                                    // received_creatures and levelup_creature_info (field 81)
                                    // share the Creature reader but fill separate lists.
                                    instance.received_creatures.Add(Creature.DeserializeLengthDelimited(stream));
                                    continue;
                                }
                                break;
                            case 72:
                                if(key.WireType == Wire.LengthDelimited)
                                {
                                    instance.shop_items.Add(ShopItem.DeserializeLengthDelimited(stream));
                                    continue;
                                }
                                break;
                            case 73:
                                if(key.WireType == Wire.Varint)
                                {
                                    // ReadBool reads a varint. Its result overrides the false set
                                    // before the loop.
                                    instance.vip_purchase_result = ProtocolParser.ReadBool(stream);
                                    continue;
                                }
                                break;
                            case 75:
                                if(key.WireType == Wire.Varint)
                                {
                                    // The value is cast to long rather than int, so all 64 bits
                                    // are kept. A value of 3,000,000,000 would turn negative as an
                                    // int but stays intact here.
                                    instance.season_remain_time = (long)ProtocolParser.ReadUInt64(stream);
                                    continue;
                                }
                                break;
                            case 80:
                                if(key.WireType == Wire.Varint)
                                {
                                    // The number is narrowed to int and then cast to UpgradeType
                                    // with no range check, so a number that matches no named
                                    // member is stored as is.
                                    instance.upgrade_type = (UpgradeType)(int)ProtocolParser.ReadUInt64(stream);
                                    continue;
                                }
                                break;
                            case 81:
                                if(key.WireType == Wire.LengthDelimited)
                                {
                                    instance.levelup_creature_info.Add(Creature.DeserializeLengthDelimited(stream));
                                    continue;
                                }
                                break;
                            case 82:
                                if(key.WireType == Wire.Varint)
                                {
                                    // This flag is not reset before the loop, so on a reused
                                    // instance a missing field 82 leaves the old value. One-byte
                                    // tag 82 above is field 10.
                                    instance.need_reconnection = ProtocolParser.ReadBool(stream);
                                    continue;
                                }
                                break;
                            case 83:
                                if(key.WireType == Wire.LengthDelimited)
                                {
                                    // url_info, field 83, is read as a string. The last occurrence
                                    // wins.
                                    instance.url_info = ProtocolParser.ReadString(stream);
                                    continue;
                                }
                                break;
                            case 84:
                                if(key.WireType == Wire.LengthDelimited)
                                {
                                    // guest_serial, field 84, is read as a string. The last
                                    // occurrence wins.
                                    instance.guest_serial = ProtocolParser.ReadString(stream);
                                    continue;
                                }
                                break;
                            case 85:
                                if(key.WireType == Wire.LengthDelimited)
                                {
                                    // guest_info, field 85, follows the create-or-reuse rule of
                                    // the single nested messages.
                                    if(instance.guest_info == null)
                                        instance.guest_info = Guest.DeserializeLengthDelimited(stream);
                                    else
                                        Guest.DeserializeLengthDelimited(stream, instance.guest_info);
                                    continue;
                                }
                                break;
                            case 90:
                                if(key.WireType == Wire.Varint)
                                {
                                    // connected_opponent, field 90. One-byte tag 90 above is field
                                    // 11.
                                    instance.connected_opponent = ProtocolParser.ReadBool(stream);
                                    continue;
                                }
                                break;
                            case 91:
                                if(key.WireType == Wire.LengthDelimited)
                                {
                                    // server_notice collects one ServerNotice per occurrence of
                                    // field 91.
                                    instance.server_notice.Add(ServerNotice.DeserializeLengthDelimited(stream));
                                    continue;
                                }
                                break;
                            case 92:
                                if(key.WireType == Wire.Varint)
                                {
                                    // Fields 92 and 93 are varints narrowed to int.
                                    instance.new_mail_size = (int)ProtocolParser.ReadUInt64(stream);
                                    continue;
                                }
                                break;
                            case 93:
                                if(key.WireType == Wire.Varint)
                                {
                                    instance.ladder_score = (int)ProtocolParser.ReadUInt64(stream);
                                    continue;
                                }
                                break;
                            case 94:
                                if(key.WireType == Wire.LengthDelimited)
                                {
                                    // hottime_event_list (field 94) and active_event_regions
                                    // (field 95) share the EventRegion reader but fill separate
                                    // lists.
                                    instance.hottime_event_list.Add(EventRegion.DeserializeLengthDelimited(stream));
                                    continue;
                                }
                                break;
                            case 95:
                                if(key.WireType == Wire.LengthDelimited)
                                {
                                    instance.active_event_regions.Add(EventRegion.DeserializeLengthDelimited(stream));
                                    continue;
                                }
                                break;
                            case 96:
                                if(key.WireType == Wire.LengthDelimited)
                                {
                                    // option_view, field 96. One-byte tag 96 above is the varint
                                    // form of field 12, so the two never collide.
                                    if(instance.option_view == null)
                                        instance.option_view = OptionView.DeserializeLengthDelimited(stream);
                                    else
                                        OptionView.DeserializeLengthDelimited(stream, instance.option_view);
                                    continue;
                                }
                                break;
                            case 97:
                                if(key.WireType == Wire.LengthDelimited)
                                {
                                    instance.popup_item_list.Add(PopupItem.DeserializeLengthDelimited(stream));
                                    continue;
                                }
                                break;
                            case 98:
                                if(key.WireType == Wire.LengthDelimited)
                                {
                                    // quest_progress holds Achievement entries in a list separate
                                    // from achievement_progress.
                                    instance.quest_progress.Add(Achievement.DeserializeLengthDelimited(stream));
                                    continue;
                                }
                                break;
                            case 99:
                                if(key.WireType == Wire.Varint)
                                {
                                    instance.new_quest_data_id = (int)ProtocolParser.ReadUInt64(stream);
                                    continue;
                                }
                                break;
                            case 100:
                                if(key.WireType == Wire.Varint)
                                {
                                    // remain_time is kept as a long, like season_remain_time, so
                                    // no high bits are lost.
                                    instance.remain_time = (long)ProtocolParser.ReadUInt64(stream);
                                    continue;
                                }
                                break;
                            case 101:
                                if(key.WireType == Wire.Varint)
                                {
                                    // Fields 101 and 102 are varints narrowed to int.
                                    instance.parsing_type = (int)ProtocolParser.ReadUInt64(stream);
                                    continue;
                                }
                                break;
                            case 102:
                                if(key.WireType == Wire.Varint)
                                {
                                    instance.support_count = (int)ProtocolParser.ReadUInt64(stream);
                                    continue;
                                }
                                break;
                            case 103:
                                if(key.WireType == Wire.LengthDelimited)
                                {
                                    // pvp_event_list collects one PvpEvent per occurrence of field
                                    // 103.
                                    instance.pvp_event_list.Add(PvpEvent.DeserializeLengthDelimited(stream));
                                    continue;
                                }
                                break;
                            case 110:
                                if(key.WireType == Wire.LengthDelimited)
                                {
                                    // mycard_auth_info, field 110. A repeat is read into the
                                    // object already held.
                                    if(instance.mycard_auth_info == null)
                                        instance.mycard_auth_info = MyCardAuthInfo.DeserializeLengthDelimited(stream);
                                    else
                                        MyCardAuthInfo.DeserializeLengthDelimited(stream, instance.mycard_auth_info);
                                    continue;
                                }
                                break;
                            case 120:
                                if(key.WireType == Wire.LengthDelimited)
                                {
                                    // event_quest_progress, field 120, collects one EventQuest per
                                    // occurrence.
                                    instance.event_quest_progress.Add(EventQuest.DeserializeLengthDelimited(stream));
                                    continue;
                                }
                                break;
                            default:
                                // A field number with no case here is skipped according to its
                                // wire type, so unknown tags are passed over without failing.
                                // continue goes straight to the next tag.
                                SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                                continue;
                        }
                        // A known field with an unexpected wire type is skipped by that wire type.
                        SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                        // This break ends the outer switch, not the loop, so reading resumes with
                        // the next tag.
                        break;
                }
            }
            

            // The same object that was passed in is returned, which lets the byte-array overload
            // hand it straight back.
            return instance;
        }

    }

}
