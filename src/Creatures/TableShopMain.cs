/*
 * Loads a table where each row holds a ShopCategory, a description and up to twenty product
 * numbers, and serves those fields through static getters on one shared instance.
 * TableShopMainData turns one tab-split row into typed fields, leaving out product slots marked
 * "-1". TableShopMain parses all rows into a dictionary keyed by row number, then applies
 * localized descriptions through ReloadStringSheet. GetShopDescription reloads when
 * StringTableLoader reports a different language from the cached one, and ChangeLocalizeData
 * rewrites the description on the shared row object.
 */
#pragma warning disable 162
/* == Generated Data == */

using UnityEngine;
using System.Collections.Generic;

namespace Creatures
{
	public class TableShopMainData
	{
        protected int _no;
        protected ShopCategory _shopName;
        protected string _shopDescription;
        /// <summary>
        /// Product numbers in column order with empty slots removed, so a position in this list
        /// need not match a column position.
        /// </summary>
        protected List<int> _productNoList = new List<int>();

		/// <summary>
		/// Needs at least 23 fields, columns 0 to 22; a shorter row throws
		/// IndexOutOfRangeException, and a non-numeric number column throws FormatException.
		/// </summary>
		public TableShopMainData(string[] splitData)
		{
			_no = System.Convert.ToInt32(splitData[0]);
			// Column 1 holds the integer value of a ShopCategory; the cast accepts any integer
			// without checking it.
			_shopName = (ShopCategory)System.Convert.ToInt32(splitData[1]);
			_shopDescription = splitData[2];
            // Columns 3 to 22 are twenty product slots and the exact text "-1" marks an empty one:
            // "101", "-1", "103" in columns 3 to 5 give [101, 103].
            if( splitData[3] != "-1" )
				_productNoList.Add(System.Convert.ToInt32(splitData[3]));
            if( splitData[4] != "-1" )
				_productNoList.Add(System.Convert.ToInt32(splitData[4]));
            if( splitData[5] != "-1" )
				_productNoList.Add(System.Convert.ToInt32(splitData[5]));
            if( splitData[6] != "-1" )
				_productNoList.Add(System.Convert.ToInt32(splitData[6]));
            if( splitData[7] != "-1" )
				_productNoList.Add(System.Convert.ToInt32(splitData[7]));
            if( splitData[8] != "-1" )
				_productNoList.Add(System.Convert.ToInt32(splitData[8]));
            if( splitData[9] != "-1" )
				_productNoList.Add(System.Convert.ToInt32(splitData[9]));
            if( splitData[10] != "-1" )
				_productNoList.Add(System.Convert.ToInt32(splitData[10]));
            if( splitData[11] != "-1" )
				_productNoList.Add(System.Convert.ToInt32(splitData[11]));
            if( splitData[12] != "-1" )
				_productNoList.Add(System.Convert.ToInt32(splitData[12]));
            if( splitData[13] != "-1" )
				_productNoList.Add(System.Convert.ToInt32(splitData[13]));
            if( splitData[14] != "-1" )
				_productNoList.Add(System.Convert.ToInt32(splitData[14]));
            if( splitData[15] != "-1" )
				_productNoList.Add(System.Convert.ToInt32(splitData[15]));
            if( splitData[16] != "-1" )
				_productNoList.Add(System.Convert.ToInt32(splitData[16]));
            if( splitData[17] != "-1" )
				_productNoList.Add(System.Convert.ToInt32(splitData[17]));
            if( splitData[18] != "-1" )
				_productNoList.Add(System.Convert.ToInt32(splitData[18]));
            if( splitData[19] != "-1" )
				_productNoList.Add(System.Convert.ToInt32(splitData[19]));
            if( splitData[20] != "-1" )
				_productNoList.Add(System.Convert.ToInt32(splitData[20]));
            if( splitData[21] != "-1" )
				_productNoList.Add(System.Convert.ToInt32(splitData[21]));
            if( splitData[22] != "-1" )
				_productNoList.Add(System.Convert.ToInt32(splitData[22]));
		}

        public int no
        {
            get { return _no; }
        }
        public ShopCategory shopName
        {
            get { return _shopName; }
        }
        public string shopDescription
        {
            get { return _shopDescription; }
        }
        /// <summary>
        /// Returns the live list, so edits by a caller change the row for every later reader.
        /// </summary>
        public List<int> productNoList
        {
            get { return _productNoList; }
        }

        /// <summary>
        /// The localized file's column 1 arrives as index 0 and replaces the description; an empty
        /// list throws ArgumentOutOfRangeException.
        /// </summary>
        public void ChangeLocalizeData(List<string> localizeString)
        {
            _shopDescription = localizeString[0];
        }
	}    
    
