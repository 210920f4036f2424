/*
 * Loads the VIP benefit table once into a singleton keyed by each row's number, and serves its
 * columns through static getters. The constructor parses the base text table, then
 * ReloadStringSheet loads the matching language file and pushes its text columns into the rows
 * already parsed. Getters that return text first compare the stored language with
 * StringTableLoader's current one and reload on a change, so text follows a language switch.
 * Numeric getters read the rows directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Creatures;

namespace Creatures
{
    class TableVipBenefit : GSingleton<TableVipBenefit>
    {
        LocalizingNations _localize;
        Dictionary<int, List<string>> _stringSheet = new Dictionary<int, List<string>>();
        Dictionary<int, TableVipBenefitData> _sheet = new Dictionary<int,TableVipBenefitData>();

        public TableVipBenefit()
        {
            TextAsset textAsset = null;


            textAsset = (TextAsset)ResourceLoader.LoadResource("TableData/504_VipBenefit", typeof(TextAsset));

            string[] lines = textAsset.text.Split('\n');

            for (int i = 1; i < lines.Length; i++)
            {
                string[] elem = lines[i].Split('\r');
                string[] splitData = elem[0].Split('\t');
                if (splitData.Length <= 1) continue;

                TableVipBenefitData data = new TableVipBenefitData(splitData);
                // Dictionary.Add throws ArgumentException if two rows share a number.
                _sheet.Add(data.no, data);
            }
            // The language text needs _sheet filled first, since each text row is pushed into the
            // row with the same key.
            ReloadStringSheet(GSingleton<StringTableLoader>.instance.localizing);

        }
        public LocalizingNations localize { get { return _localize; } }

        #region Static Methods
        public static int GetTableCount()
        {
            return instance._sheet.Count;
        }

        public static TableVipBenefitData GetData(int tableNo)
        {
            // Unlike the getters below, GetData indexes without logging a missing number.
            return instance._sheet[tableNo];
        }

        public static Dictionary<int, TableVipBenefitData> GetSheet()
        {
            return instance._sheet;
        }

        public static int GetNo(int tableNo){
		// Each getter logs a missing number but still indexes the dictionary, which then throws
		// KeyNotFoundException, so callers should pass numbers present in the table.
		if(!instance._sheet.ContainsKey(tableNo)) 
		Util.Log("No script data with ID [" + tableNo + "]");
		return instance._sheet[tableNo].no; }
	public static string GetVipGrade(int tableNo){
		if(!instance._sheet.ContainsKey(tableNo)) 
		Util.Log("No script data with ID [" + tableNo + "]");
		// Reloads before reading so the grade text matches the current language.
		if (instance.localize != GSingleton<StringTableLoader>.instance.localizing) instance.ReloadStringSheet(GSingleton<StringTableLoader>.instance.localizing);
		return instance._sheet[tableNo].vipGrade; }
	public static int GetVipRequirePoint(int tableNo){
		if(!instance._sheet.ContainsKey(tableNo)) 
		Util.Log("No script data with ID [" + tableNo + "]");
		return instance._sheet[tableNo].vipRequirePoint; }
	public static float GetVipAutoSpeedRate(int tableNo){
		if(!instance._sheet.ContainsKey(tableNo)) 
		Util.Log("No script data with ID [" + tableNo + "]");
		return instance._sheet[tableNo].vipAutoSpeedRate; }
	public static int GetVipMarketEnable(int tableNo){
		if(!instance._sheet.ContainsKey(tableNo)) 
		Util.Log("No script data with ID [" + tableNo + "]");
		return instance._sheet[tableNo].vipMarketEnable; }
	public static int GetVipAttendDoubleBonus(int tableNo){
		if(!instance._sheet.ContainsKey(tableNo)) 
		Util.Log("No script data with ID [" + tableNo + "]");
		return instance._sheet[tableNo].vipAttendDoubleBonus; }
	public static int GetVipEventDungeon(int tableNo){
		if(!instance._sheet.ContainsKey(tableNo)) 
		Util.Log("No script data with ID [" + tableNo + "]");
		return instance._sheet[tableNo].vipEventDungeon; }
	public static float GetVipCostIncrease(int tableNo){
		if(!instance._sheet.ContainsKey(tableNo)) 
		Util.Log("No script data with ID [" + tableNo + "]");
		return instance._sheet[tableNo].vipCostIncrease; }
	public static int GetVipGemAttackChance(int tableNo){
		if(!instance._sheet.ContainsKey(tableNo)) 
		Util.Log("No script data with ID [" + tableNo + "]");
		return instance._sheet[tableNo].vipGemAttackChance; }
	public static float GetVipCashbackRatio(int tableNo){
		if(!instance._sheet.ContainsKey(tableNo)) 
		Util.Log("No script data with ID [" + tableNo + "]");
		return instance._sheet[tableNo].vipCashbackRatio; }
	public static float GetVipDungeonGoldBonus(int tableNo){
		if(!instance._sheet.ContainsKey(tableNo)) 
		Util.Log("No script data with ID [" + tableNo + "]");
		return instance._sheet[tableNo].vipDungeonGoldBonus; }
	public static float GetVipDungeonExpBonus(int tableNo){
		if(!instance._sheet.ContainsKey(tableNo)) 
		Util.Log("No script data with ID [" + tableNo + "]");
		return instance._sheet[tableNo].vipDungeonExpBonus; }
	public static float GetVipCreatureDropBonus(int tableNo){
		if(!instance._sheet.ContainsKey(tableNo)) 
		Util.Log("No script data with ID [" + tableNo + "]");
		return instance._sheet[tableNo].vipCreatureDropBonus; }
	public static float GetVipPvpVictoryBonus(int tableNo){
		if(!instance._sheet.ContainsKey(tableNo)) 
		Util.Log("No script data with ID [" + tableNo + "]");
		return instance._sheet[tableNo].vipPvpVictoryBonus; }
	public static int GetVipContinueCount(int tableNo){
		if(!instance._sheet.ContainsKey(tableNo)) 
		Util.Log("No script data with ID [" + tableNo + "]");
		return instance._sheet[tableNo].vipContinueCount; }
	public static int GetVipFreeGachaCount(int tableNo){
		if(!instance._sheet.ContainsKey(tableNo)) 
		Util.Log("No script data with ID [" + tableNo + "]");
		return instance._sheet[tableNo].vipFreeGachaCount; }

	public static List<string> GetVipGradeBonusScriptList(int tableNo){
		if(!instance._sheet.ContainsKey(tableNo)) 
		Util.Log("No script data with ID [" + tableNo + "]");
		if (instance.localize != GSingleton<StringTableLoader>.instance.localizing) instance.ReloadStringSheet(GSingleton<StringTableLoader>.instance.localizing);
		return instance._sheet[tableNo].vipGradeBonusScriptList; }
	public static string GetVipGradeBonusScriptByOrder(int tableNo, int order)
	{
		if(!instance._sheet.ContainsKey(tableNo)) 
		Util.Log("No script data with ID [" + tableNo + "]");
		if (instance.localize != GSingleton<StringTableLoader>.instance.localizing) instance.ReloadStringSheet(GSingleton<StringTableLoader>.instance.localizing);
		// order is a zero-based index into the row's bonus script list, so it must be below that
		// list's count.
		return instance._sheet[tableNo].vipGradeBonusScriptList[order];
	}
        #endregion

        public void ReloadStringSheet(LocalizingNations nation)
        {
            // When the language has not changed this returns at once, so repeated getter calls
            // cost nothing after the first load.
            if (_localize == nation) return;
            _localize = nation;
            _stringSheet.Clear();
            // The file name is the base table name plus the enum name. Column 0 of each line is
            // the row number and the remaining columns are text fields.
            string localizingPath = "TableDataLocalize/504_VipBenefit_" + nation.ToString();
            TextAsset textAsset = (TextAsset)ResourceLoader.LoadResource(localizingPath, typeof(TextAsset));
            string[] lines = textAsset.text.Split('\n');
            for (int i = 1; i < lines.Length; i++)
            {
                string[] elem = lines[i].Split('\r');
                string[] splitData = elem[0].Split('\t');
                if (splitData.Length <= 1) continue; 

                // Convert.ToInt32 throws FormatException if column 0 is not a plain integer.
                int key = Convert.ToInt32(splitData[0]);
                List<string> nationData = new List<string>();
                for (int j = 1; j < splitData.Length; j++)
                {
                    nationData.Add(splitData[j]);
                }
                _stringSheet.Add(key, nationData);
                // Every key in the language file must exist in _sheet; an unknown key makes this
                // indexer throw KeyNotFoundException after the string sheet already holds the key.
                _sheet[key].ChangeLocalizeData(nationData);
            }
        }
    }
}
