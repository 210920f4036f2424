/*
 * Loads the creature sheet, a tab-separated text resource, into a dictionary of TableCreatureData
 * rows keyed by their number, and serves each column through static getters on the singleton
 * instance. The constructor parses the main sheet first and then calls ReloadStringSheet, which
 * overwrites each row's six display strings with those from a per-language sheet. The name,
 * description and speech getters compare the applied language with StringTableLoader's current one
 * and reload before reading. The utility region derives experience, sell price, sprite names,
 * stats and ability entries from these rows.
 */
using UnityEngine;
using System.Collections.Generic;
using Creatures;

namespace Creatures
{
	//======================================================================
	// 크리처 테이블
	// - 불변 정보
	//======================================================================
	class TableCreature : GSingleton<TableCreature>
	{
		/// <summary>
		/// Language whose strings are currently written into the rows; ReloadStringSheet compares
		/// against it so it can skip a reload when nothing changed.
		/// </summary>
		LocalizingNations				_localize;
	    /// <summary>
	    /// Localized string columns per row number, rebuilt on each reload; list index 0 holds the
	    /// sheet's column 1, because column 0 is the row number.
	    /// </summary>
	    Dictionary<int, List<string>>	_stringSheet = new Dictionary<int, List<string>>();
		/// <summary>
		/// Every parsed row keyed by its no column. Rows are shared objects, so a language reload
		/// changes the strings seen through any row reference already handed out.
		/// </summary>
		Dictionary<int, TableCreatureData>	_sheet = new Dictionary<int, TableCreatureData>();

		public TableCreature()
		{
			// 테이블 리소스 불러옴
			TextAsset textAsset = (TextAsset)ResourceLoader.LoadResource("TableData/110_Creature", typeof(TextAsset));
			// Row 0 is a header, so the loop starts at 1. Splitting on '\r' and keeping the first
			// piece drops a Windows line ending, which would otherwise stick to the last column.
			string[] lines = textAsset.text.Split('\n');
			for (int i=1; i<lines.Length; ++i)
			{
				string[] subLines = lines[i].Split('\r');
				string[] data = subLines[0].Split('\t');
				// Blank or single-field lines, such as the empty piece after a trailing newline,
				// are skipped rather than parsed.
				if(data.Length <= 1) continue;
				
				TableCreatureData info = new TableCreatureData(data);
				// Dictionary.Add throws on a repeated key, so each no value must be unique in the
				// sheet.
				_sheet.Add(info.no, info);
			}
			
			// Must run after _sheet is filled, because the reload writes into existing rows looked
			// up by number.
			ReloadStringSheet(GSingleton<StringTableLoader>.instance.localizing);
		}

		public LocalizingNations localize { get { return _localize; } }
		public static int GetTableCount()
		{
			return instance._sheet.Count;
		}

