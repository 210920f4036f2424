/*
 * Holds a word table read from the tab-separated text asset TableData/999_ForbiddenWords, keyed by
 * each row's no, and answers lookups on it through static methods on the shared GSingleton
 * instance. The constructor fills the sheet. Every getter and the sentence check then only read
 * it, so lookups depend on the constructor having run to completion.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Creatures
{
	// TableName : ForbiddenWords
	// 클래스명 : TableForbiddenWordsData
	// 자료형명 : TableForbiddenWords

	internal class TableForbiddenWords : GSingleton<TableForbiddenWords>
	{
		private LocalizingNations _localize;

		/// <summary>
		/// Maps row no to the parsed row; Add in the constructor makes a duplicate no throw
		/// ArgumentException while loading.
		/// </summary>
		private Dictionary<int, TableForbiddenWordsData> _sheet = new Dictionary<int, TableForbiddenWordsData>();

		#region This static method

		public LocalizingNations localize
		{
			get { return _localize; }
		}

		public static int GetTableCount()
		{
			return GSingleton<TableForbiddenWords>.instance._sheet.Count;
		}

		/// <summary>
		/// Uses the dictionary indexer, so a tableNo with no row throws KeyNotFoundException; the
		/// getters below behave the same way.
		/// </summary>
		public static TableForbiddenWordsData GetData(int tableNo)
		{
			return GSingleton<TableForbiddenWords>.instance._sheet[tableNo];
		}

		public static Dictionary<int, TableForbiddenWordsData> GetSheet()
		{
			return GSingleton<TableForbiddenWords>.instance._sheet;
		}

		public static int GetNo(int tableNo)
		{
			if (!GSingleton<TableForbiddenWords>.instance._sheet.ContainsKey(tableNo))
			{
			}
			return GSingleton<TableForbiddenWords>.instance._sheet[tableNo].no;
		}

		public static string GetContent(int tableNo)
		{
			if (!GSingleton<TableForbiddenWords>.instance._sheet.ContainsKey(tableNo))
			{
			}
			return GSingleton<TableForbiddenWords>.instance._sheet[tableNo].content;
		}
		
		public static int GetUseInCharacterName(int tableNo)
		{
			if (!GSingleton<TableForbiddenWords>.instance._sheet.ContainsKey(tableNo))
			{
			}
			return GSingleton<TableForbiddenWords>.instance._sheet[tableNo].useInCharacterName;
		}

		public static int GetUseInGuildName(int tableNo)
		{
			if (!GSingleton<TableForbiddenWords>.instance._sheet.ContainsKey(tableNo))
			{
			}
			return GSingleton<TableForbiddenWords>.instance._sheet[tableNo].useInGuildName;
		}

		public static int GetUseInChat(int tableNo)
		{
			if (!GSingleton<TableForbiddenWords>.instance._sheet.ContainsKey(tableNo))
			{
			}
			return GSingleton<TableForbiddenWords>.instance._sheet[tableNo].useInChat;
		}

		//문장 안에 금지 단어가 포함되어 있는지 판단
		public static bool IsContainForbiddenWords(string sentence)
		{
			// Scans rows until one's content occurs in sentence as an ordinal, case-sensitive
			// substring, then returns true; for example "abcde" matches a row whose content is
			// "bcd". The use-in flags are not consulted, and an empty sheet gives false.
			bool isContain = false;

			foreach (TableForbiddenWordsData arrayData in GetSheet().Values)
			{
				isContain = sentence.Contains(arrayData.content);
				if (isContain == true)
				{
					return true;
				}
			}

			return false;
		}

		#endregion

		#region TableConstructor

		public TableForbiddenWords()
		{
			TextAsset data = (TextAsset)ResourceLoader.LoadResource(string.Format("TableData/999_ForbiddenWords"), typeof(TextAsset));
			string[] lines = data.text.Split(new char[] { '\n' });

			// Starts at 1 to skip the header line. Keeping the text before '\r' drops the carriage
			// return of CRLF line ends, and lines that split into one field, such as a trailing
			// blank line, are skipped.
			for (int i = 1; i < lines.Length; ++i)
			{
				string[] fieldData = lines[i].Split(new char[] { '\r' });
				string[] splitData = fieldData[0].Split(new char[] { '\t' });

				if (splitData.Length <= 1)
				{
					continue;
				}

				TableForbiddenWordsData sheetData = new TableForbiddenWordsData(splitData);
				_sheet.Add(sheetData.no, sheetData);
			}
		}

		#endregion
	}
}
