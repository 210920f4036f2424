using System;
using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// Mixing by creature rarity: the shop product that performs it and the stone icon.
	/// </summary>
	class TableCreatureMix : GSingleton<TableCreatureMix>
	{
		Dictionary<int, TableCreatureMixData> _sheet = new Dictionary<int, TableCreatureMixData>();

		public TableCreatureMix()
		{
			TextAsset textAsset = (TextAsset)ResourceLoader.LoadResource("TableData/116_CreatureMix", typeof(TextAsset));
			// Line 0 is the header; a trailing '\r' is cut off and lines with one cell or fewer are
			// skipped.
			string[] lines = textAsset.text.Split('\n');
			for (int i = 1; i < lines.Length; ++i)
			{
				string[] subLines = lines[i].Split('\r');
				string[] data = subLines[0].Split('\t');
				if (data.Length <= 1)
					continue;

				TableCreatureMixData info = new TableCreatureMixData(data);
				// A repeated number makes Add throw.
				_sheet.Add(info.no, info);
			}
		}

		public static int GetResultRate(int tableNo)
		{
			return instance._sheet[tableNo].resultRate;
		}

		public static string GetCreatureStoneIconName(int tableNo)
		{
			return instance._sheet[tableNo].creatureStoneIconName;
		}
	}
}
