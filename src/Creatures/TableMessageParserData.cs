using System;
using System.Collections.Generic;

namespace Creatures
{
	/// <summary>
	/// One message template.
	/// </summary>
	public class TableMessageParserData
	{
		protected int _no;
		protected MessageParsingType _type;
		protected string _title;
		protected string _fromNickName;
		protected string _contents;
		protected List<WordParsingType> _valueList = new List<WordParsingType>();

		/// <summary>
		/// Columns: 0 kind, 1 type, 2 title, 3 sender, 4 contents, 5-9 value kinds ("-1" = empty
		/// slot).
		/// </summary>
		public TableMessageParserData(string[] splitData)
		{
			int dataIndex = 0;

			_no = Convert.ToInt32(splitData[dataIndex++]);
			_type = (MessageParsingType)Convert.ToInt32(splitData[dataIndex++]);
			_title = splitData[dataIndex++];
			_fromNickName = splitData[dataIndex++];
			_contents = splitData[dataIndex++];
			for (int i = 0; i < 5; ++i, ++dataIndex)
			{
				if (splitData[dataIndex] != "-1")
					_valueList.Add((WordParsingType)Convert.ToInt32(splitData[dataIndex]));
			}
		}

		public int no { get { return _no; } }
		public MessageParsingType type { get { return _type; } }
		public string title { get { return _title; } }
		public string fromNickName { get { return _fromNickName; } }
		public string contents { get { return _contents; } }
		public List<WordParsingType> valueList { get { return _valueList; } }

		/// <summary>
		/// Takes the language file's columns after the key, in this order: title, fromNickName,
		/// contents.
		/// </summary>
		public void ChangeLocalizeData(List<string> localizeString)
		{
			_title = localizeString[0];
			_fromNickName = localizeString[1];
			_contents = localizeString[2];
		}
	}
}
