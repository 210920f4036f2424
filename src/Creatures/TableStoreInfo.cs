/*
 * Loads the store item table, whose rows hold a reference name, a name, a currency type, an
 * amount, iOS and Android product ids, price tier text and number, and a description, and serves
 * them through static getters on one shared instance. The constructor parses each row into
 * TableStoreInfoData keyed by number, then ReloadStringSheet reads the current language's table
 * and overwrites each matched row's name and description. GetName and GetDescription compare the
 * cached language with StringTableLoader's current one before reading and reload on a change. The
 * other getters return the values parsed from the base table.
 */
#pragma warning disable 162
/* == Generated Data == */

using UnityEngine;
using System.Collections.Generic;

namespace Creatures
{
	public class TableStoreInfoData
	{
        protected int _no;
        protected string _referenceName;
        protected string _name;
        protected string _currencyType;
        protected int _amount;
        protected string _productIdForIOS;
        protected string _productIdForAndroid;
        protected string _priceTier;
        protected string _description;
        protected int _priceTierNo;

		/// <summary>
		/// Needs at least 10 fields; columns 0, 4 and 9 must be integers or Convert.ToInt32 throws
		/// FormatException.
		/// </summary>
		public TableStoreInfoData(string[] splitData)
		{
			_no = System.Convert.ToInt32(splitData[0]);
			_referenceName = splitData[1];
			// Base-table name, replaced by the localized one when the language table has this row.
			_name = splitData[2];
			_currencyType = splitData[3];
			_amount = System.Convert.ToInt32(splitData[4]);
			_productIdForIOS = splitData[5];
			_productIdForAndroid = splitData[6];
			// Tier is kept as text here and as a number from column 9; the two are read separately
			// and nothing compares them.
			_priceTier = splitData[7];
			_description = splitData[8];
			_priceTierNo = System.Convert.ToInt32(splitData[9]);
		}

        public int no
        {
            get { return _no; }
        }
        public string referenceName
        {
            get { return _referenceName; }
        }
        public string name
        {
            get { return _name; }
        }
        public string currencyType
        {
            get { return _currencyType; }
        }
        public int amount
        {
            get { return _amount; }
        }
        public string productIdForIOS
        {
            get { return _productIdForIOS; }
        }
        public string productIdForAndroid
        {
            get { return _productIdForAndroid; }
        }
        public string priceTier
        {
            get { return _priceTier; }
        }
        public string description
        {
            get { return _description; }
        }
        public int priceTierNo
        {
            get { return _priceTierNo; }
        }

        /// <summary>
        /// Localized column 1 becomes the name and column 2 the description: "12\tGems\tA pack"
        /// sets "Gems" and "A pack". Fewer than two localized columns throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void ChangeLocalizeData(List<string> localizeString)
        {
            _name = localizeString[0];
            _description = localizeString[1];
        }
	}    
    
    class TableStoreInfo : GSingleton<TableStoreInfo>
    {
        private LocalizingNations _localize;
        /// <summary>
        /// Localized columns per row number, cleared and refilled on each language change.
        /// </summary>
        private Dictionary<int, List<string>> _stringSheet = new Dictionary<int, List<string>>();
        private Dictionary<int, TableStoreInfoData> _sheet = new Dictionary<int, TableStoreInfoData>();

