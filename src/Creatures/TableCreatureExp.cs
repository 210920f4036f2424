using System;
using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// Creature exp tables: exp needed for each next level.
	/// </summary>
	class TableCreatureExp : GSingleton<TableCreatureExp>
	{
		Dictionary<int, TableCreatureExpData> _sheet = new Dictionary<int, TableCreatureExpData>();

		public TableCreatureExp()
		{
			TextAsset textAsset = (TextAsset)ResourceLoader.LoadResource("TableData/113_CreatureExp", typeof(TextAsset));
			// Line 0 is the header; a trailing '\r' is cut off and lines with one cell or fewer are
			// skipped.
			string[] lines = textAsset.text.Split('\n');
			for (int i = 1; i < lines.Length; ++i)
			{
				string[] subLines = lines[i].Split('\r');
				string[] data = subLines[0].Split('\t');
				if (data.Length <= 1)
					continue;

				TableCreatureExpData info = new TableCreatureExpData(data);
				// A repeated number makes Add throw.
				_sheet.Add(info.no, info);
			}
		}

		public static long GetNextLevelExpByOrder(int tableNo, int order)
		{
			return instance._sheet[tableNo].nextLevelExpList[order];
		}
	}
}
