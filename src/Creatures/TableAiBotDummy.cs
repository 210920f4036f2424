/*
 * Loads the AI bot table once, when the singleton is first built, keying each parsed row by its
 * number. It uses the same line, carriage-return and tab splitting as the other tables, skips the
 * header line, and ignores rows of one field or fewer. The static getters look rows up through the
 * singleton instance. Each creature column group is exposed both as a whole list and as a single
 * entry by position. Nothing in this class loads localized strings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{
    class TableAiBotDummy : GSingleton<TableAiBotDummy>
    {

        LocalizingNations _localize;


        Dictionary<int, TableAiBotDummyData> _sheet = new Dictionary<int, TableAiBotDummyData>();

        #region PROPERTIES

        public LocalizingNations localize {  get { return _localize; }  }
        
        #endregion PROPERTIES

        public TableAiBotDummy()
        {
            var textAsset = ResourceLoader.LoadResource("TableData/430_AiBotDummy", typeof(TextAsset)) as TextAsset;
            var linedata = textAsset.text.Split("\n"[0]);

            for (int i = 1; i < linedata.Length; i++)
            {
                //각각 데이터로 나누기
                var rowdata = linedata[i].Split("\r"[0]);
                string[] splitdata = rowdata[0].Split("\t"[0]);//줄바꿈 없애기

                if (splitdata.Length <= 1)
                { continue; }

                TableAiBotDummyData td = new TableAiBotDummyData(splitdata);
                // A repeated row number throws ArgumentException from Dictionary.Add.
                _sheet.Add(td.no, td);

            }


        }

        public static int GetTableCount()
        {
            return instance._sheet.Count;
        }
        public static TableAiBotDummyData GetData(int tableNo)
        {
       
            // An unknown tableNo throws KeyNotFoundException, here and in every getter below.
            return instance._sheet[tableNo];
        }
        public static Dictionary<int, TableAiBotDummyData> GetSheet()
        {

            return instance._sheet;
        }
        public static int GetNo(int tableNo)
        {
           if ( !instance._sheet.ContainsKey(tableNo) ){ };

            return instance._sheet[tableNo].no;
        }
        public static int GetRank(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo)) { };

            return instance._sheet[tableNo].rank;
        }
        public static int GetMMR(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo)) { };

            return instance._sheet[tableNo].mMR;
        }
        public static int GetLadderScore(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo)) { };

            return instance._sheet[tableNo].ladderScore;
        }
        public static int GetLeagueNo(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo)) { };

            return instance._sheet[tableNo].leagueNo;
        }
        public static List<int> GetCreatureNoList(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo)) { };

            // Returns the row's own list, not a copy, so changes made by the caller alter the
            // table. The same holds for the other list getters.
            return instance._sheet[tableNo].creatureNoList;
        }
        public static int GetCreatureNoByOrder(int tableNo, int order)
        {
            if (!instance._sheet.ContainsKey(tableNo)) { };

            // order indexes the list after the -1 slots were dropped, so order 1 is the second
            // filled slot, not necessarily the second column group. An order past the end throws
            // ArgumentOutOfRangeException.
            return instance._sheet[tableNo].creatureNoList[order];
        }
        public static List<int> GetCreatureLevelList(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo)) { };

            return instance._sheet[tableNo].creatureLevelList;
        }
        public static int GetCreatureLevelByOrder(int tableNo, int order)
        {
            if (!instance._sheet.ContainsKey(tableNo)) { };

            // The level list is filtered separately from the creature list. The same order
            // therefore points at the same creature only when the row fills its slots
            // consistently.
            return instance._sheet[tableNo].creatureLevelList[order];
        }
        public static List<int> GetCreatureSkillLevelList(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo)) { };

            return instance._sheet[tableNo].creatureSkillLevelList;
        }
        public static int GetCreatureSkillLevelByOrder(int tableNo, int order)
        {
            if (!instance._sheet.ContainsKey(tableNo)) { };

            return instance._sheet[tableNo].creatureSkillLevelList[order];
        }

        public static List<int> GetCreatureUpgradeTierList(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo)) { };

            return instance._sheet[tableNo].creatureUpgradeTierList;
        }
        public static int GetCreatureUpgradeTierByOrder(int tableNo, int order)
        {
            if (!instance._sheet.ContainsKey(tableNo)) { };

            // Same positional rule as the other ByOrder getters. The upgrade tier list is filtered
            // on its own.
            return instance._sheet[tableNo].creatureUpgradeTierList[order];
        }
    }
}
