using System;
using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// Lists of fixed raids by list number.
	/// </summary>
	class TableFixedRaidList : GSingleton<TableFixedRaidList>
	{
		Dictionary<int, TableFixedRaidListData> _sheet = new Dictionary<int, TableFixedRaidListData>();

		public TableFixedRaidList()
		{
			TextAsset textAsset = (TextAsset)ResourceLoader.LoadResource("TableData/301_FixedRaidList", typeof(TextAsset));
			// Line 0 is the header; a trailing '\r' is cut off and lines with one cell or fewer are
			// skipped.
			string[] lines = textAsset.text.Split('\n');
			for (int i = 1; i < lines.Length; ++i)
			{
				string[] subLines = lines[i].Split('\r');
				string[] data = subLines[0].Split('\t');
				if (data.Length <= 1)
					continue;

				TableFixedRaidListData info = new TableFixedRaidListData(data);
				// A repeated number makes Add throw.
				_sheet.Add(info.no, info);
			}
		}

		public static List<int> GetFixedRaidNoList(int tableNo)
		{
			return instance._sheet[tableNo].fixedRaidNoList;
		}

		public static int GetFixedRaidNoByOrder(int tableNo, int order)
		{
			return instance._sheet[tableNo].fixedRaidNoList[order];
		}
	}
}
