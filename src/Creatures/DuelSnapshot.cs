/*
 * Reads and writes a duel snapshot and its per-player DuelerInfo records in protobuf wire format,
 * using the SilentOrbit ProtocolParser for varints, strings, keys and skipping. Each type has
 * three read paths: to the end of the stream, bounded by a varint length prefix, or bounded by a
 * length the caller passes. The loops differ only in how they stop. A snapshot reads each dueler
 * through DuelerInfo.DeserializeLengthDelimited, and a dueler reads each troop entry through
 * Creature.DeserializeLengthDelimited. Serialize writes fields in a fixed order and buffers each
 * nested message in one scratch MemoryStream so its length can be written before its bytes.
 */
using System;
using System.IO;
namespace creatures
{
	public partial class Response
	{
		#region Embedded Network Messages
		#region class DuelSnapshot
		public partial class DuelSnapshot
		{
			#region class DuelerInfo
			[global::System.Serializable]
			public partial class DuelerInfo
			{
			
				#region field numbers
				/// <summary>
				/// Protobuf field numbers. The key byte that the readers switch on is (field
				/// &lt;&lt; 3) | wire type; for example, user_id is 1 &lt;&lt; 3 | 0 = 8 for a
				/// varint.
				/// </summary>
				public const int user_idFieldID = 1;
				public const int nicknameFieldID = 2;
				public const int rankFieldID = 3;
				public const int leagueFieldID = 4;
				public const int ladder_scoreFieldID = 5;
				public const int deck_countFieldID = 6;
				public const int selected_deck_idFieldID = 7;
				public const int selected_deck_costFieldID = 8;
				public const int guild_nameFieldID = 9;
				public const int guild_markFieldID = 10;
				/// <summary>
				/// Troop is field 11, length-delimited, so its key byte is 11 &lt;&lt; 3 | 2 = 90.
				/// </summary>
				public const int troopFieldID = 11;
				#endregion
			
				#region Serialize/Deserialize
				/// <summary>
				/// Creates a new instance and reads until the stream ends, so the stream must hold
				/// this one message and nothing after it.
				/// </summary>
				public static DuelerInfo Deserialize(Stream stream)
				{
					DuelerInfo instance = new DuelerInfo();
					Deserialize(stream, instance);
					return instance;
				}
				
				/// <summary>
				/// Creates a new instance and reads a varint length prefix first, then only that
				/// many bytes.
				/// </summary>
				public static DuelerInfo DeserializeLengthDelimited(Stream stream)
				{
					DuelerInfo instance = new DuelerInfo();
					DeserializeLengthDelimited(stream, instance);
					return instance;
				}
				
				/// <summary>
				/// Creates a new instance and reads exactly length bytes from the current position;
				/// no prefix is read.
				/// </summary>
				public static DuelerInfo DeserializeLength(Stream stream, int length)
				{
					DuelerInfo instance = new DuelerInfo();
					DeserializeLength(stream, length, instance);
					return instance;
				}
					
				/// <summary>
				/// Wraps the whole byte array in a MemoryStream and reads it to its end as a single
				/// message.
				/// </summary>
				public static DuelerInfo Deserialize(byte[] buffer)
				{
					DuelerInfo instance = new DuelerInfo();
					using (MemoryStream ms = new MemoryStream(buffer))
						Deserialize(ms, instance);
					return instance;
				}
		
				/// <summary>
				/// Fills the given instance rather than a new one, so troop entries already in its
				/// list stay there and new ones are appended.
				/// </summary>
				public static DuelerInfo Deserialize(byte[] buffer, DuelerInfo instance)
				{
					using (var ms = new MemoryStream(buffer))
						Deserialize(ms, instance);
					return instance;
				}
		