    class TableShopMain : GSingleton<TableShopMain>
    {
        private LocalizingNations _localize;
        private Dictionary<int, List<string>> _stringSheet = new Dictionary<int, List<string>>();
        /// <summary>
        /// The same row objects are handed out by GetData and GetSheet and rewritten in place by
        /// localization.
        /// </summary>
        private Dictionary<int, TableShopMainData> _sheet = new Dictionary<int, TableShopMainData>();

        public TableShopMain()
        {
            TextAsset loadData = (TextAsset)ResourceLoader.LoadResource("TableData/" + "520_ShopMain", typeof(TextAsset));
            string[] lines = loadData.text.Split('\n');

            for(int i = 1; i < lines.Length; ++i)
            {
                string[] lineSplitData = lines[i].Split('\r');
                string[] splitData = lineSplitData[0].Split('\t');

                if(splitData.Length <= 1)
                    continue;

                TableShopMainData newData = new TableShopMainData(splitData);
                // Repeated row numbers make Dictionary.Add throw ArgumentException.
                _sheet.Add(newData.no, newData);
            }
            // Runs after all rows exist, since localization finds rows by number.
            ReloadStringSheet(GSingleton<StringTableLoader>.instance.localizing);
        }

#region Select TableClass
        public LocalizingNations localize
        {
            get { return _localize; }
        }
        
        public static int GetTableCount()
        {
            return instance._sheet.Count;
        }

        public static TableShopMainData GetData(int tableNo)
        {
            return instance._sheet[tableNo];
        }

        public static Dictionary<int, TableShopMainData> GetSheet()
        {
            return instance._sheet;
        }

       public static int GetNo(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            { Log.Error("{0}: tableNo out of index - " + tableNo, "GetNo");  }

            return instance._sheet[tableNo].no;
        }
        
        public static ShopCategory GetShopName(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            { Log.Error("{0}: tableNo out of index - " + tableNo, "GetShopName");  }

            return instance._sheet[tableNo].shopName;
        }
        
        public static string GetShopDescription(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            { Log.Error("{0}: tableNo out of index - " + tableNo, "GetShopDescription");  }

            // The description is the only localized field here, so this is the only getter that
            // checks the language first.
            if(instance.localize != GSingleton<StringTableLoader>.instance.localizing )
            {
                instance.ReloadStringSheet(GSingleton<StringTableLoader>.instance.localizing);
            }

            return instance._sheet[tableNo].shopDescription;
        }
        
        public static  List<int> GetProductNoList(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            { Log.Error("{0}: tableNo out of index - " + tableNo, "GetProductNoList");  }


            // Hands out the row's own list, not a copy.
            return instance._sheet[tableNo].productNoList;
        }
       
        /// <summary>
        /// order indexes the compacted list: for [101, 103], order 1 returns 103, and an order at
        /// or past the count throws ArgumentOutOfRangeException.
        /// </summary>
        public static int GetProductNoByOrder(int tableNo,int order)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            { Log.Error("{0}: tableNo out of index - " + tableNo, "GetProductNoList");  }


            return instance._sheet[tableNo].productNoList[order];
        }
#endregion

        /// <summary>
        /// Skips the load when nation is already applied; otherwise records it, clears _stringSheet
        /// and reads "TableDataLocalize/520_ShopMain_" plus nation.ToString().
        /// </summary>
        public void ReloadStringSheet(LocalizingNations nation)
        {
            if(_localize == nation)
                return;

            _localize = nation;
            _stringSheet.Clear();

            string localizeTablePath = "TableDataLocalize/" + "520_ShopMain" + "_" + nation.ToString();

            TextAsset loadData = (TextAsset)ResourceLoader.LoadResource(localizeTablePath, typeof(TextAsset));
            string[] lines = loadData.text.Split('\n');

            for(int i = 1; i < lines.Length; ++i)
            {
                string[] lineSplitData = lines[i].Split('\r');
                string[] splitData = lineSplitData[0].Split('\t');

                if(splitData.Length <= 1)
                    continue;
                
                int key = System.Convert.ToInt32(splitData[0]);

                List<string> newData = new List<string>();
                
                // Column 0 became the key; the rest are copied in order, and ChangeLocalizeData
                // reads only the first of them.
                for(int k = 1; k < splitData.Length; ++k)
                {
                    newData.Add(splitData[k]);
                }

                _stringSheet.Add(key, newData);

                // A number missing from the base table throws KeyNotFoundException here.
                _sheet[key].ChangeLocalizeData(newData);
                
            }

        }

    }
}
