using System;
using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// Object sets placed in an area: objects and the tiles they spawn on.
	/// </summary>
	class TableObjectSet : GSingleton<TableObjectSet>
	{
		Dictionary<int, TableObjectSetData> _sheet = new Dictionary<int, TableObjectSetData>();

		public TableObjectSet()
		{
			TextAsset textAsset = (TextAsset)ResourceLoader.LoadResource("TableData/206_ObjectSet", typeof(TextAsset));
			// Line 0 is the header; a trailing '\r' is cut off and lines with one cell or fewer are
			// skipped.
			string[] lines = textAsset.text.Split('\n');
			for (int i = 1; i < lines.Length; ++i)
			{
				string[] subLines = lines[i].Split('\r');
				string[] data = subLines[0].Split('\t');
				if (data.Length <= 1)
					continue;

				TableObjectSetData info = new TableObjectSetData(data);
				// A repeated number makes Add throw.
				_sheet.Add(info.no, info);
			}
		}

		public static List<int> GetObjectNoList(int tableNo)
		{
			return instance._sheet[tableNo].objectNoList;
		}

		public static List<int> GetObjectSpawnPointList(int tableNo)
		{
			return instance._sheet[tableNo].objectSpawnPointList;
		}
	}
}
