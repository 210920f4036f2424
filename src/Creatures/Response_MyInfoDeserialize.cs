/*
 * Reads a MyInfo message in protocol buffers wire format from a stream into an instance the caller
 * supplies, and returns that same instance. Deserialize reads until the stream ends.
 * DeserializeLengthDelimited first reads a length prefix and stops at the byte that prefix marks.
 * Both use the same field handling: fields 1 to 15 are matched directly on their single-byte key,
 * and higher field numbers are decoded by ProtocolParser.ReadKey and matched in a second switch.
 * Scalar fields overwrite what the instance held, repeated fields append to their lists, and
 * nested Reward messages merge into an existing object when there is one, so passing a populated
 * instance merges rather than replaces.
 */
using System;
using SilentOrbit.ProtocolBuffers;
using System.Collections.Generic;
using System.IO;

namespace creatures
{
public partial class Response
{
  public partial class MyInfo
  {
    #region Deserialize
    /// <summary>
    /// Parses fields until ReadByte reports the end of the stream, so the stream must hold this
    /// message and nothing after it.
    /// </summary>
    public static MyInfo Deserialize(Stream stream, MyInfo instance)
    {
      // Only null lists are replaced with empty ones; lists that already exist keep their items,
      // and entries from the stream are appended after them.
      if(instance.creature_list == null)
        instance.creature_list = new List<Creature>();
      if(instance.decks == null)
        instance.decks = new List<Response.Deck>();
      if(instance.clear_tutorial == null)
        instance.clear_tutorial = new List<bool>();
      if(instance.creature_max_level == null)
        instance.creature_max_level = new List<uint>();
      if(instance.region_reward == null)
        instance.region_reward = new List<int>();
      // Each pass reads one key and its value, and every handled case continues the loop. The
      // normal way out is the end of the stream; field 0 and read failures leave by exception.
      while(true)
      {
        // A key whose varint fits in one byte is matched here without decoding it. The byte is the
        // field number shifted left three bits plus the wire type, so 0x18 is field 3 with wire
        // type 0 (varint) and 0x12 is field 2 with wire type 2 (length-delimited).
        int keyByte = stream.ReadByte();
        switch (keyByte)
        {
          // At this point end of stream falls between fields, so it ends the message. The instance
          // comes back with whatever fields were seen, and an empty stream returns it unchanged
          // apart from its lists.
          case -1:
            return instance;

          case 0x08:
            // The single-byte keys 0x08 to 0x78 cover fields 1 to 15. A key of 0x10 (field 2 sent
            // as a varint) has no case here, so it falls through to ReadKey, finds no case 2 in
            // the second switch, and is skipped by the default case.
            instance.empty = ProtocolParser.ReadBool(stream);
            continue;
          case 0x12:
            // Under key 0x12 the value is a length-prefixed UTF-8 string.
            instance.nickname = ProtocolParser.ReadString(stream);
            continue;
          case 0x18:
            // Values are read as 64-bit varints and cast to int with no range check. In C#'s
            // default unchecked context the cast keeps the low 32 bits, so a negative int32 sent
            // sign-extended comes back as itself; for example, -1 arrives as ten bytes decoding to
            // 0xFFFFFFFFFFFFFFFF and becomes -1.
            instance.rank = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 0x20:
            instance.exp = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 0x28:
            instance.gold = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 0x30:
            instance.gem = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 0x38:
            instance.selected_deck_id = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 0x40:
            instance.dungeon_progress_index = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 0x48:
            instance.new_dungeon = ProtocolParser.ReadBool(stream);
            continue;
          case 0x50:
            instance.action_point = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 0x58:
            instance.action_point_time = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 0x60:
            instance.battle_point = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 0x68:
            instance.battle_point_time = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 0x70:
            instance.creature_point = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 0x78:
            instance.inventory_size = (int)ProtocolParser.ReadUInt64(stream);
            continue;
        }
        // Keys land here when they matched no single-byte case. That happens either because the
        // field number is 16 or more and its key needs a second varint byte, or because a low
        // field arrived with another wire type. ReadKey is given the byte already taken from the
        // stream and reads any continuation bytes; field 20 as a varint, for example, is encoded
        // 0xA0 0x01.
        Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
        switch (key.Field)
        {
          case 0:
            // Field number 0 is never valid in protocol buffers. Seeing it means the reader has
            // lost its place in the byte sequence, so parsing stops instead of reading further
            // values out of step.
            throw new InvalidDataException("Invalid field id: 0, something went wrong in the stream");
          case 20:
            // From here on, each known field accepts exactly one wire type. On a match the value
            // is read and the loop continues; on a mismatch, break leads to the skip after the
            // switch.
            if(key.WireType == Wire.Varint)
            {
              instance.guild_id = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            }
            break;
          case 21:
            if(key.WireType == Wire.Varint)
            {
              instance.guild_point = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            }
            break;
          case 22:
            if(key.WireType == Wire.Varint)
            {
              instance.requested_creature_id = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            }
            break;
          case 23:
            if(key.WireType == Wire.Varint)
            {
              instance.requested_creature_time = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            }
            break;
          case 25:
            if(key.WireType == Wire.Varint)
            {
              instance.free_season = ProtocolParser.ReadBool(stream);
              continue;
            }
            break;
          case 26:
            if(key.WireType == Wire.Varint)
            {
              // This field is kept as a long, so all 64 bits of the varint survive the cast; an
              // encoded value above long.MaxValue reads back as negative.
              instance.season_remain_time = (long)ProtocolParser.ReadUInt64(stream);
              continue;
            }
            break;
          case 27:
            if(key.WireType == Wire.Varint)
            {
              instance.successive_victories_count = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            }
            break;
          case 28:
            if(key.WireType == Wire.Varint)
            {
              instance.battle_field_no = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            }
            break;
          case 30:
            if(key.WireType == Wire.Varint)
            {
              instance.league = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            }
            break;
          case 31:
            if(key.WireType == Wire.Varint)
            {
              instance.ladder_score = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            }
            break;
          case 32:
            if(key.WireType == Wire.Varint)
            {
              instance.win = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            }
            break;
          case 33:
            if(key.WireType == Wire.Varint)
            {
              instance.lose = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            }
            break;
          case 34:
            if(key.WireType == Wire.Varint)
            {
              instance.is_pvp = ProtocolParser.ReadBool(stream);
              continue;
            }
            break;
          case 35:
            if(key.WireType == Wire.Varint)
            {
              instance.rental_reward = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            }
            break;
          case 40:
            if(key.WireType == Wire.LengthDelimited)
            {
              // Each occurrence of field 40 carries one embedded creature message with its own
              // length prefix and adds one element, so the list keeps the order in which entries
              // appear in the stream.
              instance.creature_list.Add(Creature.DeserializeLengthDelimited(stream));
              continue;
            }
            break;
          case 41:
            if(key.WireType == Wire.LengthDelimited)
            {
              // Decks are appended one per occurrence of field 41 in the same way, each read by
              // Response.Deck's own length-delimited reader.
              instance.decks.Add(Response.Deck.DeserializeLengthDelimited(stream));
              continue;
            }
            break;
          case 44:
            if(key.WireType == Wire.Varint)
            {
              instance.has_achievement_reward = ProtocolParser.ReadBool(stream);
              continue;
            }
            break;
          case 45:
            if(key.WireType == Wire.Varint)
            {
              // Repeated bools arrive as one varint-keyed entry per element. A length-delimited
              // block under field 45 is not unpacked; it takes the skip path after the switch.
              instance.clear_tutorial.Add(ProtocolParser.ReadBool(stream));
              continue;
            }
            break;
          case 46:
            if(key.WireType == Wire.Varint)
            {
              instance.vip_grade = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            }
            break;
          case 47:
            if(key.WireType == Wire.Varint)
            {
              instance.vip_point = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            }
            break;
          case 48:
            if(key.WireType == Wire.Varint)
            {
              instance.free_cp_gacha_count = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            }
            break;
          case 50:
            if(key.WireType == Wire.Varint)
            {
              instance.monthly_item_remain_days = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            }
            break;
          case 51:
            if(key.WireType == Wire.LengthDelimited)
            {
              // The first occurrence of field 51 creates the Reward. A later occurrence passes the
              // object already held to the two-argument overload instead of replacing it, which is
              // how protocol buffers combine a singular embedded message seen more than once.
              if(instance.received_monthly_item_reward == null)
                instance.received_monthly_item_reward = Reward.DeserializeLengthDelimited(stream);
              else
                Reward.DeserializeLengthDelimited(stream, instance.received_monthly_item_reward);
              continue;
            }
            break;
          case 52:
            if(key.WireType == Wire.Varint)
            {
              instance.comeback_item_days = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            }
            break;
          case 53:
            if(key.WireType == Wire.LengthDelimited)
            {
              // Same rule as field 51: the first occurrence creates the Reward, and later ones go
              // into the existing object.
              if(instance.received_comeback_item_reward == null)
                instance.received_comeback_item_reward = Reward.DeserializeLengthDelimited(stream);
              else
                Reward.DeserializeLengthDelimited(stream, instance.received_comeback_item_reward);
              continue;
            }
            break;
          case 55:
            if(key.WireType == Wire.Varint)
            {
              instance.channel_chat_count = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            }
            break;
          case 56:
            if(key.WireType == Wire.Varint)
            {
              instance.attendance_days = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            }
            break;
          case 57:
            if(key.WireType == Wire.Varint)
            {
              // Elements are read with ReadUInt32, unlike the int fields, which go through
              // ReadUInt64 and a cast.
              instance.creature_max_level.Add(ProtocolParser.ReadUInt32(stream));
              continue;
            }
            break;
          case 58:
            if(key.WireType == Wire.Varint)
            {
              instance.today_first_login = ProtocolParser.ReadBool(stream);
              continue;
            }
            break;
          case 59:
            if(key.WireType == Wire.Varint)
            {
              instance.attendance_data_id = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            }
            break;
          case 60:
            if(key.WireType == Wire.Varint)
            {
              // Each element is cast from a 64-bit varint like the scalar int fields, so a
              // sign-extended negative value keeps its sign.
              instance.region_reward.Add((int)ProtocolParser.ReadUInt64(stream));
              continue;
            }
            break;
          case 61:
            if(key.WireType == Wire.Varint)
            {
              instance.start_item_days = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            }
            break;
          case 62:
            if(key.WireType == Wire.LengthDelimited)
            {
              if(instance.received_start_item_reward == null)
                instance.received_start_item_reward = Reward.DeserializeLengthDelimited(stream);
              else
                Reward.DeserializeLengthDelimited(stream, instance.received_start_item_reward);
              continue;
            }
            break;
          default:
            // Field numbers with no case, such as 24 or 29, are skipped according to their wire
            // type, so the next read starts at the following key.
            ProtocolParser.SkipKey(stream, key);
            continue;
        }
        // A known field with an unexpected wire type is skipped by that wire type.
        ProtocolParser.SkipKey(stream, key);
      }
    }

