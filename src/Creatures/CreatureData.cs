/*
 * Holds one owned creature's identity, level, skill level, experience, reinforcement and lock
 * state; its name and element are looked up from the creature table by table index. Every
 * constructor that takes values goes through InitializeCreature, which raises a skill level of
 * zero or less to 1. Experience gain runs through PostCalculateUpgrade, which Upgrade calls on the
 * level field itself.
 */
using System.Runtime.CompilerServices;


namespace Creatures
{
    public class CreatureData : DataStructBase
    {
        private int _creatureId = -1;                 // ___PLAYER_제외 유일한 각각 크리처를 구분할 수 있는 고유번호
        private int _tableIndex = -1;              // creatureTable No
        private int _level = 1;
        private int _skillLevel = 1;

        private long _curLevelExp;

        private int _reinforceLevel = 0;          // 강화 레벨
        private int _reinforceBonusPercent = 0;
        private bool _isLock = false;


        public CreatureData()
        {

        }

        public CreatureData(int creatureId, int tableIndex, int level = 1, int skillLv = 1, long exp = 0, int reinforceLevel = 0, int reinforceBonusPercent = 0, bool isLock = false)
        {
            InitializeCreature(creatureId, tableIndex, level, skillLv, exp, reinforceLevel, reinforceBonusPercent, isLock);
        }

        /// <summary>
        /// Maps the server creature record; plus_level and plus_bonus_rate become the reinforcement
        /// level and bonus.
        /// </summary>
        public CreatureData(creatures.Creature data)
        {
            InitializeCreature(data.creature_id, data.creature_data_id, data.level, data.skill_level, data.exp, data.plus_level, data.plus_bonus_rate,data.creature_lock);
        }


        public int creatureId
        {
            get { return _creatureId; }
            set { _creatureId = value; }
        }

        public int tableIndex
        {
            get { return _tableIndex; }
            set { _tableIndex = value; }
        }

        public int level
        {
            get { return _level; }
            set { _level = value; }
        }

        public int skillLevel
        {
            get { return _skillLevel; }
            set { _skillLevel = value; }
        }

        public long curLevelExp
        {
            get { return _curLevelExp; }
            set { _curLevelExp = value; }
        }

        public int reinforceLevel       // 강화 레벨
        {
            get { return _reinforceLevel; }
            set { _reinforceLevel = value; }
        }

        public int reinforceBonusPercent
        {
            get { return _reinforceBonusPercent; }
            set { _reinforceBonusPercent = value; }
        }

        public bool isLock
        {
            get { return _isLock; }
            set { _isLock = value; }
        }

        public string creatureName
        {
            get { return TableCreature.GetName(_tableIndex);}

        }
        public ElementalType elemental
        {
            get { return TableCreature.GetElemental(_tableIndex); }
        }

        /// public member methods
		
        private void InitializeCreature(int creatureId,
                                        int tableIndex,
                                        int level,
                                        int skillLv,
                                        long exp,
                                        int reinforceLevel,
                                        int reinforceBonusPercent,
                                        bool isLock)
        {
            _creatureId = creatureId;
            _tableIndex = tableIndex;                     // creatureTable No
            _level = level;
            _skillLevel = skillLv;
            _curLevelExp = exp;
            _reinforceLevel = reinforceLevel;
            _reinforceBonusPercent = reinforceBonusPercent;
        
			if (0 >= skillLv)
			{
				_skillLevel=1;
			}

            _isLock = isLock;
        }

        /// <summary>
        /// Re-applies InitializeCreature to the current values, which in effect re-runs the
        /// skill-level clamp.
        /// </summary>
        public void UpdateCreatureData()
        {
            InitializeCreature(_creatureId, _tableIndex, _level, _skillLevel, _curLevelExp, _reinforceLevel, _reinforceBonusPercent, _isLock);
        }

        /// <summary>
        /// Changes this instance in place and returns it. creatureId and the reinforcement values
        /// are kept, while level, experience, skill level and lock are reset.
        /// </summary>
        public CreatureData ChangeCreature(int tableIndex)
        {
            _tableIndex = tableIndex;
            _level = 1;
            _curLevelExp = 0;
            _skillLevel = 1;
            _isLock = false;
            
            return this;
        }

        /// <summary>
        /// Adds gainExp to curLevelExp, spends the pool level by level using the table's
        /// requirement for each level from outlevel onward, and returns what is left. Example:
        /// level 3 with 30 current and 100 gained gives a pool of 130. Level 3 needs 50, leaving 80
        /// at level 4; level 4 needs 100, so the loop stops, returning 80 with outlevel 4. A gain
        /// of zero or less is returned as it is, with outlevel untouched.
        /// </summary>
        public long PostCalculateUpgrade(ref int outlevel, long curLevelExp, long gainExp)
        {
            if (gainExp <= 0)
            {
                return gainExp;
            }

            gainExp += curLevelExp;

            int maxLevel = TableCreature.GetMaxLevel(_tableIndex);

            // Checks the stored _level, not outlevel. At or above the cap, outlevel is set to the
            // cap and no experience is kept.
            if (_level >= maxLevel)
            {
                outlevel = maxLevel;
                return 0;
            }

            for (int i = outlevel; i < maxLevel + 1; ++i)
            {
                long reqExp = TableCreature.GetExpFromExpTable(_tableIndex, i);
                if (gainExp < reqExp)
                {
                    break;
                }

                gainExp -= reqExp;
                outlevel = outlevel + 1;

                // Keeps outlevel at the cap when the last requirement is met.
                if (outlevel > maxLevel)
                {
                    outlevel = maxLevel;
                }
            }

            return gainExp;
        }

        /// <summary>
        /// Passing _level by ref lets the calculation update the level directly; the leftover
        /// becomes the new current experience.
        /// </summary>
        public int Upgrade(int gainExp)
        {
            _curLevelExp = PostCalculateUpgrade(ref _level, _curLevelExp, gainExp);

            return _level;
        }


        /// <summary>
        /// Same as ChangeCreature, so this instance itself becomes the evolved creature.
        /// </summary>
        public CreatureData Evolution(int evolutionTableIndex)
        {
           return ChangeCreature(evolutionTableIndex);
        }

        /// <summary>
        /// Copies the fields through the property setters, so the skill level is copied as stored,
        /// without the clamp.
        /// </summary>
        public CreatureData Clone()
        {
            CreatureData newData = new CreatureData();

            //table련 정보
            newData.creatureId = this.creatureId;           //_creature_id
            newData.tableIndex = this.tableIndex;

            //level 
            newData.level = this.level;
            newData.skillLevel = this.skillLevel;
            newData.curLevelExp = this.curLevelExp;
            newData.reinforceLevel = this.reinforceLevel;
            newData.reinforceBonusPercent = this.reinforceBonusPercent;
            newData.isLock = this.isLock;

            return newData;

        }
    }
}
