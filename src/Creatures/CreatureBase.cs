/*
 * Exposes a creature's identity, stats, buffs and board position by reading and writing the
 * CreatureGameData component on the same GameObject. It also caches references to sibling
 * components (activation, ability, skill, health gauge, attack arrow) the first time each is
 * requested. Effect-root transforms are found under the attack arrow's jump transform and cached
 * the same way. Attack, defense and critical add the base value, the regular buff and the leader
 * buff. Two routines go beyond forwarding: one rewrites the attack-direction counts from the
 * direction table, and the other packs the live state into a serializable Creature record when the
 * creature retreats.
 */
using UnityEngine;
using System.Collections.Generic;
using creatures;

namespace Creatures
{
    public class CreatureBase : MonoBehaviour
    {
        /// <summary>
        /// These component caches are filled lazily by the matching Get methods below; a subclass
        /// may also fill one itself, as CreatureHealthGauge does for its own slot in Awake.
        /// </summary>
        protected CreatureGameData      _creatureGameData;
        protected CreatureActivation    _creatureActivation;
        protected CreatureAlphaControl  _creatureAlphaControl;
        protected CreatureAbility       _creatureAbility;
        protected CreatureSkill         _creatureSkill;
        protected CreatureHealthGauge   _creatureHealthGaugeScript;
        protected CreatureAttackArrow   _creatureAttackArrow;

        /// <summary>
        /// Effect-root transforms are cached after the first successful lookup; a failed lookup
        /// leaves the field null, so the next call searches again.
        /// </summary>
        protected Transform _effectRoot = null;
        protected Transform _effectRootRevive = null;
        protected Transform _effectRootBuff = null;
        protected Transform _continousEffectRoot = null;

        /// <summary>
        /// Returns the BuffData object held by CreatureGameData itself, so writing its fields
        /// changes attack, defense and critical right away.
        /// </summary>
        public BuffData leaderBuffData
        {
            get { return GetCreatureGameData().leaderBuffData; }
        }

        public BuffData buffData
        {
            get { return GetCreatureGameData().buffData; }
        }

        public int creatureId
        {
            get { return GetCreatureGameData().creatureId; }
        }

        public int tableIndex
        {
            get { return GetCreatureGameData().tableIndex; }
        }
        
        public string cretureName
        {
            get { return GetCreatureGameData().creatureName; }
        }

        /// <summary>
        /// The setter writes through CreatureGameData into its CreatureData record, so the change
        /// is kept in that record and not only in this component.
        /// </summary>
        public int level
        {
            get { return GetCreatureGameData().level; }
            set { GetCreatureGameData().level = value; }
        }

        /// <summary>
        /// Maps to CreatureData.curLevelExp through CreatureGameData.
        /// </summary>
        public long exp
        {
            get { return GetCreatureGameData().exp; }
            set { GetCreatureGameData().exp = value; }
        }

        public int skillLevel
        {
			get { return GetCreatureGameData().skillLevel; }
        }

        /// <summary>
        /// Current battle HP, stored on CreatureGameData apart from CreatureData. Setting it does
        /// not touch the on-screen bar; CreatureHealthGauge.UpdateHPGauge reads this value and
        /// pushes it to the UI.
        /// </summary>
        public float hp
        {
            get { return GetCreatureGameData().hp; }
            set { GetCreatureGameData().hp = value; }
        }

        /// <summary>
        /// Recomputed from the creature table for the current level and reinforce level on every
        /// read, whereas maxHP is a stored value that can be overwritten, for example by
        /// SetRaidBigBossHp.
        /// </summary>
        public float baseHp
        {
            get { return GetCreatureGameData().baseHp; }
        }

        public float maxHP
        {
            get { return GetCreatureGameData().maxHP; }
            set { GetCreatureGameData().maxHP = value; }
        }

        public float baseAttack
        {
            get { return GetCreatureGameData().baseAttack; }
        }

        public float baseDefense
        {
            get { return GetCreatureGameData().baseDefense; }
        }

        public int baseCritical
        {
            get { return GetCreatureGameData().baseCritical; }
        }

        /// <summary>
        /// Sums three sources on every read. For example, base 100, buff 20 and leader buff 10 give
        /// 130. A negative buff lowers the result until BuffData.CheckRelease clamps that field to
        /// 0.
        /// </summary>
        public float attack
        {
            get { return GetCreatureGameData().baseAttack + GetCreatureGameData().buffData._attack + GetCreatureGameData().leaderBuffData._attack; }
        }

