/*
 * Loads the start-value sheet into a dictionary keyed by row number and exposes each column
 * through a static getter that looks the row up by that number. Column parsing is left to
 * TableInitDataData, so this class only splits the text into lines and cells and stores the rows.
 * Most values are read from row 1, and GetGuildMaxMember uses it as its default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// Start values and game-wide settings; callers read row 1.
	/// </summary>
	class TableInitData : GSingleton<TableInitData>
	{
		/// <summary>
		/// Written only in the constructor and read by the getters, so the set of rows is fixed
		/// once construction finishes.
		/// </summary>
		Dictionary<int, TableInitDataData> _sheet = new Dictionary<int, TableInitDataData>();

		public TableInitData()
		{
			TextAsset textAsset = (TextAsset)ResourceLoader.LoadResource("TableData/100_InitData", typeof(TextAsset));
			// Line 0 is the header; a trailing '\r' is cut off and lines with one cell or fewer are
			// skipped.
			string[] lines = textAsset.text.Split('\n');
			// A file ending in a newline gives a final empty string. For example,
			// "no\tgold\n1\t500\n" splits into the header, "1\t500" and "". That last line yields
			// one cell and is skipped.
			for (int i = 1; i < lines.Length; ++i)
			{
				// Keeping only element 0 turns "1\t500\r" into "1\t500". Any '\r' inside a row
				// also cuts the row at that point.
				string[] subLines = lines[i].Split('\r');
				string[] data = subLines[0].Split('\t');
				// A real row with only one column would be skipped too, so every stored row has at
				// least two cells.
				if (data.Length <= 1)
					continue;

				// If a cell fails to parse, the exception leaves this constructor, and no later
				// rows are read.
				TableInitDataData info = new TableInitDataData(data);
				// A repeated number makes Add throw.
				_sheet.Add(info.no, info);
			}
		}

		/// <summary>
		/// Like every getter in this class, this indexes the dictionary directly. A row number that
		/// is not in the sheet throws KeyNotFoundException instead of giving a default.
		/// </summary>
		public static int GetApChargeTime(int tableNo)
		{
			return instance._sheet[tableNo].apChargeTime;
		}

		public static int GetBpChargeTime(int tableNo)
		{
			return instance._sheet[tableNo].bpChargeTime;
		}

		public static int GetGold(int tableNo)
		{
			return instance._sheet[tableNo].gold;
		}

		public static int GetCp(int tableNo)
		{
			return instance._sheet[tableNo].cp;
		}

		public static int GetGem(int tableNo)
		{
			return instance._sheet[tableNo].gem;
		}

		public static int GetStartRegion(int tableNo)
		{
			return instance._sheet[tableNo].startRegion;
		}

		public static int GetStartDungeon(int tableNo)
		{
			return instance._sheet[tableNo].startDungeon;
		}

		public static int GetStartRuins(int tableNo)
		{
			return instance._sheet[tableNo].startRuins;
		}

		public static int GetInventorySize(int tableNo)
		{
			return instance._sheet[tableNo].inventorySize;
		}

		public static int GetDeckSize(int tableNo)
		{
			return instance._sheet[tableNo].deckSize;
		}

		public static int GetFieldSkillListCount(int tableNo)
		{
			return instance._sheet[tableNo].fieldSkillListCount;
		}

		public static int GetTutorialDefaultRegionNo(int tableNo)
		{
			return instance._sheet[tableNo].tutorialDefaultRegionNo;
		}

		public static int GetStartLeagueInfo(int tableNo)
		{
			return instance._sheet[tableNo].startLeagueInfo;
		}

		public static int GetBattleReadyTime(int tableNo)
		{
			return instance._sheet[tableNo].battleReadyTime;
		}

		public static int GetTurnLimitTime(int tableNo)
		{
			return instance._sheet[tableNo].turnLimitTime;
		}

		public static int GetPvpDefaultRegionNo(int tableNo)
		{
			return instance._sheet[tableNo].pvpDefaultRegionNo;
		}

		public static int GetPVPEnergyChargeMulti(int tableNo)
		{
			return instance._sheet[tableNo].pVPEnergyChargeMulti;
		}

		/// <summary>
		/// This is the only getter in this class with a default row number. Callers can leave it
		/// out and get row 1.
		/// </summary>
		public static int GetGuildMaxMember(int tableNo = 1)
		{
			return instance._sheet[tableNo].guildMaxMember;
		}

		public static int GetGuildShareCooldown(int tableNo)
		{
			return instance._sheet[tableNo].guildShareCooldown;
		}

		public static int GetGuildEnforceSupportMaxCount(int tableNo)
		{
			return instance._sheet[tableNo].guildEnforceSupportMaxCount;
		}

		public static int GetGuildEnforceRequestCooldown(int tableNo)
		{
			return instance._sheet[tableNo].guildEnforceRequestCooldown;
		}

		/// <summary>
		/// The list comes from the row object as it is. Its contents and length depend on how
		/// TableInitDataData reads the row.
		/// </summary>
		public static List<int> GetDealingForGradeList(int tableNo)
		{
			return instance._sheet[tableNo].dealingForGradeList;
		}

		public static int GetFixedRaidListNo(int tableNo)
		{
			return instance._sheet[tableNo].fixedRaidListNo;
		}

		public static int GetEnforceRateTableNo(int tableNo)
		{
			return instance._sheet[tableNo].enforceRateTableNo;
		}

		public static int GetUpgradeCreatureMaxCount(int tableNo)
		{
			return instance._sheet[tableNo].upgradeCreatureMaxCount;
		}

		public static int GetDefaultEnergyChargeAmount(int tableNo)
		{
			return instance._sheet[tableNo].defaultEnergyChargeAmount;
		}

		/// <summary>
		/// This is the only getter here that returns a float.
		/// </summary>
		public static float GetDefaultCriticalRate(int tableNo)
		{
			return instance._sheet[tableNo].defaultCriticalRate;
		}

		public static int GetInventoryIncreaseSize(int tableNo)
		{
			return instance._sheet[tableNo].inventoryIncreaseSize;
		}

		public static int GetMonthlyRewardNo(int tableNo)
		{
			return instance._sheet[tableNo].monthlyRewardNo;
		}

		public static int GetComeBackRewardNo(int tableNo)
		{
			return instance._sheet[tableNo].comeBackRewardNo;
		}

		public static int GetGameTipRenewalTime(int tableNo)
		{
			return instance._sheet[tableNo].gameTipRenewalTime;
		}

		public static int GetMaxMixableRarity(int tableNo)
		{
			return instance._sheet[tableNo].maxMixableRarity;
		}

		public static List<int> GetConnectSNSPopupActivateList(int tableNo)
		{
			return instance._sheet[tableNo].connectSNSPopupActivateList;
		}

		public static int GetTutorialMixNo(int tableNo)
		{
			return instance._sheet[tableNo].tutorialMixNo;
		}

		public static int GetStartUserRewardNo(int tableNo)
		{
			return instance._sheet[tableNo].startUserRewardNo;
		}

		public static int GetMaxBuffCount(int tableNo)
		{
			return instance._sheet[tableNo].maxBuffCount;
		}
	}
}
