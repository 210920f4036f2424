/*
 * Holds one parsed row of the creature sheet. The constructor converts a tab-split string array
 * into typed fields by fixed column position, and read-only properties expose them. After
 * construction only the six display strings change, through ChangeLocalizeData, which the table's
 * language reload calls with the localized sheet's columns. Ability and evolution-material columns
 * are compacted into lists that leave out cells reading -1.
 */
using UnityEngine;
using System.Collections.Generic;
using Creatures;

namespace Creatures
{
	//======================================================================
	public class TableCreatureData
	{
		/// <summary>
		/// Row number; the table uses it as the dictionary key, and the localized sheet's column 0
		/// is matched against it.
		/// </summary>
		protected int					_no;
		protected string				_iD;
		/// <summary>
		/// One of the six fields ChangeLocalizeData overwrites; the others are the simple
		/// description and the four speech lines.
		/// </summary>
		protected string				_name;
		protected RaceType				_race;
		protected int					_rarity;
		protected GachaType				_gachaClass;
		protected int					_getFrequency;
		protected ElementalType			_elemental;
		protected int					_maxLevel;
		protected CreatureStatType		_type;
		protected int					_cost;
		protected int					_expTable;
		protected int					_basicExp;
		protected int					_levelUpCostGold;
		protected int					_exp;
		protected int					_attackDirection;
		/// <summary>
		/// Base stats. TableCreature's stat helpers add increase × level and upgrade × reinforce
		/// level to these.
		/// </summary>
		protected float					_baseHp;
		protected float					_baseAtk;
		protected float					_baseDef;
		protected int					_baseCrt;
		/// <summary>
		/// Per-level growth, multiplied by the level itself in the stat helpers.
		/// </summary>
		protected float					_increaseHp;
		protected float					_increaseAtk;
		protected float					_increaseDef;
		protected int					_increaseCrt;
		/// <summary>
		/// Per-reinforce growth, multiplied by the reinforce level in the stat helpers.
		/// </summary>
		protected float					_upgradeHp;
		protected float					_upgradeAtk;
		protected float					_upgradeDef;
		protected int					_upgradeCrt;
		protected int					_skillLevelupCostGold;
		protected int					_unitSkill;
		protected int					_leaderSkill;
		/// <summary>
		/// Filled from columns 31–33 and holds 0 to 3 entries; positions shift left when a cell is
		/// skipped.
		/// </summary>
		protected List<int>				_abilityList = new List<int>();
		protected int					_evoTier;
		protected int					_evolution;
		/// <summary>
		/// Filled from columns 36–40 and holds 0 to 5 entries, compacted the same way.
		/// </summary>
		protected List<int>				_evoMaterialList = new List<int>();
		protected int					_evoGold;
		protected int					_sellGold;
		protected string				_resource;
		protected string				_creatureResourceNo;
		protected string				_potraitAtlasName;
		protected string				_ingamePotraitAtlasName;
		protected string				_illustAtlasName;
		protected string				_dialogIllustAtlasName;
		protected string				_dropImgName;
		protected int					_dropGold;
		protected int					_bigBossPatternNo;
		protected int					_creatureNo;
		protected int					_creatureSpeciesSort;
		protected string				_simpleDescription;
		protected int					_creatureAi;
		protected string				_speechCharging;
		protected string				_speechAppear;
		protected string				_speechWait;
		protected string				_speechDeath;
		protected int					_maxRarity;