        public TableStoreInfo()
        {
            // Same row parsing as the other tables: header skipped, '\r' removed, blank lines
            // ignored.
            TextAsset loadData = (TextAsset)ResourceLoader.LoadResource("TableData/" + "524_StoreInfo", typeof(TextAsset));
            string[] lines = loadData.text.Split('\n');

            for(int i = 1; i < lines.Length; ++i)
            {
                string[] lineSplitData = lines[i].Split('\r');
                string[] splitData = lineSplitData[0].Split('\t');

                if(splitData.Length <= 1)
                    continue;

                TableStoreInfoData newData = new TableStoreInfoData(splitData);
                // Dictionary.Add throws ArgumentException on a repeated row number.
                _sheet.Add(newData.no, newData);
            }
            // Runs after every base row is in place, since localization looks rows up by number.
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

        public static TableStoreInfoData GetData(int tableNo)
        {
            // Reading name or description through this row object skips the language check, so it
            // shows the last applied language.
            return instance._sheet[tableNo];
        }

        public static Dictionary<int, TableStoreInfoData> GetSheet()
        {
            return instance._sheet;
        }

       public static int GetNo(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            { Log.Error("{0}: tableNo out of index - " + tableNo, "GetNo");  }

            return instance._sheet[tableNo].no;
        }
        
        public static string GetReferenceName(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            { Log.Error("{0}: tableNo out of index - " + tableNo, "GetReferenceName");  }

            return instance._sheet[tableNo].referenceName;
        }
        
        public static string GetName(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            { Log.Error("{0}: tableNo out of index - " + tableNo, "GetName");  }

            // Reloads before reading, so a language switch made through StringTableLoader shows up
            // on the next call.
            if(instance.localize != GSingleton<StringTableLoader>.instance.localizing )
            {
                instance.ReloadStringSheet(GSingleton<StringTableLoader>.instance.localizing);
            }

            return instance._sheet[tableNo].name;
        }
        
        public static string GetCurrencyType(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            { Log.Error("{0}: tableNo out of index - " + tableNo, "GetCurrencyType");  }

            return instance._sheet[tableNo].currencyType;
        }
        
        public static int GetAmount(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            { Log.Error("{0}: tableNo out of index - " + tableNo, "GetAmount");  }

            return instance._sheet[tableNo].amount;
        }
        
        /// <summary>
        /// Returns the column 5 text unchanged; choosing between the iOS and Android ids is left to
        /// the caller.
        /// </summary>
        public static string GetProductIdForIOS(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            { Log.Error("{0}: tableNo out of index - " + tableNo, "GetProductIdForIOS");  }

            return instance._sheet[tableNo].productIdForIOS;
        }
        
        public static string GetProductIdForAndroid(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            { Log.Error("{0}: tableNo out of index - " + tableNo, "GetProductIdForAndroid");  }

            return instance._sheet[tableNo].productIdForAndroid;
        }
        
        public static string GetPriceTier(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            { Log.Error("{0}: tableNo out of index - " + tableNo, "GetPriceTier");  }

            return instance._sheet[tableNo].priceTier;
        }
        
        /// <summary>
        /// Same check as GetName, so either getter can trigger the reload.
        /// </summary>
        public static string GetDescription(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            { Log.Error("{0}: tableNo out of index - " + tableNo, "GetDescription");  }

            if(instance.localize != GSingleton<StringTableLoader>.instance.localizing )
            {
                instance.ReloadStringSheet(GSingleton<StringTableLoader>.instance.localizing);
            }

            return instance._sheet[tableNo].description;
        }
        
        public static int GetPriceTierNo(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            { Log.Error("{0}: tableNo out of index - " + tableNo, "GetPriceTierNo");  }

            return instance._sheet[tableNo].priceTierNo;
        }
#endregion

        /// <summary>
        /// Returns early for the language already applied; otherwise records it, clears
        /// _stringSheet and reads "TableDataLocalize/524_StoreInfo_" plus nation.ToString().
        /// </summary>
        public void ReloadStringSheet(LocalizingNations nation)
        {
            if(_localize == nation)
                return;

            _localize = nation;
            _stringSheet.Clear();

            string localizeTablePath = "TableDataLocalize/" + "524_StoreInfo" + "_" + nation.ToString();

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
                
                for(int k = 1; k < splitData.Length; ++k)
                {
                    newData.Add(splitData[k]);
                }

                // A repeated key in the localized table makes Dictionary.Add throw
                // ArgumentException.
                _stringSheet.Add(key, newData);

                // The number must exist in the base table or the indexer throws
                // KeyNotFoundException; base rows absent from the localized table keep their
                // previous text.
                _sheet[key].ChangeLocalizeData(newData);
                
            }

        }

    }
}
