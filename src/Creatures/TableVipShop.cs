/*
 * Parses the VIP shop table into one TableVipShopData per row, keyed by row number, and serves a
 * row's seed list through a singleton. Each row has a number followed by six seed columns, where
 * "-1" leaves a column out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Creatures;

namespace Creatures
{
    public class TableVipShopData
    {
        protected int _no;
	protected List<int> _vipShopSeedList = new List<int>();

        public TableVipShopData(string[] splitData)
        {
            int index = 0;

            _no = Convert.ToInt32(splitData[index++]);
            // Both branches move index forward by one, so each line reads the next column, and
            // only values other than "-1" are kept, in column order. Example: the row 3, 10, -1,
            // 12, -1, -1, -1 gives no 3 and seeds [10, 12]. A row needs at least seven fields, or
            // indexing past its end throws.
            if (splitData[index] != "-1") _vipShopSeedList.Add(Convert.ToInt32(splitData[index++])); else index++;
            if (splitData[index] != "-1") _vipShopSeedList.Add(Convert.ToInt32(splitData[index++])); else index++;
            if (splitData[index] != "-1") _vipShopSeedList.Add(Convert.ToInt32(splitData[index++])); else index++;
            if (splitData[index] != "-1") _vipShopSeedList.Add(Convert.ToInt32(splitData[index++])); else index++;
            if (splitData[index] != "-1") _vipShopSeedList.Add(Convert.ToInt32(splitData[index++])); else index++;
            if (splitData[index] != "-1") _vipShopSeedList.Add(Convert.ToInt32(splitData[index++])); else index++;

        }

	public int no{get{return _no;}}
	public List<int> vipShopSeedList{get{return _vipShopSeedList;}}
    }

    class TableVipShop : GSingleton<TableVipShop>
    {
        LocalizingNations _localize;
        Dictionary<int, TableVipShopData> _sheet = new Dictionary<int, TableVipShopData>();

        public TableVipShop()
        {
            TextAsset textAsset = null;

		
            textAsset = (TextAsset)ResourceLoader.LoadResource("TableData/523_VipShop", typeof(TextAsset));

            string[] lines = textAsset.text.Split('\n');

            for (int i = 1; i < lines.Length; i++)
            {
                string[] elem = lines[i].Split('\r');
                string[] splitData = elem[0].Split('\t');
                if(splitData.Length <= 1) continue;

                TableVipShopData data = new TableVipShopData(splitData);
                // A repeated row number makes Dictionary.Add throw.
                _sheet.Add(data.no, data);
            }

        }
        public LocalizingNations localize { get { return _localize; } }

        #region Static Methods
        public static int GetTableCount()
        {
            return instance._sheet.Count;
        }

        public static TableVipShopData GetData(int tableNo)
        {
            return instance._sheet[tableNo];
        }

        public static Dictionary<int, TableVipShopData> GetSheet()
        {
            return instance._sheet;
        }

        public static int GetNo(int tableNo){
		// A missing number is only logged; the lookup that follows throws KeyNotFoundException.
		if(!instance._sheet.ContainsKey(tableNo)) 
		Util.Log("No script data with ID [" + tableNo + "]");
		return instance._sheet[tableNo].no; }

	public static List<int> GetVipShopSeedList(int tableNo){
		if(!instance._sheet.ContainsKey(tableNo)) 
		Util.Log("No script data with ID [" + tableNo + "]");
		return instance._sheet[tableNo].vipShopSeedList; }
	public static int GetVipShopSeedByOrder(int tableNo, int order)
	{
		if(!instance._sheet.ContainsKey(tableNo)) 
		Util.Log("No script data with ID [" + tableNo + "]");
		// order counts kept seeds, not columns, so in the example above order 1 returns 12.
		return instance._sheet[tableNo].vipShopSeedList[order];
	}
        #endregion
    }
}
