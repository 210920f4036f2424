/*
 * Reads and writes two player-data messages in the Protocol Buffers wire format, using the
 * SilentOrbit ProtocolParser helpers. MyInfo is decoded from a stream slice of known length by
 * DeserializeLength. It is encoded by Serialize, and SerializeToBytes and SerializeLengthDelimited
 * wrap Serialize to produce a byte array or a length-prefixed copy. UserInfo is only decoded here,
 * and its byte-array and stream entry points end in the Deserialize overload that takes an
 * instance and reads until the stream runs out. Both decoders match common keys as raw tag bytes,
 * fall back to ReadKey for everything else, and skip fields they do not know. Nested Creature,
 * Deck and Reward messages are handed to those types' own methods.
 */
namespace creatures
{
    
    public partial class Response
    {
        
        [global::System.Serializable]
        public partial class MyInfo
        {
            
            /// <summary>
            /// Field 1, key byte 8 (1 &lt;&lt; 3 with varint wire type 0). Serialize writes this
            /// and every other scalar field unconditionally, so a false or zero value still takes
            /// bytes on the wire.
            /// </summary>
            public bool empty { get; set; }
            /// <summary>
            /// Field 2, key byte 18 (2 &lt;&lt; 3 | 2, length-delimited). Serialize omits it only
            /// when it is null, so an empty string is still written with a zero length.
            /// </summary>
            public string nickname { get; set; }
            public int rank { get; set; }
            public int exp { get; set; }
            public int gold { get; set; }
            public int gem { get; set; }
            public int selected_deck_id { get; set; }
            public int dungeon_progress_index { get; set; }
            public bool new_dungeon { get; set; }
            public int action_point { get; set; }
            public int action_point_time { get; set; }
            public int battle_point { get; set; }
            public int battle_point_time { get; set; }
            public int creature_point { get; set; }
            public int inventory_size { get; set; }
            public int guild_id { get; set; }
            public int guild_point { get; set; }
            public int requested_creature_id { get; set; }
            public int requested_creature_time { get; set; }
            public bool free_season { get; set; }
            /// <summary>
            /// Stored as long rather than int: the varint read as ulong is cast to long, so all 64
            /// bits survive a round trip.
            /// </summary>
            public long season_remain_time { get; set; }
            public int successive_victories_count { get; set; }
            public int battle_field_no { get; set; }
            public int league { get; set; }
            public int ladder_score { get; set; }
            public int win { get; set; }
            public int lose { get; set; }
            public bool is_pvp { get; set; }
            public int rental_reward { get; set; }
            /// <summary>
            /// Repeated field 40. Each element is sent as its own length-delimited entry, and
            /// decoding appends to this list rather than replacing it.
            /// </summary>
            public global::System.Collections.Generic.List<Creature> creature_list { get; set; }
            public global::System.Collections.Generic.List<Deck> decks { get; set; }
            public bool has_achievement_reward { get; set; }
            /// <summary>
            /// Repeated bool field 45, written unpacked: every element gets its own two-byte key
            /// followed by a one-value varint.
            /// </summary>
            public global::System.Collections.Generic.List<bool> clear_tutorial { get; set; }
            public int vip_grade { get; set; }
            public int vip_point { get; set; }
            public int free_cp_gacha_count { get; set; }
            public int monthly_item_remain_days { get; set; }
            /// <summary>
            /// Field 51. When decoding meets this field and the property is already set, the new
            /// bytes are merged into the existing Reward instead of replacing it.
            /// </summary>
            public Reward received_monthly_item_reward { get; set; }
            public int comeback_item_days { get; set; }
            public Reward received_comeback_item_reward { get; set; }
            public int channel_chat_count { get; set; }
            public int attendance_days { get; set; }
            /// <summary>
            /// Unlike the other integer fields, this list is read and written with the 32-bit
            /// helpers ReadUInt32 and WriteUInt32.
            /// </summary>
            public global::System.Collections.Generic.List<uint> creature_max_level { get; set; }
            public bool today_first_login { get; set; }
            public int attendance_data_id { get; set; }
            public global::System.Collections.Generic.List<int> region_reward { get; set; }
            public int start_item_days { get; set; }
            public Reward received_start_item_reward { get; set; }
           
    
            /// <summary>
            /// Fills the given instance from exactly length bytes starting at the stream's current
            /// position. The stream must report Position, and instance must not be null. Fields may
            /// arrive in any order, and a field seen twice keeps its last value, except for lists
            /// (which grow) and Reward messages (which merge). A length of zero reads nothing and
            /// returns the instance with only its null lists replaced.
            /// </summary>
            public static MyInfo DeserializeLength(global::System.IO.Stream stream, int length, MyInfo instance)
            {
                // Creating the lists before the loop lets the Add calls below run without null
                // checks. Lists that already exist are kept, so decoding into a reused instance
                // appends to their old contents.
                if(instance.creature_list == null)
                    instance.creature_list = new global::System.Collections.Generic.List<Creature>();
                if(instance.decks == null)
                    instance.decks = new global::System.Collections.Generic.List<Deck>();
                if(instance.clear_tutorial == null)
                    instance.clear_tutorial = new global::System.Collections.Generic.List<bool>();
                if(instance.creature_max_level == null)
                    instance.creature_max_level = new global::System.Collections.Generic.List<uint>();
                if(instance.region_reward == null)
                    instance.region_reward = new global::System.Collections.Generic.List<int>();
                // The end offset is absolute within the stream. For example, Position 100 and
                // length 40 give limit 140, and reading stops once Position reaches 140.
                var limit = stream.Position + length;
                while(stream.Position < limit)
                {
                    // Inside a bounded message, running out of bytes before the limit is an error.
                    // Only the limit ends the message here, not end of stream.
                    int keyByte = stream.ReadByte();
                    if (keyByte == -1)
                        throw new global::System.IO.EndOfStreamException();
                        
                    // Fields 1 to 15 fit in a one-byte key, so the common case compares the raw
                    // byte with field << 3 | wire type and skips ReadKey entirely. A byte with the
                    // right field but another wire type misses these cases and lands in default.
                    switch (keyByte)
                    {
                        // 8 = field 1 with wire type 0. Each case after this one adds 8, one field
                        // number at a time, up to 120 for field 15.
                        case 8:
                            instance.empty = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
                            continue;
                        case 18:
                            instance.nickname = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                            continue;
                        case 24:
                            // The unsigned varint is truncated to int. Serialize writes a negative
                            // int as its sign-extended ulong, which takes 10 bytes; for example,
                            // -1 becomes 0xFFFFFFFFFFFFFFFF, and the cast here brings it back to
                            // -1 in an unchecked context.
                            instance.rank = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 32:
                            instance.exp = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 40:
                            instance.gold = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 48:
                            instance.gem = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 56:
                            instance.selected_deck_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 64:
                            instance.dungeon_progress_index = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 72:
                            instance.new_dungeon = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
                            continue;
                        case 80:
                            instance.action_point = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 88:
                            instance.action_point_time = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 96:
                            instance.battle_point = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 104:
                            instance.battle_point_time = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 112:
                            instance.creature_point = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 120:
                            instance.inventory_size = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;
                        default:
                            // ReadKey completes the key from the byte already consumed plus any
                            // following varint bytes. It yields the field number and wire type for
                            // keys of fields 16 and up, and for one-byte keys whose wire type did
                            // not match above.
                            var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                            switch(key.Field)
                            {
                                // A field number of 0 cannot occur in valid data, so it is treated
                                // as a sign that reading has lost its place in the stream.
                                case 0:
                                    throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
                                case 20:
                                    // Each known field checks the wire type first. On a mismatch,
                                    // break leaves the inner switch and reaches the SkipKey after
                                    // it, so the value is skipped using its actual wire type.
                                    if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
                                        break;
                            	    // Field 20 with wire type 0 gives key 160. As a varint that is
                            	    // the two bytes 160 and 1 (0xA0 carries the low 7 bits 0x20
                            	    // plus the continuation bit; the 1 adds 128), matching what
                            	    // Serialize writes.
                            	    instance.guild_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                                    continue;
                                case 21:
                                    if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
                                        break;
                            	    instance.guild_point = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                                    continue;
                                case 22:
                                    if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
                                        break;
                            	    instance.requested_creature_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                                    continue;
                                case 23:
                                    if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
                                        break;
                            	    instance.requested_creature_time = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                                    continue;
                                case 25:
                                    if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
                                        break;
                            	    instance.free_season = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
                                    continue;
                                case 26:
                                    if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
                                        break;
                            	    // Same ulong read as the int fields, but kept at 64 bits
                            	    // because the property is long.
                            	    instance.season_remain_time = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                                    continue;
                                case 27:
                                    if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
                                        break;
                            	    instance.successive_victories_count = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                                    continue;
                                case 28:
                                    if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
                                        break;
                            	    instance.battle_field_no = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                                    continue;
                                case 30:
                                    if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
                                        break;
                            	    instance.league = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                                    continue;
                                case 31:
                                    if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
                                        break;
                            	    instance.ladder_score = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                                    continue;
                                case 32:
                                    if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
                                        break;
                            	    instance.win = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                                    continue;
                                case 33:
                                    if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
                                        break;
                            	    instance.lose = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                                    continue;
                                case 34:
                                    if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
                                        break;
                            	    instance.is_pvp = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
                                    continue;
                                case 35:
                                    if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
                                        break;
                            	    instance.rental_reward = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                                    continue;
                                case 40:
                                    if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                        break;
                                    
                                    // Creature reads its own length prefix and then its body. The
                                    // new object is appended, so repeated field-40 entries build
                                    // up the list in wire order.
                                    instance.creature_list.Add(global::creatures.Creature.DeserializeLengthDelimited(stream));
                                    continue;
                                case 41:
                                    if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                        break;
                                    
                                    // Decks are read the same way as creatures, one
                                    // length-delimited entry per Deck.
                                    instance.decks.Add(global::creatures.Response.Deck.DeserializeLengthDelimited(stream));
                                    continue;
                                case 44:
                                    if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
                                        break;
                            	    instance.has_achievement_reward = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
                                    continue;
                                case 45:
                                    if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
                                        break;
                            	    // One bool per key. An entry for field 45 with the packed
                            	    // length-delimited wire type fails the check above and is
                            	    // skipped, not unpacked.
                            	    instance.clear_tutorial.Add(global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream));
                                    continue;
                                case 46:
                                    if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
                                        break;
                            	    instance.vip_grade = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                                    continue;
                                case 47:
                                    if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
                                        break;
                            	    instance.vip_point = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                                    continue;
                                case 48:
                                    if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
                                        break;
                            	    instance.free_cp_gacha_count = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                                    continue;
                                case 50:
                                    if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
                                        break;
                            	    instance.monthly_item_remain_days = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                                    continue;
                                case 51:
                                    if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                        break;
                                    
                                    // The first occurrence creates a new Reward. Any later
                                    // occurrence, or one decoded into a reused instance, merges
                                    // into the existing object through the overload that takes an
                                    // instance.
                                    if(instance.received_monthly_item_reward == null)
                                        instance.received_monthly_item_reward = global::creatures.Response.Reward.DeserializeLengthDelimited(stream);
                                    else
                                        global::creatures.Response.Reward.DeserializeLengthDelimited(stream, instance.received_monthly_item_reward);
                                    continue;
                                case 52:
                                    if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
                                        break;
                            	    instance.comeback_item_days = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                                    continue;
                                case 53:
                                    if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                        break;
                                    
                                    if(instance.received_comeback_item_reward == null)
                                        instance.received_comeback_item_reward = global::creatures.Response.Reward.DeserializeLengthDelimited(stream);
                                    else
                                        global::creatures.Response.Reward.DeserializeLengthDelimited(stream, instance.received_comeback_item_reward);
                                    continue;
                                case 55:
                                    if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
                                        break;
                            	    instance.channel_chat_count = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                                    continue;
                                case 56:
                                    if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
                                        break;
                            	    instance.attendance_days = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                                    continue;
                                case 57:
                                    if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
                                        break;
                            	    // Read as a 32-bit varint to match the uint element type,
                            	    // unlike the other integer fields that go through ReadUInt64.
                            	    instance.creature_max_level.Add(global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream));
                                    continue;
                                case 58:
                                    if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
                                        break;
                            	    instance.today_first_login = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
                                    continue;
                                case 59:
                                    if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
                                        break;
                            	    instance.attendance_data_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                                    continue;
                                case 60:
                                    if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
                                        break;
                            	    // Each int is decoded like the scalar int fields: a 64-bit
                            	    // varint truncated to int.
                            	    instance.region_reward.Add((int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream));
                                    continue;
                                case 61:
                                    if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
                                        break;
                            	    instance.start_item_days = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                                    continue;
                                case 62:
                                    if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                        break;
                                    
                                    // Merges in the same way as the monthly and comeback rewards
                                    // above.
                                    if(instance.received_start_item_reward == null)
                                        instance.received_start_item_reward = global::creatures.Response.Reward.DeserializeLengthDelimited(stream);
                                    else
                                        global::creatures.Response.Reward.DeserializeLengthDelimited(stream, instance.received_start_item_reward);
                                    continue;
                                default:
                                    // Unknown field numbers are skipped according to their wire
                                    // type. This lets data that carries fields this class does not
                                    // declare still decode.
                                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                                    continue;
                            }
                            // A known field with an unexpected wire type is skipped by that wire type.
                            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                            continue;
                    }
                }
                
