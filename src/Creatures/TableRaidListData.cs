/*
 * Holds one guild raid row, parsed once in the constructor from a tab-split line and exposed only
 * through read-only getters, so its values stay fixed after construction. Every numeric column
 * goes through Convert.ToInt32, and the three name columns are kept as the raw cell text.
 */
using System;
using System.Collections.Generic;

namespace Creatures
{
	/// <summary>
	/// One guild raid.
	/// </summary>
	public class TableRaidListData
	{
		protected int _no;
		/// <summary>
		/// Set by casting the column's integer, so a number with no matching RaidType member is
		/// stored without error.
		/// </summary>
		protected RaidType _type;
		protected int _raidRegionNo;
		protected int _raidBossNo;
		protected int _requireBp;
		protected int _raidTimeLimit;
		protected int _keyCreatureNo;
		protected string _keyCreatureSlotIconName;
		protected int _pointGachaCost;
		protected int _pointExchangeCost;
		protected int _pointExchangeCreatureNo;
		protected int _gemAttackIndex;
		protected int _gemAttackActiveRate;
		protected string _raidStonePrefabName;
		protected string _raidBackgroundPrefabName;

		/// <summary>
		/// Columns: 0 number, 1 type, 2 region, 3 boss, 4 BP, 5 time limit (s), 6 key creature, 7
		/// key slot icon, 8 point gamble cost, 9 point exchange cost, 10 exchange creature, 11 gem
		/// attack skill, 12 gem attack rate, 13 stone prefab, 14 background prefab.
		/// </summary>
		public TableRaidListData(string[] splitData)
		{
			// Each read takes the cell at dataIndex and then advances it by one, so the field
			// order below must match the column order. A row with fewer than 15 cells throws
			// IndexOutOfRangeException, and cells past the 15th are ignored.
			int dataIndex = 0;

			// Convert.ToInt32 throws FormatException on an empty or non-numeric cell, so one bad
			// cell stops the whole row.
			_no = Convert.ToInt32(splitData[dataIndex++]);
			_type = (RaidType)Convert.ToInt32(splitData[dataIndex++]);
			_raidRegionNo = Convert.ToInt32(splitData[dataIndex++]);
			_raidBossNo = Convert.ToInt32(splitData[dataIndex++]);
			_requireBp = Convert.ToInt32(splitData[dataIndex++]);
			_raidTimeLimit = Convert.ToInt32(splitData[dataIndex++]);
			_keyCreatureNo = Convert.ToInt32(splitData[dataIndex++]);
			_keyCreatureSlotIconName = splitData[dataIndex++];
			_pointGachaCost = Convert.ToInt32(splitData[dataIndex++]);
			_pointExchangeCost = Convert.ToInt32(splitData[dataIndex++]);
			_pointExchangeCreatureNo = Convert.ToInt32(splitData[dataIndex++]);
			_gemAttackIndex = Convert.ToInt32(splitData[dataIndex++]);
			_gemAttackActiveRate = Convert.ToInt32(splitData[dataIndex++]);
			_raidStonePrefabName = splitData[dataIndex++];
			_raidBackgroundPrefabName = splitData[dataIndex++];
		}

		public int no { get { return _no; } }
		public RaidType type { get { return _type; } }
		public int raidRegionNo { get { return _raidRegionNo; } }
		public int raidBossNo { get { return _raidBossNo; } }
		public int requireBp { get { return _requireBp; } }
		public int raidTimeLimit { get { return _raidTimeLimit; } }
		public int keyCreatureNo { get { return _keyCreatureNo; } }
		public string keyCreatureSlotIconName { get { return _keyCreatureSlotIconName; } }
		public int pointGachaCost { get { return _pointGachaCost; } }
		public int pointExchangeCost { get { return _pointExchangeCost; } }
		public int pointExchangeCreatureNo { get { return _pointExchangeCreatureNo; } }
		public int gemAttackIndex { get { return _gemAttackIndex; } }
		public int gemAttackActiveRate { get { return _gemAttackActiveRate; } }
		public string raidStonePrefabName { get { return _raidStonePrefabName; } }
		public string raidBackgroundPrefabName { get { return _raidBackgroundPrefabName; } }
	}
}
