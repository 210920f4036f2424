using System;
using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// Server message templates (chat notices and mail) by message kind; text comes from the
	/// language file.
	/// </summary>
	class TableMessageParser : GSingleton<TableMessageParser>
	{
		LocalizingNations _localize;
		Dictionary<int, List<string>> _stringSheet = new Dictionary<int, List<string>>();
		Dictionary<int, TableMessageParserData> _sheet = new Dictionary<int, TableMessageParserData>();

		public TableMessageParser()
		{
			TextAsset textAsset = (TextAsset)ResourceLoader.LoadResource("TableData/197_MessageParser", typeof(TextAsset));
			// Line 0 is the header; a trailing '\r' is cut off and lines with one cell or fewer are
			// skipped.
			string[] lines = textAsset.text.Split('\n');
			for (int i = 1; i < lines.Length; ++i)
			{
				string[] subLines = lines[i].Split('\r');
				string[] data = subLines[0].Split('\t');
				if (data.Length <= 1)
					continue;

				TableMessageParserData info = new TableMessageParserData(data);
				// A repeated number makes Add throw.
				_sheet.Add(info.no, info);
			}

			// Runs after the sheet is filled, since the text is written into the existing rows.
			ReloadStringSheet(GSingleton<StringTableLoader>.instance.localizing);
		}

		public LocalizingNations localize { get { return _localize; } }

		public static MessageParsingType GetType(int tableNo)
		{
			return instance._sheet[tableNo].type;
		}

		public static string GetTitle(int tableNo)
		{
			if (instance.localize != GSingleton<StringTableLoader>.instance.localizing)
			{
				instance.ReloadStringSheet(GSingleton<StringTableLoader>.instance.localizing);
			}
			return instance._sheet[tableNo].title;
		}

		public static string GetFromNickName(int tableNo)
		{
			if (instance.localize != GSingleton<StringTableLoader>.instance.localizing)
			{
				instance.ReloadStringSheet(GSingleton<StringTableLoader>.instance.localizing);
			}
			return instance._sheet[tableNo].fromNickName;
		}

		public static string GetContents(int tableNo)
		{
			if (instance.localize != GSingleton<StringTableLoader>.instance.localizing)
			{
				instance.ReloadStringSheet(GSingleton<StringTableLoader>.instance.localizing);
			}
			return instance._sheet[tableNo].contents;
		}

		public static List<WordParsingType> GetValueList(int tableNo)
		{
			return instance._sheet[tableNo].valueList;
		}

		/// <summary>
		/// Fills the row's text with the tab-separated values of the message ("{0}", "{1}"...); an
		/// unknown kind gives an empty string, so the caller keeps its raw text.
		/// </summary>
		public static string GetParsingMessage(int tableNo, string parsingString)
		{
			if (!instance._sheet.ContainsKey(tableNo))
				return string.Empty;
			string contents = GetContents(tableNo);
			if (string.IsNullOrEmpty(parsingString))
				return contents;
			return string.Format(contents, parsingString.Split('\t'));
		}

		public void ReloadStringSheet(LocalizingNations nation)
		{
			if (_localize == nation)
				return;

			_localize = nation;
			_stringSheet.Clear();

			// The suffix is the enum name, e.g. "TableDataLocalize/197_MessageParser_USA".
			TextAsset textAsset = (TextAsset)ResourceLoader.LoadResource("TableDataLocalize/197_MessageParser_" + nation.ToString(), typeof(TextAsset));
			string[] lines = textAsset.text.Split('\n');
			for (int i = 1; i < lines.Length; ++i)
			{
				string[] subLines = lines[i].Split('\r');
				string[] data = subLines[0].Split('\t');
				if (data.Length <= 1)
					continue;

				// Column 0 is the row number; the other columns go to the row in order.
				int key = Convert.ToInt32(data[0]);
				List<string> list = new List<string>();
				for (int j = 1; j < data.Length; ++j)
				{
					list.Add(data[j]);
				}
				_stringSheet.Add(key, list);
				// A key missing from the main sheet throws.
				_sheet[key].ChangeLocalizeData(list);
			}
		}
	}
}
