/*
 * Holds one row of the area table: a number and an area type, then four creature slots of three
 * columns each, then eight integer settings read from fixed positions.
 */
using System;
using System.Collections.Generic;

namespace Creatures
{
    public class TableAreaData
    {
        #region GET SET

        protected int _no;
        public int no { get { return _no; } }

        protected AreaType _type;
        public AreaType type { get { return _type; } }

        protected List<int> _creatureNoList = new List<int>();
        public List<int> creatureNoList { get { return _creatureNoList; } }

        protected List<int> _creatureDropNoList = new List<int>();
        public List<int> creatureDropNoList { get { return _creatureDropNoList; } }

        protected List<int> _creatureDropRateList = new List<int>();
        public List<int> creatureDropRateList { get { return _creatureDropRateList; } }

        protected int _spawnPointNo;
        public int spawnPointNo { get { return _spawnPointNo; } }

        protected int _constructObjectSet;
        public int constructObjectSet { get { return _constructObjectSet; } }

        protected int _consumableObjectSet;
        public int consumableObjectSet { get { return _consumableObjectSet; } }

        protected int _consumableObjectSpwanRate;
        public int consumableObjectSpwanRate { get { return _consumableObjectSpwanRate; } }

        protected int _areaBgmNo;
        public int areaBgmNo { get { return _areaBgmNo; } }

        protected int _fieldSkillList;
        public int fieldSkillList { get { return _fieldSkillList; } }

        protected int _goldChestRate;
        public int goldChestRate { get { return _goldChestRate; } }

        protected int _goldChestAmount;
        public int goldChestAmount { get { return _goldChestAmount; } }

        #endregion GET SET

        /// <summary>
        /// Needs at least 22 fields. Text in a number column that is not an integer throws
        /// FormatException.
        /// </summary>
        public TableAreaData(string[] splitData)
        {
            _no = Convert.ToInt32(splitData[0]);
            // The cast does not check the value, so a number with no AreaType member is stored
            // unchanged.
            _type = (AreaType)Convert.ToInt32(splitData[1]);
            // Columns 2-4, 5-7, 8-10 and 11-13 are the four slots, each giving a creature number,
            // a drop number and a drop rate. A field equal to the exact text "-1" is skipped per
            // list, so the three lists can differ in length. If only slot 1's drop rate is -1,
            // creatureDropRateList has 3 entries while the other two have 4, and position 0 of the
            // rates then belongs to slot 2.
            if (splitData[2] != "-1") _creatureNoList.Add(Convert.ToInt32(splitData[2]));
            if (splitData[3] != "-1") _creatureDropNoList.Add(Convert.ToInt32(splitData[3]));
            if (splitData[4] != "-1") _creatureDropRateList.Add(Convert.ToInt32(splitData[4]));
            if (splitData[5] != "-1") _creatureNoList.Add(Convert.ToInt32(splitData[5]));
            if (splitData[6] != "-1") _creatureDropNoList.Add(Convert.ToInt32(splitData[6]));
            if (splitData[7] != "-1") _creatureDropRateList.Add(Convert.ToInt32(splitData[7]));
            if (splitData[8] != "-1") _creatureNoList.Add(Convert.ToInt32(splitData[8]));
            if (splitData[9] != "-1") _creatureDropNoList.Add(Convert.ToInt32(splitData[9]));
            if (splitData[10] != "-1") _creatureDropRateList.Add(Convert.ToInt32(splitData[10]));
            if (splitData[11] != "-1") _creatureNoList.Add(Convert.ToInt32(splitData[11]));
            if (splitData[12] != "-1") _creatureDropNoList.Add(Convert.ToInt32(splitData[12]));
            if (splitData[13] != "-1") _creatureDropRateList.Add(Convert.ToInt32(splitData[13]));
            // From here on every column is required, and -1 is parsed as a number instead of being
            // skipped.
            _spawnPointNo = Convert.ToInt32(splitData[14]);
            _constructObjectSet = Convert.ToInt32(splitData[15]);
            _consumableObjectSet = Convert.ToInt32(splitData[16]);
            _consumableObjectSpwanRate = Convert.ToInt32(splitData[17]);
            _areaBgmNo = Convert.ToInt32(splitData[18]);
            // fieldSkillList is read as one integer, not a list.
            _fieldSkillList = Convert.ToInt32(splitData[19]);
            _goldChestRate = Convert.ToInt32(splitData[20]);
            _goldChestAmount = Convert.ToInt32(splitData[21]);
        }
    }
}