		public static TableCreatureData GetData(int tableNo) 
		{ 
			// Every getter indexes the dictionary directly, so an unknown number throws
			// KeyNotFoundException rather than returning a default.
			return instance._sheet[tableNo];
		}
		public static Dictionary<int, TableCreatureData> GetSheet()
		{
			// Returns the live dictionary, not a copy; changes made through it affect every later
			// lookup.
			return instance._sheet;
		}
		public static int GetNo(int tableNo)
		{
			return instance._sheet[tableNo].no;
		}
		public static string GetID(int tableNo)
		{
			return instance._sheet[tableNo].iD;
		}
		public static string GetName(int tableNo)
		{
			// 만약 다음 생성될 크리쳐의 국적이 바뀌면 생성할 때만 한번 체크해서 바꾼다 
			if(instance.localize != GSingleton<StringTableLoader>.instance.localizing)
			{
				// The reload is lazy: a language change takes effect on the next localized read,
				// and the five other localized getters repeat this same check.
				instance.ReloadStringSheet(GSingleton<StringTableLoader>.instance.localizing);
			}

			return instance._sheet[tableNo].name;
		}
		public static RaceType GetRace(int tableNo)
		{
			return instance._sheet[tableNo].race;
		}
		public static int GetRarity(int tableNo)
		{
			return instance._sheet[tableNo].rarity;
		}
		public static GachaType GetGachaClass(int tableNo)
		{
			return instance._sheet[tableNo].gachaClass;
		}
		public static int GetGetFrequency(int tableNo)
		{
			return instance._sheet[tableNo].getFrequency;
		}
		public static ElementalType GetElemental(int tableNo)
		{
			return instance._sheet[tableNo].elemental;
		}
		public static int GetMaxLevel(int tableNo)
		{
			return instance._sheet[tableNo].maxLevel;
		}
		public static CreatureStatType GetType(int tableNo)
		{
			return instance._sheet[tableNo].type;
		}
		public static int GetCost(int tableNo)
		{
			return instance._sheet[tableNo].cost;
		}
		public static int GetExpTable(int tableNo)
		{
			return instance._sheet[tableNo].expTable;
		}
		public static int GetBasicExp(int tableNo)
		{
			return instance._sheet[tableNo].basicExp;
		}
		public static int GetLevelUpCostGold(int tableNo)
		{
			return instance._sheet[tableNo].levelUpCostGold;
		}
		public static int GetExp(int tableNo)
		{
			return instance._sheet[tableNo].exp;
		}
		public static int GetAttackDirection(int tableNo)
		{
			return instance._sheet[tableNo].attackDirection;
		}
		public static float GetBaseHp(int tableNo)
		{
			return instance._sheet[tableNo].baseHp;
		}
		public static float GetBaseAtk(int tableNo)
		{
			return instance._sheet[tableNo].baseAtk;
		}
		public static float GetBaseDef(int tableNo)
		{
			return instance._sheet[tableNo].baseDef;
		}
		public static int GetBaseCrt(int tableNo)
		{
			return instance._sheet[tableNo].baseCrt;
		}
		public static float GetIncreaseHp(int tableNo)
		{
			return instance._sheet[tableNo].increaseHp;
		}
		public static float GetIncreaseAtk(int tableNo)
		{
			return instance._sheet[tableNo].increaseAtk;
		}
		public static float GetIncreaseDef(int tableNo)
		{
			return instance._sheet[tableNo].increaseDef;
		}
		public static int GetIncreaseCrt(int tableNo)
		{
			return instance._sheet[tableNo].increaseCrt;
		}
		public static float GetUpgradeHp(int tableNo)
		{
			return instance._sheet[tableNo].upgradeHp;
		}
		public static float GetUpgradeAtk(int tableNo)
		{
			return instance._sheet[tableNo].upgradeAtk;
		}
		public static float GetUpgradeDef(int tableNo)
		{
			return instance._sheet[tableNo].upgradeDef;
		}
		public static int GetUpgradeCrt(int tableNo)
		{
			return instance._sheet[tableNo].upgradeCrt;
		}
		public static int GetSkillLevelupCostGold(int tableNo)
		{
			return instance._sheet[tableNo].skillLevelupCostGold;
		}
		public static int GetUnitSkill(int tableNo)
		{
			return instance._sheet[tableNo].unitSkill;
		}
		public static int GetLeaderSkill(int tableNo)
		{
			return instance._sheet[tableNo].leaderSkill;
		}
		public static List<int> GetAbilityList(int tableNo)
		{
			// Returns the row's own list, so a caller that modifies it changes the table.
			return instance._sheet[tableNo].abilityList;
		}
		public static int GetAbilityByOrder(int tableNo, int order)
		{
			// order indexes the compacted list, which holds only the ability cells that were not
			// -1; order 0 is the first present ability, and an order at or past Count throws.
			return instance._sheet[tableNo].abilityList[order];
		}
		public static int GetEvoTier(int tableNo)
		{
			return instance._sheet[tableNo].evoTier;
		}
		public static int GetEvolution(int tableNo)
		{
			return instance._sheet[tableNo].evolution;
		}
		public static List<int> GetEvoMaterialList(int tableNo)
		{
			return instance._sheet[tableNo].evoMaterialList;
		}
		public static int GetEvoMaterialByOrder(int tableNo, int order)
		{
			// Same compacting as abilities: up to five materials in column order, with -1 cells
			// left out.
			return instance._sheet[tableNo].evoMaterialList[order];
		}
		public static int GetEvoGold(int tableNo)
		{
			return instance._sheet[tableNo].evoGold;
		}
		public static int GetSellGold(int tableNo)
		{
			return instance._sheet[tableNo].sellGold;
		}
		public static string GetResource(int tableNo)
		{
			return instance._sheet[tableNo].resource;
		}
		public static string GetCreatureResourceNo(int tableNo)
		{
			return instance._sheet[tableNo].creatureResourceNo;
		}
		public static string GetPotraitAtlasName(int tableNo)
		{
			return instance._sheet[tableNo].potraitAtlasName;
		}
		public static string GetIngamePotraitAtlasName(int tableNo)
		{
			return instance._sheet[tableNo].ingamePotraitAtlasName;
		}
		public static string GetIllustAtlasName(int tableNo)
		{
			return instance._sheet[tableNo].illustAtlasName;
		}
		public static string GetDialogIllustAtlasName(int tableNo)
		{
			return instance._sheet[tableNo].dialogIllustAtlasName;
		}
		public static string GetDropImgName(int tableNo)
		{
			return instance._sheet[tableNo].dropImgName;
		}
		public static int GetDropGold(int tableNo)
		{
			return instance._sheet[tableNo].dropGold;
		}
		public static int GetBigBossPatternNo(int tableNo)
		{
			return instance._sheet[tableNo].bigBossPatternNo;
		}
		public static int GetCreatureNo(int tableNo)
		{
			return instance._sheet[tableNo].creatureNo;
		}
		public static int GetCreatureSpeciesSort(int tableNo)
		{
			return instance._sheet[tableNo].creatureSpeciesSort;
		}
		public static string GetSimpleDescription(int tableNo)
		{
			// 만약 다음 생성될 크리쳐의 국적이 바뀌면 생성할 때만 한번 체크해서 바꾼다 
			if(instance.localize != GSingleton<StringTableLoader>.instance.localizing)
			{
				instance.ReloadStringSheet(GSingleton<StringTableLoader>.instance.localizing);
			}

			return instance._sheet[tableNo].simpleDescription;
		}
		public static int GetCreatureAi(int tableNo)
		{
			return instance._sheet[tableNo].creatureAi;
		}
		public static string GetSpeechCharging(int tableNo)
		{
			// 만약 다음 생성될 크리쳐의 국적이 바뀌면 생성할 때만 한번 체크해서 바꾼다 
			if(instance.localize != GSingleton<StringTableLoader>.instance.localizing)
			{
				instance.ReloadStringSheet(GSingleton<StringTableLoader>.instance.localizing);
			}

			return instance._sheet[tableNo].speechCharging;
		}
		public static string GetSpeechAppear(int tableNo)
		{
			// 만약 다음 생성될 크리쳐의 국적이 바뀌면 생성할 때만 한번 체크해서 바꾼다 
			if(instance.localize != GSingleton<StringTableLoader>.instance.localizing)
			{
				instance.ReloadStringSheet(GSingleton<StringTableLoader>.instance.localizing);
			}

			return instance._sheet[tableNo].speechAppear;
		}
		public static string GetSpeechWait(int tableNo)
		{
			// 만약 다음 생성될 크리쳐의 국적이 바뀌면 생성할 때만 한번 체크해서 바꾼다 
			if(instance.localize != GSingleton<StringTableLoader>.instance.localizing)
			{
				instance.ReloadStringSheet(GSingleton<StringTableLoader>.instance.localizing);
			}

			return instance._sheet[tableNo].speechWait;
		}
		public static string GetSpeechDeath(int tableNo)
		{
			// 만약 다음 생성될 크리쳐의 국적이 바뀌면 생성할 때만 한번 체크해서 바꾼다 
			if(instance.localize != GSingleton<StringTableLoader>.instance.localizing)
			{
				instance.ReloadStringSheet(GSingleton<StringTableLoader>.instance.localizing);
			}

			return instance._sheet[tableNo].speechDeath;
		}
		public static int GetMaxRarity(int tableNo)
		{
			return instance._sheet[tableNo].maxRarity;
		}

