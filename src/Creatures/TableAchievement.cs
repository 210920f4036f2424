/*
 * Loads the achievement table once, when the singleton is first built, into a dictionary keyed by
 * each row's number, then overlays names and descriptions from a per-language file. The text is
 * split into lines, the first line is skipped as a header, a trailing carriage return is cut off,
 * and each line is split on tabs. Lines with one field or fewer are ignored. The static getters
 * read through the singleton instance. GetName and GetAcheivementDescription first reload the
 * language file if StringTableLoader's language has changed since the last load.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{
    class TableAchievement : GSingleton<TableAchievement>
    {

        /// <summary>
        /// Language of the strings loaded last. It starts at the enum's default value, and
        /// ReloadStringSheet skips all work when asked for that same language.
        /// </summary>
        LocalizingNations _localize;

        Dictionary<int, List<string>> _stringSheet = new Dictionary<int, List<string>>();

        Dictionary<int, TableAchievementData> _sheet = new Dictionary<int, TableAchievementData>();
        
        #region PROPERTIES

        public LocalizingNations localize {  get { return _localize; }  }
        
        #endregion PROPERTIES

        public TableAchievement()
        {
            // A missing resource leaves textAsset null, and the next line then throws.
            var textAsset = ResourceLoader.LoadResource("TableData/191_Achievement", typeof(TextAsset)) as TextAsset;
            var linedata = textAsset.text.Split("\n"[0]);

            for (int i = 1; i < linedata.Length; i++)
            {
                //각각 데이터로 나누기
                var rowdata = linedata[i].Split("\r"[0]);
                string[] splitdata = rowdata[0].Split("\t"[0]);//줄바꿈 없애기

                if (splitdata.Length <= 1)
                { continue; }

                TableAchievementData td = new TableAchievementData(splitdata);
                // A repeated number in the first column throws ArgumentException from
                // Dictionary.Add.
                _sheet.Add(td.no, td);

            }


            ReloadStringSheet(StringTableLoader.instance.localizing);
        }

        public static int GetTableCount()
        {
            return instance._sheet.Count;
        }
        public static TableAchievementData GetData(int tableNo)
        {
       
            // Each getter indexes the dictionary directly, so an unknown tableNo throws
            // KeyNotFoundException.
            return instance._sheet[tableNo];
        }
        public static Dictionary<int, TableAchievementData> GetSheet()
        {

            return instance._sheet;
        }
        public static int GetNo(int tableNo)
        {
           if ( !instance._sheet.ContainsKey(tableNo) ){ };

            return instance._sheet[tableNo].no;
        }
        public static string GetName(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo)) { };
            // The language check happens only in the two string getters. The numeric getters never
            // trigger a reload.
            if (instance.localize != StringTableLoader.instance.localizing)
            {
                instance.ReloadStringSheet(StringTableLoader.instance.localizing);
            }
            return instance._sheet[tableNo].name;
        }
        public static int GetTier(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo)) { };

            return instance._sheet[tableNo].tier;
        }
        public static int GetMaxTier(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo)) { };

            return instance._sheet[tableNo].maxTier;
        }
        public static AchieveFunction GetAchieveFunc(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo)) { };

            return instance._sheet[tableNo].achieveFunc;
        }
        public static int GetValue(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo)) { };

            return instance._sheet[tableNo].value;
        }
        public static int GetLinkedAchieveNo(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo)) { };

            return instance._sheet[tableNo].linkedAchieveNo;
        }
        public static int GetAcheiveRewardGem(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo)) { };

            return instance._sheet[tableNo].acheiveRewardGem;
        }
        public static string GetAcheivementDescription(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo)) { };
            if (instance.localize != StringTableLoader.instance.localizing)
            {
                instance.ReloadStringSheet(StringTableLoader.instance.localizing);
            }
            return instance._sheet[tableNo].acheivementDescription;
        }

        public void ReloadStringSheet(LocalizingNations nation)
        {
            if (_localize == nation)
                return;

            // The language is recorded before the file is read. If loading throws, a later call
            // with the same language returns early instead of retrying.
            _localize = nation;
            _stringSheet.Clear();

            string filename = "TableDataLocalize/191_Achievement_" + nation.ToString();

            var textAsset = ResourceLoader.LoadResource(filename, typeof(TextAsset)) as TextAsset;
            var linedata = textAsset.text.Split("\n"[0]);

            for (int i = 1; i < linedata.Length; i++)
            {
                //각각 데이터로 나누기
                var rowdata = linedata[i].Split("\r"[0]);
                string[] splitdata = rowdata[0].Split("\t"[0]);//줄바꿈 없애기

                if (splitdata.Length <= 1)
                { continue; }

                // Column 0 is the achievement number and must already exist in _sheet, or the
                // indexer below throws. The remaining columns become the localized strings, and a
                // repeated key throws on _stringSheet.Add.
                int key = Convert.ToInt32(splitdata[0]);

                List<string> temp = new List<string>();
                for (int j = 1; j < splitdata.Length; j++)
                {
                    temp.Add(splitdata[j]);
                }

                _stringSheet.Add(key, temp);
                // Overwrites the name and description on the shared data object, so
                // TableAchievementData instances returned earlier also show the new language.
                _sheet[key].ChangeLocalizeData(temp);
            }
        }
    }
}
