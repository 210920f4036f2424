/*
 * Tracks one buff or debuff placed on a creature. The constructor reads the skill's duration from
 * TableCreatureSkill. UpdateBuffValue shows the skill's effect and applies its per-turn value
 * while duration remains. UpdateBuffDuration counts the duration down and removes the skill's
 * value from the target when it runs out. ReleaseBuffSkill removes the value early. Dispose drops
 * the target reference, so it has to come after the other calls, which hand _target to
 * SkillHandler or read its transform.
 */
namespace Creatures
{
    using System;
    using UnityEngine;

    public class BuffSkill : IDisposable
    {
        /// <summary>
        /// Remaining turns. It starts at the table duration, UpdateBuffDuration counts it down, and
        /// the durationCount setter can overwrite it.
        /// </summary>
        private int _durationCount;
        private CreatureActivation _target;
        private int _skillId = -1;
        private int _skillLevel = 1;

        public BuffSkill(int skillId, int skillLevel, CreatureActivation target)
        {
            this._skillId = skillId;
            this._skillLevel = skillLevel;
            this._durationCount = TableCreatureSkill.GetDuration(this._skillId);
            this._target = target;
        }

        /// <summary>
        /// Only the skill id is compared, so a level 1 and a level 3 instance of the same skill
        /// count as equal.
        /// </summary>
        public bool Equals(BuffSkill other)
        {
            if (other == null)
            {
                return false;
            }
            return this._skillId.Equals(other._skillId);
        }

        public void Dispose()
        {
            this._target = null;
        }

        public void ReleaseBuffSkill()
        {
            // Removal here is limited to the Buff and Debuff primary types, while
            // UpdateBuffDuration removes the value without checking the type.
            if ((TableCreatureSkill.GetPrimaryType(this._skillId) == SkillPrimaryType.Buff) || (TableCreatureSkill.GetPrimaryType(this._skillId) == SkillPrimaryType.Debuff))
            {
                SkillHandler.ReleaseBuffSkillValue(this._target, this._skillId, this._skillLevel, false);
            }
        }

        public bool UpdateBuffDuration()
        {
            // At 0x63 the count is left unchanged and false is returned, so such a buff never
            // expires through this method.
            if (this._durationCount == 0x63)
            {
                return false;
            }
            // Trace: a duration of 3 gives false, false, and then on the third call reaches 0,
            // removes the value and returns true. A table duration of 0 drops to -1 and expires on
            // the first call.
            this._durationCount--;
            if (this._durationCount <= 0)
            {
                SkillHandler.ReleaseBuffSkillValue(this._target, this._skillId, this._skillLevel, false);
                return true;
            }
            return false;
        }

        public bool UpdateBuffValue()
        {
            // An expired buff neither spawns its effect nor applies a value.
            if (this._durationCount <= 0)
            {
                return false;
            }
            GameObject preturn = ResourceLoader.CreatePrefab(TableCreatureSkill.GetPreturnEffect(this._skillId), this._target.transform.position);
            if (preturn != null)
            {
                Util.SetSortingLayer(preturn, "EffectUpper");
                GameHandler.direction.SetEffectParentByTeam(preturn, this._target);
            }
            SkillSecondaryType secondaryType = TableCreatureSkill.GetSecondaryType(this._skillId);
            // Only the HotRatio, HotValue and DotValue secondary types apply a per-turn value and
            // return true. Other buffs return false after the effect is shown.
            if (((secondaryType == SkillSecondaryType.HotRatio) || (secondaryType == SkillSecondaryType.HotValue)) || (secondaryType == SkillSecondaryType.DotValue))
            {
                SkillHandler.UpdateBuffSkillValue(this._target, this._skillId, this._skillLevel, false);
                return true;
            }
            return false;
        }

        public int durationCount
        {
            get
            {
                return this._durationCount;
            }
            set
            {
                this._durationCount = value;
            }
        }

        public int skillId
        {
            get
            {
                return this._skillId;
            }
        }

        public int skillLevel
        {
            get
            {
                return this._skillLevel;
            }
        }
    }
}
