/*
 * Reads the start-setting table, where each row lists up to four creature numbers and up to three
 * more in a second list, and serves them through static getters on one shared instance.
 * TableStartSettingData parses one row and leaves out slots marked "-1". TableStartSetting builds
 * the number-keyed dictionary once in its constructor; nothing here is localized.
 */
#pragma warning disable 162
/* == Generated Data == */

using UnityEngine;
using System.Collections.Generic;

namespace Creatures
{
    public class TableStartSettingData
    {
        protected int _no;
        protected List<int> _creatureList =new List<int>();
        protected List<int> _selectCreatureNoList =new List<int>();

        /// <summary>
        /// Needs at least 8 fields; columns 1 to 4 feed creatureList and columns 5 to 7 feed
        /// selectCreatureNoList, each skipping the exact text "-1".
        /// </summary>
        public TableStartSettingData(string[] splitData)
        {
            _no = System.Convert.ToInt32(splitData[0]);
            // With "5", "-1", "9", "-1" in columns 1 to 4, creatureList becomes [5, 9], so order 1
            // later means 9, not column 2.
            if( splitData[1] != "-1" )
                _creatureList.Add(System.Convert.ToInt32(splitData[1]));
            if( splitData[2] != "-1" )
                _creatureList.Add(System.Convert.ToInt32(splitData[2]));
            if( splitData[3] != "-1" )
                _creatureList.Add(System.Convert.ToInt32(splitData[3]));
            if( splitData[4] != "-1" )
                _creatureList.Add(System.Convert.ToInt32(splitData[4]));
            if( splitData[5] != "-1" )
                _selectCreatureNoList.Add(System.Convert.ToInt32(splitData[5]));
            if( splitData[6] != "-1" )
                _selectCreatureNoList.Add(System.Convert.ToInt32(splitData[6]));
            if( splitData[7] != "-1" )
                _selectCreatureNoList.Add(System.Convert.ToInt32(splitData[7]));
        }

        public int no
        {
            get { return _no; }
        }
        public List<int> creatureList
        {
            // Live list; edits by a caller persist in the shared row.
            get { return _creatureList; }
        }
        public List<int> selectCreatureNoList
        {
            get { return _selectCreatureNoList; }
        }
    }

    class TableStartSetting : GSingleton<TableStartSetting>
    {
        private LocalizingNations _localize;
        private Dictionary<int, TableStartSettingData> _sheet = new Dictionary<int, TableStartSettingData>();

        public TableStartSetting()
        {
            // Header line skipped and blank lines ignored, as in the other tables.
            TextAsset loadData = (TextAsset)ResourceLoader.LoadResource("TableData/" + "190_StartSetting", typeof(TextAsset));
            string[] lines = loadData.text.Split('\n');

            for(int i = 1; i < lines.Length; ++i)
            {
                string[] lineSplitData = lines[i].Split('\r');
                string[] splitData = lineSplitData[0].Split('\t');

                if(splitData.Length <= 1)
                    continue;

                TableStartSettingData newData = new TableStartSettingData(splitData);
                // Repeated row numbers throw ArgumentException from Dictionary.Add.
                _sheet.Add(newData.no, newData);
            }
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

        public static TableStartSettingData GetData(int tableNo)
        {
            return instance._sheet[tableNo];
        }

        public static Dictionary<int, TableStartSettingData> GetSheet()
        {
            return instance._sheet;
        }

       public static int GetNo(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            { Log.Error("{0}: tableNo out of index - " + tableNo, "GetNo");  }

            return instance._sheet[tableNo].no;
        }
        
        public static  List<int> GetCreatureList(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            { Log.Error("{0}: tableNo out of index - " + tableNo, "GetCreatureList");  }


            return instance._sheet[tableNo].creatureList;
        }
       
        /// <summary>
        /// order counts within the compacted list, so an order at or past its count throws
        /// ArgumentOutOfRangeException after the existence check.
        /// </summary>
        public static int GetCreatureByOrder(int tableNo,int order)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            { Log.Error("{0}: tableNo out of index - " + tableNo, "GetCreatureList");  }


            return instance._sheet[tableNo].creatureList[order];
        }
        
        public static  List<int> GetSelectCreatureNoList(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            { Log.Error("{0}: tableNo out of index - " + tableNo, "GetSelectCreatureNoList");  }


            return instance._sheet[tableNo].selectCreatureNoList;
        }
       
        /// <summary>
        /// Same rule for the second list, which holds at most three entries.
        /// </summary>
        public static int GetSelectCreatureNoByOrder(int tableNo,int order)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            { Log.Error("{0}: tableNo out of index - " + tableNo, "GetSelectCreatureNoList");  }


            return instance._sheet[tableNo].selectCreatureNoList[order];
        }
#endregion
    }
}
