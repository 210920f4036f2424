using System;
using System.IO;
using SilentOrbit.ProtocolBuffers;

namespace creatures
{
	/// <summary>
	/// One duel move: its kind, the creature (its formation slot) and the tile. Sent in DUEL_COMMAND,
	/// relayed to the opponent, kept in snapshots and replays; replay files store type as an Int32,
	/// so the numbers must stay.
	/// </summary>
	[Serializable]
	public class Command
	{
		public enum CommandType
		{
			MOVE = 1,
			SKILL = 2,
			STAY = 3,
		}

		public CommandType type { get; set; }
		public int target_creature { get; set; }
		public int target_pos { get; set; }

		public static Command DeserializeLengthDelimited(Stream stream)
		{
			return DeserializeLengthDelimited(stream, new Command());
		}

		public static Command DeserializeLengthDelimited(Stream stream, Command instance)
		{
			return ProtocolParser.ReadMessage(stream, instance, ReadField);
		}

		static bool ReadField(Stream stream, uint key, Command instance)
		{
			switch (key)
			{
			case 8: instance.type = (CommandType)ProtocolParser.ReadUInt64(stream); return true;
			case 16: instance.target_creature = (int)ProtocolParser.ReadUInt64(stream); return true;
			case 24: instance.target_pos = (int)ProtocolParser.ReadUInt64(stream); return true;
			}
			return false;
		}

		public static void Serialize(Stream stream, Command instance)
		{
			ProtocolParser.WriteUInt32(stream, 8);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.type);
			ProtocolParser.WriteUInt32(stream, 16);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.target_creature);
			ProtocolParser.WriteUInt32(stream, 24);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.target_pos);
		}
	}
}
