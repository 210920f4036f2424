using System;
using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// Tutorial rewards by tutorial number; name and description come from the language file.
	/// </summary>
	class TableTutorialReward : GSingleton<TableTutorialReward>
	{
		LocalizingNations _localize;
		Dictionary<int, List<string>> _stringSheet = new Dictionary<int, List<string>>();
		Dictionary<int, TableTutorialRewardData> _sheet = new Dictionary<int, TableTutorialRewardData>();

		public TableTutorialReward()
		{
			TextAsset textAsset = (TextAsset)ResourceLoader.LoadResource("TableData/196_TutorialReward", typeof(TextAsset));
			// Line 0 is the header; a trailing '\r' is cut off and lines with one cell or fewer are
			// skipped.
			string[] lines = textAsset.text.Split('\n');
			for (int i = 1; i < lines.Length; ++i)
			{
				string[] subLines = lines[i].Split('\r');
				string[] data = subLines[0].Split('\t');
				if (data.Length <= 1)
					continue;

				TableTutorialRewardData info = new TableTutorialRewardData(data);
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

		public static string GetTutorialDescription(int tableNo)
		{
			if (instance.localize != GSingleton<StringTableLoader>.instance.localizing)
			{
				instance.ReloadStringSheet(GSingleton<StringTableLoader>.instance.localizing);
			}
			return instance._sheet[tableNo].tutorialDescription;
		}

		public static List<ItemType> GetRewardTypeList(int tableNo)
		{
			return instance._sheet[tableNo].rewardTypeList;
		}

		public static List<int> GetRewardNoList(int tableNo)
		{
			return instance._sheet[tableNo].rewardNoList;
		}

		public static List<int> GetRewardAmountList(int tableNo)
		{
			return instance._sheet[tableNo].rewardAmountList;
		}

		/// <summary>
		/// The reward type at order as a number; ItemType.None means no reward.
		/// </summary>
		public static int GetRewardTypeByOrder(int tableNo, int order = 0)
		{
			return (int)instance._sheet[tableNo].rewardTypeList[order];
		}

		public void ReloadStringSheet(LocalizingNations nation)
		{
			if (_localize == nation)
				return;

			_localize = nation;
			_stringSheet.Clear();

			// The suffix is the enum name, e.g. "TableDataLocalize/196_TutorialReward_USA".
			TextAsset textAsset = (TextAsset)ResourceLoader.LoadResource("TableDataLocalize/196_TutorialReward_" + nation.ToString(), typeof(TextAsset));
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
