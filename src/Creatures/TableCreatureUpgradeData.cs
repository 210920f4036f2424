/*
 * Turns one tab-split row of the creature reinforcement table into a rarity number, a top tier, a
 * rate list and a gold list. TableCreatureUpgrade builds one per row and reads the lists by
 * position.
 */
using System;
using System.Collections.Generic;

namespace Creatures
{
	/// <summary>
	/// Reinforcement values of one rarity.
	/// </summary>
	public class TableCreatureUpgradeData
	{
		protected int _no;
		protected int _maxUpgradeTier;
		protected List<int> _upgradeRateList = new List<int>();
		protected List<int> _upgradeCostGoldList = new List<int>();

		/// <summary>
		/// Columns: 0 rarity, 1 top tier, 2-6 rate by material rarity 1-5, 7-11 gold by current
		/// tier 0-4 ("-1" = empty slot).
		/// </summary>
		public TableCreatureUpgradeData(string[] splitData)
		{
			int dataIndex = 0;

			// A row needs at least 12 cells, or indexing throws.
			_no = Convert.ToInt32(splitData[dataIndex++]);
			_maxUpgradeTier = Convert.ToInt32(splitData[dataIndex++]);
			for (int i = 0; i < 5; ++i, ++dataIndex)
			{
				// Skipped "-1" cells shift later values down, so cells "50, -1, 30" give [50, 30]
				// and position 1 reads 30.
				if (splitData[dataIndex] != "-1")
					_upgradeRateList.Add(Convert.ToInt32(splitData[dataIndex]));
			}
			for (int i = 0; i < 5; ++i, ++dataIndex)
			{
				if (splitData[dataIndex] != "-1")
					_upgradeCostGoldList.Add(Convert.ToInt32(splitData[dataIndex]));
			}
		}

		public int no { get { return _no; } }
		public int maxUpgradeTier { get { return _maxUpgradeTier; } }
		public List<int> upgradeRateList { get { return _upgradeRateList; } }
		public List<int> upgradeCostGoldList { get { return _upgradeCostGoldList; } }
	}
}
