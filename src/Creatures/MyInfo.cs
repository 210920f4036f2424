/*
 * Holds the protocol buffers field numbers of MyInfo and the entry points that turn a stream or
 * byte array into one. Each entry point only creates an instance or a MemoryStream and passes it
 * on to the matching instance-filling overload, which does the reading.
 */
using System;
using System.IO;

namespace creatures
{
    public partial class Response {
      public partial class MyInfo {

        /// <summary>
        /// These are wire field numbers, not positions, with gaps such as 16 to 19 and 36 to 39.
        /// Any number of 16 or more gives a key of at least 128 (16 &lt;&lt; 3), which needs two
        /// bytes as a varint, so 33 of these 48 fields cannot have one-byte keys.
        /// </summary>
        public const int emptyFieldID = 1;
        public const int nicknameFieldID = 2;
        public const int rankFieldID = 3;
        public const int expFieldID = 4;
        public const int goldFieldID = 5;
        public const int gemFieldID = 6;
        public const int selected_deck_idFieldID = 7;
        public const int dungeon_progress_indexFieldID = 8;
        public const int new_dungeonFieldID = 9;
        public const int action_pointFieldID = 10;
        public const int action_point_timeFieldID = 11;
        public const int battle_pointFieldID = 12;
        public const int battle_point_timeFieldID = 13;
        public const int creature_pointFieldID = 14;
        public const int inventory_sizeFieldID = 15;
        public const int guild_idFieldID = 20;
        public const int guild_pointFieldID = 21;
        public const int requested_creature_idFieldID = 22;
        public const int requested_creature_timeFieldID = 23;
        public const int free_seasonFieldID = 25;
        public const int season_remain_timeFieldID = 26;
        public const int successive_victories_countFieldID = 27;
        public const int battle_field_noFieldID = 28;
        public const int leagueFieldID = 30;
        public const int ladder_scoreFieldID = 31;
        public const int winFieldID = 32;
        public const int loseFieldID = 33;
        public const int is_pvpFieldID = 34;
        public const int rental_rewardFieldID = 35;
        public const int creature_listFieldID = 40;
        public const int decksFieldID = 41;
        public const int has_achievement_rewardFieldID = 44;
        public const int clear_tutorialFieldID = 45;
        public const int vip_gradeFieldID = 46;
        public const int vip_pointFieldID = 47;
        public const int free_cp_gacha_countFieldID = 48;
        public const int monthly_item_remain_daysFieldID = 50;
        public const int received_monthly_item_rewardFieldID = 51;
        public const int comeback_item_daysFieldID = 52;
        public const int received_comeback_item_rewardFieldID = 53;
        public const int channel_chat_countFieldID = 55;
        public const int attendance_daysFieldID = 56;
        public const int creature_max_levelFieldID = 57;
        public const int today_first_loginFieldID = 58;
        public const int attendance_data_idFieldID = 59;
        public const int region_rewardFieldID = 60;
        public const int start_item_daysFieldID = 61;
        public const int received_start_item_rewardFieldID = 62;

        /// <summary>
        /// Lets the static readers create an empty instance to fill.
        /// </summary>
        public MyInfo() {
        }


        /// <summary>
        /// A fresh instance, so no values carry over from earlier reads.
        /// </summary>
        public static Response.MyInfo Deserialize(global::System.IO.Stream stream)
        {
          creatures.Response.MyInfo instance = new creatures.Response.MyInfo();
          Deserialize(stream, instance);
          return instance;
        }

        /// <summary>
        /// For a message preceded by a varint length, as in a stream holding several messages.
        /// </summary>
        public static Response.MyInfo DeserializeLengthDelimited(Stream stream)
        {
          Response.MyInfo instance = new Response.MyInfo();
          DeserializeLengthDelimited(stream, instance);
          return instance;
        }

        /// <summary>
        /// The caller supplies the byte count; the stream has no prefix.
        /// </summary>
        public static Response.MyInfo DeserializeLength(Stream stream, int length)
        {
          Response.MyInfo instance = new Response.MyInfo();
          DeserializeLength(stream, length, instance);
          return instance;
        }

        /// <summary>
        /// Treats the whole array as one message and disposes the MemoryStream once the read
        /// returns.
        /// </summary>
        public static Response.MyInfo Deserialize(byte[] buffer)
        {
          Response.MyInfo instance = new Response.MyInfo();
          using (var ms = new MemoryStream(buffer))
            Deserialize(ms, instance);
          return instance;
        }

        /// <summary>
        /// Returns the same object it was given, so the caller can refill one instance across
        /// several buffers.
        /// </summary>
        public static Response.MyInfo Deserialize(byte[] buffer, creatures.Response.MyInfo instance)
        {
          using (global::System.IO.MemoryStream memoryStream = new global::System.IO.MemoryStream(buffer))
            creatures.Response.MyInfo.Deserialize(memoryStream, instance);
          return instance;
        }
        }
    }
}
