using System;
using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// Day-counted items (monthly, start and come-back rewards); the name comes from the language
	/// file.
	/// </summary>
	class TableRetentionItem : GSingleton<TableRetentionItem>
	{
		LocalizingNations _localize;
		Dictionary<int, List<string>> _stringSheet = new Dictionary<int, List<string>>();
		Dictionary<int, TableRetentionItemData> _sheet = new Dictionary<int, TableRetentionItemData>();

		public TableRetentionItem()
		{
			TextAsset textAsset = (TextAsset)ResourceLoader.LoadResource("TableData/506_RetentionItem", typeof(TextAsset));
			// Line 0 is the header; a trailing '\r' is cut off and lines with one cell or fewer are
			// skipped.
			string[] lines = textAsset.text.Split('\n');
			for (int i = 1; i < lines.Length; ++i)
			{
				string[] subLines = lines[i].Split('\r');
				string[] data = subLines[0].Split('\t');
				if (data.Length <= 1)
					continue;

				TableRetentionItemData info = new TableRetentionItemData(data);
				// A repeated number makes Add throw.
				_sheet.Add(info.no, info);
			}

			// Runs after the sheet is filled, since the text is written into the existing rows.
			ReloadStringSheet(GSingleton<StringTableLoader>.instance.localizing);
		}

		public LocalizingNations localize { get { return _localize; } }

		public static string GetName(int tableNo)
		{
			if (instance.localize != GSingleton<StringTableLoader>.instance.localizing)
			{
				instance.ReloadStringSheet(GSingleton<StringTableLoader>.instance.localizing);
			}
			return instance._sheet[tableNo].name;
		}

		public static int GetRetentionDay(int tableNo)
		{
			return instance._sheet[tableNo].retentionDay;
		}

		public void ReloadStringSheet(LocalizingNations nation)
		{
			if (_localize == nation)
				return;

			_localize = nation;
			_stringSheet.Clear();

			// The suffix is the enum name, e.g. "TableDataLocalize/506_RetentionItem_USA".
			TextAsset textAsset = (TextAsset)ResourceLoader.LoadResource("TableDataLocalize/506_RetentionItem_" + nation.ToString(), typeof(TextAsset));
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