		#region LOCALIZE_UTIL
	    /// <summary>다국어 쉬트를 갱신한다(리스트는 행 순서로 있음)</summary>
	    public void ReloadStringSheet(LocalizingNations nation)
	    {
	        // Skips all work when the requested language is already applied.
	        if (_localize == nation)
	        {
	            return;
	        }
	        _localize = nation;
	        // Clearing first drops the previous language's lists; without it the Add below would
	        // throw on every repeated row number.
	        _stringSheet.Clear();
	        // The file name is the enum member's name appended to the base path, so each language
	        // needs a resource named after its member.
	        string filePath = "TableDataLocalize/110_Creature_" + _localize.ToString();
	        TextAsset textAsset = (TextAsset)ResourceLoader.LoadResource(filePath, typeof(TextAsset));

	        string[] lines = textAsset.text.Split('\n');
	        // Same parsing as the constructor: header row skipped, carriage return removed, tab
	        // split, short lines ignored.
	        for (int i = 1; i < lines.Length; ++i)
	        {
	            string[] subLines = lines[i].Split('\r');
	            string[] data = subLines[0].Split('\t');
	            if(data.Length <= 1) continue;

	            // Column 0 must match a number in the main sheet, since _sheet[no] below throws
	            // when it does not.
	            int no = System.Convert.ToInt32(data[0]);

	            List<string> list = new List<string>();
	            for (int j = 1; j < data.Length; j++)
	            {
	                list.Add(data[j]);
	            }
	            _stringSheet.Add(no, list);
	            // Writes the strings into the shared row; ChangeLocalizeData reads the first six
	            // entries in a fixed order.
	            _sheet[no].ChangeLocalizeData(list);
	        }
	    }
		#endregion

