/*
 * Holds one object set as two lists read from fixed blocks of five cells each, objects first and
 * spawn tiles second. Empty slots are dropped from both lists.
 */
using System;
using System.Collections.Generic;

namespace Creatures
{
	/// <summary>
	/// One object set.
	/// </summary>
	public class TableObjectSetData
	{
		protected int _no;
		protected List<int> _objectNoList = new List<int>();
		protected List<int> _objectSpawnPointList = new List<int>();

		/// <summary>
		/// Columns: 0 number, 1-5 objects, 6-10 spawn tiles ("-1" = empty slot).
		/// </summary>
		public TableObjectSetData(string[] splitData)
		{
			int dataIndex = 0;

			_no = Convert.ToInt32(splitData[dataIndex++]);
			// dataIndex advances even for skipped cells, so the second block always starts at cell
			// 6.
			for (int i = 0; i < 5; ++i, ++dataIndex)
			{
				// Dropping "-1" compacts the list: objects 7, -1, 9, -1, -1 give [7, 9]. The two
				// lists can end up with different lengths. Only the exact text "-1" is dropped, so
				// "-1 " converts and adds -1.
				if (splitData[dataIndex] != "-1")
					_objectNoList.Add(Convert.ToInt32(splitData[dataIndex]));
			}
			for (int i = 0; i < 5; ++i, ++dataIndex)
			{
				if (splitData[dataIndex] != "-1")
					_objectSpawnPointList.Add(Convert.ToInt32(splitData[dataIndex]));
			}
		}

		public int no { get { return _no; } }
		public List<int> objectNoList { get { return _objectNoList; } }
		public List<int> objectSpawnPointList { get { return _objectSpawnPointList; } }
	}
}
