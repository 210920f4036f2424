/*
 * Holds one row of the attendance reward table. The constructor parses the tab-split cells into
 * the day and up to five rewards, kept as four parallel lists where the same position describes
 * one reward.
 */
using System;
using System.Collections.Generic;

namespace Creatures
{
	/// <summary>
	/// One attendance day and its rewards.
	/// </summary>
	public class TableDailyRewardData
	{
		protected int _no;
		protected int _retentionDay;
		protected List<ItemType> _dailyRewardList = new List<ItemType>();
		protected List<int> _dailyRewardIndexList = new List<int>();
		protected List<int> _dailyRewardAmountList = new List<int>();
		protected List<int> _dailyRewardBonusList = new List<int>();

		/// <summary>
		/// Columns: 0 number, 1 day, 2-21 (type, number, amount, bonus) x5 ("-1" type = empty
		/// slot).
		/// </summary>
		public TableDailyRewardData(string[] splitData)
		{
			int dataIndex = 0;

			_no = Convert.ToInt32(splitData[dataIndex++]);
			_retentionDay = Convert.ToInt32(splitData[dataIndex++]);
			// Each slot takes four cells, starting at 2, 6, 10, 14 and 18. The index steps by four
			// even past a skipped slot, so when slot 3 is empty, slot 4 is still read from cell
			// 14.
			for (int i = 0; i < 5; ++i, dataIndex += 4)
			{
				// Only the type cell is checked, so an empty slot's other cells are never parsed
				// and the four lists stay the same length. A filled fifth slot needs all 22 cells.
				if (splitData[dataIndex] == "-1")
					continue;

				_dailyRewardList.Add((ItemType)Convert.ToInt32(splitData[dataIndex + 0]));
				_dailyRewardIndexList.Add(Convert.ToInt32(splitData[dataIndex + 1]));
				_dailyRewardAmountList.Add(Convert.ToInt32(splitData[dataIndex + 2]));
				_dailyRewardBonusList.Add(Convert.ToInt32(splitData[dataIndex + 3]));
			}
		}

		public int no { get { return _no; } }
		public int retentionDay { get { return _retentionDay; } }
		public List<ItemType> dailyRewardList { get { return _dailyRewardList; } }
		public List<int> dailyRewardIndexList { get { return _dailyRewardIndexList; } }
		public List<int> dailyRewardAmountList { get { return _dailyRewardAmountList; } }
		public List<int> dailyRewardBonusList { get { return _dailyRewardBonusList; } }
	}
}
