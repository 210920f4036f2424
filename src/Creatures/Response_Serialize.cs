/*
 * Writes a Response object to a stream in the Protocol Buffers wire format, and declares the
 * properties that hold its fields. Serialize walks the properties in a fixed order and writes
 * hand-coded tag bytes for each one. Each tag is followed by either a varint or a length-prefixed
 * payload. A nested message is first written into one reusable MemoryStream, so its byte length is
 * known and can be written before its bytes. SerializeToBytes runs Serialize against a fresh
 * MemoryStream, and SerializeLengthDelimited adds an outer length prefix to that array. The nested
 * ServerInfo class holds field-number constants and Deserialize overloads that each pass an
 * instance to a stream-based overload.
 */
namespace creatures {
    public partial class Response {
        /// <summary>
        /// Each tag is the varint of (field number &lt;&lt; 3) | wire type, where wire type 0 is a
        /// varint and 2 is length-delimited. For example, 8 is field 1 varint and 26 is field 3
        /// length-delimited. Fields numbered 16 and above need two tag bytes. Scalar fields are
        /// written on every call, even when they are zero or false. Null references and null lists
        /// add nothing to the output. The instance must not be null, because its properties are
        /// read without a check and the first read would throw a NullReferenceException.
        /// </summary>
        public static void Serialize(global::System.IO.Stream stream, Response instance) {
            // One scratch buffer is shared by every nested message in this call. It starts with
            // capacity 0, grows as needed, and is disposed when Serialize returns.
            using (global::System.IO.MemoryStream m = new global::System.IO.MemoryStream(0))
            {
                // Tag 8 = (1 << 3) | 0, which is field 1 as a varint.
                stream.WriteByte(8);
                // Casting int to ulong sign-extends. A serial of 300 becomes the two bytes 0xAC
                // 0x02. A serial of -1 becomes 0xFFFFFFFFFFFFFFFF, which takes a 10-byte varint.
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong) instance.serial);
                // Tag 16 is field 2 as a varint. error_code is written even when it is 0, so a
                // reader always finds this field.
                stream.WriteByte(16);
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong) instance.error_code);
                // A null server_info writes neither tag nor length, so field 3 is absent from the
                // output.
                if (instance.server_info != null)
                {
                    // Tag 26 = (3 << 3) | 2, which is field 3, length-delimited.
                    stream.WriteByte(26);
                    // SetLength(0) empties the scratch stream and moves its position back to 0.
                    // Without it, bytes from an earlier nested message would stay in front and be
                    // counted in this length.
                    m.SetLength(0);
                    // The nested message is written into the scratch stream, not straight to the
                    // output. Its length prefix has to come before its bytes, and the length is
                    // only known once it has been written.
                    creatures.Response.ServerInfo.Serialize(m, instance.server_info);
                    // The length is read after the nested writer has finished. If the writer
                    // produced no bytes, the tag and a single 0 length byte are still written.
                    uint keydata = (uint) m.Length;
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keydata);
                    // GetBuffer returns the whole internal array, which can be longer than the
                    // data in it. Only the first keydata bytes are copied out, so unused capacity
                    // never reaches the output.
                    stream.Write(m.GetBuffer(), 0, (int) keydata);
                }
                if (instance.my_info != null)
                {
                    // Tag 34 is field 4, length-delimited, built with the same scratch-buffer
                    // steps as field 3.
                    stream.WriteByte(34);
                    m.SetLength(0);
                    creatures.Response.MyInfo.Serialize(m, instance.my_info);
                    uint keydata1 = (uint) m.Length;
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keydata1);
                    stream.Write(m.GetBuffer(), 0, (int) keydata1);
                }
                if (instance.user_info != null)
                {
                    // Tag 42 is field 5, length-delimited.
                    stream.WriteByte(42);
                    m.SetLength(0);
                    creatures.Response.UserInfo.Serialize(m, instance.user_info);
                    uint keydata2 = (uint) m.Length;
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keydata2);
                    stream.Write(m.GetBuffer(), 0, (int) keydata2);
                }
                if (instance.upgrade_creature != null)
                {
                    // Tag 50 is field 6. It uses the Creature serializer from the creatures
                    // namespace, not a nested Response type.
                    stream.WriteByte(50);
                    m.SetLength(0);
                    creatures.Creature.Serialize(m, instance.upgrade_creature);
                    uint keydata3 = (uint) m.Length;
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keydata3);
                    stream.Write(m.GetBuffer(), 0, (int) keydata3);
                }
                if (instance.nickname != null)
                {
                    // Tag 58 is field 7, length-delimited. The string is UTF-8 encoded and passed
                    // straight to WriteBytes without going through the scratch stream. An empty
                    // nickname is still written, because only null is skipped.
                    stream.WriteByte(58);
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.nickname));
                }
                if (instance.my_guild_info != null)
                {
                    // Tag 82 = (10 << 3) | 2, which is field 10. It uses the same GuildInfo
                    // serializer as the guild_list elements in field 15.
                    stream.WriteByte(82);
                    m.SetLength(0);
                    creatures.Response.GuildInfo.Serialize(m, instance.my_guild_info);
                    uint keydata4 = (uint) m.Length;
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keydata4);
                    stream.Write(m.GetBuffer(), 0, (int) keydata4);
                }
                if (instance.member_list != null)
                {
                    // A repeated field gives each element its own tag and length. A list of three
                    // members therefore writes tag 90 three times, and an empty list writes
                    // nothing.
                    foreach (creatures.Response.OneLineUserInfo i in instance.member_list)
                    {
                        // Tag 90 is field 11, length-delimited.
                        stream.WriteByte(90);
                        m.SetLength(0);
                        creatures.Response.OneLineUserInfo.Serialize(m, i);
                        uint keydata5 = (uint) m.Length;
                        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keydata5);
                        stream.Write(m.GetBuffer(), 0, (int) keydata5);
                    }
                }
                // Tag 96 = (12 << 3) | 0, which is field 12 as a varint. It is written even when
                // raid_damage is 0.
                stream.WriteByte(96);
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong) instance.raid_damage);
                // Tag 104 is field 13 as a varint.
                stream.WriteByte(104);
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong) instance.changed_level);
                if (instance.guild_list != null)
                {
                    foreach (creatures.Response.GuildInfo guildInfo121 in instance.guild_list)
                    {
                        // Tag 122 is field 15, length-delimited, written once for each guild in
                        // the list.
                        stream.WriteByte(122);
                        m.SetLength(0);
                        creatures.Response.GuildInfo.Serialize(m, guildInfo121);
                        uint keydata6 = (uint) m.Length;
                        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keydata6);
                        stream.Write(m.GetBuffer(), 0, (int) keydata6);
                    }
                }
                if (instance.raid_list != null)
                {
                    foreach (creatures.Response.RaidInfo raidInfo122 in instance.raid_list)
                    {
                        // This is the first two-byte tag. Byte 130 has its continuation bit set
                        // and 2 in its low seven bits, and the next byte 1 adds 1 × 128. The tag
                        // is 130 = (16 << 3) | 2, which is field 16, length-delimited.
                        stream.WriteByte(130);
                        stream.WriteByte(1);
                        m.SetLength(0);
                        creatures.Response.RaidInfo.Serialize(m, raidInfo122);
                        uint keydata7 = (uint) m.Length;
                        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keydata7);
                        stream.Write(m.GetBuffer(), 0, (int) keydata7);
                    }
                }
                if (instance.try_raid_info != null)
                {
                    // The bytes 138,1 decode to 10 + 128 = 138, which is field 17,
                    // length-delimited.
                    stream.WriteByte(138);
                    stream.WriteByte(1);
                    m.SetLength(0);
                    creatures.Response.TryRaidInfo.Serialize(m, instance.try_raid_info);
                    uint keydata8 = (uint) m.Length;
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keydata8);
                    stream.Write(m.GetBuffer(), 0, (int) keydata8);
                }
                if (instance.raid_record != null)
                {
                    // The bytes 146,1 decode to 146, which is field 18. It uses the same RaidInfo
                    // serializer as the raid_list elements in field 16.
                    stream.WriteByte(146);
                    stream.WriteByte(1);
                    m.SetLength(0);
                    creatures.Response.RaidInfo.Serialize(m, instance.raid_record);
                    uint keydata9 = (uint) m.Length;
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keydata9);
                    stream.Write(m.GetBuffer(), 0, (int) keydata9);
                }
                // The bytes 152,1 decode to 152 = 19 << 3, which is field 19 as a varint.
                stream.WriteByte(152);
                stream.WriteByte(1);
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong) instance.guild_id);
                // The bytes 160,1 decode to 160, which is field 20 as a varint.
                stream.WriteByte(160);
                stream.WriteByte(1);
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong) instance.donation_count);
                if (instance.donator_nickname != null)
                {
                    foreach (string nickname1 in instance.donator_nickname)
                    {
                        // Tag 114 is field 14, length-delimited, and fits in one byte because it
                        // is below 128. It is written after fields 19 and 20. Protocol Buffers
                        // readers accept fields in any order, so this order is still valid.
                        stream.WriteByte(114);
                        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(nickname1));
                    }
                }
                if (instance.dungeon_info != null)
                {
                    // The bytes 170,1 decode to 42 + 128 = 170, which is field 21,
                    // length-delimited.
                    stream.WriteByte(170);
                    stream.WriteByte(1);
                    m.SetLength(0);
                    creatures.Response.CombatInfo.Serialize(m, instance.dungeon_info);
                    uint keydata01 = (uint) m.Length;
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keydata01);
                    stream.Write(m.GetBuffer(), 0, (int) keydata01);
                }
                if (instance.rewards != null)
                {
                    foreach (creatures.Response.Reward reward121 in instance.rewards)
                    {
                        // The bytes 178,1 decode to 178, which is field 22. It is written once per
                        // reward.
                        stream.WriteByte(178);
                        stream.WriteByte(1);
                        m.SetLength(0);
                        creatures.Response.Reward.Serialize(m, reward121);
                        uint keydata02 = (uint) m.Length;
                        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keydata02);
                        stream.Write(m.GetBuffer(), 0, (int) keydata02);
                    }
                }
                if (instance.friends_info != null)
                {
                    foreach (creatures.Response.Friend friend121 in instance.friends_info)
                    {
                        // The bytes 194,1 decode to 194, which is field 24, length-delimited.
                        stream.WriteByte(194);
                        stream.WriteByte(1);
                        m.SetLength(0);
                        creatures.Response.Friend.Serialize(m, friend121);
                        uint keydata03 = (uint) m.Length;
                        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keydata03);
                        stream.Write(m.GetBuffer(), 0, (int) keydata03);
                    }
                }
                if (instance.event_dungeon_list != null)
                {
                    foreach (creatures.Response.EventDungeon ed in instance.event_dungeon_list)
                    {
                        // The bytes 210,1 decode to 210, which is field 26, length-delimited.
                        stream.WriteByte(210);
                        stream.WriteByte(1);
                        m.SetLength(0);
                        creatures.Response.EventDungeon.Serialize(m, ed);
                        uint keydata04 = (uint) m.Length;
                        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keydata04);
                        stream.Write(m.GetBuffer(), 0, (int) keydata04);
                    }
                }
                if (instance.creature_book != null)
                {
                    foreach (uint k in instance.creature_book)
                    {
                        // The bytes 216,1 decode to 216 = 27 << 3, which is field 27 as a varint.
                        // The values are not packed: each uint gets its own tag pair, so a book of
                        // 3 entries writes 3 tag pairs and 3 varints.
                        stream.WriteByte(216);
                        stream.WriteByte(1);
                        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, k);
                    }
                }
                if (instance.arena_server_info != null)
                {
                    // The bytes 242,1 decode to 242, which is field 30, length-delimited. It uses
                    // the same ServerInfo serializer as field 3.
                    stream.WriteByte(242);
                    stream.WriteByte(1);
                    m.SetLength(0);
                    creatures.Response.ServerInfo.Serialize(m, instance.arena_server_info);
                    uint keydata05 = (uint) m.Length;
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keydata05);
                    stream.Write(m.GetBuffer(), 0, (int) keydata05);
                }
                if (instance.duel_snapshot != null)
                {
                    // The bytes 250,1 decode to 250, which is field 31, length-delimited.
                    stream.WriteByte(250);
                    stream.WriteByte(1);
                    m.SetLength(0);
                    creatures.Response.DuelSnapshot.Serialize(m, instance.duel_snapshot);
                    uint keydata06 = (uint) m.Length;
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keydata06);
                    stream.Write(m.GetBuffer(), 0, (int) keydata06);
                }
                if (instance.changed_deck_info != null)
                {
                    // The bytes 130,2 decode to 2 + 2 × 128 = 258 = (32 << 3) | 2, which is field
                    // 32. A second byte of 2 covers tags 256 through 383.
                    stream.WriteByte(130);
                    stream.WriteByte(2);
                    m.SetLength(0);
                    creatures.Response.ChangedDeckInfo.Serialize(m, instance.changed_deck_info);
                    uint keydata07 = (uint) m.Length;
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keydata07);
                    stream.Write(m.GetBuffer(), 0, (int) keydata07);
                }
                if (instance.duel_result != null)
                {
                    // The bytes 138,2 decode to 266, which is field 33, length-delimited.
                    stream.WriteByte(138);
                    stream.WriteByte(2);
                    m.SetLength(0);
                    creatures.Response.DuelResult.Serialize(m, instance.duel_result);
                    uint keydata08 = (uint) m.Length;
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keydata08);
                    stream.Write(m.GetBuffer(), 0, (int) keydata08);
                }
                if (instance.command != null)
                {
                    // The bytes 146,2 decode to 274, which is field 34. The Command serializer is
                    // named with global:: because it sits at the top of the creatures namespace,
                    // not inside Response.
                    stream.WriteByte(146);
                    stream.WriteByte(2);
                    m.SetLength(0);
                    global::creatures.Command.Serialize(m, instance.command);
                    uint keydata09 = (uint) m.Length;
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keydata09);
                    stream.Write(m.GetBuffer(), 0, (int) keydata09);
                }
                // The bytes 152,2 decode to 280, which is field 35 as a varint. It is written even
                // when matching_cancelled_reason is 0.
                stream.WriteByte(152);
                stream.WriteByte(2);
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong) instance.matching_cancelled_reason);
                if (instance.ranking_list != null)
                {
                    foreach (creatures.Response.UserInfo userInfo121 in instance.ranking_list)
                    {
                        // The bytes 170,2 decode to 298, which is field 37. Each ranking_list
                        // entry reuses the UserInfo serializer from field 5.
                        stream.WriteByte(170);
                        stream.WriteByte(2);
                        m.SetLength(0);
                        creatures.Response.UserInfo.Serialize(m, userInfo121);
                        uint keydata010 = (uint) m.Length;
                        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keydata010);
                        stream.Write(m.GetBuffer(), 0, (int) keydata010);
                    }
                }
                // The bytes 176,2 decode to 304, which is field 38 as a varint.
                stream.WriteByte(176);
                stream.WriteByte(2);
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong) instance.battle_field_no);
                if (instance.creature_cheat_result != null)
                {
                    // The bytes 146,3 decode to 18 + 3 × 128 = 402, which is field 50,
                    // length-delimited.
                    stream.WriteByte(146);
                    stream.WriteByte(3);
                    m.SetLength(0);
                    creatures.Creature.Serialize(m, instance.creature_cheat_result);
                    uint keydata011 = (uint) m.Length;
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keydata011);
                    stream.Write(m.GetBuffer(), 0, (int) keydata011);
                }
                // The bytes 152,3 decode to 408, which is field 51. The six counters from
                // server_gold through server_raid_point take fields 51 to 56. Their first tag byte
                // steps by 8 each time (152, 160, 168, 176, 184, 192), and each counter is written
                // on every call.
                stream.WriteByte(152);
                stream.WriteByte(3);
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong) instance.server_gold);
                stream.WriteByte(160);
                stream.WriteByte(3);
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong) instance.server_gem);
                stream.WriteByte(168);
                stream.WriteByte(3);
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong) instance.server_cp);
                stream.WriteByte(176);
                stream.WriteByte(3);
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong) instance.server_ap);
                stream.WriteByte(184);
                stream.WriteByte(3);
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong) instance.server_bp);
                stream.WriteByte(192);
                stream.WriteByte(3);
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong) instance.server_raid_point);
                if (instance.mails != null)
                {
                    foreach (creatures.Response.Mail mail121 in instance.mails)
                    {
                        // The bytes 226,3 decode to 482, which is field 60. It is written once per
                        // mail.
                        stream.WriteByte(226);
                        stream.WriteByte(3);
                        m.SetLength(0);
                        creatures.Response.Mail.Serialize(m, mail121);
                        uint keydata012 = (uint) m.Length;
                        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keydata012);
                        stream.Write(m.GetBuffer(), 0, (int) keydata012);
                    }
                }
                if (instance.achievement_progress != null)
                {
                    foreach (creatures.Response.Achievement achievement121 in instance.achievement_progress)
                    {
                        // The bytes 234,3 decode to 490, which is field 61, length-delimited.
                        stream.WriteByte(234);
                        stream.WriteByte(3);
                        m.SetLength(0);
                        creatures.Response.Achievement.Serialize(m, achievement121);
                        uint keydata013 = (uint) m.Length;
                        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keydata013);
                        stream.Write(m.GetBuffer(), 0, (int) keydata013);
                    }
                }
                // The bytes 240,3 decode to 496, which is field 62 as a varint.
                stream.WriteByte(240);
                stream.WriteByte(3);
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong) instance.new_achieve_data_id);
                if (instance.duel_records != null)
                {
                    foreach (creatures.Response.DuelRecord duelRecord121 in instance.duel_records)
                    {
                        // The bytes 130,4 decode to 2 + 4 × 128 = 514, which is field 64,
                        // length-delimited.
                        stream.WriteByte(130);
                        stream.WriteByte(4);
                        m.SetLength(0);
                        creatures.Response.DuelRecord.Serialize(m, duelRecord121);
                        uint keydata014 = (uint) m.Length;
                        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keydata014);
                        stream.Write(m.GetBuffer(), 0, (int) keydata014);
                    }
                }
                if (instance.replay_data != null)
                {
                    // The bytes 138,4 decode to 522, which is field 65. The raw bytes go to
                    // WriteBytes unchanged, with no text encoding. An empty array is still
                    // written, because only null is skipped.
                    stream.WriteByte(138);
                    stream.WriteByte(4);
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, instance.replay_data);
                }
                if (instance.chat_msg != null)
                {
                    // The bytes 178,4 decode to 562, which is field 70, length-delimited.
                    stream.WriteByte(178);
                    stream.WriteByte(4);
                    m.SetLength(0);
                    creatures.Response.ChatMessage.Serialize(m, instance.chat_msg);
                    uint keydata015 = (uint) m.Length;
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keydata015);
                    stream.Write(m.GetBuffer(), 0, (int) keydata015);
                }
                if (instance.received_creatures != null)
                {
                    foreach (creatures.Creature creature121 in instance.received_creatures)
                    {
                        // The bytes 186,4 decode to 570, which is field 71. It is written once per
                        // creature.
                        stream.WriteByte(186);
                        stream.WriteByte(4);
                        m.SetLength(0);
                        creatures.Creature.Serialize(m, creature121);
                        uint keydata016 = (uint) m.Length;
                        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keydata016);
                        stream.Write(m.GetBuffer(), 0, (int) keydata016);
                    }
                }
                if (instance.shop_items != null)
                {
                    foreach (creatures.Response.ShopItem shopItem121 in instance.shop_items)
                    {
                        // The bytes 194,4 decode to 578, which is field 72, length-delimited.
                        stream.WriteByte(194);
                        stream.WriteByte(4);
                        m.SetLength(0);
                        creatures.Response.ShopItem.Serialize(m, shopItem121);
                        uint keydata017 = (uint) m.Length;
                        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keydata017);
                        stream.Write(m.GetBuffer(), 0, (int) keydata017);
                    }
                }
                // The bytes 200,4 decode to 584, which is field 73 as a varint. It is written
                // through WriteBool on every call, so false is sent too.
                stream.WriteByte(200);
                stream.WriteByte(4);
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBool(stream, instance.vip_purchase_result);
                // The bytes 216,4 decode to 600, which is field 75 as a varint. Casting long to
                // ulong keeps all 64 bits, so a negative remaining time is written as a 10-byte
                // varint.
                stream.WriteByte(216);
                stream.WriteByte(4);
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong) instance.season_remain_time);
                // The bytes 128,5 decode to 0 + 5 × 128 = 640, which is field 80 as a varint. The
                // enum is cast to int first and then to ulong, so a negative enum value
                // sign-extends the same way the int fields do.
                stream.WriteByte(128);
                stream.WriteByte(5);
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong) ((int) instance.upgrade_type));
                if (instance.levelup_creature_info != null)
                {
                    foreach (creatures.Creature creature122 in instance.levelup_creature_info)
                    {
                        // The bytes 138,5 decode to 650, which is field 81. It uses the same
                        // Creature serializer as fields 6, 50 and 71.
                        stream.WriteByte(138);
                        stream.WriteByte(5);
                        m.SetLength(0);
                        creatures.Creature.Serialize(m, creature122);
                        uint keydata018 = (uint) m.Length;
                        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keydata018);
                        stream.Write(m.GetBuffer(), 0, (int) keydata018);
                    }
                }
                // The bytes 144,5 decode to 656, which is field 82, a bool that is always written.
                stream.WriteByte(144);
                stream.WriteByte(5);
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBool(stream, instance.need_reconnection);
                if (instance.url_info != null)
                {
                    // The bytes 154,5 decode to 666, which is field 83, a UTF-8 string.
                    stream.WriteByte(154);
                    stream.WriteByte(5);
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.url_info));
                }
                if (instance.guest_serial != null)
                {
                    // The bytes 162,5 decode to 674, which is field 84, a UTF-8 string that is
                    // skipped only when null.
                    stream.WriteByte(162);
                    stream.WriteByte(5);
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.guest_serial));
                }
                if (instance.guest_info != null)
                {
                    // The bytes 170,5 decode to 682, which is field 85, length-delimited.
                    stream.WriteByte(170);
                    stream.WriteByte(5);
                    m.SetLength(0);
                    creatures.Response.Guest.Serialize(m, instance.guest_info);
                    uint keydata019 = (uint) m.Length;
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keydata019);
                    stream.Write(m.GetBuffer(), 0, (int) keydata019);
                }
                // The bytes 208,5 decode to 720, which is field 90, a bool that is always written.
                stream.WriteByte(208);
                stream.WriteByte(5);
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBool(stream, instance.connected_opponent);
                if (instance.server_notice != null)
                {
                    foreach (creatures.Response.ServerNotice serverNotice121 in instance.server_notice)
                    {
                        // The bytes 218,5 decode to 730, which is field 91. It is written once per
                        // notice.
                        stream.WriteByte(218);
                        stream.WriteByte(5);
                        m.SetLength(0);
                        creatures.Response.ServerNotice.Serialize(m, serverNotice121);
                        uint keydata020 = (uint) m.Length;
                        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keydata020);
                        stream.Write(m.GetBuffer(), 0, (int) keydata020);
                    }
                }
                // The bytes 224,5 decode to 736, which is field 92 as a varint.
                stream.WriteByte(224);
                stream.WriteByte(5);
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong) instance.new_mail_size);
                // The bytes 232,5 decode to 744, which is field 93 as a varint.
                stream.WriteByte(232);
                stream.WriteByte(5);
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong) instance.ladder_score);
                if (instance.hottime_event_list != null)
                {
                    foreach (creatures.Response.EventRegion eventRegion121 in instance.hottime_event_list)
                    {
                        // The bytes 242,5 decode to 754, which is field 94. Fields 94 and 95 use
                        // the same EventRegion serializer, so only the field number tells a reader
                        // which list an entry belongs to.
                        stream.WriteByte(242);
                        stream.WriteByte(5);
                        m.SetLength(0);
                        creatures.Response.EventRegion.Serialize(m, eventRegion121);
                        uint keydata021 = (uint) m.Length;
                        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keydata021);
                        stream.Write(m.GetBuffer(), 0, (int) keydata021);
                    }
                }
                if (instance.active_event_regions != null)
                {
                    foreach (creatures.Response.EventRegion eventRegion122 in instance.active_event_regions)
                    {
                        // The bytes 250,5 decode to 762, which is field 95, length-delimited.
                        stream.WriteByte(250);
                        stream.WriteByte(5);
                        m.SetLength(0);
                        creatures.Response.EventRegion.Serialize(m, eventRegion122);
                        uint keydata022 = (uint) m.Length;
                        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keydata022);
                        stream.Write(m.GetBuffer(), 0, (int) keydata022);
                    }
                }
                if (instance.option_view != null)
                {
                    // The bytes 130,6 decode to 2 + 6 × 128 = 770, which is field 96,
                    // length-delimited.
                    stream.WriteByte(130);
                    stream.WriteByte(6);
                    m.SetLength(0);
                    creatures.Response.OptionView.Serialize(m, instance.option_view);
                    uint keydata023 = (uint) m.Length;
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keydata023);
                    stream.Write(m.GetBuffer(), 0, (int) keydata023);
                }
                if (instance.popup_item_list != null)
                {
                    foreach (creatures.Response.PopupItem popupItem121 in instance.popup_item_list)
                    {
                        // The bytes 138,6 decode to 778, which is field 97, length-delimited.
                        stream.WriteByte(138);
                        stream.WriteByte(6);
                        m.SetLength(0);
                        creatures.Response.PopupItem.Serialize(m, popupItem121);
                        uint keydata024 = (uint) m.Length;
                        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keydata024);
                        stream.Write(m.GetBuffer(), 0, (int) keydata024);
                    }
                }
                if (instance.quest_progress != null)
                {
                    foreach (creatures.Response.Achievement achievement122 in instance.quest_progress)
                    {
                        // The bytes 146,6 decode to 786, which is field 98. It uses the same
                        // Achievement serializer as field 61.
                        stream.WriteByte(146);
                        stream.WriteByte(6);
                        m.SetLength(0);
                        creatures.Response.Achievement.Serialize(m, achievement122);
                        uint keydata025 = (uint) m.Length;
                        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keydata025);
                        stream.Write(m.GetBuffer(), 0, (int) keydata025);
                    }
                }
                // The bytes 152,6 decode to 792, which is field 99. Fields 99 to 102 are four
                // varints that are each written on every call.
                stream.WriteByte(152);
                stream.WriteByte(6);
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong) instance.new_quest_data_id);
                stream.WriteByte(160);
                stream.WriteByte(6);
                // remain_time is a long, so the cast to ulong keeps its full 64 bits.
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong) instance.remain_time);
                stream.WriteByte(168);
                stream.WriteByte(6);
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong) instance.parsing_type);
                stream.WriteByte(176);
                stream.WriteByte(6);
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong) instance.support_count);
                if (instance.pvp_event_list != null)
                {
                    foreach (creatures.Response.PvpEvent pvpEvent121 in instance.pvp_event_list)
                    {
                        // The bytes 186,6 decode to 58 + 768 = 826, which is field 103,
                        // length-delimited.
                        stream.WriteByte(186);
                        stream.WriteByte(6);
                        m.SetLength(0);
                        creatures.Response.PvpEvent.Serialize(m, pvpEvent121);
                        uint keydata026 = (uint) m.Length;
                        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keydata026);
                        stream.Write(m.GetBuffer(), 0, (int) keydata026);
                    }
                }
                if (instance.mycard_auth_info != null)
                {
                    // The bytes 242,6 decode to 882, which is field 110, length-delimited.
                    stream.WriteByte(242);
                    stream.WriteByte(6);
                    m.SetLength(0);
                    creatures.Response.MyCardAuthInfo.Serialize(m, instance.mycard_auth_info);
                    uint keydata027 = (uint) m.Length;
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keydata027);
                    stream.Write(m.GetBuffer(), 0, (int) keydata027);
                }
                if (instance.event_quest_progress != null)
                {
                    foreach (creatures.Response.EventQuest eventQuest121 in instance.event_quest_progress)
                    {
                        // The bytes 194,7 decode to 66 + 7 × 128 = 962, which is field 120, the
                        // highest field number written here.
                        stream.WriteByte(194);
                        stream.WriteByte(7);
                        m.SetLength(0);
                        creatures.Response.EventQuest.Serialize(m, eventQuest121);
                        uint keydata028 = (uint) m.Length;
                        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keydata028);
                        stream.Write(m.GetBuffer(), 0, (int) keydata028);
                    }
                }
            }
        }
        /// <summary>
        /// Returns the message as a byte array of exactly the written length. ToArray copies only
        /// Length bytes, unlike GetBuffer, and the stream is disposed once the copy has been made.
        /// </summary>
        public static byte[] SerializeToBytes(Response instance) {
            using (global::System.IO.MemoryStream ms = new global::System.IO.MemoryStream())
            {
                creatures.Response.Serialize(ms, instance);
                return ms.ToArray();
            }
        }
        /// <summary>
        /// The whole message is built in memory first because its length prefix has to come before
        /// it. For example, a 300-byte message is preceded by the varint bytes 0xAC 0x02.
        /// </summary>
        public static void SerializeLengthDelimited(global::System.IO.Stream stream, Response instance) {
            byte[] buffer = creatures.Response.SerializeToBytes(instance);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint) buffer.Length);
            stream.Write(buffer, 0, buffer.Length);
        }
        [global::System.Serializable]
        public partial class ServerInfo {
            /// <summary>
            /// These constants give the ServerInfo field numbers, 1 through 7 in declaration order.
            /// </summary>
            public const int server_ipFieldID = 1;
            public const int server_portFieldID = 2;
            public const int user_idFieldID = 3;
            public const int auth_idFieldID = 4;
            public const int duel_idFieldID = 5;
            public const int has_user_infoFieldID = 6;
            public const int guild_idFieldID = 7;
            /// <summary>
            /// The parameterless constructor leaves every property at its default value.
            /// </summary>
            public ServerInfo() {
            }
            /// <summary>
            /// Creates an empty ServerInfo and fills it from the stream by calling the overload
            /// that takes an existing instance.
            /// </summary>
            public static creatures.Response.ServerInfo Deserialize(global::System.IO.Stream stream) {
                creatures.Response.ServerInfo instance = new creatures.Response.ServerInfo();
                creatures.Response.ServerInfo.Deserialize(stream, instance);
                return instance;
            }
            /// <summary>
            /// Creates a new instance and hands it to the length-delimited overload that fills an
            /// existing instance.
            /// </summary>
            public static creatures.Response.ServerInfo DeserializeLengthDelimited(global::System.IO.Stream stream) {
                creatures.Response.ServerInfo instance = new creatures.Response.ServerInfo();
                creatures.Response.ServerInfo.DeserializeLengthDelimited(stream, instance);
                return instance;
            }
            /// <summary>
            /// Creates a new instance and passes the caller's length along with it to the overload
            /// that fills an existing instance.
            /// </summary>
            public static creatures.Response.ServerInfo DeserializeLength(global::System.IO.Stream stream, int length) {
                creatures.Response.ServerInfo instance = new creatures.Response.ServerInfo();
                creatures.Response.ServerInfo.DeserializeLength(stream, length, instance);
                return instance;
            }
            /// <summary>
            /// Wraps the byte array in a MemoryStream that is disposed once the fill has finished.
            /// </summary>
            public static creatures.Response.ServerInfo Deserialize(byte[] buffer) {
                creatures.Response.ServerInfo instance = new creatures.Response.ServerInfo();
                using (var ms = new global::System.IO.MemoryStream(buffer))
                    creatures.Response.ServerInfo.Deserialize(ms, instance);
                return instance;
            }
            /// <summary>
            /// Fills the caller's instance rather than a new one and returns that same reference,
            /// so the call can be chained.
            /// </summary>
            public static creatures.Response.ServerInfo Deserialize(byte[] buffer, creatures.Response.ServerInfo instance) {
                using (var ms = new global::System.IO.MemoryStream(buffer))
                    creatures.Response.ServerInfo.Deserialize(ms, instance);
                return instance;
            }
        }
        /// <summary>
        /// Field 1, written as a sign-extended varint on every call.
        /// </summary>
        public int serial {
            get;
            set;
        }
        /// <summary>
        /// Field 2, written on every call, so a value of 0 is still sent.
        /// </summary>
        public int error_code {
            get;
            set;
        }
        /// <summary>
        /// Field 3. It is written only when not null.
        /// </summary>
        public creatures.Response.ServerInfo server_info {
            get;
            set;
        }
        public creatures.Response.MyInfo my_info {
            get;
            set;
        }
        public creatures.Response.UserInfo user_info {
            get;
            set;
        }
        /// <summary>
        /// Field 6. It is written through the Creature serializer.
        /// </summary>
        public creatures.Creature upgrade_creature {
            get;
            set;
        }
        /// <summary>
        /// Field 7, written as UTF-8 bytes when not null.
        /// </summary>
        public string nickname {
            get;
            set;
        }
        public creatures.Response.GuildInfo my_guild_info {
            get;
            set;
        }
        /// <summary>
        /// Field 11, a repeated field. A null list and an empty list give the same output.
        /// </summary>
        public global::System.Collections.Generic.List<creatures.Response.OneLineUserInfo> member_list {
            get;
            set;
        }
        public int raid_damage {
            get;
            set;
        }
        public int changed_level {
            get;
            set;
        }
        public global::System.Collections.Generic.List<creatures.Response.GuildInfo> guild_list {
            get;
            set;
        }
        public global::System.Collections.Generic.List<creatures.Response.RaidInfo> raid_list {
            get;
            set;
        }
        public creatures.Response.TryRaidInfo try_raid_info {
            get;
            set;
        }
        public creatures.Response.RaidInfo raid_record {
            get;
            set;
        }
        /// <summary>
        /// Field 19, written with the two-byte tag 152,1.
        /// </summary>
        public int guild_id {
            get;
            set;
        }
        public int donation_count {
            get;
            set;
        }
        /// <summary>
        /// Field 14. A null list is skipped; otherwise each string is written as UTF-8 after fields
        /// 19 and 20.
        /// </summary>
        public global::System.Collections.Generic.List<string> donator_nickname {
            get;
            set;
        }
        public creatures.Response.CombatInfo dungeon_info {
            get;
            set;
        }
        public global::System.Collections.Generic.List<creatures.Response.Reward> rewards {
            get;
            set;
        }
        public global::System.Collections.Generic.List<creatures.Response.Friend> friends_info {
            get;
            set;
        }
        public global::System.Collections.Generic.List<creatures.Response.EventDungeon> event_dungeon_list {
            get;
            set;
        }
        /// <summary>
        /// Field 27. Each uint is written as its own varint with its own tag, not packed.
        /// </summary>
        public global::System.Collections.Generic.List<uint> creature_book {
            get;
            set;
        }
        public creatures.Response.ServerInfo arena_server_info {
            get;
            set;
        }
        public creatures.Response.DuelSnapshot duel_snapshot {
            get;
            set;
        }
        public creatures.Response.ChangedDeckInfo changed_deck_info {
            get;
            set;
        }
        public creatures.Response.DuelResult duel_result {
            get;
            set;
        }
        /// <summary>
        /// Field 34. Its type is creatures.Command, which sits outside Response.
        /// </summary>
        public creatures.Command command {
            get;
            set;
        }
        public int matching_cancelled_reason {
            get;
            set;
        }
        public global::System.Collections.Generic.List<creatures.Response.UserInfo> ranking_list {
            get;
            set;
        }
        public int battle_field_no {
            get;
            set;
        }
        public creatures.Creature creature_cheat_result {
            get;
            set;
        }
        /// <summary>
        /// Fields 51 to 56 start here and run through server_raid_point.
        /// </summary>
        public int server_gold {
            get;
            set;
        }
        public int server_gem {
            get;
            set;
        }
        public int server_cp {
            get;
            set;
        }
        public int server_ap {
            get;
            set;
        }
        public int server_bp {
            get;
            set;
        }
        public int server_raid_point {
            get;
            set;
        }
        public global::System.Collections.Generic.List<creatures.Response.Mail> mails {
            get;
            set;
        }
        public global::System.Collections.Generic.List<creatures.Response.Achievement> achievement_progress {
            get;
            set;
        }
        public int new_achieve_data_id {
            get;
            set;
        }
        public global::System.Collections.Generic.List<creatures.Response.DuelRecord> duel_records {
            get;
            set;
        }
        /// <summary>
        /// Field 65. The raw bytes are written unchanged when the array is not null.
        /// </summary>
        public byte[] replay_data {
            get;
            set;
        }
        public creatures.Response.ChatMessage chat_msg {
            get;
            set;
        }
        public global::System.Collections.Generic.List<creatures.Creature> received_creatures {
            get;
            set;
        }
        public global::System.Collections.Generic.List<creatures.Response.ShopItem> shop_items {
            get;
            set;
        }
        /// <summary>
        /// Field 73, a bool written on every call.
        /// </summary>
        public bool vip_purchase_result {
            get;
            set;
        }
        /// <summary>
        /// Field 75. As a long, it can use all ten varint bytes.
        /// </summary>
        public long season_remain_time {
            get;
            set;
        }
        /// <summary>
        /// Field 80. The enum is written through an int cast.
        /// </summary>
        public creatures.Response.UpgradeType upgrade_type {
            get;
            set;
        }
        public global::System.Collections.Generic.List<creatures.Creature> levelup_creature_info {
            get;
            set;
        }
        public bool need_reconnection {
            get;
            set;
        }
        /// <summary>
        /// Field 83, written as UTF-8 bytes when not null.
        /// </summary>
        public string url_info {
            get;
            set;
        }
        public string guest_serial {
            get;
            set;
        }
        public creatures.Response.Guest guest_info {
            get;
            set;
        }
        public bool connected_opponent {
            get;
            set;
        }
        public global::System.Collections.Generic.List<creatures.Response.ServerNotice> server_notice {
            get;
            set;
        }
        public int new_mail_size {
            get;
            set;
        }
        public int ladder_score {
            get;
            set;
        }
        /// <summary>
        /// Field 94. It shares the EventRegion type with active_event_regions in field 95.
        /// </summary>
        public global::System.Collections.Generic.List<creatures.Response.EventRegion> hottime_event_list {
            get;
            set;
        }
        public global::System.Collections.Generic.List<creatures.Response.EventRegion> active_event_regions {
            get;
            set;
        }
        public creatures.Response.OptionView option_view {
            get;
            set;
        }
        public global::System.Collections.Generic.List<creatures.Response.PopupItem> popup_item_list {
            get;
            set;
        }
        /// <summary>
        /// Field 98. It shares the Achievement type with achievement_progress in field 61.
        /// </summary>
        public global::System.Collections.Generic.List<creatures.Response.Achievement> quest_progress {
            get;
            set;
        }
        public int new_quest_data_id {
            get;
            set;
        }
        /// <summary>
        /// Field 100, a long written on every call.
        /// </summary>
        public long remain_time {
            get;
            set;
        }
        public int parsing_type {
            get;
            set;
        }
        public int support_count {
            get;
            set;
        }
        public global::System.Collections.Generic.List<creatures.Response.PvpEvent> pvp_event_list {
            get;
            set;
        }
        public creatures.Response.MyCardAuthInfo mycard_auth_info {
            get;
            set;
        }
        /// <summary>
        /// Field 120. Its tag needs the two bytes 194,7.
        /// </summary>
        public global::System.Collections.Generic.List<creatures.Response.EventQuest> event_quest_progress {
            get;
            set;
        }
    }
}