        public float defense
        {
            get { return GetCreatureGameData().baseDefense + GetCreatureGameData().buffData._defense + GetCreatureGameData().leaderBuffData._defense; }
        }

        /// <summary>
        /// Integer sum built the same way as attack, e.g. base 5 plus buff 3 plus leader buff 0
        /// gives 8.
        /// </summary>
        public int critical
        {
            get { return GetCreatureGameData().baseCritical + GetCreatureGameData().buffData._critical + GetCreatureGameData().leaderBuffData._critical; }
        }

        /// <summary>
        /// Looked up in the creature table by tableIndex on each call rather than stored.
        /// </summary>
        public ElementalType elemental
        {
            get { return TableCreature.GetElemental(tableIndex); }
        }

        public RaceType raceType
        {
            get { return TableCreature.GetRace(tableIndex); }
        }

        public Formation formation
        {
            get { return GetCreatureGameData().formation; }
        }

        public TeamEnum teamSide
        {
            get { return GetCreatureGameData().teamSide; }
        }

        public CreatureType creatureType
        {
            get { return GetCreatureGameData().creatureType; }
        }

        /// <summary>
        /// Four tile ids: a big boss covers a 2x2 block, and every other creature repeats one tile
        /// id four times. The setter replaces the whole array reference.
        /// </summary>
        public int[] tileIndexArray
        {
            get { return GetCreatureGameData().tileIndexeArray; }
            set { GetCreatureGameData().tileIndexeArray = value; }
        }

        /// <summary>
        /// Returns the stored array itself, eight entries indexed by AttackDir;
        /// UpdateAttackDirection fills it in place.
        /// </summary>
        public int[] attackDirArray
        {
            get { return GetCreatureGameData().attackDirArray; }
        }

        public int baseTileId
        {
            get { return GetCreatureGameData().baseTileId; }
            set { GetCreatureGameData().baseTileId = value; }
        }

        public bool isOppositeElemental
        {
            get { return GetCreatureGameData().isOppositeElemental; }
            set { GetCreatureGameData().isOppositeElemental = value; }
        }

        /// <summary>
        /// Nulls the cached component and effect-root references so this object stops pointing at
        /// them; the components themselves are not destroyed here.
        /// </summary>
        protected void OnDestroy()
        {
            _creatureGameData = null;
            _creatureActivation = null;
            _creatureAlphaControl = null;
            _creatureAbility = null;
            _creatureSkill = null;
            _creatureHealthGaugeScript = null;
            _creatureAttackArrow = null;
            _effectRoot = null;
            _effectRootRevive = null;
            _effectRootBuff = null;
        }

        /// <summary>
        /// Lets a caller drop the cached references without waiting for Unity to destroy the
        /// object.
        /// </summary>
        public void Release() { OnDestroy(); }

        /// <summary>
        /// Precondition for nearly every property above: the GameObject must carry a
        /// CreatureGameData. If it does not, this returns null and the property accessors throw.
        /// Unity's overloaded null check also treats a destroyed component as null, so the lookup
        /// is repeated.
        /// </summary>
        public CreatureGameData GetCreatureGameData()
        {
            if (null == _creatureGameData)
            {
                _creatureGameData = gameObject.GetComponent<CreatureGameData>();
            }
            return _creatureGameData;
        }

        public CreatureActivation GetCreatureActivation()
        {
            if (null == _creatureActivation)
            {
                _creatureActivation = gameObject.GetComponent<CreatureActivation>();
            }
            return _creatureActivation;
        }

        /// <summary>
        /// Unlike the other getters, this component lives on the child named
        /// creature_jump_position, which must exist for the GetComponent call to succeed.
        /// </summary>
        public CreatureAlphaControl GetCreatureAlphaControl()
        {
            if (null == _creatureAlphaControl)
            {
                _creatureAlphaControl = transform.FindChild("creature_jump_position").GetComponent<CreatureAlphaControl>();
            }
            return _creatureAlphaControl;
        }

        public CreatureAbility GetCreatureAbility()
        {
            if (null == _creatureAbility)
            {
                _creatureAbility = gameObject.GetComponent<CreatureAbility>();
            }
            return _creatureAbility;
        }

        public CreatureSkill GetCreatureskill()
        {
            if (null == _creatureSkill)
            {
                _creatureSkill = gameObject.GetComponent<CreatureSkill>();
            }
            return _creatureSkill;
        }

