using UnityEngine;
using System;
using System.Collections.Generic;

namespace Creatures
{
internal class TableDailyReward : GSingleton<TableDailyReward>
{
	LocalizingNations							_localize;
	Dictionary<int, TableDailyRewardData>		_sheet = new Dictionary<int, TableDailyRewardData>();
	
	//------------------------------------------------------------------------------------------
	//do not edit below this lines
	//------------------------------------------------------------------------------------------
	
	public TableDailyReward()
	{
		TextAsset	csvData = ResourceLoader.LoadResource("TableData/505_DailyReward", typeof(TextAsset)) as TextAsset;
		
		string[]	rows = csvData.text.Split("\n"[0]);
		
		for(int index = 1; index < rows.Length; ++index)
		{
			string[] splitData = rows[index].Split("\r"[0]);
			string[] dataRow = splitData[0].Split("\t"[0]);
	
			if( dataRow.Length <= 1 )		continue;
	
			TableDailyRewardData	newData = new TableDailyRewardData(dataRow);
			_sheet.Add(newData.no, newData);
		}
	}
	
	public LocalizingNations localize { get { return _localize; } }
	
	public static int GetTableCount() { return instance._sheet.Count; }

	public static TableDailyRewardData GetData(int tableNo) { return instance._sheet[tableNo]; }
	
	public static Dictionary<int, TableDailyRewardData> GetSheet() { return instance._sheet; }

	public static int GetNo(int tableNo) { return instance._sheet[tableNo].no; }

	public static int GetRetentionDay(int tableNo) { return instance._sheet[tableNo].retentionDay; }

	public static List<ItemType> GetDailyRewardList(int tableNo) { return instance._sheet[tableNo].dailyRewardList; }
	public static ItemType GetDailyRewardByOrder(int tableNo, int order) { return instance._sheet[tableNo].dailyRewardList[order]; }

	public static List<int> GetDailyRewardIndexList(int tableNo) { return instance._sheet[tableNo].dailyRewardIndexList; }
	public static int GetDailyRewardIndexByOrder(int tableNo, int order) { return instance._sheet[tableNo].dailyRewardIndexList[order]; }

	public static List<int> GetDailyRewardAmountList(int tableNo) { return instance._sheet[tableNo].dailyRewardAmountList; }
	public static int GetDailyRewardAmountByOrder(int tableNo, int order) { return instance._sheet[tableNo].dailyRewardAmountList[order]; }

	public static List<int> GetDailyRewardBonusList(int tableNo) { return instance._sheet[tableNo].dailyRewardBonusList; }
	public static int GetDailyRewardBonusByOrder(int tableNo, int order) { return instance._sheet[tableNo].dailyRewardBonusList[order]; }
}



}