				/// <summary>
				/// Unbounded reader: the only normal exit is end of stream, so it suits a stream
				/// that holds just this message.
				/// </summary>
				public static DuelerInfo Deserialize(Stream stream, DuelerInfo instance)
				{
					// The list is created only when null. On a reused instance, decoded creatures
					// are appended, and scalar fields missing from the input keep their earlier
					// values.
					if(instance.troop == null)
				 		instance.troop = new global::System.Collections.Generic.List<Creature>();
					while (true)
					{
						// Here -1 from ReadByte is the normal end of the message; the bounded
						// readers treat it as an error instead.
						int keyByte = stream.ReadByte();
						if (keyByte == -1)
							break;
						
				 		// Every field here is numbered 1 to 11, so each known key fits in one byte
				 		// and can be matched directly.
				 		switch (keyByte)
				 		{
							case 8:
								// ReadUInt64 returns a 64-bit varint; the int cast keeps its low
								// 32 bits in an unchecked context.
								instance.user_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
								continue;
							case 18:
								// Key 18 is field 2 with wire type 2, a length-prefixed UTF-8
								// string.
								instance.nickname = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
								continue;
							case 24:
								instance.rank = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
								continue;
							case 32:
								instance.league = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
								continue;
							case 40:
								instance.ladder_score = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
								continue;
							case 48:
								instance.deck_count = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
								continue;
							case 56:
								instance.selected_deck_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
								continue;
							case 64:
								instance.selected_deck_cost = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
								continue;
							// Key 74 is field 9 with wire type 2, so guild_name is read as a
							// length-prefixed string.
							case 74:
								instance.guild_name = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
								continue;
							case 80:
								instance.guild_mark = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
								continue;
							case 90:
								// Troop is repeated: each occurrence of key 90 decodes one
								// length-prefixed Creature and appends it in wire order.
								instance.troop.Add(Creature.DeserializeLengthDelimited(stream));
								continue;
				 			default:
								// Any other byte starts a key this reader does not know. ReadKey
								// decodes the full key, reading more varint bytes when the first
								// has its high bit set. Field 0 is never valid in protobuf, so it
								// throws; all other unknown fields are skipped.
								global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
								switch (key.Field)
								{
				 					case 0:
				 						throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
				 				}
				 				// SkipKey consumes the payload according to the wire type, so the
				 				// next ReadByte lands on the following key.
				 				global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
								break;
						}
					}
									
					return instance;
				}
				
				/// <summary>
				/// Bounded reader for a message embedded with a length prefix, as a snapshot's
				/// dueler list is. It relies on stream.Position, so the stream must report its
				/// position.
				/// </summary>
				public static DuelerInfo DeserializeLengthDelimited(Stream stream, DuelerInfo instance)
				{
					if(instance.troop == null)
				 		instance.troop = new global::System.Collections.Generic.List<Creature>();
					// The limit is computed after the prefix is consumed, so it covers only the
					// message body. For example, Position 10 with len 25 gives limit 35.
					long len = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
					var limit = stream.Position + len;
					while (true) {
						// Checked before each key. Landing exactly on the limit ends the message.
						// Being past it means a field's payload ran beyond the declared length,
						// which is reported instead of reading into the next message.
						if (stream.Position >= limit) {
							if (stream.Position == limit)
								break;
							else
								throw new global::System.InvalidOperationException("Read past max limit");
						}
						int keyByte = stream.ReadByte();
						// The stream ended before the declared length was reached, so the input is
						// truncated.
						if (keyByte == -1)
							throw new System.IO.EndOfStreamException();
						
				 		switch (keyByte)
				 		{
							case 8:
								instance.user_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
								continue;
							case 18:
								instance.nickname = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
								continue;
							case 24:
								instance.rank = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
								continue;
							case 32:
								instance.league = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
								continue;
							case 40:
								instance.ladder_score = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
								continue;
							case 48:
								instance.deck_count = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
								continue;
							case 56:
								instance.selected_deck_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
								continue;
							case 64:
								instance.selected_deck_cost = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
								continue;
							case 74:
								instance.guild_name = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
								continue;
							case 80:
								instance.guild_mark = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
								continue;
							case 90:
								instance.troop.Add(Creature.DeserializeLengthDelimited(stream));
								continue;
				 			default:
								global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
								switch (key.Field)
								{
				 					case 0:
				 						throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
				 				}
				 				global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
								break;
						}
					}
									
					return instance;
				}
				