	    /// <summary>
	    /// Needs at least 61 entries, indices 0 to 60. A shorter row throws
	    /// IndexOutOfRangeException, and a non-numeric cell in a numeric column throws
	    /// FormatException; either one propagates out of the TableCreature constructor.
	    /// </summary>
	    public TableCreatureData(string[] splitData)
		{
			// Integer columns go through Convert.ToInt32 without a culture argument, unlike the
			// float columns below.
			_no = System.Convert.ToInt32(splitData[0]);
			_iD = splitData[1];
			_name = splitData[2];
			// Enum casts accept any integer, so an unknown code becomes an unnamed enum value
			// rather than an error.
			_race = (RaceType)System.Convert.ToInt32(splitData[3]);
			_rarity = System.Convert.ToInt32(splitData[4]);
			_gachaClass = (GachaType)System.Convert.ToInt32(splitData[5]);
			_getFrequency = System.Convert.ToInt32(splitData[6]);
			_elemental = (ElementalType)System.Convert.ToInt32(splitData[7]);
			_maxLevel = System.Convert.ToInt32(splitData[8]);
			_type = (CreatureStatType)System.Convert.ToInt32(splitData[9]);
			_cost = System.Convert.ToInt32(splitData[10]);
			_expTable = System.Convert.ToInt32(splitData[11]);
			_basicExp = System.Convert.ToInt32(splitData[12]);
			_levelUpCostGold = System.Convert.ToInt32(splitData[13]);
			_exp = System.Convert.ToInt32(splitData[14]);
			_attackDirection = System.Convert.ToInt32(splitData[15]);
			// Convert.ToSingle parses with the invariant culture, so a decimal point in the sheet
			// reads the same whatever the device's number format.
			_baseHp = System.Convert.ToSingle(splitData[16], System.Globalization.CultureInfo.InvariantCulture);
			_baseAtk = System.Convert.ToSingle(splitData[17], System.Globalization.CultureInfo.InvariantCulture);
			_baseDef = System.Convert.ToSingle(splitData[18], System.Globalization.CultureInfo.InvariantCulture);
			_baseCrt = System.Convert.ToInt32(splitData[19]);
			_increaseHp = System.Convert.ToSingle(splitData[20], System.Globalization.CultureInfo.InvariantCulture);
			_increaseAtk = System.Convert.ToSingle(splitData[21], System.Globalization.CultureInfo.InvariantCulture);
			_increaseDef = System.Convert.ToSingle(splitData[22], System.Globalization.CultureInfo.InvariantCulture);
			_increaseCrt = System.Convert.ToInt32(splitData[23]);
			_upgradeHp = System.Convert.ToSingle(splitData[24], System.Globalization.CultureInfo.InvariantCulture);
			_upgradeAtk = System.Convert.ToSingle(splitData[25], System.Globalization.CultureInfo.InvariantCulture);
			_upgradeDef = System.Convert.ToSingle(splitData[26], System.Globalization.CultureInfo.InvariantCulture);
			_upgradeCrt = System.Convert.ToInt32(splitData[27]);
			_skillLevelupCostGold = System.Convert.ToInt32(splitData[28]);
			_unitSkill = System.Convert.ToInt32(splitData[29]);
			_leaderSkill = System.Convert.ToInt32(splitData[30]);
			// The test compares text exactly, so only the string -1 is skipped. For example, cells
			// 1001, -1, 1003 produce the list [1001, 1003], and GetAbilityByOrder(no, 1) then
			// returns 1003.
			if(splitData[31] != "-1") _abilityList.Add(System.Convert.ToInt32(splitData[31]));
			if(splitData[32] != "-1") _abilityList.Add(System.Convert.ToInt32(splitData[32]));
			if(splitData[33] != "-1") _abilityList.Add(System.Convert.ToInt32(splitData[33]));
			_evoTier = System.Convert.ToInt32(splitData[34]);
			_evolution = System.Convert.ToInt32(splitData[35]);
			if(splitData[36] != "-1") _evoMaterialList.Add(System.Convert.ToInt32(splitData[36]));
			if(splitData[37] != "-1") _evoMaterialList.Add(System.Convert.ToInt32(splitData[37]));
			if(splitData[38] != "-1") _evoMaterialList.Add(System.Convert.ToInt32(splitData[38]));
			if(splitData[39] != "-1") _evoMaterialList.Add(System.Convert.ToInt32(splitData[39]));
			if(splitData[40] != "-1") _evoMaterialList.Add(System.Convert.ToInt32(splitData[40]));
			_evoGold = System.Convert.ToInt32(splitData[41]);
			_sellGold = System.Convert.ToInt32(splitData[42]);
			// String columns are stored as read, with no trimming; an empty cell stays an empty
			// string.
			_resource = splitData[43];
			_creatureResourceNo = splitData[44];
			_potraitAtlasName = splitData[45];
			_ingamePotraitAtlasName = splitData[46];
			_illustAtlasName = splitData[47];
			_dialogIllustAtlasName = splitData[48];
			_dropImgName = splitData[49];
			_dropGold = System.Convert.ToInt32(splitData[50]);
			_bigBossPatternNo = System.Convert.ToInt32(splitData[51]);
			_creatureNo = System.Convert.ToInt32(splitData[52]);
			_creatureSpeciesSort = System.Convert.ToInt32(splitData[53]);
			// Columns 54 and 56–59 hold the main sheet's text only until the table's reload
			// replaces them with localized strings.
			_simpleDescription = splitData[54];
			_creatureAi = System.Convert.ToInt32(splitData[55]);
			_speechCharging = splitData[56];
			_speechAppear = splitData[57];
			_speechWait = splitData[58];
			_speechDeath = splitData[59];
			// Last column. The table's loader strips any carriage return before splitting, so this
			// parse does not see one.
			_maxRarity = System.Convert.ToInt32(splitData[60]);
	    }

