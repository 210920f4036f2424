using System;
using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// Prices of game actions; most columns are shop product numbers, read from row 1.
	/// </summary>
	class TableInitCost : GSingleton<TableInitCost>
	{
		Dictionary<int, TableInitCostData> _sheet = new Dictionary<int, TableInitCostData>();

		public TableInitCost()
		{
			TextAsset textAsset = (TextAsset)ResourceLoader.LoadResource("TableData/101_InitCost", typeof(TextAsset));
			// Line 0 is the header; a trailing '\r' is cut off and lines with one cell or fewer are
			// skipped.
			string[] lines = textAsset.text.Split('\n');
			for (int i = 1; i < lines.Length; ++i)
			{
				string[] subLines = lines[i].Split('\r');
				string[] data = subLines[0].Split('\t');
				if (data.Length <= 1)
					continue;

				TableInitCostData info = new TableInitCostData(data);
				// A repeated number makes Add throw.
				_sheet.Add(info.no, info);
			}
		}

		public static int GetContinuePlayGem(int tableNo)
		{
			return instance._sheet[tableNo].continuePlayGem;
		}

		public static int GetRaidLastAttackGem(int tableNo)
		{
			return instance._sheet[tableNo].raidLastAttackGem;
		}

		public static int GetInventoryExpantionGem(int tableNo)
		{
			return instance._sheet[tableNo].inventoryExpantionGem;
		}

		public static int GetContinueGachaGem(int tableNo)
		{
			return instance._sheet[tableNo].continueGachaGem;
		}

		public static int GetGuildCreateGold(int tableNo)
		{
			return instance._sheet[tableNo].guildCreateGold;
		}

		public static int GetFriendJoinCoolTimeReset(int tableNo)
		{
			return instance._sheet[tableNo].friendJoinCoolTimeReset;
		}

		public static int GetDummyFriendJoinGold(int tableNo)
		{
			return instance._sheet[tableNo].dummyFriendJoinGold;
		}

		public static int GetGuildNameChangeGem(int tableNo = 1)
		{
			return instance._sheet[tableNo].guildNameChangeGem;
		}

		public static int GetVipRefreshGem(int tableNo)
		{
			return instance._sheet[tableNo].vipRefreshGem;
		}

		public static int GetCooldownBaseTime(int tableNo)
		{
			return instance._sheet[tableNo].cooldownBaseTime;
		}
	}
}