				/// <summary>
				/// Same loop as the length-delimited reader, but the caller supplies the body
				/// length and no prefix is read from the stream.
				/// </summary>
				public static DuelerInfo DeserializeLength(Stream stream, int length, DuelerInfo instance)
				{
					if(instance.troop == null)
				 		instance.troop = new global::System.Collections.Generic.List<Creature>();
					// The limit is measured from the current position; a length of 0 returns at
					// once with only the troop list ensured.
					var limit = stream.Position + length;
					while (true) {
						if (stream.Position >= limit) {
							if (stream.Position == limit)
								break;
							else
								throw new global::System.InvalidOperationException("Read past max limit");
						}
						int keyByte = stream.ReadByte();
						if (keyByte == -1)
							throw new System.IO.EndOfStreamException();
						
				 		switch (keyByte)
				 		{
							case 8:
								instance.user_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
								continue;
							case 18:
								instance.nickname = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
								continue;
							case 24:
								instance.rank = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
								continue;
							case 32:
								instance.league = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
								continue;
							case 40:
								instance.ladder_score = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
								continue;
							case 48:
								instance.deck_count = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
								continue;
							case 56:
								instance.selected_deck_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
								continue;
							case 64:
								instance.selected_deck_cost = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
								continue;
							case 74:
								instance.guild_name = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
								continue;
							case 80:
								instance.guild_mark = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
								continue;
							case 90:
								instance.troop.Add(Creature.DeserializeLengthDelimited(stream));
								continue;
				 			default:
								global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
								switch (key.Field)
								{
				 					case 0:
				 						throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
				 				}
				 				global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
								break;
						}
					}
									
					return instance;
				}
				
				#endregion
			
			}
			
			#endregion
			
			#region properties
			
			/// <summary>
			/// Deserialize resets this to REPLAY before reading, so a snapshot with no field 1
			/// decodes as REPLAY.
			/// </summary>
			public Response.DuelSnapshot.State state { get; set; }
			public int dungeon_data_id { get; set; }
			public int area_data_id { get; set; }
			/// <summary>
			/// Kept as the full ulong, unlike the int fields, so no bits of the seed are lost on
			/// read or write.
			/// </summary>
			public ulong random_seed { get; set; }
			/// <summary>
			/// Repeated field 5: each varint entry with key 40 appends one value in wire order.
			/// </summary>
			public global::System.Collections.Generic.List<int> skill_table { get; set; }
			/// <summary>
			/// Repeated field 10: each entry is one length-prefixed DuelerInfo.
			/// </summary>
			public global::System.Collections.Generic.List<Response.DuelSnapshot.DuelerInfo> dueler { get; set; }
			/// <summary>
			/// This and the later properties use field numbers of 20 and above, whose keys take two
			/// varint bytes and are matched in the readers' default branch.
			/// </summary>
			public int random_count { get; set; }
			public int skill_table_index { get; set; }
			public int turn_count { get; set; }
			public int sync_serial { get; set; }
			/// <summary>
			/// Deserialize resets this to BLUE before reading, so it is BLUE when field 24 is
			/// absent.
			/// </summary>
			public Response.DuelSnapshot.Team current_team { get; set; }
			public global::System.Collections.Generic.List<Object> objects { get; set; }
			public global::System.Collections.Generic.List<int> field_skill_position { get; set; }
			public global::System.Collections.Generic.List<Command> commands { get; set; }
			public int remaining_sec { get; set; }
			#endregion
		
