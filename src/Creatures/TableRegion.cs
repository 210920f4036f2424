using System;
using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// World-map regions by region number; the name comes from the language file.
	/// </summary>
	class TableRegion : GSingleton<TableRegion>
	{
		LocalizingNations _localize;
		Dictionary<int, List<string>> _stringSheet = new Dictionary<int, List<string>>();
		Dictionary<int, TableRegionData> _sheet = new Dictionary<int, TableRegionData>();

		public TableRegion()
		{
			TextAsset textAsset = (TextAsset)ResourceLoader.LoadResource("TableData/200_Region", typeof(TextAsset));
			// Line 0 is the header; a trailing '\r' is cut off and lines with one cell or fewer are
			// skipped.
			string[] lines = textAsset.text.Split('\n');
			for (int i = 1; i < lines.Length; ++i)
			{
				string[] subLines = lines[i].Split('\r');
				string[] data = subLines[0].Split('\t');
				if (data.Length <= 1)
					continue;

				TableRegionData info = new TableRegionData(data);
				// A repeated number makes Add throw.
				_sheet.Add(info.no, info);
			}

			// Runs after the sheet is filled, since the text is written into the existing rows.
			ReloadStringSheet(GSingleton<StringTableLoader>.instance.localizing);
		}

		public LocalizingNations localize { get { return _localize; } }

		public static TableRegionData GetData(int tableNo)
		{
			return instance._sheet[tableNo];
		}

		public static RegionType GetType(int tableNo)
		{
			return instance._sheet[tableNo].type;
		}

		public static int GetStartDungeonNo(int tableNo)
		{
			return instance._sheet[tableNo].startDungeonNo;
		}

		public static int GetDungeonCount(int tableNo)
		{
			return instance._sheet[tableNo].dungeonCount;
		}

		public static int GetLinkedRegionNo(int tableNo)
		{
			return instance._sheet[tableNo].linkedRegionNo;
		}

		public static int GetClearRewardGem(int tableNo)
		{
			return instance._sheet[tableNo].clearRewardGem;
		}

		public void ReloadStringSheet(LocalizingNations nation)
		{
			if (_localize == nation)
				return;

			_localize = nation;
			_stringSheet.Clear();

			// The suffix is the enum name, e.g. "TableDataLocalize/200_Region_USA".
			TextAsset textAsset = (TextAsset)ResourceLoader.LoadResource("TableDataLocalize/200_Region_" + nation.ToString(), typeof(TextAsset));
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
