using System;
using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// PvP leagues by league number: icons, tier, field skill level and bonus rewards.
	/// </summary>
	class TableLeague : GSingleton<TableLeague>
	{
		Dictionary<int, TableLeagueData> _sheet = new Dictionary<int, TableLeagueData>();

		public TableLeague()
		{
			TextAsset textAsset = (TextAsset)ResourceLoader.LoadResource("TableData/410_League", typeof(TextAsset));
			// Line 0 is the header; a trailing '\r' is cut off and lines with one cell or fewer are
			// skipped.
			string[] lines = textAsset.text.Split('\n');
			for (int i = 1; i < lines.Length; ++i)
			{
				string[] subLines = lines[i].Split('\r');
				string[] data = subLines[0].Split('\t');
				if (data.Length <= 1)
					continue;

				TableLeagueData info = new TableLeagueData(data);
				// A repeated number makes Add throw.
				_sheet.Add(info.no, info);
			}
		}

		public static string GetName(int tableNo)
		{
			return instance._sheet[tableNo].name;
		}

		public static string GetIconName(int tableNo)
		{
			return instance._sheet[tableNo].iconName;
		}

		public static string GetIconTierName(int tableNo)
		{
			return instance._sheet[tableNo].iconTierName;
		}

		public static string GetImgLeagueText(int tableNo)
		{
			return instance._sheet[tableNo].imgLeagueText;
		}

		public static int GetTier(int tableNo)
		{
			return instance._sheet[tableNo].tier;
		}

		public static int GetBattleFieldSkillLevel(int tableNo)
		{
			return instance._sheet[tableNo].battleFieldSkillLevel;
		}

		public static int GetBonusRewardGold(int tableNo)
		{
			return instance._sheet[tableNo].bonusRewardGold;
		}

		public static int GetBonusRewardCp(int tableNo)
		{
			return instance._sheet[tableNo].bonusRewardCp;
		}
	}
}
