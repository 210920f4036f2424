using System;
using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// Player rank table: exp to the next rank, AP/BP/cost maxima and what each rank unlocks.
	/// </summary>
	class TableUserRank : GSingleton<TableUserRank>
	{
		Dictionary<int, TableUserRankData> _sheet = new Dictionary<int, TableUserRankData>();

		public TableUserRank()
		{
			TextAsset textAsset = (TextAsset)ResourceLoader.LoadResource("TableData/102_UserRank", typeof(TextAsset));
			// Line 0 is the header; a trailing '\r' is cut off and lines with one cell or fewer are
			// skipped.
			string[] lines = textAsset.text.Split('\n');
			for (int i = 1; i < lines.Length; ++i)
			{
				string[] subLines = lines[i].Split('\r');
				string[] data = subLines[0].Split('\t');
				if (data.Length <= 1)
					continue;

				TableUserRankData info = new TableUserRankData(data);
				// A repeated number makes Add throw.
				_sheet.Add(info.no, info);
			}
		}

		public static int GetTableCount()
		{
			return instance._sheet.Count;
		}

		public static int GetNextExp(int tableNo)
		{
			return instance._sheet[tableNo].nextExp;
		}

		public static int GetMaxAp(int tableNo)
		{
			return instance._sheet[tableNo].maxAp;
		}

		public static int GetMaxBp(int tableNo)
		{
			return instance._sheet[tableNo].maxBp;
		}

		public static int GetMaxCost(int tableNo)
		{
			return instance._sheet[tableNo].maxCost;
		}

		public static GameContents GetUnlockContents(int tableNo)
		{
			return instance._sheet[tableNo].unlockContents;
		}

		public static GameTutorial GetStartTutorial(int tableNo)
		{
			return instance._sheet[tableNo].startTutorial;
		}
	}
}
