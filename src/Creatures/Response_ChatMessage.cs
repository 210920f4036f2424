using System.IO;

namespace creatures
{
	public partial class Response
	{
		/// <summary>
		/// Chat kinds addressed to one player, compared with parsing_type. Its number lies outside
		/// MessageParsingType's, so no guild chat kind is mistaken for it.
		/// </summary>
		public enum INDIVIDUAL_CHAT_TYPE
		{
			ICT_BATTLE = 100,
		}

		/// <summary>
		/// Serializable for the guild chat cache, which ChatData keeps with BinaryFormatter.
		/// </summary>
		[global::System.Serializable]
		public partial class ChatMessage
		{
			public static ChatMessage DeserializeLengthDelimited(Stream stream)
			{
				return DeserializeLengthDelimited(stream, new ChatMessage());
			}
		}
	}
}
