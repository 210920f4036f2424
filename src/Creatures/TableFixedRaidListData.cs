using System;
using System.Collections.Generic;

namespace Creatures
{
	/// <summary>
	/// One list of fixed raids.
	/// </summary>
	public class TableFixedRaidListData
	{
		protected int _no;
		protected List<int> _fixedRaidNoList = new List<int>();

		/// <summary>
		/// Columns: 0 number, 1-5 raid numbers ("-1" = empty slot).
		/// </summary>
		public TableFixedRaidListData(string[] splitData)
		{
			int dataIndex = 0;

			_no = Convert.ToInt32(splitData[dataIndex++]);
			for (int i = 0; i < 5; ++i, ++dataIndex)
			{
				if (splitData[dataIndex] != "-1")
					_fixedRaidNoList.Add(Convert.ToInt32(splitData[dataIndex]));
			}
		}

		public int no { get { return _no; } }
		public List<int> fixedRaidNoList { get { return _fixedRaidNoList; } }
	}
}
