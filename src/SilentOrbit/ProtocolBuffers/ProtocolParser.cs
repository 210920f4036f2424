using System;
using System.IO;
using System.Text;

namespace SilentOrbit.ProtocolBuffers
{
	/// <summary>
	/// The protobuf wire format as the generated serializers call it: base-128 varints (low group
	/// first), length-delimited strings and bytes, and skipping of fields a reader does not know.
	/// A stream that ends inside a value throws EndOfStreamException; a varint longer than ten
	/// bytes or a key of an unknown wire type throws InvalidDataException.
	/// </summary>
	public static class ProtocolParser
	{
		public static ulong ReadUInt64(Stream stream)
		{
			ulong value = 0;
			for (int shift = 0; shift < 70; shift += 7)
			{
				int b = stream.ReadByte();
				if (b < 0)
					throw new EndOfStreamException();
				value |= (ulong)(b & 0x7F) << shift;
				if ((b & 0x80) == 0)
					return value;
			}
			throw new InvalidDataException("Varint longer than ten bytes");
		}

		/// <summary>
		/// Reads a whole varint and keeps its low 32 bits, as protobuf does for uint32.
		/// </summary>
		public static uint ReadUInt32(Stream stream)
		{
			return (uint)ReadUInt64(stream);
		}

		public static bool ReadBool(Stream stream)
		{
			return ReadUInt64(stream) != 0;
		}

		public static byte[] ReadBytes(Stream stream)
		{
			int length = (int)ReadUInt32(stream);
			if (length < 0)
				throw new InvalidDataException("Negative length");
			byte[] buffer = new byte[length];
			int read = 0;
			while (read < length)
			{
				int r = stream.Read(buffer, read, length - read);
				if (r <= 0)
					throw new EndOfStreamException();
				read += r;
			}
			return buffer;
		}

		public static string ReadString(Stream stream)
		{
			return Encoding.UTF8.GetString(ReadBytes(stream));
		}

		/// <summary>
		/// Reads the rest of a key whose first byte the caller has already taken from the stream.
		/// </summary>
		public static Key ReadKey(byte firstByte, Stream stream)
		{
			ulong value = (ulong)(firstByte & 0x7F);
			if ((firstByte & 0x80) != 0)
				value |= ReadUInt64(stream) << 7;
			return new Key((uint)(value >> 3), (Wire)(value & 7));
		}

		/// <summary>
		/// Skips the value that follows a key.
		/// </summary>
		public static void SkipKey(Stream stream, Key key)
		{
			switch (key.WireType)
			{
			case Wire.Varint:
				ReadUInt64(stream);
				return;
			case Wire.Fixed64:
				Skip(stream, 8);
				return;
			case Wire.LengthDelimited:
				SkipBytes(stream);
				return;
			case Wire.Fixed32:
				Skip(stream, 4);
				return;
			}
			throw new InvalidDataException("Unknown wire type: " + key.WireType);
		}

		/// <summary>
		/// Skips a length-delimited value: its varint length, then that many bytes.
		/// </summary>
		public static void SkipBytes(Stream stream)
		{
			Skip(stream, (long)ReadUInt64(stream));
		}

		static void Skip(Stream stream, long count)
		{
			if (count < 0 || stream.Position + count > stream.Length)
				throw new EndOfStreamException();
			stream.Seek(count, SeekOrigin.Current);
		}

		public static void WriteUInt64(Stream stream, ulong value)
		{
			while (value > 0x7F)
			{
				stream.WriteByte((byte)(value | 0x80));
				value >>= 7;
			}
			stream.WriteByte((byte)value);
		}

		public static void WriteUInt32(Stream stream, uint value)
		{
			WriteUInt64(stream, value);
		}

		public static void WriteBool(Stream stream, bool value)
		{
			stream.WriteByte(value ? (byte)1 : (byte)0);
		}

		/// <summary>
		/// Writes the varint length, then the bytes.
		/// </summary>
		public static void WriteBytes(Stream stream, byte[] value)
		{
			WriteUInt32(stream, (uint)value.Length);
			stream.Write(value, 0, value.Length);
		}

		/// <summary>
		/// Reads the fields of a message up to limit for the hand-written messages (Request,
		/// Command ...): readField takes a key (field &lt;&lt; 3 | wire type) it knows and returns
		/// false for one it does not, which is skipped. Ending short of limit throws
		/// EndOfStreamException, reading past it InvalidOperationException.
		/// </summary>
		public static T ReadFields<T>(Stream stream, long limit, T instance, Func<Stream, uint, T, bool> readField)
		{
			while (stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new EndOfStreamException();
				Key key = ReadKey((byte)keyByte, stream);
				if (key.Field == 0)
					throw new InvalidDataException("Invalid field id: 0, something went wrong in the stream");
				if (!readField(stream, key.Field << 3 | (uint)key.WireType, instance))
					SkipKey(stream, key);
			}
			if (stream.Position != limit)
				throw new InvalidOperationException("Read past max limit");
			return instance;
		}

		/// <summary>
		/// Reads a message behind its varint length.
		/// </summary>
		public static T ReadMessage<T>(Stream stream, T instance, Func<Stream, uint, T, bool> readField)
		{
			long limit = ReadUInt32(stream);
			limit += stream.Position;
			return ReadFields(stream, limit, instance, readField);
		}

		/// <summary>
		/// Writes a message field: the key, the body's length, the body. A null message is left out.
		/// </summary>
		public static void WriteMessage<T>(Stream stream, uint key, T value, Action<Stream, T> serialize) where T : class
		{
			if (value == null)
				return;
			var body = new MemoryStream();
			serialize(body, value);
			WriteUInt32(stream, key);
			WriteUInt32(stream, (uint)body.Length);
			body.WriteTo(stream);
		}
	}
}
