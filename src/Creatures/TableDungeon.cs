using System;
using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// Dungeon settings by dungeon number; name, difficulty and description come from the language
	/// file.
	/// </summary>
	class TableDungeon : GSingleton<TableDungeon>
	{
		LocalizingNations _localize;
		Dictionary<int, List<string>> _stringSheet = new Dictionary<int, List<string>>();
		Dictionary<int, TableDungeonData> _sheet = new Dictionary<int, TableDungeonData>();

		public TableDungeon()
		{
			TextAsset textAsset = (TextAsset)ResourceLoader.LoadResource("TableData/201_Dungeon", typeof(TextAsset));
			// Line 0 is the header; a trailing '\r' is cut off and lines with one cell or fewer are
			// skipped.
			string[] lines = textAsset.text.Split('\n');
			for (int i = 1; i < lines.Length; ++i)
			{
				string[] subLines = lines[i].Split('\r');
				string[] data = subLines[0].Split('\t');
				if (data.Length <= 1)
					continue;

				TableDungeonData info = new TableDungeonData(data);
				// A repeated number makes Add throw.
				_sheet.Add(info.no, info);
			}

			// Runs after the sheet is filled, since the text is written into the existing rows.
			ReloadStringSheet(GSingleton<StringTableLoader>.instance.localizing);
		}

		public LocalizingNations localize { get { return _localize; } }

		public static TableDungeonData GetData(int tableNo)
		{
			return instance._sheet[tableNo];
		}

		public static string GetDungeonName(int tableNo)
		{
			if (instance.localize != GSingleton<StringTableLoader>.instance.localizing)
			{
				instance.ReloadStringSheet(GSingleton<StringTableLoader>.instance.localizing);
			}
			return instance._sheet[tableNo].dungeonName;
		}

		public static string GetDungeonDifficulty(int tableNo)
		{
			if (instance.localize != GSingleton<StringTableLoader>.instance.localizing)
			{
				instance.ReloadStringSheet(GSingleton<StringTableLoader>.instance.localizing);
			}
			return instance._sheet[tableNo].dungeonDifficulty;
		}

		public static string GetDungeonDescription(int tableNo)
		{
			if (instance.localize != GSingleton<StringTableLoader>.instance.localizing)
			{
				instance.ReloadStringSheet(GSingleton<StringTableLoader>.instance.localizing);
			}
			return instance._sheet[tableNo].dungeonDescription;
		}

		public static int GetDungeonOpenRank(int tableNo)
		{
			return instance._sheet[tableNo].dungeonOpenRank;
		}

		public static ElementalType GetElemental(int tableNo)
		{
			return instance._sheet[tableNo].elemental;
		}

		public static int GetDungeonLevel(int tableNo)
		{
			return instance._sheet[tableNo].dungeonLevel;
		}

		public static int GetReqAp(int tableNo)
		{
			return instance._sheet[tableNo].reqAp;
		}

		public static int GetAreaCount(int tableNo)
		{
			return instance._sheet[tableNo].areaCount;
		}

		public static int GetLinkedDungeonNo(int tableNo)
		{
			return instance._sheet[tableNo].linkedDungeonNo;
		}

		public static List<int> GetAreaNoList(int tableNo)
		{
			return instance._sheet[tableNo].areaNoList;
		}

		public static int GetAreaNoByOrder(int tableNo, int order)
		{
			return instance._sheet[tableNo].areaNoList[order];
		}

		public static string GetDungeonBg(int tableNo)
		{
			return instance._sheet[tableNo].dungeonBg;
		}

		public static string GetDungeonTileName(int tableNo)
		{
			return instance._sheet[tableNo].dungeonTileName;
		}

		public static string GetFieldIllustImg(int tableNo)
		{
			return instance._sheet[tableNo].fieldIllustImg;
		}

		public static string GetPreDungeonDialogue(int tableNo)
		{
			return instance._sheet[tableNo].preDungeonDialogue;
		}

		public static string GetPreBossDialogue(int tableNo)
		{
			return instance._sheet[tableNo].preBossDialogue;
		}

		public static string GetPostBossDialogue(int tableNo)
		{
			return instance._sheet[tableNo].postBossDialogue;
		}

		public static string GetPostDungeonDialogue(int tableNo)
		{
			return instance._sheet[tableNo].postDungeonDialogue;
		}

		public static string GetDungeonBgmName(int tableNo)
		{
			return instance._sheet[tableNo].dungeonBgmName;
		}

		public static int GetCreatureExp(int tableNo)
		{
			return instance._sheet[tableNo].creatureExp;
		}

		public static TutorialNo GetGameTutorialNo(int tableNo)
		{
			return instance._sheet[tableNo].gameTutorialNo;
		}

		public static string GetGameTutorialFile(int tableNo)
		{
			return instance._sheet[tableNo].gameTutorialFile;
		}

		public static string GetDungeonBossPotraitBoardName(int tableNo)
		{
			return instance._sheet[tableNo].dungeonBossPotraitBoardName;
		}

		public static int GetDungeonSkillForMove(int tableNo)
		{
			return instance._sheet[tableNo].dungeonSkillForMove;
		}

		/// <summary>
		/// The area order of one run: areaCount - 1 areas drawn in random order from the area list,
		/// then one of the last areas (the boss). With no last area, all areaCount come from the
		/// area list.
		/// </summary>
		public static List<int> ComposeRandomArea(int tableNo)
		{
			TableDungeonData data = instance._sheet[tableNo];
			List<int> pool = new List<int>(data.areaNoList);
			List<int> areaList = new List<int>();
			int normalCount = data.lastAreaNoList.Count > 0 ? data.areaCount - 1 : data.areaCount;
			while (areaList.Count < normalCount && pool.Count > 0)
			{
				int pick = UnityEngine.Random.Range(0, pool.Count);
				areaList.Add(pool[pick]);
				pool.RemoveAt(pick);
			}
			if (data.lastAreaNoList.Count > 0)
			{
				areaList.Add(data.lastAreaNoList[UnityEngine.Random.Range(0, data.lastAreaNoList.Count)]);
			}
			return areaList;
		}

		public void ReloadStringSheet(LocalizingNations nation)
		{
			if (_localize == nation)
				return;

			_localize = nation;
			_stringSheet.Clear();

			// The suffix is the enum name, e.g. "TableDataLocalize/201_Dungeon_USA".
			TextAsset textAsset = (TextAsset)ResourceLoader.LoadResource("TableDataLocalize/201_Dungeon_" + nation.ToString(), typeof(TextAsset));
			string[] lines = textAsset.text.Split('\n');
			for (int i = 1; i < lines.Length; ++i)
			{
				string[] subLines = lines[i].Split('\r');
				string[] data = subLines[0].Split('\t');
				if (data.Length <= 1)
					continue;

				// Column 0 is the row number; the other columns go to the row in order.
				int key = Convert.ToInt32(data[0]);
				List<string> list = new List<string>();
				for (int j = 1; j < data.Length; ++j)
				{
					list.Add(data[j]);
				}
				_stringSheet.Add(key, list);
				// A key missing from the main sheet throws.
				_sheet[key].ChangeLocalizeData(list);
			}
		}
	}
}
