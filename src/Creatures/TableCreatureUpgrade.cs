using System;
using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// Reinforcement by creature rarity: top tier, success rate per material rarity and gold per
	/// tier.
	/// </summary>
	class TableCreatureUpgrade : GSingleton<TableCreatureUpgrade>
	{
		Dictionary<int, TableCreatureUpgradeData> _sheet = new Dictionary<int, TableCreatureUpgradeData>();

		public TableCreatureUpgrade()
		{
			TextAsset textAsset = (TextAsset)ResourceLoader.LoadResource("TableData/115_CreatureUpgrade", typeof(TextAsset));
			// Line 0 is the header; a trailing '\r' is cut off and lines with one cell or fewer are
			// skipped.
			string[] lines = textAsset.text.Split('\n');
			for (int i = 1; i < lines.Length; ++i)
			{
				string[] subLines = lines[i].Split('\r');
				string[] data = subLines[0].Split('\t');
				if (data.Length <= 1)
					continue;

				TableCreatureUpgradeData info = new TableCreatureUpgradeData(data);
				// A repeated number makes Add throw.
				_sheet.Add(info.no, info);
			}
		}

		public static int GetMaxUpgradeTier(int tableNo)
		{
			return instance._sheet[tableNo].maxUpgradeTier;
		}

		public static int GetUpgradeRateByOrder(int tableNo, int order)
		{
			return instance._sheet[tableNo].upgradeRateList[order];
		}

		public static int GetUpgradeCostGoldByOrder(int tableNo, int order)
		{
			return instance._sheet[tableNo].upgradeCostGoldList[order];
		}
	}
}
