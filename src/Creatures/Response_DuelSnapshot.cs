/*
 * Creates or refills DuelSnapshot instances from a stream or a byte array. Each overload hands off
 * to the instance-taking Deserialize, DeserializeLengthDelimited or DeserializeLength, and the
 * byte-array forms first wrap the buffer in a MemoryStream.
 */
using System;
using System.IO;
using SilentOrbit.ProtocolBuffers;

namespace creatures
{
	public partial class Response
	{
		[global::System.Serializable]
		public partial class DuelSnapshot
		{
			/// <summary>
			/// These are the field numbers on the wire. From field 16 up, a key needs more than one
			/// byte: field 40 gives 40 &lt;&lt; 3 = 320 plus the wire type, which with wire type 0
			/// encodes as the two varint bytes C0 02.
			/// </summary>
			public const int stateFieldID = 1;
			public const int dungeon_data_idFieldID = 2;
			public const int area_data_idFieldID = 3;
			public const int random_seedFieldID = 4;
			public const int skill_tableFieldID = 5;
			public const int duelerFieldID = 10;
			public const int random_countFieldID = 20;
			public const int skill_table_indexFieldID = 21;
			public const int turn_countFieldID = 22;
			public const int sync_serialFieldID = 23;
			public const int current_teamFieldID = 24;
			public const int objectsFieldID = 28;
			public const int field_skill_positionFieldID = 29;
			public const int commandsFieldID = 30;
			public const int remaining_secFieldID = 40;

			public static DuelSnapshot Deserialize(Stream stream)
			{
				var instance = new DuelSnapshot();
				Deserialize(stream, instance);
				return instance;
			}

			public static DuelSnapshot DeserializeLengthDelimited(Stream stream)
			{
				var instance = new DuelSnapshot();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}

			public static DuelSnapshot DeserializeLength(Stream stream, int length)
			{
				var instance = new DuelSnapshot();
				DeserializeLength(stream, length, instance);
				return instance;
			}

			public static DuelSnapshot Deserialize(byte[] buffer)
			{
				var instance = new DuelSnapshot();
				using (var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			/// <summary>
			/// This refills the given instance, so fields absent from the buffer keep their current
			/// values.
			/// </summary>
			public static DuelSnapshot Deserialize(byte[] buffer, DuelSnapshot instance)
			{
				using (var ms = new MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}
		}
	}
}
