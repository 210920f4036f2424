/*
 * Holds one step of a big boss pattern: the attack direction, the skill, and the rule and
 * threshold for leaving the current phase. Save and Load move the five fields as int32, int32,
 * int32, float and float, so their order must match.
 */
using System.IO;
using UnityEngine;


namespace Creatures
{
    public struct BigBossPatternData
    {
        public PatternChange _patternChange;

        public int _attackDirIndex;
        public int _skillIndex;                          // SkillIndex

        public float _turnCount;                          //  Values
        public float _hpRemain;

        public void Save(BinaryWriter binWriter)
        {
            binWriter.Write((int)_patternChange);
            binWriter.Write(_attackDirIndex);
            binWriter.Write(_skillIndex);
            binWriter.Write(_turnCount);
            binWriter.Write(_hpRemain);
        }

        public void Load(BinaryReader binReader)
        {
            _patternChange = (PatternChange)binReader.ReadInt32();
            _attackDirIndex = binReader.ReadInt32();
            _skillIndex = binReader.ReadInt32();
            _turnCount = binReader.ReadSingle();
            _hpRemain = binReader.ReadSingle();
        }
    }
}
