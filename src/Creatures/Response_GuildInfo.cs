/*
 * Writes a GuildInfo object as protocol buffer bytes, in ascending field order from 1 to 30.
 * guild_name is required and is checked before anything is written. The other two strings and both
 * chat message lists are left out when null, and every number and flag is always written. Each
 * nested chat message is built in a reused scratch MemoryStream so it can be prefixed with its
 * byte length. SerializeToBytes and SerializeLengthDelimited build on Serialize to return a plain
 * byte array or a length-framed message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using SilentOrbit.ProtocolBuffers;
namespace creatures{
	public partial class Response{
		[global::System.Serializable]
		public partial class GuildInfo {
			public static void Serialize(global::System.IO.Stream stream, creatures.Response.GuildInfo instance)
			{
				using (var ms = new MemoryStream())
				{
					// Checked first, so a missing name throws before any bytes reach the stream.
					if(instance.guild_name == null)
						throw new ArgumentNullException("guild_name", "Required by proto specification.");
					// Key 10 is field 1 with wire type 2; WriteBytes writes the UTF-8 byte count
					// and then the bytes.
					stream.WriteByte(10);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.guild_name));
					stream.WriteByte(16);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.guild_id);
					if(instance.master_name != null)
					{
						stream.WriteByte(26);
						global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.master_name));
					}
					stream.WriteByte(32);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.mark);
					stream.WriteByte(40);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBool(stream, instance.auto_joining);
					stream.WriteByte(48);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.rank_condition);
					stream.WriteByte(56);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.ladder_score_condition);
					stream.WriteByte(64);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.member_count);
					if(instance.notice != null)
					{
						// Key 82 is field 10, length-delimited, and is written only when notice is
						// set.
						stream.WriteByte(82);
						global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.notice));
					}
					stream.WriteByte(88);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.my_member_level);
					// Each chat message becomes its own field 14 entry (key 114), so the list
					// order is kept and an empty list writes nothing.
					if(instance.chat_list != null)
					{
						foreach(var instance_chat_list_item in instance.chat_list)
						{
							stream.WriteByte(114);
							// The scratch buffer is emptied for each item; otherwise the previous
							// message's bytes would end up in front of the next one.
							ms.SetLength(0);
							creatures.Response.ChatMessage.Serialize(ms, instance_chat_list_item);
							var msLen = (uint)ms.Length;
							global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msLen);
							// Only msLen bytes are copied, because GetBuffer can return an array
							// longer than the written data.
							stream.Write(ms.GetBuffer(), 0, (int)msLen);
						}
					}
					if(instance.modified_chat_list != null)
					{
						foreach(var instance_modified_chat_list_item in instance.modified_chat_list)
						{
							// Key 122 is field 15, length-delimited, and is written the same way
							// as the chat list.
							stream.WriteByte(122);
							ms.SetLength(0);
							creatures.Response.ChatMessage.Serialize(ms, instance_modified_chat_list_item);
							var msLen = (uint)ms.Length;
							global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msLen);
							stream.Write(ms.GetBuffer(), 0, (int)msLen);
						}
					}
					// Field numbers from 16 up don't fit in a one-byte key, so the key is a
					// two-byte varint. The bytes 128, 1 decode to 0 + 1 × 128 = 128, which is
					// field 16 with wire type 0.
					stream.Write(new byte[]{128, 01}, 0, 2);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.fixed_raid_list_no);
					stream.Write(new byte[]{136, 01}, 0, 2);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.master_league_no);
					stream.Write(new byte[]{144, 01}, 0, 2);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.attendance_count);
					stream.Write(new byte[]{152, 01}, 0, 2);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.last_attendance_count);
					// The bytes 208, 1 decode to 80 + 128 = 208, which is field 26 as a varint.
					stream.Write(new byte[]{208, 01}, 0, 2);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBool(stream, instance.attended);
					// The bytes 240, 1 decode to 112 + 128 = 240, which is field 30 as a varint.
					stream.Write(new byte[]{240, 01}, 0, 2);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.master_id);
				}
			}

			/// <summary>
			/// Returns a copy sized to the bytes written. It throws the same ArgumentNullException
			/// as Serialize when guild_name is null.
			/// </summary>
			public static byte[] SerializeToBytes(creatures.Response.GuildInfo instance)
			{
				using (var ms = new MemoryStream())
				{
					Serialize(ms, instance);
					return ms.ToArray();
				}
			}

			public static void SerializeLengthDelimited(Stream stream, creatures.Response.GuildInfo instance)
			{
				var bytes = SerializeToBytes(instance);
				ProtocolParser.WriteUInt32(stream, (uint)bytes.Length);
				stream.Write(bytes, 0, bytes.Length);
			}

		/// <summary>
		/// Must be non-null when serialized, unlike master_name and notice.
		/// </summary>
		public string guild_name { get; set; }

		public int guild_id { get; set; }

		public string master_name { get; set; }

		public int mark { get; set; }

		public bool auto_joining { get; set; }

		public int rank_condition { get; set; }

		public int ladder_score_condition { get; set; }

		public int member_count { get; set; }

		public string notice { get; set; }

		public int my_member_level { get; set; }

		public List<creatures.Response.ChatMessage> chat_list { get; set; }

		public List<creatures.Response.ChatMessage> modified_chat_list { get; set; }

		public int fixed_raid_list_no { get; set; }

		public int master_league_no { get; set; }

		public int attendance_count { get; set; }
		
		public int last_attendance_count { get; set; }

		public bool attended { get; set; }

		public int master_id { get; set; }
		}
			
	}
	
}
