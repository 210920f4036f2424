/*
 * Holds one leader skill bound to a creature. ApplyLeaderSkill stores the skill, level and target.
 * UpdateLeaderSkill asks SkillHandler to apply the skill's value with the leader flag set to true.
 * Release removes that value for Buff or Debuff skills and marks the slot empty with -1.
 */
namespace Creatures
{
    using System.Runtime.CompilerServices;
    using UnityEngine;

    public class LeaderSkillUpdater
    {
        private CreatureActivation _target;
        private int _interval;
        private int _turnCount;
        /// <summary>
        /// -1 means no skill is held, and both Release and UpdateLeaderSkill check for it.
        /// </summary>
        private int _skillId = -1;
        private int _skillLevel = 1;

        public void ApplyLeaderSkill(CreatureActivation target, int skillId, int skillLevel)
        {
            this._skillId = skillId;
            this._skillLevel = skillLevel;
            this._target = target;
            this._interval = TableCreatureSkill.GetInterval(this._skillId);
        }

        public void Release()
        {
            if (this._skillId != -1)
            {
                if ((TableCreatureSkill.GetPrimaryType(this._skillId) == SkillPrimaryType.Buff) || (TableCreatureSkill.GetPrimaryType(this._skillId) == SkillPrimaryType.Debuff))
                {
                    SkillHandler.ReleaseBuffSkillValue(this._target, this._skillId, this._skillLevel, true);
                }
                // Resetting to -1 makes a second Release do nothing.
                this._skillId = -1;
            }
        }

        public bool UpdateLeaderSkill()
        {
            if (this._target == null)
            {
                return false;
            }
            if (this._skillId == -1)
            {
                return false;
            }
            // The level passed here is the constant 1, not _skillLevel. The result is whatever
            // SkillHandler returns.
            return SkillHandler.UpdateBuffSkillValue(this._target, this._skillId, 1, true);
        }

        public int skillId
        {
            get
            {
                return this._skillId;
            }
        }
    }
}
