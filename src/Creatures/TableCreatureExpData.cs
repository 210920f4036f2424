using System;
using System.Collections.Generic;

namespace Creatures
{
	/// <summary>
	/// One creature exp table.
	/// </summary>
	public class TableCreatureExpData
	{
		protected int _no;
		protected List<long> _nextLevelExpList = new List<long>();

		/// <summary>
		/// Columns: 0 number, 1-30 exp to the next level from level 1 on ("-1" = empty slot).
		/// </summary>
		public TableCreatureExpData(string[] splitData)
		{
			int dataIndex = 0;

			_no = Convert.ToInt32(splitData[dataIndex++]);
			for (int i = 0; i < 30; ++i, ++dataIndex)
			{
				if (splitData[dataIndex] != "-1")
					_nextLevelExpList.Add(Convert.ToInt64(splitData[dataIndex]));
			}
		}

		public int no { get { return _no; } }
		public List<long> nextLevelExpList { get { return _nextLevelExpList; } }
	}
}