		#region UTIL
		/// <summary>
		/// Returns -1 at or beyond the creature's max level to signal no next level. Otherwise
		/// level becomes a zero-based order into the exp table: with maxLevel 30, level 5 reads
		/// order 4 and level 30 returns -1.
		/// </summary>
		public static long GetExpFromExpTable(int creatureTableIndex, int level)
		{
			int maxLevel = TableCreature.GetMaxLevel(creatureTableIndex);
			if(level >= maxLevel)
				return -1;

			return TableCreatureExp.GetNextLevelExpByOrder(TableCreature.GetExpTable(creatureTableIndex), level-1);
		}

		public static int GetSellGoldWithLevel(int creatureTableNo, int level)
		{
			float basicSell = TableCreature.GetSellGold(creatureTableNo);
			// Adds 5% of the base price for each level above 1, then truncates: sellGold 1000 at
			// level 11 gives 1000 + 10 × 0.05 × 1000 = 1500, and level 1 gives the base price
			// unchanged.
			float increaseSell = basicSell + ((level - 1) * 0.05f * (float)basicSell);

			return (int)increaseSell;
		} // End GetSellGoldWithLevel

		public static string GetPortraitName(int tableIndex)
		{
			// The four sprite-name helpers differ only in the prefix, which Util.StringFormat
			// combines with the row's creatureResourceNo string.
			string creatureResourceNo = TableCreature.GetCreatureResourceNo(tableIndex);
			return Util.StringFormat("ui_icon_", creatureResourceNo);
		} // End GetPortraitName

		public static string GetInGamePortraitName(int tableIndex)
		{
			string creatureResourceNo = TableCreature.GetCreatureResourceNo(tableIndex);
			return Util.StringFormat("ui_portrait_", creatureResourceNo);
		} // End GetInGamePortraitName