                // Reaching the limit exactly is required. If a nested read or a skipped value ran
                // past the boundary, Position ends beyond limit and decoding fails rather than
                // returning.
                if(stream.Position != limit)
                    throw new global::System.InvalidOperationException("Read past max limit");
                // The same object passed in is returned, so callers may either use the return
                // value or keep their own reference.
                return instance;
            }
            
            /// <summary>
            /// Writes every field in ascending field-number order. Scalars are always written,
            /// while null strings, null lists and null nested messages are left out. The output has
            /// no overall length prefix; SerializeLengthDelimited adds one.
            /// </summary>
            public static void Serialize(global::System.IO.Stream stream, MyInfo instance)
            {
                // Scratch buffer shared by all nested messages. Each nested message is first
                // written here so its length is known before anything is copied to the real
                // stream.
                using(var ms = new global::System.IO.MemoryStream())
                {
                // Key bytes are written as literals rather than computed. For fields up to 15 they
                // are the same single bytes DeserializeLength matches in its first switch.
                stream.WriteByte(8);
                   global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBool(stream, instance.empty);

                if(instance.nickname != null)
                {
                    stream.WriteByte(18);
                    // The string goes out as UTF-8 bytes through WriteBytes, the counterpart of
                    // the ReadString call used when decoding field 2.
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.nickname));
                }
                stream.WriteByte(24);
                   // Casting an int to ulong sign-extends it, so negative values take the full
                   // 10-byte varint. The (int) casts in DeserializeLength undo this.
                   global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.rank);
                stream.WriteByte(32);
                   global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.exp);
                stream.WriteByte(40);
                   global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.gold);
                stream.WriteByte(48);
                   global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.gem);
                stream.WriteByte(56);
                   global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.selected_deck_id);
                stream.WriteByte(64);
                   global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.dungeon_progress_index);
                stream.WriteByte(72);
                   global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBool(stream, instance.new_dungeon);
                stream.WriteByte(80);
                   global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.action_point);
                stream.WriteByte(88);
                   global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.action_point_time);
                stream.WriteByte(96);
                   global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.battle_point);
                stream.WriteByte(104);
                   global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.battle_point_time);
                stream.WriteByte(112);
                   global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.creature_point);
                stream.WriteByte(120);
                   global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.inventory_size);
                // From field 16 on, keys need two varint bytes. {160,1} decodes to 32 + 128 = 160
                // = 20 << 3, meaning field 20 with varint wire type.
                stream.Write(new byte[]{160,1}, 0, 2);
                   global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.guild_id);
                stream.Write(new byte[]{168,1}, 0, 2);
                   global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.guild_point);
                stream.Write(new byte[]{176,1}, 0, 2);
                   global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.requested_creature_id);
                stream.Write(new byte[]{184,1}, 0, 2);
                   global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.requested_creature_time);
                stream.Write(new byte[]{200,1}, 0, 2);
                   global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBool(stream, instance.free_season);
                stream.Write(new byte[]{208,1}, 0, 2);
                   // The long is reinterpreted as ulong, so a negative remaining time is sent as a
                   // 10-byte varint and restored by the long cast on reading.
                   global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.season_remain_time);
                stream.Write(new byte[]{216,1}, 0, 2);
                   global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.successive_victories_count);
                stream.Write(new byte[]{224,1}, 0, 2);
                   global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.battle_field_no);
                stream.Write(new byte[]{240,1}, 0, 2);
                   global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.league);
                stream.Write(new byte[]{248,1}, 0, 2);
                   global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.ladder_score);
                stream.Write(new byte[]{128,2}, 0, 2);
                   global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.win);
                stream.Write(new byte[]{136,2}, 0, 2);
                   global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.lose);
                stream.Write(new byte[]{144,2}, 0, 2);
                   global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBool(stream, instance.is_pvp);
                stream.Write(new byte[]{152,2}, 0, 2);
                   global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.rental_reward);
                // A null list writes nothing, exactly as an empty list does, so after decoding the
                // receiver sees an empty list either way.
                if(instance.creature_list != null)
                foreach (var instanceCreature_list in instance.creature_list)
                {
                        // {194,2} decodes to 66 + 2 * 128 = 322 = 40 << 3 | 2, meaning field 40
                        // with the length-delimited wire type.
                        stream.Write(new byte[]{194,2}, 0, 2);
                    // The scratch stream is reset before each element so earlier elements' bytes
                    // are not counted or copied again.
                    ms.SetLength(0);
                    global::creatures.Creature.Serialize(ms, instanceCreature_list);
                    uint msLength = (uint)ms.Length;
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msLength);
                    // GetBuffer exposes the stream's internal array, which can be longer than the
                    // data, so only msLength bytes are copied.
                    stream.Write(ms.GetBuffer(), 0, (int)msLength);
                }
                if(instance.decks != null)
                foreach (var instanceDecks in instance.decks)
                {
                        // {202,2} is 330 = 41 << 3 | 2, meaning field 41 with the length-delimited
                        // wire type, one entry per deck.
                        stream.Write(new byte[]{202,2}, 0, 2);
                    ms.SetLength(0);
                    global::creatures.Response.Deck.Serialize(ms, instanceDecks);
                    uint msLength = (uint)ms.Length;
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msLength);
                    stream.Write(ms.GetBuffer(), 0, (int)msLength);
                }
                stream.Write(new byte[]{224,2}, 0, 2);
                   global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBool(stream, instance.has_achievement_reward);
                if(instance.clear_tutorial != null)
                foreach (var instanceClear_tutorial in instance.clear_tutorial)
                {
                        // {232,2} is 360 = 45 << 3, meaning field 45 as a varint. It is repeated
                        // before every bool because the list is not packed.
                        stream.Write(new byte[]{232,2}, 0, 2);
                     global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBool(stream, instanceClear_tutorial);
                }
                stream.Write(new byte[]{240,2}, 0, 2);
                   global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.vip_grade);
                stream.Write(new byte[]{248,2}, 0, 2);
                   global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.vip_point);
                stream.Write(new byte[]{128,3}, 0, 2);
                   global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.free_cp_gacha_count);
                stream.Write(new byte[]{144,3}, 0, 2);
                   global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.monthly_item_remain_days);
                // A null reward writes nothing. On the next decode into an existing instance, an
                // old reward object would therefore be left as it was.
                if(instance.received_monthly_item_reward != null)
                {
                    // {154,3} is 26 + 3 * 128 = 410 = 51 << 3 | 2.
                    stream.Write(new byte[]{154,3}, 0, 2);
                    ms.SetLength(0);
                    global::creatures.Response.Reward.Serialize(ms, instance.received_monthly_item_reward);
                    uint msLength = (uint)ms.Length;
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msLength);
                    stream.Write(ms.GetBuffer(), 0, (int)msLength);
                }
                stream.Write(new byte[]{160,3}, 0, 2);
                   global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.comeback_item_days);
                if(instance.received_comeback_item_reward != null)
                {
                    stream.Write(new byte[]{170,3}, 0, 2);
                    ms.SetLength(0);
                    global::creatures.Response.Reward.Serialize(ms, instance.received_comeback_item_reward);
                    uint msLength = (uint)ms.Length;
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msLength);
                    stream.Write(ms.GetBuffer(), 0, (int)msLength);
                }
                stream.Write(new byte[]{184,3}, 0, 2);
                   global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.channel_chat_count);
                stream.Write(new byte[]{192,3}, 0, 2);
                   global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.attendance_days);
                if(instance.creature_max_level != null)
                foreach (var instanceCreature_max_level in instance.creature_max_level)
                {
                        // {200,3} is 72 + 384 = 456 = 57 << 3, meaning field 57 as a varint. Each
                        // uint is written with the 32-bit helper that DeserializeLength reads it
                        // back with.
                        stream.Write(new byte[]{200,3}, 0, 2);
                     global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, instanceCreature_max_level);
                }
                stream.Write(new byte[]{208,3}, 0, 2);
                   global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBool(stream, instance.today_first_login);
                stream.Write(new byte[]{216,3}, 0, 2);
                   global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.attendance_data_id);
                if(instance.region_reward != null)
                foreach (var instanceRegion_reward in instance.region_reward)
                {
                        // {224,3} is 480 = 60 << 3, written once per region_reward element.
                        stream.Write(new byte[]{224,3}, 0, 2);
                       global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instanceRegion_reward);
                }
                stream.Write(new byte[]{232,3}, 0, 2);
                   global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.start_item_days);
                if(instance.received_start_item_reward != null)
                {
                    // {242,3} is 114 + 384 = 498 = 62 << 3 | 2, the last field written.
                    stream.Write(new byte[]{242,3}, 0, 2);
                    ms.SetLength(0);
                    global::creatures.Response.Reward.Serialize(ms, instance.received_start_item_reward);
                    uint msLength = (uint)ms.Length;
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msLength);
                    stream.Write(ms.GetBuffer(), 0, (int)msLength);
                }
                }
                            
            }
            
            /// <summary>
            /// Serializes into a fresh MemoryStream. ToArray returns a copy sized to exactly the
            /// written bytes, not the stream's possibly larger internal buffer.
            /// </summary>
            public static byte[] SerializeToBytes(MyInfo instance)
            {
                using(var ms = new global::System.IO.MemoryStream())
                {
                    Serialize(ms, instance);
                    return ms.ToArray();
                }
            }
    
            /// <summary>
            /// Writes the message size as a varint, then the message bytes. A reader therefore
            /// learns how many bytes belong to this message before reading it, as DeserializeLength
            /// needs.
            /// </summary>
            public static void SerializeLengthDelimited(global::System.IO.Stream stream, MyInfo instance)
            {
                // The whole message is built first because its length must be known before the
                // prefix can be written.
                var data = SerializeToBytes(instance);
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint) data.Length);
                stream.Write(data, 0, data.Length);
            }
            
        }
        
        [global::System.Serializable]
        public partial class UserInfo
        {
            
            /// <summary>
            /// Wire field numbers for UserInfo. They do not follow declaration order; for example,
            /// user_id is 11 and guild_mark is 12. The tag bytes in Deserialize are these numbers
            /// shifted left by 3 plus the wire type.
            /// </summary>
            public const int user_idFieldID = 11;
            public const int nicknameFieldID = 1;
            public const int rankFieldID = 2;
            public const int leagueFieldID = 3;
            public const int ladder_scoreFieldID = 4;
            public const int winFieldID = 5;
            public const int loseFieldID = 6;
            public const int guild_nameFieldID = 7;
            public const int guild_markFieldID = 12;
            public const int creature_listFieldID = 8;
            public const int rankingFieldID = 9;
            public const int leader_creature_data_idFieldID = 10;
    
            /// <summary>
            /// Leaves creature_list null; the Deserialize overload that takes an instance creates
            /// it before reading.
            /// </summary>
            public UserInfo() {}
            
    
            /// <summary>
            /// Reads one UserInfo from the current position to the end of the stream into a new
            /// instance.
            /// </summary>
            public static UserInfo Deserialize(global::System.IO.Stream stream)
            {
                var instance = new UserInfo();
                Deserialize(stream, instance);
                return instance;
            }
            
            
            
            
            /// <summary>
            /// Creates an empty instance and hands it to the overload that takes an instance,
            /// reading a length-prefixed message.
            /// </summary>
            public static UserInfo DeserializeLengthDelimited(global::System.IO.Stream stream)
            {
                UserInfo instance = new UserInfo();
                DeserializeLengthDelimited(stream, instance);
                return instance;
            }
            
            /// <summary>
            /// Creates an empty instance and hands it to the overload that reads a given number of
            /// bytes into that instance.
            /// </summary>
            public static UserInfo DeserializeLength(global::System.IO.Stream stream, int length)
            {
                UserInfo instance = new UserInfo();
                DeserializeLength(stream, length, instance);
                return instance;
            }
            
            /// <summary>
            /// The whole buffer is treated as one message, since the stream overload reads until
            /// the MemoryStream is exhausted.
            /// </summary>
            public static UserInfo Deserialize(byte[] buffer)
            {
                UserInfo instance = new UserInfo();
                using (var ms = new global::System.IO.MemoryStream(buffer))
                    Deserialize(ms, instance);
                return instance;
            }
            
            /// <summary>
            /// Decodes into an existing instance: scalar fields present in the buffer are
            /// overwritten and creature_list is appended to.
            /// </summary>
            public static UserInfo Deserialize(byte[] buffer, UserInfo instance)
            {
                using (var ms = new global::System.IO.MemoryStream(buffer))
                    Deserialize(ms, instance);
                return instance;
            }
    
            /// <summary>
            /// Reads key and value pairs until ReadByte reports end of stream, so this overload
            /// consumes everything left in the stream as one message. Fields may appear in any
            /// order, and a repeated scalar keeps its last value.
            /// </summary>
            public static UserInfo Deserialize(global::System.IO.Stream stream, UserInfo instance)
            {
                // Ensures the list exists before any Add. A list that already holds creatures is
                // kept and extended.
                if(instance.creature_list == null)
                    instance.creature_list = new global::System.Collections.Generic.List<Creature>();
                while (true)
                {
                    int keyByte = stream.ReadByte();
                    // Unlike MyInfo.DeserializeLength, hitting end of stream here is the normal
                    // end of the message, not an error.
                    if (keyByte == -1)
                        break;
                        
                    // Fast path on raw one-byte keys. Only the expected field and wire type
                    // combination matches, so any other wire type for the same field falls through
                    // to ReadKey and is skipped.
                    switch (keyByte)
                    {
                        // 88 = 11 << 3, meaning user_id as a varint, listed first to match the
                        // first field-number constant.
                        case 88:
                            instance.user_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;
                        // 10 = 1 << 3 | 2, meaning nickname as a length-delimited string.
                        case 10:
                            instance.nickname = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                            continue;
                        case 16:
                            instance.rank = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 24:
                            instance.league = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 32:
                            instance.ladder_score = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 40:
                            instance.win = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 48:
                            instance.lose = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;
                        // 58 = 7 << 3 | 2, meaning guild_name as a length-delimited string.
                        case 58:
                            instance.guild_name = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                            continue;
                        // 96 = 12 << 3, meaning guild_mark as a varint.
                        case 96:
                            instance.guild_mark = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;
                        // 66 = 8 << 3 | 2. Each occurrence is one length-delimited Creature
                        // appended in wire order.
                        case 66:
                            instance.creature_list.Add(global::creatures.Creature.DeserializeLengthDelimited(stream));
                            continue;
                        case 72:
                            instance.ranking = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;
                        case 80:
                            instance.leader_creature_data_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                            continue;
                    }
                    
                
                    // Reached only when no case above matched: keys of fields 16 and up, unknown
                    // fields, or known fields with an unexpected wire type.
                    var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                    switch (key.Field)
                    {
                        case 0:
                            // Field number 0 is not valid, so decoding stops instead of skipping
                            // bytes of unknown meaning.
                            throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
                    }
                    
                    // The value is skipped according to its wire type, and the loop continues with
                    // the next key.
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                }
                
                // Returns the same instance it was given, now holding every field read from the
                // stream.
                return instance;
            }
        
        }
        
    }
    
}
