/*
 * Builds a lookup of shop product rows from a tab-separated text resource and answers per-row
 * field queries through static accessors on one shared instance. The constructor parses each data
 * row into a TableShopData keyed by its number, then calls ReloadStringSheet to pass the current
 * language's columns to the matching rows. Each named accessor checks the key, logs when it is
 * absent, then reads the row. GetProductName and GetProductToolTip first compare the cached
 * language with StringTableLoader's current one and reload the localized columns when they differ.
 */
#pragma warning disable 162
/* == Generated Data == */

using UnityEngine;
using System.Collections.Generic;

namespace Creatures
{
    /// <summary>
    /// The static accessors all go through the inherited instance member, so every caller shares
    /// one parsed table.
    /// </summary>
    class TableShop : GSingleton<TableShop>
    {
        /// <summary>
        /// Language whose columns were last passed to the rows; ReloadStringSheet compares against
        /// it to skip a repeat load, and updates it before reading the file.
        /// </summary>
        private LocalizingNations _localize;
        /// <summary>
        /// Localized columns per row number, emptied and rebuilt by each ReloadStringSheet call
        /// that does not return early.
        /// </summary>
        private Dictionary<int, List<string>> _stringSheet = new Dictionary<int, List<string>>();
        /// <summary>
        /// Row number to parsed row, filled once in the constructor; the same row objects later
        /// receive the localized columns.
        /// </summary>
        private Dictionary<int, TableShopData> _sheet = new Dictionary<int, TableShopData>();

        public TableShop()
        {
            // The cast assumes the resource at "TableData/521_Shop" is a TextAsset.
            TextAsset loadData = (TextAsset)ResourceLoader.LoadResource("TableData/" + "521_Shop", typeof(TextAsset));
            string[] lines = loadData.text.Split('\n');

            // Starts at 1 so the first line, the header, is never parsed as a row.
            for(int i = 1; i < lines.Length; ++i)
            {
                // Splitting on '\r' and keeping the first piece drops a Windows line ending:
                // "7\tName\r" becomes "7\tName".
                string[] lineSplitData = lines[i].Split('\r');
                string[] splitData = lineSplitData[0].Split('\t');

                // A blank line, including the empty piece after a final newline, splits into one
                // empty field and is skipped.
                if(splitData.Length <= 1)
                    continue;

                TableShopData newData = new TableShopData(splitData);
                // Dictionary.Add throws ArgumentException when two rows share a number, so row
                // numbers must be unique.
                _sheet.Add(newData.no, newData);
            }
            // Runs only after every row exists, because ReloadStringSheet looks rows up by number.
            ReloadStringSheet(GSingleton<StringTableLoader>.instance.localizing);
        }

#region Select TableClass
        public LocalizingNations localize
        {
            get { return _localize; }
        }
        
        /// <summary>
        /// Counts parsed rows only; the header and skipped blank lines are not included.
        /// </summary>
        public static int GetTableCount()
        {
            return instance._sheet.Count;
        }

        /// <summary>
        /// Unlike the named getters, there is no existence check or language check: an unknown
        /// number throws KeyNotFoundException with no log entry.
        /// </summary>
        public static TableShopData GetData(int tableNo)
        {
            return instance._sheet[tableNo];
        }

        /// <summary>
        /// Returns the internal dictionary itself, so a caller's additions or removals change the
        /// table for every other caller.
        /// </summary>
        public static Dictionary<int, TableShopData> GetSheet()
        {
            return instance._sheet;
        }

       public static int GetNo(int tableNo)
        {
            // Logging does not end the method; the indexer on the next statement still throws
            // KeyNotFoundException for a missing number. The method name is passed beside the
            // message's {0} placeholder.
            if (!instance._sheet.ContainsKey(tableNo))
            { Log.Error("{0}: tableNo out of index - " + tableNo, "GetNo");  }

            return instance._sheet[tableNo].no;
        }
        
        public static string GetProductName(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            { Log.Error("{0}: tableNo out of index - " + tableNo, "GetProductName");  }

            // If the player's language changed since the last load, the localized columns are
            // reloaded before the name is read.
            if(instance.localize != GSingleton<StringTableLoader>.instance.localizing )
            {
                instance.ReloadStringSheet(GSingleton<StringTableLoader>.instance.localizing);
            }

            return instance._sheet[tableNo].productName;
        }
        
        /// <summary>
        /// No language check here, unlike GetProductName; the value comes straight from the row
        /// object.
        /// </summary>
        public static string GetProductBonusValue(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            { Log.Error("{0}: tableNo out of index - " + tableNo, "GetProductBonusValue");  }

            return instance._sheet[tableNo].productBonusValue;
        }
        
        public static string GetProductToolTip(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            { Log.Error("{0}: tableNo out of index - " + tableNo, "GetProductToolTip");  }

            // Same check as GetProductName, so a tooltip read after a language change also
            // triggers the reload.
            if(instance.localize != GSingleton<StringTableLoader>.instance.localizing )
            {
                instance.ReloadStringSheet(GSingleton<StringTableLoader>.instance.localizing);
            }

            return instance._sheet[tableNo].productToolTip;
        }
        
        public static string GetProductBackGround(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            { Log.Error("{0}: tableNo out of index - " + tableNo, "GetProductBackGround");  }

            return instance._sheet[tableNo].productBackGround;
        }
        
        public static string GetProductImage(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            { Log.Error("{0}: tableNo out of index - " + tableNo, "GetProductImage");  }

            return instance._sheet[tableNo].productImage;
        }
        
