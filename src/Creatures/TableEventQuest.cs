using System;
using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// Event quests by tier; name and description come from the language file.
	/// </summary>
	class TableEventQuest : GSingleton<TableEventQuest>
	{
		LocalizingNations _localize;
		Dictionary<int, List<string>> _stringSheet = new Dictionary<int, List<string>>();
		Dictionary<int, TableEventQuestData> _sheet = new Dictionary<int, TableEventQuestData>();

		public TableEventQuest()
		{
			TextAsset textAsset = (TextAsset)ResourceLoader.LoadResource("TableData/195_EventQuest", typeof(TextAsset));
			// Line 0 is the header; a trailing '\r' is cut off and lines with one cell or fewer are
			// skipped.
			string[] lines = textAsset.text.Split('\n');
			for (int i = 1; i < lines.Length; ++i)
			{
				string[] subLines = lines[i].Split('\r');
				string[] data = subLines[0].Split('\t');
				if (data.Length <= 1)
					continue;

				TableEventQuestData info = new TableEventQuestData(data);
				// A repeated number makes Add throw.
				_sheet.Add(info.no, info);
			}

			// Runs after the sheet is filled, since the text is written into the existing rows.
			ReloadStringSheet(GSingleton<StringTableLoader>.instance.localizing);
		}

		public LocalizingNations localize { get { return _localize; } }

		public static TableEventQuestData GetData(int tableNo)
		{
			return instance._sheet[tableNo];
		}

		public static string GetDescription(int tableNo)
		{
			if (instance.localize != GSingleton<StringTableLoader>.instance.localizing)
			{
				instance.ReloadStringSheet(GSingleton<StringTableLoader>.instance.localizing);
			}
			return instance._sheet[tableNo].description;
		}

		public static int GetFunctionValue(int tableNo)
		{
			return instance._sheet[tableNo].functionValue;
		}

		public void ReloadStringSheet(LocalizingNations nation)
		{
			if (_localize == nation)
				return;

			_localize = nation;
			_stringSheet.Clear();

			// The suffix is the enum name, e.g. "TableDataLocalize/195_EventQuest_USA".
			TextAsset textAsset = (TextAsset)ResourceLoader.LoadResource("TableDataLocalize/195_EventQuest_" + nation.ToString(), typeof(TextAsset));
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
