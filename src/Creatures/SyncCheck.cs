/*
 * Encodes and decodes both troops' hit points as protocol buffer fields, all varints. The serial
 * is field 1, and each blue or red hit point is its own entry of repeated field 2 or 3.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SilentOrbit.ProtocolBuffers;

namespace creatures
{
	/// <summary>
	/// Both troops' hit points as the sender sees them, for the arena server to compare both sides.
	/// </summary>
	[Serializable]
	public class SyncCheck
	{
		public int serial { get; set; }
		public List<int> blue_hp { get; set; }
		public List<int> red_hp { get; set; }

		public static SyncCheck DeserializeLengthDelimited(Stream stream)
		{
			return ProtocolParser.ReadMessage(stream, new SyncCheck(), ReadField);
		}

		static bool ReadField(Stream stream, uint key, SyncCheck instance)
		{
			switch (key)
			{
			case 8: instance.serial = (int)ProtocolParser.ReadUInt64(stream); return true;
			// A list is created on its first entry, so a message with no blue hit points leaves
			// the list null, and Serialize then skips it.
			case 16: (instance.blue_hp ??= new List<int>()).Add((int)ProtocolParser.ReadUInt64(stream)); return true;
			case 24: (instance.red_hp ??= new List<int>()).Add((int)ProtocolParser.ReadUInt64(stream)); return true;
			}
			return false;
		}

		public static void Serialize(Stream stream, SyncCheck instance)
		{
			ProtocolParser.WriteUInt32(stream, 8);
			// A negative value sign-extends: -1 goes out as ulong 2^64-1, and the int cast on
			// reading turns it back into -1.
			ProtocolParser.WriteUInt64(stream, (ulong)instance.serial);
			if (instance.blue_hp != null)
				foreach (var i in instance.blue_hp)
				{
					ProtocolParser.WriteUInt32(stream, 16);
					ProtocolParser.WriteUInt64(stream, (ulong)i);
				}
			if (instance.red_hp != null)
				foreach (var i in instance.red_hp)
				{
					ProtocolParser.WriteUInt32(stream, 24);
					ProtocolParser.WriteUInt64(stream, (ulong)i);
				}
		}
	}
}