        public static ProductType GetShopEventGroup(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            { Log.Error("{0}: tableNo out of index - " + tableNo, "GetShopEventGroup");  }

            return instance._sheet[tableNo].shopEventGroup;
        }
        
        public static string GetSaleValue(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            { Log.Error("{0}: tableNo out of index - " + tableNo, "GetSaleValue");  }

            return instance._sheet[tableNo].saleValue;
        }
        
        public static string GetSaleType(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            { Log.Error("{0}: tableNo out of index - " + tableNo, "GetSaleType");  }

            return instance._sheet[tableNo].saleType;
        }
        
        public static ShopCategory GetLinkedShop(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            { Log.Error("{0}: tableNo out of index - " + tableNo, "GetLinkedShop");  }

            return instance._sheet[tableNo].linkedShop;
        }

        public static int GetStoreTableId(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            { Log.Error("{0}: tableNo out of index - " + tableNo, "GetStoreTableId");  }

            return instance._sheet[tableNo].storeTableId;
        }
        
        /// <summary>
        /// Price comes back as a string from the row; no number parsing or currency handling
        /// happens here.
        /// </summary>
        public static string GetCostWonForAndroid(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            { Log.Error("{0}: tableNo out of index - " + tableNo, "GetCostWonForAndroid");  }

            return instance._sheet[tableNo].costWonForAndroid;
        }
        
        public static string GetCostDollorForIOS(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            { Log.Error("{0}: tableNo out of index - " + tableNo, "GetCostDollorForIOS");  }

            return instance._sheet[tableNo].costDollorForIOS;
        }
        
        public static ItemType GetBuyCostType(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            { Log.Error("{0}: tableNo out of index - " + tableNo, "GetBuyCostType");  }

            return instance._sheet[tableNo].buyCostType;
        }
       
        /// <summary>
        /// Returned as the int held by the row; any unit or scale is not applied here.
        /// </summary>
        public static int GetBuyCostAmount(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            { Log.Error("{0}: tableNo out of index - " + tableNo, "GetBuyCostAmount");  }

            return instance._sheet[tableNo].buyCostAmount;
        }
        
        public static ItemType GetItem(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            { Log.Error("{0}: tableNo out of index - " + tableNo, "GetItem");  }

            return instance._sheet[tableNo].item;
        }
       
        public static int GetItemIndex(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            { Log.Error("{0}: tableNo out of index - " + tableNo, "GetItemIndex");  }

            return instance._sheet[tableNo].itemIndex;
        }
       
        public static int GetItemValue(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            { Log.Error("{0}: tableNo out of index - " + tableNo, "GetItemValue");  }

            return instance._sheet[tableNo].itemValue;
        }
       
        public static int GetItemSubValue(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            { Log.Error("{0}: tableNo out of index - " + tableNo, "GetItemSubValue");  }

            return instance._sheet[tableNo].itemSubValue;
        }
       
        public static int GetLinkReward(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            { Log.Error("{0}: tableNo out of index - " + tableNo, "GetLinkReward");  }

            return instance._sheet[tableNo].linkReward;
        }
       
        public static int GetLinkRewardMail(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            { Log.Error("{0}: tableNo out of index - " + tableNo, "GetLinkRewardMail");  }

            return instance._sheet[tableNo].linkRewardMail;
        }
       
        public static int GetLinkRetentionItem(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            { Log.Error("{0}: tableNo out of index - " + tableNo, "GetLinkRetentionItem");  }

            return instance._sheet[tableNo].linkRetentionItem;
        }
        
        /// <summary>
        /// Last of the plain getters: an unknown number is logged and then throws like the rest.
        /// </summary>
        public static int GetProductVipPoint(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            { Log.Error("{0}: tableNo out of index - " + tableNo, "GetProductVipPoint");  }

            return instance._sheet[tableNo].productVipPoint;
        }
#endregion

        /// <summary>
        /// Returns at once if nation is already the cached language. Otherwise it records nation,
        /// empties _stringSheet and parses "TableDataLocalize/521_Shop_" followed by
        /// nation.ToString(), using the same header skip and blank-line rule as the constructor.
        /// </summary>
        public void ReloadStringSheet(LocalizingNations nation)
        {
            if(_localize == nation)
                return;

            _localize = nation;
            _stringSheet.Clear();

            string localizeTablePath = "TableDataLocalize/" + "521_Shop" + "_" + nation.ToString();

            TextAsset loadData = (TextAsset)ResourceLoader.LoadResource(localizeTablePath, typeof(TextAsset));
            string[] lines = loadData.text.Split('\n');

            for(int i = 1; i < lines.Length; ++i)
            {
                string[] lineSplitData = lines[i].Split('\r');
                string[] splitData = lineSplitData[0].Split('\t');

                if(splitData.Length <= 1)
                    continue;
                
                // Column 0 must hold a row number as text; Convert.ToInt32 throws FormatException
                // otherwise.
                int key = System.Convert.ToInt32(splitData[0]);

                List<string> newData = new List<string>();
                
                // Copies the remaining columns in order, so list index 0 is column 1:
                // "7\tSword\tSharp" gives key 7 and ["Sword", "Sharp"].
                for(int k = 1; k < splitData.Length; ++k)
                {
                    newData.Add(splitData[k]);
                }

                // A repeated number in the localized file makes Dictionary.Add throw
                // ArgumentException.
                _stringSheet.Add(key, newData);

                // The number must also exist in the base table or the indexer throws
                // KeyNotFoundException; the list then goes to that row's ChangeLocalizeData.
                _sheet[key].ChangeLocalizeData(newData);
                
            }

        }

    }
}