			#region Serialize/Deserialize
			/// <summary>
			/// Reads a snapshot to end of stream into the given instance. Only state and
			/// current_team are reset first; other scalars keep prior values when absent, and
			/// existing lists are appended to.
			/// </summary>
			public static DuelSnapshot Deserialize(Stream stream, DuelSnapshot instance)
			{
				// The defaults are assigned before the loop so that a value on the wire overrides
				// them.
				instance.state = State.REPLAY;
				if(instance.skill_table == null)
			 		instance.skill_table = new global::System.Collections.Generic.List<int>();
				if(instance.dueler == null)
			 		instance.dueler = new global::System.Collections.Generic.List<Response.DuelSnapshot.DuelerInfo>();
				instance.current_team = Team.BLUE;
				if(instance.objects == null)
			 		instance.objects = new global::System.Collections.Generic.List<Object>();
				if(instance.field_skill_position == null)
			 		instance.field_skill_position = new global::System.Collections.Generic.List<int>();
				if(instance.commands == null)
			 		instance.commands = new global::System.Collections.Generic.List<Command>();
				while (true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
					
			 		switch (keyByte)
			 		{
						// Known single-byte keys: fields 1 to 4 as varints, 5 as a repeated
						// varint, and 10 as a length-delimited dueler.
						case 8:
							// The varint is cast straight to the State enum; a number with no
							// named member still produces that enum value.
							instance.state = (State)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 16:
							instance.dungeon_data_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 24:
							instance.area_data_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 32:
							instance.random_seed = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						// Byte 40 is the key for field 5 as a varint (5 << 3 = 40), not field 40,
						// which arrives as a two-byte key in the default branch.
						case 40:
							instance.skill_table.Add((int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream));
							continue;
						// 82 is field 10 with wire type 2. The dueler's own length prefix bounds
						// its read, so its fields cannot spill into the snapshot.
						case 82:
							instance.dueler.Add(Response.DuelSnapshot.DuelerInfo.DeserializeLengthDelimited(stream));
							continue;
			 			default:
							// Fields numbered 16 and up need two key bytes, so they never match
							// the outer switch. ReadKey combines keyByte with the next byte to
							// recover field and wire type.
							global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
							switch (key.Field)
							{
			 					case 0:
			 						throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
			 					// A known field with an unexpected wire type breaks out of the
			 					// inner switch and is skipped rather than misread.
			 					case 20:
			 						if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
			 							break;
									instance.random_count = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
			 						// Continue resumes the outer read loop, passing over the
			 						// SkipKey call below, which only runs for unknown or mistyped
			 						// fields.
			 						continue;
			 					case 21:
			 						if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
			 							break;
									instance.skill_table_index = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
			 						continue;
			 					case 22:
			 						if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
			 							break;
									instance.turn_count = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
			 						continue;
			 					case 23:
			 						if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
			 							break;
									instance.sync_serial = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
			 						continue;
			 					case 24:
			 						if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
			 							break;
									instance.current_team = (Team)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
			 						continue;
			 					// Field 28 must be length-delimited; each one appends one decoded
			 					// Object.
			 					case 28:
			 						if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
			 							break;
									instance.objects.Add(Object.DeserializeLengthDelimited(stream));
			 						continue;
			 					case 29:
			 						if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
			 							break;
									instance.field_skill_position.Add((int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream));
			 						continue;
			 					case 30:
			 						if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
			 							break;
									instance.commands.Add(Command.DeserializeLengthDelimited(stream));
			 						continue;
			 					// Here 40 is the field number itself, key 40 << 3 = 320, unlike
			 					// the outer-switch case 40, which is field 5.
			 					case 40:
			 						if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
			 							break;
									instance.remaining_sec = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
			 						continue;
			 				}
			 				// Skips the payload of any field not handled above, so the loop stays
			 				// aligned on key boundaries.
			 				global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							break;
					}
				}
								
				return instance;
			}
			
			/// <summary>
			/// The same field handling and defaults as Deserialize, but bounded by a varint length
			/// prefix read from the stream, as used when a snapshot is embedded in another message.
			/// </summary>
			public static DuelSnapshot DeserializeLengthDelimited(Stream stream, DuelSnapshot instance)
			{
				instance.state = State.REPLAY;
				if(instance.skill_table == null)
			 		instance.skill_table = new global::System.Collections.Generic.List<int>();
				if(instance.dueler == null)
			 		instance.dueler = new global::System.Collections.Generic.List<Response.DuelSnapshot.DuelerInfo>();
				instance.current_team = Team.BLUE;
				if(instance.objects == null)
			 		instance.objects = new global::System.Collections.Generic.List<Object>();
				if(instance.field_skill_position == null)
			 		instance.field_skill_position = new global::System.Collections.Generic.List<int>();
				if(instance.commands == null)
			 		instance.commands = new global::System.Collections.Generic.List<Command>();
				// The length is read as a 32-bit varint, matching what SerializeLengthDelimited
				// writes.
				long len = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
				var limit = stream.Position + len;
				while (true) {
					// Stops exactly at the limit. An overshoot means a nested read consumed bytes
					// outside this message.
					if (stream.Position >= limit) {
						if (stream.Position == limit)
							break;
						else
							throw new global::System.InvalidOperationException("Read past max limit");
					}
					int keyByte = stream.ReadByte();
					// End of stream before the limit means the snapshot was truncated.
					if (keyByte == -1)
						throw new System.IO.EndOfStreamException();
					
			 		switch (keyByte)
			 		{
						case 8:
							instance.state = (State)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 16:
							instance.dungeon_data_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 24:
							instance.area_data_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 32:
							instance.random_seed = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 40:
							instance.skill_table.Add((int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream));
							continue;
						case 82:
							instance.dueler.Add(Response.DuelSnapshot.DuelerInfo.DeserializeLengthDelimited(stream));
							continue;
			 			default:
							global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
							switch (key.Field)
							{
			 					case 0:
			 						throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
			 					case 20:
			 						if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
			 							break;
									instance.random_count = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
			 						continue;
			 					case 21:
			 						if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
			 							break;
									instance.skill_table_index = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
			 						continue;
			 					case 22:
			 						if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
			 							break;
									instance.turn_count = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
			 						continue;
			 					case 23:
			 						if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
			 							break;
									instance.sync_serial = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
			 						continue;
			 					case 24:
			 						if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
			 							break;
									instance.current_team = (Team)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
			 						continue;
			 					case 28:
			 						if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
			 							break;
									instance.objects.Add(Object.DeserializeLengthDelimited(stream));
			 						continue;
			 					case 29:
			 						if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
			 							break;
									instance.field_skill_position.Add((int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream));
			 						continue;
			 					case 30:
			 						if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
			 							break;
									instance.commands.Add(Command.DeserializeLengthDelimited(stream));
			 						continue;
			 					case 40:
			 						if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
			 							break;
									instance.remaining_sec = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
			 						continue;
			 				}
			 				global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							break;
					}
				}
								
				return instance;
			}
			
