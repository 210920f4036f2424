/*
 * Reads a friend entry from protocol buffer bytes into a Friend object with eight scalar fields,
 * from facebook_id to is_logon. The stream and byte-array Deserialize overloads end in the read
 * loop below, which runs to the end of the stream, so a friend message read that way must be the
 * only content of its stream. The single-byte keys 8 to 64 set fields 1 to 8, and all other keys
 * are skipped.
 */
using System;
using System.IO;
using SilentOrbit.ProtocolBuffers;
namespace creatures{
	public partial class Response{
				[global::System.Serializable]
		public partial class Friend
		{
			#region properties for protobuf messages
			/// <summary>
			/// Each key byte is the field number &lt;&lt; 3 with wire type 0 for varints. The
			/// exception is nickname, whose key 26 marks a length-delimited string.
			/// </summary>
			public const int facebook_idFieldID = 1;
			/// <summary>
			/// Read straight as an unsigned 64-bit varint with no cast, so its full range is kept.
			/// </summary>
			public ulong facebook_id { get; set; }

			public const int user_idFieldID = 2;
			public int user_id { get; set; }

			public const int nicknameFieldID = 3;
			public string nickname { get; set; }

			public const int rankFieldID = 4;
			public int rank { get; set; }

			public const int ladder_scoreFieldID = 5;
			public int ladder_score { get; set; }

			public const int leader_creature_data_idFieldID = 6;
			public int leader_creature_data_id { get; set; }

			public const int rental_creature_timeFieldID = 7;
			public long rental_creature_time { get; set; }

			public const int is_logonFieldID = 8;
			public bool is_logon { get; set; }
			

			#endregion
						
			#region methods to streamline protobuf messages
			public Friend()
			{
			}
			public static creatures.Response.Friend Deserialize(global::System.IO.Stream stream)
			{
				var instance = new creatures.Response.Friend();
				Deserialize(stream, instance);
				return instance;
			}

			public static creatures.Response.Friend DeserializeLengthDelimited(global::System.IO.Stream stream)
			{
				creatures.Response.Friend instance = new creatures.Response.Friend();
				DeserializeLengthDelimited(stream, instance);
				return instance;
			}

			public static creatures.Response.Friend DeserializeLength(global::System.IO.Stream stream, int length)
			{
				creatures.Response.Friend instance = new creatures.Response.Friend();
				DeserializeLength(stream, length, instance);
				return instance;
			}

			/// <summary>
			/// The whole array is read as one message.
			/// </summary>
			public static creatures.Response.Friend Deserialize(byte[] buffer)
			{
				var instance = new creatures.Response.Friend();
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			/// <summary>
			/// Overwrites the fields found in the buffer and leaves the rest of the instance as it
			/// was.
			/// </summary>
			public static creatures.Response.Friend Deserialize(byte[] buffer, creatures.Response.Friend instance)
			{
				using (var ms = new global::System.IO.MemoryStream(buffer))
					Deserialize(ms, instance);
				return instance;
			}

			public static creatures.Response.Friend Deserialize(global::System.IO.Stream stream, creatures.Response.Friend instance)
			{
				while (true)
				{
					int keyByte = stream.ReadByte();
					if (keyByte == -1)
						break;
					switch (keyByte)
					{
						case 8:
						instance.facebook_id = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 16:
						instance.user_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 26:
						// Key 26 is field 3 with wire type 2; ReadString reads the length prefix
						// and then that many bytes as a string.
						instance.nickname = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
							continue;
						case 32:
						// Varints are cut to their low 32 bits, so negative ints sent as ten-byte
						// varints come back intact.
						instance.rank = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 40:
						instance.ladder_score = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 48:
						instance.leader_creature_data_id = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 56:
						instance.rental_creature_time = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							continue;
						case 64:
						// Field 8 is a varint that is read as a boolean.
						instance.is_logon = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
							continue;
					}
			
					// Other keys are decoded in full and their values are skipped by wire type.
					// Field 0 can't occur in valid data, so it stops the read with an exception.
					var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
					if (key.Field == 0)
						throw new global::System.IO.InvalidDataException("Invalid field id: 0, something went wrong in the stream");
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
				}
				return instance;
			}
			#endregion
			}
			
	}
	
}
