/*
 * Loads the area table once, when the singleton is first built, into a dictionary keyed by row
 * number. It uses the shared line, carriage-return and tab splitting, skips the header line, and
 * ignores rows of one field or fewer. The static getters read single fields or the per-area
 * creature lists through the singleton instance. Two helpers at the end build derived results: one
 * picks a drop entry by position with a -1 fallback, and one copies an area's positive creature
 * numbers into a new list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{
    class TableArea : GSingleton<TableArea>
    {

        LocalizingNations _localize;


        Dictionary<int, TableAreaData> _sheet = new Dictionary<int, TableAreaData>();

        #region PROPERTIES

        public LocalizingNations localize {  get { return _localize; }  }
        
        #endregion PROPERTIES

        public TableArea()
        {
            // A missing resource leaves textAsset null, and the split then throws
            // NullReferenceException.
            var textAsset = ResourceLoader.LoadResource("TableData/202_Area", typeof(TextAsset)) as TextAsset;
            var linedata = textAsset.text.Split("\n"[0]);

            for (int i = 1; i < linedata.Length; i++)
            {
                //각각 데이터로 나누기
                var rowdata = linedata[i].Split("\r"[0]);
                string[] splitdata = rowdata[0].Split("\t"[0]);//줄바꿈 없애기

                if (splitdata.Length <= 1)
                { continue; }

                TableAreaData td = new TableAreaData(splitdata);
                // A repeated area number throws ArgumentException from Dictionary.Add.
                _sheet.Add(td.no, td);

            }


        }

        public static int GetTableCount()
        {
            return instance._sheet.Count;
        }
        public static TableAreaData GetData(int tableNo)
        {
       
            // An unknown area number throws KeyNotFoundException, here and in every getter below.
            return instance._sheet[tableNo];
        }
        public static Dictionary<int, TableAreaData> GetSheet()
        {

            return instance._sheet;
        }
        public static int GetNo(int tableNo)
        {
           if ( !instance._sheet.ContainsKey(tableNo) ){ };

            return instance._sheet[tableNo].no;
        }
        public static AreaType GetType(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo)) { };

            // This static GetType takes an area number and returns the row's AreaType. It is a
            // separate overload from object.GetType().
            return instance._sheet[tableNo].type;
        }
        public static List<int> GetCreatureNoList(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo)) { };

            // Returns the stored list itself, so changes made by the caller alter the table. The
            // same holds for the drop list getters below.
            return instance._sheet[tableNo].creatureNoList;
        }
        public static int GetCreatureNoByOrder(int tableNo, int order)
        {
            if (!instance._sheet.ContainsKey(tableNo)) { };

            // order counts only filled slots, because -1 columns were dropped when the row was
            // parsed.
            return instance._sheet[tableNo].creatureNoList[order];
        }
        public static List<int> GetCreatureDropNoList(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo)) { };

            return instance._sheet[tableNo].creatureDropNoList;
        }
        public static int GetCreatureDropNoByOrder(int tableNo, int order)
        {
            if (!instance._sheet.ContainsKey(tableNo)) { };

            return instance._sheet[tableNo].creatureDropNoList[order];
        }
        public static List<int> GetCreatureDropRateList(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo)) { };

            return instance._sheet[tableNo].creatureDropRateList;
        }
        public static int GetCreatureDropRateByOrder(int tableNo, int order)
        {
            if (!instance._sheet.ContainsKey(tableNo)) { };

            // The drop-rate list is filtered independently of the drop-number list. An order
            // matches the same drop only if the row fills both columns together.
            return instance._sheet[tableNo].creatureDropRateList[order];
        }
        public static int GetSpawnPointNo(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo)) { };

            return instance._sheet[tableNo].spawnPointNo;
        }
        public static int GetConstructObjectSet(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo)) { };

            return instance._sheet[tableNo].constructObjectSet;
        }
        public static int GetConsumableObjectSet(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo)) { };

            return instance._sheet[tableNo].consumableObjectSet;
        }
        public static int GetConsumableObjectSpwanRate(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo)) { };

            return instance._sheet[tableNo].consumableObjectSpwanRate;
        }
        public static int GetAreaBgmNo(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo)) { };

            return instance._sheet[tableNo].areaBgmNo;
        }
        public static int GetFieldSkillList(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo)) { };

            return instance._sheet[tableNo].fieldSkillList;
        }
        public static int GetGoldChestRate(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo)) { };

            return instance._sheet[tableNo].goldChestRate;
        }
        public static int GetGoldChestAmount(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo)) { };

            return instance._sheet[tableNo].goldChestAmount;
        }

        //테스트에 필요한 몬스터
        public int GetDropCreatureIndexForTest(int areaNo, int creatureId)
        {
            // This is an instance method, unlike the static getters, so it is called on
            // TableArea.instance. The loop returns the drop number at position creatureId when
            // that position exists, and -1 otherwise. With drops [101, 205], creatureId 1 gives
            // 205, while creatureId 5 or -1 gives -1.
            int creatureIndex =-1;
             for (int j = 0; j < GetCreatureDropNoList(areaNo).Count; j++)
                {
                    if(j == creatureId)
                    {
                        creatureIndex = GetCreatureDropNoByOrder(areaNo, j);
                        break;
                    }
                }

            return creatureIndex;
        }

        // Test
        public static List<int> GetEnemyCreatureListInArea(int areaNo)
        {
            // A new list is built on each call, so the caller may change it without touching the
            // table.
            List<int> list = new List<int>();

            // GetCreatureNoList and GetCreatureNoByOrder look the area up again on every pass. An
            // unknown areaNo throws KeyNotFoundException at the first condition check.
            for (int i = 0; i < GetCreatureNoList(areaNo).Count; i++)
            {
                int creature = 0;
                creature = GetCreatureNoByOrder(areaNo, i);

                // Parsing has already dropped the -1 entries. This check also drops 0 and any
                // other non-positive number, so [3, 0, 7] gives [3, 7].
                if (creature > 0)
                {
                    list.Add(creature);
                }
            }

            return list;
        }
                
    }
}