			/// <summary>
			/// Same as the length-delimited reader, but the caller supplies the body length and no
			/// prefix is consumed.
			/// </summary>
			public static DuelSnapshot DeserializeLength(Stream stream, int length, DuelSnapshot instance)
			{
				instance.state = State.REPLAY;
				if(instance.skill_table == null)
			 		instance.skill_table = new global::System.Collections.Generic.List<int>();
				if(instance.dueler == null)
			 		instance.dueler = new global::System.Collections.Generic.List<Response.DuelSnapshot.DuelerInfo>();
				instance.current_team = Team.BLUE;
				if(instance.objects == null)
			 		instance.objects = new global::System.Collections.Generic.List<Object>();
				if(instance.field_skill_position == null)
			 		instance.field_skill_position = new global::System.Collections.Generic.List<int>();
				if(instance.commands == null)
			 		instance.commands = new global::System.Collections.Generic.List<Command>();
				// The limit is measured from the current position, so the stream must already be
				// at the first key.
				var limit = stream.Position + length;
				while (true) {
					if (stream.Position >= limit) {
						if (stream.Position == limit)
							break;
						else
							throw new global::System.InvalidOperationException("Read past max limit");
					}
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						throw new System.IO.EndOfStreamException();
					
			 		switch (keyByte)
			 		{
						case 8:
							instance.state = (State)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 16:
							instance.dungeon_data_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 24:
							instance.area_data_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 32:
							instance.random_seed = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 40:
							instance.skill_table.Add((int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream));
							continue;
						case 82:
							instance.dueler.Add(Response.DuelSnapshot.DuelerInfo.DeserializeLengthDelimited(stream));
							continue;
			 			default:
							global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
							switch (key.Field)
							{
			 					case 0:
			 						throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
			 					case 20:
			 						if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
			 							break;
									instance.random_count = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
			 						continue;
			 					case 21:
			 						if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
			 							break;
									instance.skill_table_index = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
			 						continue;
			 					case 22:
			 						if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
			 							break;
									instance.turn_count = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
			 						continue;
			 					case 23:
			 						if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
			 							break;
									instance.sync_serial = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
			 						continue;
			 					case 24:
			 						if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
			 							break;
									instance.current_team = (Team)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
			 						continue;
			 					case 28:
			 						if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
			 							break;
									instance.objects.Add(Object.DeserializeLengthDelimited(stream));
			 						continue;
			 					case 29:
			 						if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
			 							break;
									instance.field_skill_position.Add((int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream));
			 						continue;
			 					case 30:
			 						if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
			 							break;
									instance.commands.Add(Command.DeserializeLengthDelimited(stream));
			 						continue;
			 					case 40:
			 						if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
			 							break;
									instance.remaining_sec = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
			 						continue;
			 				}
			 				global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							break;
					}
				}
								
				return instance;
			}
			