        public CreatureHealthGauge GetCreatureHealthGauge()
        {
            if (null == _creatureHealthGaugeScript)
            {
                _creatureHealthGaugeScript = gameObject.GetComponent<CreatureHealthGauge>();
            }
            return _creatureHealthGaugeScript;
        }

        public CreatureAttackArrow GetAttackArrow()
        {
            if (null == _creatureAttackArrow)
            {
                _creatureAttackArrow = gameObject.GetComponent<CreatureAttackArrow>();
            }
            return _creatureAttackArrow;
        }

        /// <summary>
        /// Each effect root is a named child of the attack arrow's jumpTransform, so
        /// CreatureAttackArrow must be present and have that transform set.
        /// </summary>
        public Transform GetEffectRoot()
        {
            if (null == _effectRoot)
            {
                _effectRoot = GetAttackArrow().jumpTransform.FindChild("EffectRoot");
            }
            return _effectRoot;
        }

        public Transform GetEffectRootRevive()
        {
            if (null == _effectRootRevive)
            {
                _effectRootRevive = GetAttackArrow().jumpTransform.FindChild("EffectRootRevive");
            }
            return _effectRootRevive;
        }

        public Transform GetEffectRootBuff()
        {
            if (null == _effectRootBuff)
            {
                _effectRootBuff = GetAttackArrow().jumpTransform.FindChild("EffectRootBuff");
            }
            return _effectRootBuff;
        }

        public Transform GetJumpTransform()
        {
            return GetAttackArrow().jumpTransform;
        }

        public Transform GetShadowTransform()
        {
            return GetAttackArrow().GetShadowTransform();
        }

        /// <summary>
        /// Unity's Destroy only takes effect at the end of the frame, so childCount stays the same
        /// during the loop and every child is visited.
        /// </summary>
        public void DestroyEffects()
        {
            for (int i = 0; i < GetEffectRoot().childCount; i++)
            {
                Destroy(GetEffectRoot().GetChild(i).gameObject);
            }
        }

        public void DestroyReviveEffects()
        {
            for(int i = 0 ; i < GetEffectRootRevive().childCount; i++)
            {
                Destroy(GetEffectRootRevive().GetChild(i).gameObject);
            }
        }

        public int GetAbilityIndex(SkillSecondaryType abilityType)
        {
            return GetCreatureAbility().GetAbilityId(abilityType);
        }

        /// <summary>
        /// Returns 0 while no UI gauge exists, for example for a big boss, whose
        /// CreatureHealthGauge skips creating a bar in Start.
        /// </summary>
        public float GetGaugeHp()
        {
            if(null == GetCreatureHealthGauge().uiHealthGauge)
            {
                return 0;
            }

            return GetCreatureHealthGauge().uiHealthGauge.currentHP;
        }

        public Transform GetGlobalCtrl() { return GetAttackArrow().GetGlobalCtrl(); }

        // 그래픽 상의 좌우 반전 여부(머지 전 코드 기준, 현재는 실제 위치 반전 기준으로 동작)
        public bool IsFlip()
        {
            return GetAttackArrow().IsFlip();
        }
        
        /// <summary>
        /// True only for CreatureType.BigBossNPC; the ternary is equivalent to the comparison
        /// alone.
        /// </summary>
        public bool IsBigBoss()
        {
            return creatureType == CreatureType.BigBossNPC ? true : false;
        }

        /// <summary>
        /// Only informs CreatureActivation; the tileIndexArray held by CreatureGameData is not
        /// changed here.
        /// </summary>
        public void SetCurrentTile(int tileId)
        {
            // Goes through the lazy getter, so the component is looked up on first use.
            GetCreatureActivation().SetTileIndex(tileId);
        }

        /// <summary>
        /// Current HP is carried over from the stored raid boss HP. The cap is recomputed from the
        /// table at the raid boss level with reinforce level 0, and hp is not clamped against it.
        /// </summary>
        public void SetRaidBigBossHp()
        {
            hp = GSingleton<StorageDungeon>.instance.raidBossHp;
            maxHP = TableCreature.GetCreatureHP(tableIndex, GSingleton<StorageDungeon>.instance.raidBossLevel, 0);
        }


        #region Direction
        
