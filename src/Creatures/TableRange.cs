using System;
using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// Skill ranges: tiles reached in each of the eight directions, and whether the range is the
	/// whole field.
	/// </summary>
	class TableRange : GSingleton<TableRange>
	{
		Dictionary<int, TableRangeData> _sheet = new Dictionary<int, TableRangeData>();

		public TableRange()
		{
			TextAsset textAsset = (TextAsset)ResourceLoader.LoadResource("TableData/112_Range", typeof(TextAsset));
			// Line 0 is the header; a trailing '\r' is cut off and lines with one cell or fewer are
			// skipped.
			string[] lines = textAsset.text.Split('\n');
			for (int i = 1; i < lines.Length; ++i)
			{
				string[] subLines = lines[i].Split('\r');
				string[] data = subLines[0].Split('\t');
				if (data.Length <= 1)
					continue;

				TableRangeData info = new TableRangeData(data);
				// A repeated number makes Add throw.
				_sheet.Add(info.no, info);
			}
		}

		public static int GetTileLT(int tableNo)
		{
			return instance._sheet[tableNo].tileLT;
		}

		public static int GetTileT(int tableNo)
		{
			return instance._sheet[tableNo].tileT;
		}

		public static int GetTileRT(int tableNo)
		{
			return instance._sheet[tableNo].tileRT;
		}

		public static int GetTileL(int tableNo)
		{
			return instance._sheet[tableNo].tileL;
		}

		public static int GetTileR(int tableNo)
		{
			return instance._sheet[tableNo].tileR;
		}

		public static int GetTileLB(int tableNo)
		{
			return instance._sheet[tableNo].tileLB;
		}

		public static int GetTileB(int tableNo)
		{
			return instance._sheet[tableNo].tileB;
		}

		public static int GetTileRB(int tableNo)
		{
			return instance._sheet[tableNo].tileRB;
		}

		public static int GetWhole(int tableNo)
		{
			return instance._sheet[tableNo].whole;
		}
	}
}