    /// <summary>
    /// Reads a message that is preceded by its byte length, as embedded messages are. It stops at
    /// the end of that length instead of the end of the stream, so the caller can go on reading
    /// after it. Stream.Position is read, so the stream must support it.
    /// </summary>
    public static MyInfo DeserializeLengthDelimited(Stream stream, MyInfo instance)
    {
      // Same list preparation as Deserialize: existing items are kept and new entries are
      // appended.
      if(instance.creature_list == null)
        instance.creature_list = new List<Creature>();
      if(instance.decks == null)
        instance.decks = new List<Response.Deck>();
      if(instance.clear_tutorial == null)
        instance.clear_tutorial = new List<bool>();
      if(instance.creature_max_level == null)
        instance.creature_max_level = new List<uint>();
      if(instance.region_reward == null)
        instance.region_reward = new List<int>();
      // The length prefix counts only the bytes after itself, so the limit starts as the prefix
      // value and then has the position after the prefix added.
      long limit = ProtocolParser.ReadUInt32(stream);
      // Example: a prefix of 10 read when the stream then sits at position 5 gives a limit of 15,
      // and fields are read while the position is below 15.
      limit += stream.Position;
      // A prefix of 0 gives a limit equal to the current position, so the loop body never runs and
      // the instance is returned with only its lists initialised.
      while(stream.Position < limit)
      {
        int keyByte = stream.ReadByte();
        // Running out of data before the limit means the prefix promised more bytes than the
        // stream holds. So end of stream is an error here, unlike in Deserialize, where it ends
        // the message.
        if (keyByte == -1)
          throw new EndOfStreamException();
        // The field dispatch from here to the end of the loop matches Deserialize case for case,
        // so a change to field handling in one method has to be repeated in the other.
        switch (keyByte)
        {
          case 0x08:
            instance.empty = ProtocolParser.ReadBool(stream);
            continue;
          case 0x12:
            instance.nickname = ProtocolParser.ReadString(stream);
            continue;
          case 0x18:
            instance.rank = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 0x20:
            instance.exp = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 0x28:
            instance.gold = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 0x30:
            instance.gem = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 0x38:
            instance.selected_deck_id = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 0x40:
            instance.dungeon_progress_index = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 0x48:
            instance.new_dungeon = ProtocolParser.ReadBool(stream);
            continue;
          case 0x50:
            instance.action_point = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 0x58:
            instance.action_point_time = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 0x60:
            instance.battle_point = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 0x68:
            instance.battle_point_time = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 0x70:
            instance.creature_point = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 0x78:
            instance.inventory_size = (int)ProtocolParser.ReadUInt64(stream);
            continue;
        }
        Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
        switch (key.Field)
        {
          case 0:
            throw new InvalidDataException("Invalid field id: 0, something went wrong in the stream");
          case 20:
            if(key.WireType == Wire.Varint)
            {
              instance.guild_id = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            }
            break;
          case 21:
            if(key.WireType == Wire.Varint)
            {
              instance.guild_point = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            }
            break;
          case 22:
            if(key.WireType == Wire.Varint)
            {
              instance.requested_creature_id = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            }
            break;
          case 23:
            if(key.WireType == Wire.Varint)
            {
              instance.requested_creature_time = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            }
            break;
          case 25:
            if(key.WireType == Wire.Varint)
            {
              instance.free_season = ProtocolParser.ReadBool(stream);
              continue;
            }
            break;
          case 26:
            if(key.WireType == Wire.Varint)
            {
              instance.season_remain_time = (long)ProtocolParser.ReadUInt64(stream);
              continue;
            }
            break;
          case 27:
            if(key.WireType == Wire.Varint)
            {
              instance.successive_victories_count = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            }
            break;
          case 28:
            if(key.WireType == Wire.Varint)
            {
              instance.battle_field_no = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            }
            break;
          case 30:
            if(key.WireType == Wire.Varint)
            {
              instance.league = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            }
            break;
          case 31:
            if(key.WireType == Wire.Varint)
            {
              instance.ladder_score = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            }
            break;
          case 32:
            if(key.WireType == Wire.Varint)
            {
              instance.win = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            }
            break;
          case 33:
            if(key.WireType == Wire.Varint)
            {
              instance.lose = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            }
            break;
          case 34:
            if(key.WireType == Wire.Varint)
            {
              instance.is_pvp = ProtocolParser.ReadBool(stream);
              continue;
            }
            break;
          case 35:
            if(key.WireType == Wire.Varint)
            {
              instance.rental_reward = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            }
            break;
          case 40:
            if(key.WireType == Wire.LengthDelimited)
            {
              instance.creature_list.Add(Creature.DeserializeLengthDelimited(stream));
              continue;
            }
            break;
          case 41:
            if(key.WireType == Wire.LengthDelimited)
            {
              instance.decks.Add(Response.Deck.DeserializeLengthDelimited(stream));
              continue;
            }
            break;
          case 44:
            if(key.WireType == Wire.Varint)
            {
              instance.has_achievement_reward = ProtocolParser.ReadBool(stream);
              continue;
            }
            break;
          case 45:
            if(key.WireType == Wire.Varint)
            {
              instance.clear_tutorial.Add(ProtocolParser.ReadBool(stream));
              continue;
            }
            break;
          case 46:
            if(key.WireType == Wire.Varint)
            {
              instance.vip_grade = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            }
            break;
          case 47:
            if(key.WireType == Wire.Varint)
            {
              instance.vip_point = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            }
            break;
          case 48:
            if(key.WireType == Wire.Varint)
            {
              instance.free_cp_gacha_count = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            }
            break;
          case 50:
            if(key.WireType == Wire.Varint)
            {
              instance.monthly_item_remain_days = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            }
            break;
          case 51:
            if(key.WireType == Wire.LengthDelimited)
            {
              if(instance.received_monthly_item_reward == null)
                instance.received_monthly_item_reward = Reward.DeserializeLengthDelimited(stream);
              else
                Reward.DeserializeLengthDelimited(stream, instance.received_monthly_item_reward);
              continue;
            }
            break;
          case 52:
            if(key.WireType == Wire.Varint)
            {
              instance.comeback_item_days = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            }
            break;
          case 53:
            if(key.WireType == Wire.LengthDelimited)
            {
              if(instance.received_comeback_item_reward == null)
                instance.received_comeback_item_reward = Reward.DeserializeLengthDelimited(stream);
              else
                Reward.DeserializeLengthDelimited(stream, instance.received_comeback_item_reward);
              continue;
            }
            break;
          case 55:
            if(key.WireType == Wire.Varint)
            {
              instance.channel_chat_count = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            }
            break;
          case 56:
            if(key.WireType == Wire.Varint)
            {
              instance.attendance_days = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            }
            break;
          case 57:
            if(key.WireType == Wire.Varint)
            {
              instance.creature_max_level.Add(ProtocolParser.ReadUInt32(stream));
              continue;
            }
            break;
          case 58:
            if(key.WireType == Wire.Varint)
            {
              instance.today_first_login = ProtocolParser.ReadBool(stream);
              continue;
            }
            break;
          case 59:
            if(key.WireType == Wire.Varint)
            {
              instance.attendance_data_id = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            }
            break;
          case 60:
            if(key.WireType == Wire.Varint)
            {
              instance.region_reward.Add((int)ProtocolParser.ReadUInt64(stream));
              continue;
            }
            break;
          case 61:
            if(key.WireType == Wire.Varint)
            {
              instance.start_item_days = (int)ProtocolParser.ReadUInt64(stream);
              continue;
            }
            break;
          case 62:
            if(key.WireType == Wire.LengthDelimited)
            {
              if(instance.received_start_item_reward == null)
                instance.received_start_item_reward = Reward.DeserializeLengthDelimited(stream);
              else
                Reward.DeserializeLengthDelimited(stream, instance.received_start_item_reward);
              continue;
            }
            break;
          default:
            ProtocolParser.SkipKey(stream, key);
            continue;
        }
        // A known field with an unexpected wire type is skipped by that wire type.
        ProtocolParser.SkipKey(stream, key);
      }
      // Each field is read whole before the loop checks the position. A value that starts inside
      // the limit but ends beyond it therefore leaves the position past the limit, and that
      // overrun is caught only here, after the instance has already been changed.
      if (stream.Position != limit)
        throw new InvalidOperationException("Read past max limit");
      // When this returns, the stream sits exactly at the end of this message, ready for whatever
      // follows it.
      return instance;
    }
    #endregion
  }
}
}