		public static string GetIllustName(int tableIndex)
		{
			string creatureResourceNo = TableCreature.GetCreatureResourceNo(tableIndex);
			return Util.StringFormat("ui_illust_", creatureResourceNo);
		} // End GetIllustName

		public static string GetDialogIllustName(int tableIndex)
		{
			string creatureResourceNo = TableCreature.GetCreatureResourceNo(tableIndex);
			return Util.StringFormat("ui_dialogillust_", creatureResourceNo);
		} // End GetDialogIllustName


		public static int GetCreatureHP(int tableIndex, int level, int reinforceLevel= 0)
		{
			// Each term is truncated to int on its own before summing: baseHp 100.7, increaseHp
			// 10.5 at level 3, upgradeHp 2.5 at reinforce 1 gives 100 + 31 + 2 = 133, not 134.7.
			// Level multiplies directly, not level − 1.
			return (int)(TableCreature.GetBaseHp(tableIndex)) + (int)(TableCreature.GetIncreaseHp(tableIndex) * level) + (int)(TableCreature.GetUpgradeHp(tableIndex) * reinforceLevel);
		} // End getCreatureHP

		public static float GetCreatureAttack(int tableIndex, int level, int reinforceLevel= 0)
		{
			// Attack and defense keep the float sum with no truncation; reinforceLevel defaulting
			// to 0 drops the upgrade term.
			return TableCreature.GetBaseAtk(tableIndex) + TableCreature.GetIncreaseAtk(tableIndex) * level + TableCreature.GetUpgradeAtk(tableIndex) * reinforceLevel;
		} // End getCreatureAttack

		public static float GetCreatureDef(int tableIndex, int level, int reinforceLevel= 0)
		{
			return TableCreature.GetBaseDef(tableIndex) + TableCreature.GetIncreaseDef(tableIndex) * level + TableCreature.GetUpgradeDef(tableIndex) * reinforceLevel;
		} // End getCreatureDef

		public static int GetCreatureCritical(int tableIndex, int level, int reinforceLevel= 0)
		{
			// Critical uses only int columns, so the sum is plain integer arithmetic.
			return TableCreature.GetBaseCrt(tableIndex) + TableCreature.GetIncreaseCrt(tableIndex) * level + TableCreature.GetUpgradeCrt(tableIndex) * reinforceLevel;
		} // End GetCreatureCritical

		public static void SetAbilityList(int creatureTableIndex, List<Creatures.CreatureGameData.AbilityData> abilityDataList)
		{
			// The caller's list is cleared and refilled, so any entries it already held are lost.
			abilityDataList.Clear();
			
			int abilityIndex = 0;
			TableCreatureData creatureTableIndexInfo = GetData(creatureTableIndex);
			for(int i=0; i<creatureTableIndexInfo.abilityList.Count; i++)
			{
				abilityIndex = GetAbilityByOrder(creatureTableIndex, i);
				// Indices of 0 or below are skipped. Cells reading -1 never reach the list, but
				// other non-positive values are filtered here.
				if(abilityIndex > 0)
				{
					CreatureGameData.AbilityData abilityData = new CreatureGameData.AbilityData();
					abilityData._abilityIndex = abilityIndex;
					abilityData._abilityType = TableCreatureSkill.GetSecondaryType(abilityIndex);
					abilityData._abilityState = AbilityState.Enable;
					// HotValue abilities carry a flat value and every other secondary type carries
					// a ratio, so only one of the two fields is set.
					if(abilityData._abilityType == SkillSecondaryType.HotValue)
					{
						abilityData._value = TableCreatureSkill.GetValue(abilityIndex);
					}else{
						abilityData._ratio = TableCreatureSkill.GetRatio(abilityIndex);
					}
					abilityDataList.Add(abilityData);
				}	
			} // End loop AbilityList
		} // End SetAbilityList

		#endregion
	    // ================================================================================
	}
}
