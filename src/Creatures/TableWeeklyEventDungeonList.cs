/*
 * Parses the weekly event dungeon table into one TableWeeklyEventDungeonListData per row, keyed by
 * row number, and serves each row's open region list through a singleton. A row holds a number and
 * seven region columns, where "-1" marks a column with no region.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Creatures;

namespace Creatures
{
    public class TableWeeklyEventDungeonListData
    {
        protected int _no;
	protected List<int> _openRegionList = new List<int>();

        public TableWeeklyEventDungeonListData(string[] splitData)
        {
            int index = 0;

            _no = Convert.ToInt32(splitData[index++]);
            // Both branches advance index by one, so each line consumes exactly one column, and
            // only values other than "-1" enter the list, in column order. Example: the row 2, -1,
            // 5, -1, 8, -1, -1, -1 gives no 2 and regions [5, 8]. A row with fewer than eight
            // fields throws IndexOutOfRangeException.
            if (splitData[index] != "-1") _openRegionList.Add(Convert.ToInt32(splitData[index++])); else index++;
            if (splitData[index] != "-1") _openRegionList.Add(Convert.ToInt32(splitData[index++])); else index++;
            if (splitData[index] != "-1") _openRegionList.Add(Convert.ToInt32(splitData[index++])); else index++;
            if (splitData[index] != "-1") _openRegionList.Add(Convert.ToInt32(splitData[index++])); else index++;
            if (splitData[index] != "-1") _openRegionList.Add(Convert.ToInt32(splitData[index++])); else index++;
            if (splitData[index] != "-1") _openRegionList.Add(Convert.ToInt32(splitData[index++])); else index++;
            if (splitData[index] != "-1") _openRegionList.Add(Convert.ToInt32(splitData[index++])); else index++;

        }

	public int no{get{return _no;}}
	public List<int> openRegionList{get{return _openRegionList;}}
    }

    class TableWeeklyEventDungeonList : GSingleton<TableWeeklyEventDungeonList>
    {
        LocalizingNations _localize;
        Dictionary<int, TableWeeklyEventDungeonListData> _sheet = new Dictionary<int, TableWeeklyEventDungeonListData>();

        public TableWeeklyEventDungeonList()
        {
            TextAsset textAsset = null;

		
            textAsset = (TextAsset)ResourceLoader.LoadResource("TableData/203_WeeklyEventDungeonList", typeof(TextAsset));

            string[] lines = textAsset.text.Split('\n');

            // Skips the header line at index 0, drops '\r' from Windows line endings and ignores
            // lines with at most one tab-separated field.
            for (int i = 1; i < lines.Length; i++)
            {
                string[] elem = lines[i].Split('\r');
                string[] splitData = elem[0].Split('\t');
                if(splitData.Length <= 1) continue;

                TableWeeklyEventDungeonListData data = new TableWeeklyEventDungeonListData(splitData);
                // Two rows with the same number make Dictionary.Add throw ArgumentException.
                _sheet.Add(data.no, data);
            }

        }
        public LocalizingNations localize { get { return _localize; } }

        #region Static Methods
        public static int GetTableCount()
        {
            return instance._sheet.Count;
        }

        public static TableWeeklyEventDungeonListData GetData(int tableNo)
        {
            return instance._sheet[tableNo];
        }

        public static Dictionary<int, TableWeeklyEventDungeonListData> GetSheet()
        {
            return instance._sheet;
        }

        public static int GetNo(int tableNo){
		// The missing-number check only logs; the dictionary lookup after it still throws
		// KeyNotFoundException.
		if(!instance._sheet.ContainsKey(tableNo)) 
		Util.Log("No script data with ID [" + tableNo + "]");
		return instance._sheet[tableNo].no; }

	public static List<int> GetOpenRegionList(int tableNo){
		if(!instance._sheet.ContainsKey(tableNo)) 
		Util.Log("No script data with ID [" + tableNo + "]");
		return instance._sheet[tableNo].openRegionList; }
	public static int GetOpenRegionByOrder(int tableNo, int order)
	{
		if(!instance._sheet.ContainsKey(tableNo)) 
		Util.Log("No script data with ID [" + tableNo + "]");
		// order indexes the kept regions, not columns, so in the example above order 1 gives 8,
		// and it must be below the list's count.
		return instance._sheet[tableNo].openRegionList[order];
	}
        #endregion
    }
}