		#region ACCESSER
		/// <summary>
		/// Properties only read. The two list properties hand out the backing lists themselves, so
		/// edits made through them persist in the row.
		/// </summary>
		public int no				{ get { return _no; } }
		public string iD			{ get { return _iD; } }
		public string name			{ get { return _name; } }
		public RaceType race		{ get { return _race; } }
		public int rarity			{ get { return _rarity; } }
		public GachaType gachaClass { get { return _gachaClass; } }
		public int getFrequency		{ get { return _getFrequency; } }
		public ElementalType elemental{ get { return _elemental; } }
		public int maxLevel			{ get { return _maxLevel; } }
		public CreatureStatType type{ get { return _type; } }
		public int cost				{ get { return _cost; } }
		public int expTable			{ get { return _expTable; } }
		public int basicExp			{ get { return _basicExp; } }
		public int levelUpCostGold	{ get { return _levelUpCostGold; } }
		public int exp				{ get { return _exp; } }
		public int attackDirection	{ get { return _attackDirection; } }
		public float baseHp			{ get { return _baseHp; } }
		public float baseAtk		{ get { return _baseAtk; } }
		public float baseDef		{ get { return _baseDef; } }
		public int baseCrt			{ get { return _baseCrt; } }
		public float increaseHp		{ get { return _increaseHp; } }
		public float increaseAtk	{ get { return _increaseAtk; } }
		public float increaseDef	{ get { return _increaseDef; } }
		public int increaseCrt		{ get { return _increaseCrt; } }
		public float upgradeHp		{ get { return _upgradeHp; } }
		public float upgradeAtk		{ get { return _upgradeAtk; } }
		public float upgradeDef		{ get { return _upgradeDef; } }
		public int upgradeCrt		{ get { return _upgradeCrt; } }
		public int skillLevelupCostGold { get { return _skillLevelupCostGold; } }
		public int unitSkill		{ get { return _unitSkill; } }
		public int leaderSkill		{ get { return _leaderSkill; } }
		public List<int> abilityList{ get { return _abilityList; } }
		public int evoTier			{ get { return _evoTier; } }
		public int evolution		{ get { return _evolution; } }
		public List<int> evoMaterialList{ get { return _evoMaterialList; } }
		public int evoGold			{ get { return _evoGold; } }
		public int sellGold			{ get { return _sellGold; } }
		public string resource		{ get { return _resource; } }
		public string creatureResourceNo { get { return _creatureResourceNo; } }
		public string potraitAtlasName { get { return _potraitAtlasName; } }
		public string ingamePotraitAtlasName { get { return _ingamePotraitAtlasName; } }
		public string illustAtlasName { get { return _illustAtlasName; } }
		public string dialogIllustAtlasName { get { return _dialogIllustAtlasName; } }
		public string dropImgName	{ get { return _dropImgName; } }
		public int dropGold			{ get { return _dropGold; } }
		public int bigBossPatternNo { get { return _bigBossPatternNo; } }
		public int creatureNo		{ get { return _creatureNo; } }
		public int creatureSpeciesSort { get { return _creatureSpeciesSort; } }
		public string simpleDescription { get { return _simpleDescription; } }
		public int creatureAi		{ get { return _creatureAi; } }
		public string speechCharging{ get { return _speechCharging; } }
		public string speechAppear	{ get { return _speechAppear; } }
		public string speechWait	{ get { return _speechWait; } }
		public string speechDeath	{ get { return _speechDeath; } }
		public int maxRarity		{ get { return _maxRarity; } }
		#endregion

		#region LOCALIZE_DATA_CHANGE
		/// <summary> 로컬라이징 되어있던 데이터를 다른 국적으로 변경 시 호출 해준다</summary>
		public void ChangeLocalizeData(List<string> localizeString)
		{
			// Indices 0–5 map to the localized sheet's columns 1–6 in this order. A list shorter
			// than six throws partway through, leaving the fields before the failing index already
			// replaced.
			_name = localizeString[0];
			_simpleDescription = localizeString[1];
			_speechCharging = localizeString[2];
			_speechAppear = localizeString[3];
			_speechWait = localizeString[4];
			_speechDeath = localizeString[5];
		}
		#endregion
	}
}