        // 반전된 방향으로 반환
        public int GetAttackDirCount(AttackDir attackDir)
        {
            // None, Max and anything outside them return a count of 0 instead of indexing the
            // array. Entries are already stored in flipped order by UpdateAttackDirection.
            if (attackDir <= AttackDir.None || attackDir >= AttackDir.Max) { return 0; }
            return attackDirArray[(int)attackDir];
        }
        
        /// <summary>
        /// Reads each direction's count from the direction table, from TopLeft up to but not
        /// including Max. When isFlip is set, the count goes into the slot of the mirrored
        /// direction, so readers can index by the displayed direction. Slots this loop never
        /// reaches keep their earlier values.
        /// </summary>
        public void UpdateAttackDirection(int attackDirTableIndex, bool isFlip)
        {
            int _dirValue = 0;
            AttackDir _dir = AttackDir.Start;

            for (AttackDir dir = AttackDir.TopLeft; dir < AttackDir.Max; dir++)
            {
                _dirValue = TableDirection.GetAttackDirectionCount(dir, attackDirTableIndex);
                // _dir is reset to the unflipped direction on each pass, so a flip from the
                // previous iteration never carries over.
                _dir = dir;
                if (isFlip) { _dir = TableDirection.GetFlipDirection(dir); }
                                
                attackDirArray[(int)_dir] = _dirValue;
            }
        }

        #endregion

        #region Retreat
        // 후퇴 시점에서 저장할 정보를 group으로 분리(모드마다 다를 수 있지만 대부분 이대로 사용할 수 있을 것)
        public Creature SwapCreatureGameData()
        {
            // Builds a fresh serializable Creature.
            Creature newCreature = new Creature();
            // Identity and level are taken straight from the CreatureData record, which matches
            // what the creatureId and tableIndex properties return.
            newCreature.creature_id = GetCreatureGameData().creatureData.creatureId;
            newCreature.creature_data_id = GetCreatureGameData().creatureData.tableIndex;
            // curLevelExp is a long; the cast keeps only the low 32 bits when the value exceeds
            // the int range.
            newCreature.exp = (int)GetCreatureGameData().creatureData.curLevelExp;
            // Saves the current battle HP from CreatureGameData, not any HP stored in
            // CreatureData.
            newCreature.hp = hp;
            newCreature.level = GetCreatureGameData().creatureData.level;
            // Only the first tile is saved, which for a big boss is the top-left tile of its 2x2
            // block.
            newCreature.position = tileIndexArray[0];
            
            CreatureSkill skill = GetCreatureskill();
            // The int cast drops any fractional part of the energy, e.g. 12.7 becomes 12.
            newCreature.skill_energy = (int)skill.skillEnergy;
            newCreature.skill_stack_count = skill.skillStackCount;
            
            newCreature.skill_level = GetCreatureGameData().creatureData.skillLevel;
            // plus_level receives the reinforce level.
            newCreature.plus_level = GetCreatureGameData().reinforceLevel;
            
            // Makes sure the list exists whether or not the Creature constructor creates one.
            if (newCreature.buff_list == null) { newCreature.buff_list = new List<Creature.Buff>(); }

            // Each active buff skill is saved with its remaining duration count.
            for (int i = 0; i < skill.buffSkills.Count; i++)
            {
                Creature.Buff newBuff = new Creature.Buff();
                newBuff.skill_data_id = skill.buffSkills[i].skillId;
                newBuff.duration = skill.buffSkills[i].durationCount;
                newCreature.buff_list.Add(newBuff);
            }
            
            // Abilities come from CreatureAbility's own list. A Revive ability is saved only while
            // its state is still Enable; every other ability is always saved. All are saved with
            // duration 0.
            CreatureAbility abilityScript = gameObject.GetComponent<CreatureAbility>();
            foreach (CreatureGameData.AbilityData ability in abilityScript.abilityDataList)
            {
                if (ability._abilityType == SkillSecondaryType.Revive)
                {
                    if (ability._abilityState == AbilityState.Enable)
                    {
                        Creature.Buff newBuff = new Creature.Buff();
                        newBuff.skill_data_id = ability._abilityIndex;
                        newBuff.duration = 0;
                        newCreature.buff_list.Add(newBuff);
                    }
                }
                else
                {
                    Creature.Buff newBuff = new Creature.Buff();
                    newBuff.skill_data_id = ability._abilityIndex;
                    newBuff.duration = 0;
                    newCreature.buff_list.Add(newBuff);
                }
            }

            // The caller receives a new object that shares no lists with this creature's
            // components.
            return newCreature;						
        }

        #endregion
    }
}
