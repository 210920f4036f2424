using System;
using System.Collections.Generic;

namespace Creatures
{
	/// <summary>
	/// One forbidden word and where it applies.
	/// </summary>
	public class TableForbiddenWordsData
	{
		protected int _no;
		protected string _content;
		protected int _useInCharacterName;
		protected int _useInGuildName;
		protected int _useInChat;

		/// <summary>
		/// Columns: 0 number, 1 word, 2 in character names, 3 in guild names, 4 in chat (1 = yes).
		/// </summary>
		public TableForbiddenWordsData(string[] splitData)
		{
			int dataIndex = 0;

			_no = Convert.ToInt32(splitData[dataIndex++]);
			_content = splitData[dataIndex++];
			_useInCharacterName = Convert.ToInt32(splitData[dataIndex++]);
			_useInGuildName = Convert.ToInt32(splitData[dataIndex++]);
			_useInChat = Convert.ToInt32(splitData[dataIndex++]);
		}

		public int no { get { return _no; } }
		public string content { get { return _content; } }
		public int useInCharacterName { get { return _useInCharacterName; } }
		public int useInGuildName { get { return _useInGuildName; } }
		public int useInChat { get { return _useInChat; } }
	}
}
