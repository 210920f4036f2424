/*
 * Holds one row of the AI bot table: five scalar columns followed by four slot groups. Each group
 * gives a creature number, a level, a skill level and an upgrade tier, in that order.
 */
using System;
using System.Collections.Generic;

namespace Creatures
{
    public class TableAiBotDummyData
    {
        protected int _no;
        public int no { get { return _no; } }

        protected int _rank;
        public int rank { get { return _rank; } }

        protected int _mMR;
        public int mMR { get { return _mMR; } }

        protected int _ladderScore;
        public int ladderScore { get { return _ladderScore; } }

        protected int _leagueNo;
        public int leagueNo { get { return _leagueNo; } }

        protected List<int> _creatureNoList = new List<int>();
        public List<int> creatureNoList { get { return _creatureNoList; } }

        protected List<int> _creatureLevelList = new List<int>();
        public List<int> creatureLevelList { get { return _creatureLevelList; } }

        protected List<int> _creatureSkillLevelList = new List<int>();
        public List<int> creatureSkillLevelList { get { return _creatureSkillLevelList; } }

        protected List<int> _creatureUpgradeTierList = new List<int>();
        public List<int> creatureUpgradeTierList { get { return _creatureUpgradeTierList; } }

        /// <summary>
        /// Needs at least 21 fields. Non-numeric text in a number column throws FormatException.
        /// </summary>
        public TableAiBotDummyData(string[] splitData)
        {
            _no = Convert.ToInt32(splitData[0]);
            _rank = Convert.ToInt32(splitData[1]);
            _mMR = Convert.ToInt32(splitData[2]);
            _ladderScore = Convert.ToInt32(splitData[3]);
            _leagueNo = Convert.ToInt32(splitData[4]);
            // Columns 5-8, 9-12, 13-16 and 17-20 are the four slots. A field equal to the exact
            // text "-1" is left out of its list, and each list is filtered on its own. For
            // example, if slots 1, 3 and 4 are full and slot 2 has creature -1 but level 30,
            // creatureNoList gets 3 entries and creatureLevelList gets 4. creatureLevelList[1] is
            // then slot 2's level, while creatureNoList[1] is slot 3's creature.
            if (splitData[5] != "-1") _creatureNoList.Add(Convert.ToInt32(splitData[5]));
            if (splitData[6] != "-1") _creatureLevelList.Add(Convert.ToInt32(splitData[6]));
            if (splitData[7] != "-1") _creatureSkillLevelList.Add(Convert.ToInt32(splitData[7]));
            if (splitData[8] != "-1") _creatureUpgradeTierList.Add(Convert.ToInt32(splitData[8]));
            if (splitData[9] != "-1") _creatureNoList.Add(Convert.ToInt32(splitData[9]));
            if (splitData[10] != "-1") _creatureLevelList.Add(Convert.ToInt32(splitData[10]));
            if (splitData[11] != "-1") _creatureSkillLevelList.Add(Convert.ToInt32(splitData[11]));
            if (splitData[12] != "-1") _creatureUpgradeTierList.Add(Convert.ToInt32(splitData[12]));
            if (splitData[13] != "-1") _creatureNoList.Add(Convert.ToInt32(splitData[13]));
            if (splitData[14] != "-1") _creatureLevelList.Add(Convert.ToInt32(splitData[14]));
            if (splitData[15] != "-1") _creatureSkillLevelList.Add(Convert.ToInt32(splitData[15]));
            if (splitData[16] != "-1") _creatureUpgradeTierList.Add(Convert.ToInt32(splitData[16]));
            if (splitData[17] != "-1") _creatureNoList.Add(Convert.ToInt32(splitData[17]));
            if (splitData[18] != "-1") _creatureLevelList.Add(Convert.ToInt32(splitData[18]));
            if (splitData[19] != "-1") _creatureSkillLevelList.Add(Convert.ToInt32(splitData[19]));
            if (splitData[20] != "-1") _creatureUpgradeTierList.Add(Convert.ToInt32(splitData[20]));

        }
    }
}
