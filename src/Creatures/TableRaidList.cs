/*
 * Loads the raid list sheet into a dictionary keyed by raid number and exposes each column through
 * a static getter. Row parsing is left to TableRaidListData, so this class only splits the text
 * into lines and cells and stores the rows. The getters index the dictionary directly, so an
 * unknown raid number throws KeyNotFoundException instead of returning a default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// Guild raids by raid number: region, boss, costs, key creature and prefabs.
	/// </summary>
	class TableRaidList : GSingleton<TableRaidList>
	{
		/// <summary>
		/// Written only while the constructor runs; the getters only read it.
		/// </summary>
		Dictionary<int, TableRaidListData> _sheet = new Dictionary<int, TableRaidListData>();

		public TableRaidList()
		{
			TextAsset textAsset = (TextAsset)ResourceLoader.LoadResource("TableData/300_RaidList", typeof(TextAsset));
			// Line 0 is the header; a trailing '\r' is cut off and lines with one cell or fewer are
			// skipped.
			string[] lines = textAsset.text.Split('\n');
			// Starting at 1 skips the header. A file with only a header leaves the dictionary
			// empty, and then every getter throws.
			for (int i = 1; i < lines.Length; ++i)
			{
				string[] subLines = lines[i].Split('\r');
				string[] data = subLines[0].Split('\t');
				// A row with only one cell is skipped as blank, so every stored raid has at least
				// two cells.
				if (data.Length <= 1)
					continue;

				// If TableRaidListData cannot parse a row, the exception leaves this constructor
				// and no later rows are read.
				TableRaidListData info = new TableRaidListData(data);
				// A repeated number makes Add throw.
				_sheet.Add(info.no, info);
			}
		}

		/// <summary>
		/// This takes a raid number and returns the row's RaidType. It is a separate overload from
		/// the inherited parameterless GetType().
		/// </summary>
		public static RaidType GetType(int tableNo)
		{
			return instance._sheet[tableNo].type;
		}

		public static int GetRaidRegionNo(int tableNo)
		{
			return instance._sheet[tableNo].raidRegionNo;
		}

		public static int GetRaidBossNo(int tableNo)
		{
			return instance._sheet[tableNo].raidBossNo;
		}

		public static int GetRequireBp(int tableNo)
		{
			return instance._sheet[tableNo].requireBp;
		}

		public static int GetRaidTimeLimit(int tableNo)
		{
			return instance._sheet[tableNo].raidTimeLimit;
		}

		public static int GetKeyCreatureNo(int tableNo)
		{
			return instance._sheet[tableNo].keyCreatureNo;
		}

		public static int GetPointGachaCost(int tableNo)
		{
			return instance._sheet[tableNo].pointGachaCost;
		}

		public static int GetPointExchangeCost(int tableNo)
		{
			return instance._sheet[tableNo].pointExchangeCost;
		}

		public static int GetPointExchangeCreatureNo(int tableNo)
		{
			return instance._sheet[tableNo].pointExchangeCreatureNo;
		}

		public static int GetGemAttackIndex(int tableNo)
		{
			return instance._sheet[tableNo].gemAttackIndex;
		}

		public static int GetGemAttackActiveRate(int tableNo)
		{
			return instance._sheet[tableNo].gemAttackActiveRate;
		}

		public static string GetKeyCreatureSlotIconName(int tableNo)
		{
			return instance._sheet[tableNo].keyCreatureSlotIconName;
		}

		public static string GetRaidStonePrefabName(int tableNo)
		{
			return instance._sheet[tableNo].raidStonePrefabName;
		}

		public static string GetRaidBackgroundPrefabName(int tableNo)
		{
			return instance._sheet[tableNo].raidBackgroundPrefabName;
		}
	}
}
