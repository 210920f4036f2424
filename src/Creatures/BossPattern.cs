/*
 * Drives a big boss's attack sequence. It builds a list of pattern steps for the boss's current
 * phase from the boss pattern tables and applies the current step to the boss creature. It
 * advances one step per update and moves to the next phase when a turn count or HP threshold is
 * reached. InitBigBosPatternData or SyncSaveData must run before SetPatternToCreature or
 * UpdateBigBossPatternData, since both read list entries. The position, turn counter and step list
 * can be restored from the game's boss pattern save data.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


namespace Creatures
{
    public class BossPattern
    {
        /// <summary>
        /// Stays -1 until InitBigBosPatternData stores the boss's creature table index.
        /// </summary>
        private int _bigBossTableIndex = -1;
        private int _bigBossPatternTableIndex;

        private BossPatternType _bossPatternType;

        private BigBossPatternData _currentBigBossPatternData = new BigBossPatternData();


        private List<BigBossPatternData> _bigBossPatternList = new List<BigBossPatternData>();

        /// <summary>
        /// _arrayIndex is the list position of the step about to become current, and _durationCount
        /// counts updates since the last phase change.
        /// </summary>
        private int _arrayIndex;
        private int _durationCount;

        private bool _isInitialize = false;


        public int bigBossTableIndex
        {
            get { return _bigBossTableIndex;}
            set { _bigBossTableIndex = value;}
        }
        public int bigBossPatternTableIndex
        {
            get { return _bigBossPatternTableIndex;}
        }

        public BossPatternType bossPatternType
        {
            get { return _bossPatternType; }
        }

        public int durationCount
        {
            get { return _durationCount; }
        }

        public BigBossPatternData currentBigBossPatternData
        {
            get { return _currentBigBossPatternData; }
        }

        public List<BigBossPatternData> bigBossPatternList
        {
            get { return _bigBossPatternList; }
        }

        public bool isInitialize
        {
            get { return _isInitialize; }
        }

        public int arrayIndex
        {
            get { return _arrayIndex; }
        }


        public void InitBigBosPatternData(int creatureTableIndex)
        {
            _bigBossTableIndex = creatureTableIndex;

            _arrayIndex = 0;
            _bigBossPatternTableIndex = TableCreature.GetBigBossPatternNo(creatureTableIndex);

            _bigBossPatternList.Clear();

            _bossPatternType = TableBossPattern.Gettype(_bigBossPatternTableIndex);

            // Shuffle phases use every pattern of the row once, in random order; other types keep
            // table order.
            if (BossPatternType.Shuffle == _bossPatternType)
            {
                ShufflePatternList();
            }
            else
            {
                List<int> patternList = TableBossPattern.GetPatternList(_bigBossPatternTableIndex);

                for (int j = patternList.Count, i = 0; i < j; ++i)
                {
                    AddBigBossPattern(patternList[i]);
                }
            }
            

            // The first step becomes current, so an empty pattern list would throw here.
            _currentBigBossPatternData = _bigBossPatternList[0];

            _isInitialize = true;

            // Runs after the list is built, so the save data is initialized for the new boss.
            GameHandler.gameData.gameProcessData.InitializeBossPatternSaveData();

        }

        /// <summary>
        /// Switches to another phase row: it rebuilds the step list for that row and makes its
        /// first entry current. The caller resets the counters beforehand.
        /// </summary>
        private void ChangeBigBossPatternData(int patternTableIndex)
        {
            _bigBossPatternTableIndex = patternTableIndex;

            _bigBossPatternList.Clear();
            if (BossPatternType.Shuffle == TableBossPattern.Gettype(_bigBossPatternTableIndex))
            {
                ShufflePatternList();
            }
            else
            {
                List<int> patternList = TableBossPattern.GetPatternList(_bigBossPatternTableIndex);

                for (int j = patternList.Count, i = 0; i < j; ++i)
                {
                    AddBigBossPattern(patternList[i]);
                }
            }

            _currentBigBossPatternData = _bigBossPatternList[0];

            _isInitialize = true;

        }

        /// <summary>
        /// Restores the indices and counters from the saved boss pattern data, appends the saved
        /// steps to the list, and makes the step at the saved index current. Does nothing if no
        /// save data exists.
        /// </summary>
        public void SyncSaveData()
        {
            if (null == GameHandler.gameData.gameProcessData._bossPatternSaveData)
                return ;

            _bigBossTableIndex = GameHandler.gameData.gameProcessData._bossPatternSaveData._bigBossTableIndex;

            _bigBossPatternTableIndex = GameHandler.gameData.gameProcessData._bossPatternSaveData._bigBossPatternTableIndex;
            _arrayIndex = GameHandler.gameData.gameProcessData._bossPatternSaveData._arrayIndex;
            _durationCount = GameHandler.gameData.gameProcessData._bossPatternSaveData._durationCount;

            for (int i = 0; i < GameHandler.gameData.gameProcessData._bossPatternSaveData._patternDataSaveList.Count; ++i)
            {
                _bigBossPatternList.Add(GameHandler.gameData.gameProcessData._bossPatternSaveData._patternDataSaveList[i]);
            }

            _currentBigBossPatternData = _bigBossPatternList[_arrayIndex];
        }

        /// <summary>
        /// Draws random indices, ignoring repeats, until it holds as many distinct indices as the
        /// row has patterns, then adds the patterns in that order. For three patterns, draws of 2,
        /// 2, 0, 1 give the order 2, 0, 1.
        /// </summary>
        private void ShufflePatternList()
        {

            List<int> patternList = TableBossPattern.GetPatternList(_bigBossPatternTableIndex);
            
            int randIndex = -1;
            List<int> tempList = new List<int>();

            do
            {
                randIndex = Util.GetRandomValue(0, patternList.Count);

                if (tempList.Exists((x) => {
                    return x == randIndex;
                }) == true)
                {
                    continue;
                }

                tempList.Add(randIndex);

            } while (tempList.Count < patternList.Count);


            for (int i = 0; i < tempList.Count; ++i)
            {
                AddBigBossPattern(patternList[tempList[i]]);
            }
        }

        /// <summary>
        /// Pushes the current step onto the boss by setting its attack direction and its skill id.
        /// </summary>
        public void SetPatternToCreature(CreatureActivation boss)
        {
            boss.UpdateAttackDirection(_currentBigBossPatternData._attackDirIndex, true);

            CreatureSkill skill = boss.GetCreatureskill();
            skill.skillId = _currentBigBossPatternData._skillIndex;


        }

        /// <summary>
        /// Called once per boss step with the current and maximum HP. Both counters advance first
        /// and the index wraps; with three steps, an index of 2 becomes 3 and then 0. The phase
        /// rule is checked on the step that was current before advancing.
        /// </summary>
        public void UpdateBigBossPatternData(float bigBossHp, float bigBossMaxHp)
        {
            ++_durationCount;

            ++_arrayIndex;

            if (_arrayIndex > _bigBossPatternList.Count - 1)
            {
                _arrayIndex = 0;
            }

            if (PatternChange.TurnCount == _currentBigBossPatternData._patternChange)
            {
                // With a turn count of 5.0, the phase changes on the fifth update after the last
                // reset; the float is truncated to int for the comparison.
                if (_durationCount == (int)_currentBigBossPatternData._turnCount)
                {
                    ResetBigBossPattern();

                    // The next phase comes from the current row's phase change number and replaces
                    // the whole step list.
                    _bigBossPatternTableIndex = TableBossPattern.GetPhaseChangeNo(_bigBossPatternTableIndex);
                    ChangeBigBossPatternData(_bigBossPatternTableIndex);

                    return ;
                }

            }
            else if (PatternChange.HpRemain == _currentBigBossPatternData._patternChange)
            {
                // With max HP 1000 and an _hpRemain of 0.3, the phase changes once HP is at or
                // below 300.
                if (bigBossMaxHp * _currentBigBossPatternData._hpRemain >= bigBossHp)
                {
                    ResetBigBossPattern();

                    _bigBossPatternTableIndex = TableBossPattern.GetPhaseChangeNo(_bigBossPatternTableIndex);
                    
                    ChangeBigBossPatternData(_bigBossPatternTableIndex);
                    return ;
                }
            }

            // Reached only when no phase change happened.
            _currentBigBossPatternData = _bigBossPatternList[_arrayIndex];
        }

        /// <summary>
        /// Builds one step. The attack direction and skill come from the pattern set row, while the
        /// change rule and threshold come from the current phase row, so every step in a phase
        /// shares them.
        /// </summary>
        private void AddBigBossPattern(int patternIndex)
        {
            BigBossPatternData bigBossPatternData;

            bigBossPatternData = new BigBossPatternData();
            bigBossPatternData._patternChange = TableBossPattern.GetPhaseChange(_bigBossPatternTableIndex);
            bigBossPatternData._attackDirIndex = TablePatternSet.GetAttackDirectionNo(patternIndex);
            bigBossPatternData._skillIndex = TablePatternSet.GetSkillNo(patternIndex);

            if (TableBossPattern.GetPhaseChange(_bigBossPatternTableIndex) == PatternChange.TurnCount)
            {
                bigBossPatternData._turnCount = TableBossPattern.GetPhaseChangeValue(_bigBossPatternTableIndex);
            }
            else if (TableBossPattern.GetPhaseChange(_bigBossPatternTableIndex) == PatternChange.HpRemain)
            {
                bigBossPatternData._hpRemain = TableBossPattern.GetPhaseChangeValue(_bigBossPatternTableIndex);
            }

            bigBossPatternData._hpRemain = TableBossPattern.GetPhaseChangeValue(_bigBossPatternTableIndex);

            _bigBossPatternList.Add(bigBossPatternData);

        }

        /// <summary>
        /// The new phase starts from its first step with zero updates counted.
        /// </summary>
        private void ResetBigBossPattern()
        {
            _durationCount = 0;
            _arrayIndex = 0;
        }
    }
}