			/// <summary>
			/// Writes every scalar field unconditionally, including zeros, in field-number order.
			/// Repeated fields are written one key per element. Nested messages go through
			/// memStream so each can be preceded by its byte length.
			/// </summary>
			public static void Serialize(Stream stream, DuelSnapshot instance)
			{
				// A single scratch buffer shared by all nested elements; it is cleared before each
				// one.
				using(var memStream = new MemoryStream())
				{
					stream.WriteByte(8);
					// The enum is written as its underlying number, which the reader casts back to
					// State.
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.state);
					stream.WriteByte(16);
					// A negative int cast to ulong sign-extends to a 10-byte varint. Reading back
					// keeps the low 32 bits, which restores the original value.
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.dungeon_data_id);
					stream.WriteByte(24);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.area_data_id);
					stream.WriteByte(32);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, instance.random_seed);
					// A null list writes nothing. On read, the absent field leaves the list empty
					// rather than null.
					if(instance.skill_table != null)
						foreach (var elem in instance.skill_table)
						{
							stream.WriteByte(40);
							global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)elem);
						}
					if(instance.dueler != null)
						foreach (var elem in instance.dueler)
						{
							// 82 is field 10, length-delimited; the length must come before the
							// body, so the body is built first in memStream.
							stream.WriteByte(82);
							// Clearing the scratch stream drops the previous element's bytes and
							// resets its length; the write position follows because it cannot
							// exceed the length.
							memStream.SetLength(0L);
							Response.DuelSnapshot.DuelerInfo.Serialize(memStream, elem);
							uint elemLength = (uint)memStream.Length;
							global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, elemLength);
							// GetBuffer returns the backing array, which can be longer than the
							// data, so only elemLength bytes are copied.
							stream.Write(memStream.GetBuffer(), 0, (int)elemLength);
						}
					// Two-byte varint key for field 20: 160 is 0x80 | 32, and 32 + (1 << 7) = 160
					// = 20 << 3, so wire type 0.
					stream.Write(new byte[] { 160, 1}, 0, 2);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.random_count);
					// 168, 1 encodes 40 + 128 = 168 = 21 << 3, field 21 as a varint.
					stream.Write(new byte[] { 168, 1}, 0, 2);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.skill_table_index);
					stream.Write(new byte[] { 176, 1}, 0, 2);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.turn_count);
					stream.Write(new byte[] { 184, 1}, 0, 2);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.sync_serial);
					// 192, 1 encodes 64 + 128 = 192 = 24 << 3, field 24 as a varint.
					stream.Write(new byte[] { 192, 1}, 0, 2);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.current_team);
					if(instance.objects != null)
						foreach (var elem in instance.objects)
						{
							// 226, 1 encodes 98 + 128 = 226 = 28 << 3 | 2, field 28
							// length-delimited.
							stream.Write(new byte[] { 226, 1}, 0, 2);
							memStream.SetLength(0L);
							Object.Serialize(memStream, elem);
							uint elemLength = (uint)memStream.Length;
							global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, elemLength);
							stream.Write(memStream.GetBuffer(), 0, (int)elemLength);
						}
					if(instance.field_skill_position != null)
						foreach (var elem in instance.field_skill_position)
						{
							// 232, 1 encodes 104 + 128 = 232 = 29 << 3, field 29 as a varint, one
							// key per element.
							stream.Write(new byte[] { 232, 1}, 0, 2);
							global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)elem);
						}
					if(instance.commands != null)
						foreach (var elem in instance.commands)
						{
							// 242, 1 encodes 114 + 128 = 242 = 30 << 3 | 2, field 30
							// length-delimited.
							stream.Write(new byte[] { 242, 1}, 0, 2);
							memStream.SetLength(0L);
							Command.Serialize(memStream, elem);
							uint elemLength = (uint)memStream.Length;
							global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, elemLength);
							stream.Write(memStream.GetBuffer(), 0, (int)elemLength);
						}
					// 192, 2 encodes 64 + (2 << 7) = 320 = 40 << 3, field 40 as a varint.
					stream.Write(new byte[] { 192, 2}, 0, 2);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.remaining_sec);
				}

			}
			
			/// <summary>
			/// Serializes into a fresh MemoryStream. ToArray copies exactly the written bytes,
			/// unlike GetBuffer.
			/// </summary>
			public static byte[] SerializeToBytes(DuelSnapshot instance)
			{
				using (var ms = new MemoryStream())
				{
					Serialize(ms, instance);
					return ms.ToArray();
				}
			}
			
			/// <summary>
			/// Writes the byte count as a varint and then the bytes, the layout
			/// DeserializeLengthDelimited expects. Building the full array first is what makes the
			/// length known up front.
			/// </summary>
			public static void SerializeLengthDelimited(Stream stream, DuelSnapshot instance)
			{
				byte[] buffer = SerializeToBytes(instance);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}
			#endregion
		}
		
		#endregion
		#endregion
		
	}
	
}
