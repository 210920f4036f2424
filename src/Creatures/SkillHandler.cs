/*
 * Resolves and applies creature skills on a row-major tile grid, where moving up one row subtracts
 * tileXCount and moving left subtracts one. The public Use* methods all go through RunSkill.
 * RunSkill swaps in the chained skill id for chain runs and then picks the active path or the
 * buff/debuff path from the primary type. Each path takes the tiles passed in, or works them out
 * from the range table, and picks creatures with FindSkillTargets. It then asks
 * GameHandler.direction to play effects and returns how long to wait. HP and stat changes happen
 * in ApplyActiveSkillTarget, AddBuffSkillValue, UpdateBuffSkillValue and ReleaseBuffSkillValue;
 * the release recomputes the amounts from the tables in order to reverse them. All shared state
 * lives in the GameHandler globals (gameData, direction, damage, dungon), so results depend on the
 * board at the moment of each call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{
    /// <summary>
    /// Holds no fields of its own, so every result comes from the skill and range tables plus the
    /// GameHandler globals as they are at the call.
    /// </summary>
    public static class SkillHandler
    {
        //------------Use Skills------------//
        public static float UseLeaderSkill(CreatureActivation attacker, int tileId, int skillId)
        {
            // Leader activation passes no target list and no cut-in, so the range is always worked
            // out from tileId. Note that this entry takes tileId before skillId, while the other
            // Use* methods take skillId first.
            return RunSkill(attacker, tileId, skillId, null, false, SkillRunType.Leader);
        }
    
        public static float UseSkill(CreatureActivation attacker, int skillId, int tileId, List<int> targetTileIds, bool isShowCutIn)
        {
            // The public signature takes skillId then tileId, but RunSkill takes tileId first, so
            // the arguments are swapped here on purpose. Keep that in mind when adding another
            // entry point.
            return RunSkill(attacker, tileId, skillId, targetTileIds, isShowCutIn, SkillRunType.Normal);
        }
    
        public static float UseChainSkill(CreatureActivation attacker, int skillId, int tileId, List<int> targetTileIds, bool isShowCutIn)
        {
            // Passes the triggering skill's id; RunSkill replaces it with the id from
            // TableCreatureSkill.GetChainedSkillNo, so the chained skill is the one that runs.
            return RunSkill(attacker, tileId, skillId, targetTileIds, isShowCutIn, SkillRunType.Chain);
        }
    
        public static float UseChainFieldSkill(CreatureActivation attacker, int skillId, int tileId, List<int> targetTileIds, bool isShowCutIn)
        {
            // Same chain lookup as UseChainSkill. The run type only matters to RunSkill's chain
            // check, because the effect call is chosen later from the skill's caster type.
            return RunSkill(attacker, tileId, skillId, targetTileIds, isShowCutIn, SkillRunType.ChainField);
        }
    
        public static float UseFieldSkill(int skillId, int tileId, List<int> targetTileIds, bool isShowCutIn)
        {
            // A field skill has no caster. The null caster reaches FindSkillTargets, which then
            // sets no team filter, and GetSkillRangeAndDirection, which then does not flip
            // directions.
            return RunSkill(null, tileId, skillId, targetTileIds, isShowCutIn, SkillRunType.Field);
        }
    
        /// <summary>
        /// Returns seconds the caller should wait for effects and damage text to finish; 0 means
        /// nothing ran or nothing needs waiting.
        /// </summary>
        private static float RunSkill(CreatureActivation attacker, int tileId, int skillId, List<int> targetTileIds, bool isShowCutIn, SkillRunType runType)
        {
            // -1 is the "no skill" id, so an empty slot costs no time.
            if (skillId == -1)
                return 0;
    
            // For Normal, Field and Leader runs the given id is used as is.
            int runSkillId = skillId;
            // Chain runs execute the skill chained to skillId rather than skillId itself. For
            // example, if skill 10 chains to 25, skill 25 is the one that runs, and a chain of -1
            // means the chain does nothing and takes no time.
            if (runType == SkillRunType.Chain || runType == SkillRunType.ChainField)
            {
                runSkillId = TableCreatureSkill.GetChainedSkillNo(skillId);
                if (runSkillId == -1)
                    return 0;
            }
    
            // Every later lookup uses runSkillId, so table data for a chain run comes from the
            // chained skill.
            SkillPrimaryType type = TableCreatureSkill.GetPrimaryType(runSkillId);
            float elapsedTime = 0f;
    
            // Primary types other than Active, Buff and Debuff match no case and return 0 without
            // any effect.
            switch (type)
            {
                case SkillPrimaryType.Active:
                    elapsedTime = RunActiveSkill(attacker, tileId, runSkillId, targetTileIds, isShowCutIn);
                    break;
                case SkillPrimaryType.Buff:
                case SkillPrimaryType.Debuff:
                    // Buff and Debuff share one path; the sign of each stat change is decided
                    // later in AddBuffSkillValue from the primary type.
                    elapsedTime = RunBuffSkill(attacker, tileId, runSkillId, targetTileIds, isShowCutIn);
                    break;
            }
    
            // For an Active skill this time includes effect playback and damage-text time, but
            // RunActiveSkill does not itself change any HP.
            return elapsedTime;
        }
    
        /// <summary>
        /// Starts the visual part of an active skill and returns the total wait. The caller is left
        /// to apply the values per target through ApplyActiveSkillTarget, which this method does
        /// not call.
        /// </summary>
        private static float RunActiveSkill(CreatureActivation caster, int tileId, int skillId, List<int> targetTileIds, bool isShowCutIn)
        {
            ActiveType point = TableCreatureSkill.GetActivePoint(skillId);
            SkillCasterType casterType = TableCreatureSkill.GetCaster(skillId);
            List<int> skillRangeTileIndexes = null;
            // A non-empty caller list wins. A null or empty list falls back to the range table, so
            // passing an empty list does not mean "hit nothing".
            if (targetTileIds != null && targetTileIds.Count > 0)
            {
                // The list is copied, so later changes to skillRangeTileIndexes here or in the
                // effect calls do not touch the caller's list.
                skillRangeTileIndexes = new List<int>(targetTileIds);
            }
            else
            {
                // Works out origin-plus-rays tiles, or every tile for a whole-board range,
                // filtered by team rules in IsSkillTargetTile.
                skillRangeTileIndexes = FindSkillRangeTileIndexes(caster, tileId, skillId);
            }
            // The tile list is narrowed to living, non-knocked-back creatures of the team the
            // skill aims at.
            List<CreatureActivation> skillTargetList = FindSkillTargets(caster, skillRangeTileIndexes, skillId);
    
            // Show effect

            float waitTime = 0f;
            // The caster type, not the run type, picks the effect call, so a Field-caster skill
            // used through UseSkill still gets the field effect.
            if(casterType == SkillCasterType.Field)
                GameHandler.direction.ShowFieldSkillEffect(caster, tileId, skillId, skillRangeTileIndexes, skillTargetList, isShowCutIn);
            else
                GameHandler.direction.ShowSkillEffect(caster, tileId, skillId, skillRangeTileIndexes, skillTargetList, isShowCutIn);
                
            // Times add up in sequence. For example, a cut-in of 1.0, an effect wait of 0.5 and a
            // damage print of 0.75 give a return of 2.25.
            if (isShowCutIn)
                waitTime += GameHandler.direction.skillCutInTime;
    
            // Wait all animation end
            waitTime += GetSkillEffectWaitTime(skillId, skillRangeTileIndexes, skillTargetList);
            // Passes the already computed tile list, which is non-null, so GetApplySkillValueTime
            // reuses it and only recomputes the targets.
            waitTime += GetApplySkillValueTime(caster, skillId, tileId, skillRangeTileIndexes);
            
            // The value is an upper bound that callers wait on; no timer is started here.
            return waitTime;
        }
    
        /// <summary>
        /// Same shape as RunActiveSkill, except that leader-activated buffs are applied at once
        /// with no effects and no wait.
        /// </summary>
        private static float RunBuffSkill(CreatureActivation caster, int tileId, int skillId, List<int> targetTileIds, bool isShowCutIn)
        {
            ActiveType activeType = TableCreatureSkill.GetActivePoint(skillId);
            SkillCasterType casterType = TableCreatureSkill.GetCaster(skillId);
            List<int> skillRangeTileIndexes = null;
            // Same rule as the active path: only a non-empty caller list overrides the range
            // lookup.
            if (targetTileIds != null && targetTileIds.Count > 0)
            {
                skillRangeTileIndexes = new List<int>(targetTileIds);
            }
            else
            {
                skillRangeTileIndexes = FindSkillRangeTileIndexes(caster, tileId, skillId);
            }

            float waitTime = 0f;
            // The team filter here is the caster's own side for Buff and the opposite side for
            // Debuff, or no filter when the caster is null.
            List<CreatureActivation> skillTargetList = FindSkillTargets(caster, skillRangeTileIndexes, skillId);
    
            // Leader skills return 0. They show no effect and change the stats at once for every
            // matching target.
            if (activeType == ActiveType.Leader)
            {
                for (int i = 0; i < skillTargetList.Count; i++)
                {
                    // The caster's skillLevel is read here, so the leader path needs a non-null
                    // caster.
                    skillTargetList[i].GetCreatureskill().ApplyLeaderSkill(skillId, caster.skillLevel);
                    // For a Leader skill AddBuffSkillValue writes into leaderBuffData and returns
                    // null, so no timed buff is registered.
                    AddBuffSkillValue(skillTargetList[i], skillId, caster.skillLevel);
                }
            }
            else
            {
                // Show effect
                if(casterType == SkillCasterType.Field)
                    GameHandler.direction.ShowFieldSkillEffect(caster, tileId, skillId, skillRangeTileIndexes, skillTargetList, isShowCutIn);
                else
                    GameHandler.direction.ShowSkillEffect(caster, tileId, skillId, skillRangeTileIndexes, skillTargetList, isShowCutIn);

                // Non-leader buffs and debuffs only play effects and report time here; their
                // values are applied elsewhere through AddBuffSkillValue.
                if (isShowCutIn)
                    waitTime += GameHandler.direction.skillCutInTime;

                // Wait all animation end
                waitTime += GetSkillEffectWaitTime(skillId, skillRangeTileIndexes, skillTargetList);
                // For buffs, the apply time comes from GetApplyBuffSkillTime, which is 1 for
                // DamageIncrease/DamageReduce, the DoT print time for DotValue, and 0 for the
                // other listed types.
                waitTime += GetApplySkillValueTime(caster, skillId, tileId, skillRangeTileIndexes);
            }
    
            return waitTime;
        }
        //------------Use Skills end------------//
    
    
        //------------Apply Skill Value------------//
        public static float ApplyActiveSkillTarget(CreatureActivation caster, int skillId, int skillLevel, int tileId, CreatureActivation target, int targetTileId)
        {
            // Works out and applies one target's share of an active skill and returns the
            // damage-text duration. It returns 0 for knockback, heals and unknown types.
            SkillSecondaryType type = TableCreatureSkill.GetSecondaryType(skillId);
            ElementalType skillElemental = TableCreatureSkill.GetElemental(skillId);
            // The multiplier comes from the skill's element against the target's element and
            // scales only the damage formulas, not heals.
            float correction = CreatureDamageBase.GetElementalRate(skillElemental, target.elemental);
    
            float value = 0f;
            float elapsedTime = 0f;
    
            // Damage order is: table value, times element rate, minus defense, times (1 - damage
            // reduce), plus a level bonus. For example, 100 × 1.5 = 150, minus 30 defense gives
            // 120, times (1 - 0.25) gives 90, and at level 3 with an increase of 5 the result is
            // 90 + 10 = 100.
            if (type == SkillSecondaryType.DamageValue)
            {
                value = TableCreatureSkill.GetResultByValue(skillId);
                value *= correction;
                // Defense is subtracted after the element rate, so a strong element multiplier is
                // not scaled down by defense.
                value -= target.defense;
                // The leader damage-reduce fraction is applied before the level bonus, so the
                // bonus is never reduced.
                value *= (1.0f - target.leaderBuffData._damageReduce);
                // Level 1 adds nothing; each level above 1 adds one increase step.
                value += (skillLevel - 1) * TableCreatureSkill.GetIncreaseValue(skillId);
                // Truncation decides the floor. A value of 0.7 or any negative result becomes 1,
                // but 1.5 stays 1.5 and is dealt and printed as a fraction.
                if ((int)value <= 0) value = 1;
    
                target.DecreaseHP(value);
                target.UnderAttackBySkill(caster, skillId);
                // A big boss covers several tiles, so its damage text is placed at the tile
                // position for targetTileId instead of its transform.
                if (target.creatureType == CreatureType.BigBossNPC)
                {
                    // 0.75f is the same factor GetApplyActiveSkillTime passes to
                    // GetPrintSkillDamageTime, so the precomputed wait matches this print.
                    elapsedTime += GameHandler.damage.PrintSkillDamage(skillId, GameHandler.gameData.GetTilePos(targetTileId), value, 0.75f);
                }
                else
                {
                    elapsedTime += GameHandler.damage.PrintSkillDamage(skillId, target.transform.position, value, 0.75f);
                }
            }
            else if (type == SkillSecondaryType.DamageMulti)
            {
                // This type scales from the caster's attack. With a null caster, as with field
                // skills, nothing is dealt and no time is returned.
                if (null != caster)
                {
                    // Example: attack 50 × multi 2.0 = 100, which then goes through the same
                    // element, defense, reduce, level bonus and minimum-1 steps as DamageValue.
                    value = caster.attack * TableCreatureSkill.GetResultByMulti(skillId);
                    value *= correction;
                    value -= target.defense;
                    value *= (1.0f - target.leaderBuffData._damageReduce);
                    value += (skillLevel - 1) * TableCreatureSkill.GetIncreaseValue(skillId);
                    if ((int)value <= 0) value = 1;
    
                    target.DecreaseHP(value);
                    target.UnderAttackBySkill(caster, skillId);
                    if (target.creatureType == CreatureType.BigBossNPC)
                    {
                        elapsedTime += GameHandler.damage.PrintSkillDamage(skillId, GameHandler.gameData.GetTilePos(targetTileId), value, 0.75f);
                    }
                    else
                    {
                        elapsedTime += GameHandler.damage.PrintSkillDamage(skillId, target.transform.position, value, 0.75f);
                    }
                }
            }
            else if (type == SkillSecondaryType.KnockBack)
            {
                // Knockback changes no HP. It finds which ray of the skill's range reaches the
                // target, then pushes the target one tile further along that ray.
                int knockBackTile = -1;
                // The caster's team decides whether the range directions are flipped, so the found
                // direction matches the rays the skill was aimed with.
                Dictionary<AttackDir, int> dir = GetSkillRangeAndDirection(caster, TableCreatureSkill.GetRange(skillId));
                AttackDir AttackDir = AttackDir.Start;
                // tileId is the ray origin. If the target's first tile lies on no ray, Start is
                // returned and any free neighbour becomes a candidate.
                AttackDir = GetSkillDirection(target, tileId, dir);
                // Only the first entry of tileIndexArray is used, so a multi-tile creature is
                // pushed from that tile.
                knockBackTile = FindKnockbackTileIndex(target.tileIndexArray[0], AttackDir);
                target.Knockback(knockBackTile, AttackDir, skillId);
            }
            else if(TableCreatureSkill.GetSecondaryType(skillId) == SkillSecondaryType.HealValue)
            {
                // A flat heal with a level bonus; it ignores element, defense and damage reduce.
                value = TableCreatureSkill.GetResultByValue(skillId);
                value += (skillLevel - 1) * TableCreatureSkill.GetIncreaseValue(skillId);
                target.IncreaseHP(value);
            }
            else if(TableCreatureSkill.GetSecondaryType(skillId) == SkillSecondaryType.HealRatio)
            {
                // The heal is a ratio of the target's maxHP, and the level bonus is then added as
                // a flat amount.
                value = TableCreatureSkill.GetResultHealRatio(skillId, target.maxHP);
                value += (skillLevel - 1) * TableCreatureSkill.GetIncreaseRatio(skillId);
                target.IncreaseHP(value);
            }
    
            // The camera shakes only for whole-board damage skills. This method runs once per
            // target, so it asks for one shake per target hit.
            if (TableRange.GetWhole(TableCreatureSkill.GetRange(skillId)) == 1)
            {
                if (type == SkillSecondaryType.DamageMulti
                    || type == SkillSecondaryType.DamageValue)
                {
                    GameHandler.direction.ProduceShakeCamera(CameraShakeType.NormalAttack, 0, 0, 1.0f, iTween.LoopType.none);
                }
            }
    
            // Heal and knockback leave this at 0, so callers get their timing from
            // GetApplyActiveSkillTime instead.
            return elapsedTime;
        }
    
        /// <summary>
        /// Works out a buff or debuff's stat deltas into locals, then adds them for Buff or
        /// subtracts them for Debuff. They go into leaderBuffData for leader skills and into
        /// buffData otherwise. Non-leader skills are also registered as a timed buff, which is
        /// returned.
        /// </summary>
        public static BuffSkill AddBuffSkillValue(CreatureActivation target, int skillId, int skillLevel)
        {
            float attackData = 0f;
            float criticalData = 0f;
            float defenseData = 0f;
            float hpData = 0f;
            float hotData = 0f;
            float damageIncreaseData = 0f;
            int activeCombo = 0;
            float damageReduceData = 0f;
    
            // The game data is read before the null check below, so target must be non-null on
            // entry.
            CreatureGameData gameData = target.GetCreatureGameData();
            
            if (target!=null)
            {
                // activeCombo starts at the target's current value so that writing it back later
                // leaves it unchanged unless DamageIncrease sets a new one.
                activeCombo = target.GetCreatureskill().activeCombo;
            }
    
            // Each case fills only the locals for its stat; all other deltas stay 0, so the shared
            // apply code below is a no-op for them.
            switch (TableCreatureSkill.GetSecondaryType(skillId))
            {
                // AllStat raises attack, defense and max HP by a ratio of the base stats. The
                // level term is added as a flat amount to each, not multiplied by the base.
                case SkillSecondaryType.AllStat:
                    attackData += TableCreatureSkill.GetResultByRatio(skillId, gameData.baseAttack);
                    defenseData += TableCreatureSkill.GetResultByRatio(skillId, gameData.baseDefense);
                    hpData += TableCreatureSkill.GetResultByRatio(skillId, gameData.baseHp);
                    attackData += (skillLevel - 1) * TableCreatureSkill.GetIncreaseRatio(skillId);
                    defenseData += (skillLevel - 1) * TableCreatureSkill.GetIncreaseRatio(skillId);
                    hpData += (skillLevel - 1) * TableCreatureSkill.GetIncreaseRatio(skillId);
                    // The HP added to the maximum is also given as a heal, so current HP rises by
                    // the same amount as max HP.
                    hotData += hpData;
                    break;
                case SkillSecondaryType.AtkRatio:
                    attackData += TableCreatureSkill.GetResultByRatio(skillId, gameData.baseAttack);
                    attackData += (skillLevel - 1) * TableCreatureSkill.GetIncreaseRatio(skillId);
                    break;
                // The critical delta is truncated to int when applied, so for example 4.8 adds 4.
                case SkillSecondaryType.CriticalRatio:
                    criticalData += TableCreatureSkill.GetResultByRatio(skillId, gameData.baseCritical);
                    criticalData += (skillLevel - 1) * TableCreatureSkill.GetIncreaseRatio(skillId);
                    break;
                // No delta is worked out, so only the bookkeeping and registration below take
                // effect.
                case SkillSecondaryType.CriticalDamage:
                    break;
                case SkillSecondaryType.DefValue:
                    defenseData += TableCreatureSkill.GetResultByValue(skillId);
                    defenseData += (skillLevel - 1) * TableCreatureSkill.GetIncreaseValue(skillId);
                    break;
                case SkillSecondaryType.HotValue:
                    hotData += TableCreatureSkill.GetResultByValue(skillId);
                    hotData += (skillLevel - 1) * TableCreatureSkill.GetIncreaseValue(skillId);
                    break;
                case SkillSecondaryType.HotRatio:
                    hotData += TableCreatureSkill.GetResultHealRatio(skillId, gameData.baseHp);
                    hotData += (skillLevel - 1) * TableCreatureSkill.GetIncreaseRatio(skillId);
                    break;
                // An opening DoT hit: the same element, defense and reduce formula as direct
                // damage, but with no minimum-1 floor. The amount is printed here and subtracted
                // later through DecreaseHP for a non-leader debuff.
                case SkillSecondaryType.DotValue:
                    ElementalType skillElemental = TableCreatureSkill.GetElemental(skillId);
                    float correction = CreatureDamageBase.GetElementalRate(skillElemental, target.elemental);
    
                    // The value goes into hotData because the apply code below uses hotData as the
                    // HP change: a heal for Buff and damage for Debuff.
                    hotData += TableCreatureSkill.GetResultByValue(skillId);
                    hotData *= correction;
                    hotData -= target.defense;
                    hotData *= (1.0f - target.leaderBuffData._damageReduce);
                    hotData += (skillLevel - 1) * TableCreatureSkill.GetIncreaseValue(skillId);
    
                    // A null attacker is passed, since this hit is not tied to a caster.
                    target.UnderAttackBySkill(null, skillId);
                    GameHandler.damage.PrintSkillDamage(skillId, target.transform.position, hotData, 0.5f);
                    break;
                // Status effects are applied straight away, before the IsApplyableBuffSkill check,
                // so they take hold even when the stat branch below is skipped.
                case SkillSecondaryType.Bind:
                    target.Bind();
                    break;
                case SkillSecondaryType.Stun:
                    target.Stun();
                    break;
                case SkillSecondaryType.Disarmament:
                    target.Disarmament();
                    break;
                // Sets a combo count from the table, replacing the target's current activeCombo
                // when it is written back below.
                case SkillSecondaryType.DamageIncrease:
                    damageIncreaseData = TableCreatureSkill.GetMulti(skillId);
                    damageIncreaseData += (skillLevel - 1) * TableCreatureSkill.GetIncreaseMulti(skillId);
                    // Unlike the other cases this overwrites activeCombo instead of adding to it.
                    activeCombo = TableCreatureSkill.GetActiveCombo(skillId);
                    break;
                case SkillSecondaryType.DamageReduce:
                    // This is a fraction that ApplyActiveSkillTarget and the DoT use as (1 -
                    // value), so a total of 1 would cancel all of that damage.
                    damageReduceData = TableCreatureSkill.GetRatio(skillId);
                    damageReduceData += (skillLevel - 1) * TableCreatureSkill.GetIncreaseRatio(skillId);
                    break;
            }
    
            // The primary type picks the sign. Types other than Buff and Debuff change no stats
            // but can still be registered below.
            SkillPrimaryType primaryType = TableCreatureSkill.GetPrimaryType(skillId);
            if (primaryType == SkillPrimaryType.Buff)
            {
                // Leader buffs go into leaderBuffData with no IsApplyableBuffSkill check; the heal
                // only runs when positive.
                if (TableCreatureSkill.GetActivePoint(skillId) == ActiveType.Leader)
                {
                    // Leader buff skill
                    gameData.leaderBuffData._attack += attackData;
                    // The cast drops the fraction, and ReleaseBuffSkillValue casts the same way,
                    // so an add and its release cancel.
                    gameData.leaderBuffData._critical += (int)criticalData;
                    gameData.leaderBuffData._defense += defenseData;
                    gameData.leaderBuffData._damageIncrease += damageIncreaseData;
                    gameData.leaderBuffData._damageReduce += damageReduceData;
                    // Max HP is raised and the gauge refreshed before IncreaseHP, so the heal is
                    // applied against the new maximum.
                    gameData.maxHP += hpData;
                    target.GetCreatureskill().activeCombo = activeCombo;
                    target.UpdateHealthGaugeMaxHP();
    
                    if (hotData > 0)
                    {
                        target.IncreaseHP(hotData);
                    }
                }
                else if (target.GetCreatureskill().IsApplyableBuffSkill(skillId) == true)
                {
                    // Buff skill
                    gameData.buffData._attack += attackData;
                    // Non-leader buffs only change stats when IsApplyableBuffSkill allows it;
                    // otherwise this block is skipped, but the skill is still registered at the
                    // end.
                    gameData.buffData._critical += (int)criticalData;
                    gameData.buffData._defense += defenseData;
                    gameData.buffData._damageIncrease += damageIncreaseData;
                    gameData.buffData._damageReduce += damageReduceData;
                    gameData.maxHP += hpData;
                    target.GetCreatureskill().activeCombo = activeCombo;
                    target.UpdateHealthGaugeMaxHP();
    
                    // Called even when hotData is 0, for example for AtkRatio, so IncreaseHP
                    // receives 0 for the buff types that have no heal.
                    target.IncreaseHP(hotData);
                }
            }
            else if (primaryType == SkillPrimaryType.Debuff)
            {
                // A leader debuff only lowers stats and max HP. It does not refresh the gauge and
                // does not deal the DoT amount.
                if (TableCreatureSkill.GetActivePoint(skillId) == ActiveType.Leader)
                {
                    // These are exact mirrors of the buff additions, so the same skill as Buff and
                    // as Debuff move the stats by equal and opposite amounts.
                    gameData.leaderBuffData._attack -= attackData;
                    gameData.leaderBuffData._critical -= (int)criticalData;
                    gameData.leaderBuffData._defense -= defenseData;
                    gameData.leaderBuffData._damageIncrease -= damageIncreaseData;
                    gameData.leaderBuffData._damageReduce -= damageReduceData;
                    gameData.maxHP -= hpData;
                    // The combo count is written for debuffs too, so a DamageIncrease debuff still
                    // replaces activeCombo with the table value.
                    target.GetCreatureskill().activeCombo = activeCombo;
                }
                else if( target.GetCreatureskill().IsApplyableBuffSkill(skillId) == true )
                {
                    // Non-leader debuffs are gated by IsApplyableBuffSkill, just like non-leader
                    // buffs.
                    gameData.buffData._attack -= attackData;
                    gameData.buffData._critical -= (int)criticalData;
                    gameData.buffData._defense -= defenseData;
                    gameData.buffData._damageIncrease -= damageIncreaseData;
                    gameData.buffData._damageReduce -= damageReduceData;
                    gameData.maxHP -= hpData;
                    target.GetCreatureskill().activeCombo = activeCombo;
    
                    // The gauge is refreshed after max HP is lowered and before damage is dealt.
                    target.UpdateHealthGaugeMaxHP();
                    // hotData holds the opening DoT hit for DotValue, or the AllStat HP amount,
                    // and is dealt as damage here; for other types it is 0.
                    target.DecreaseHP(hotData);
                }
            }
            
            // Every non-leader skill is registered through AddBuffSkill, whether or not the stat
            // branch above ran. The returned BuffSkill is what the caller tracks.
            if (TableCreatureSkill.GetActivePoint(skillId) != ActiveType.Leader)
                return target.GetCreatureskill().AddBuffSkill(skillId, skillLevel);
    
            // Leader skills are not registered as timed buffs; their changes stay in
            // leaderBuffData until ReleaseBuffSkillValue is called with isLeaderSkill.
            return null;
        }
    
        // 버프 되어지는 동안에 계속 걸려있으면 하는 효과
        public static bool UpdateBuffSkillValue(CreatureActivation target, int skillId, int skillLevel, bool isLeaderSkill)
        {
            // Applies one periodic tick and returns true only for HotValue, HotRatio and DotValue.
            // Other types return false with a 0 HP change, though the Increase/Decrease call below
            // still runs.
            float hpData = 0f;
            bool isOvertime = false;
    
            // HotRatio reads baseHp fresh on each tick, so a change to the base stat changes later
            // ticks.
            CreatureGameData gameData = target.GetCreatureGameData();
    
            // Only the three over-time types are handled; the stat buffs were applied once in
            // AddBuffSkillValue and have nothing to do per tick.
            switch (TableCreatureSkill.GetSecondaryType(skillId))
            {
                // Example: a table value of 20 at level 3 with an increase of 5 heals 30 per tick.
                case SkillSecondaryType.HotValue:
                    hpData += TableCreatureSkill.GetResultByValue(skillId);
                    hpData += (skillLevel - 1) * TableCreatureSkill.GetIncreaseValue(skillId);
                    isOvertime = true;
                    break;
                case SkillSecondaryType.HotRatio:
                    hpData += TableCreatureSkill.GetResultHealRatio(skillId, gameData.baseHp);
                    hpData += (skillLevel - 1) * TableCreatureSkill.GetIncreaseRatio(skillId);
                    isOvertime = true;
                    break;
                // Worked out again each tick from the target's current defense and damage reduce,
                // so a defense buff that lands mid-duration lowers the later ticks.
                case SkillSecondaryType.DotValue:
                    ElementalType skillElemental = TableCreatureSkill.GetElemental(skillId);
                    float correction = CreatureDamageBase.GetElementalRate(skillElemental, target.elemental);
    
                    // Same formula as the opening hit in AddBuffSkillValue, so the first tick
                    // matches that hit when no stats have changed.
                    hpData += TableCreatureSkill.GetResultByValue(skillId);
                    hpData *= correction;
                    // There is no minimum-1 floor here, unlike direct skill damage.
                    hpData -= target.defense;
                    hpData *= (1.0f - target.leaderBuffData._damageReduce);
                    hpData += (skillLevel - 1) * TableCreatureSkill.GetIncreaseValue(skillId);
    
                    target.UnderAttackBySkill(null, skillId);
                    GameHandler.damage.PrintSkillDamage(skillId, target.transform.position, hpData, 0.5f);
                    isOvertime = true;
                    break;
            }
    
            SkillPrimaryType primaryType = TableCreatureSkill.GetPrimaryType(skillId);
            // The primary type picks the direction: Buff heals and Debuff damages. So a DotValue
            // skill must be a Debuff to hurt.
            if (primaryType == SkillPrimaryType.Buff)
            {
                target.IncreaseHP(hpData);
            }
            else if (primaryType == SkillPrimaryType.Debuff)
            {
                target.DecreaseHP(hpData);
            }
    
            // Callers can use false to tell that the skill has no over-time part.
            return isOvertime;
        }
        //------------Apply Skill Value end------------//
    
    
        //------------Get elapsed time for targeting------------//
        /**
         * LaserAttack(bullet, laser) : inner trace + duration
         * Plot : (enter time) * (target count)
         * Stem/Missile/Fall : created time + duration
         * Beam : inner trace + serize + enter time
         * WideRandom : created time + duration
         * WideOnce : duration
         *
         * Target : time * count
         * Tile : time * count (여러 위치에 생성되어지는 효과)
         * WideRandom : time * count (랜덤이 몇번 일어나는가)
         * WideOnce : time (이펙트 한번만 지속)
         */
        public static float GetSkillEffectWaitTime(int skillId, List<int> tileIds, List<CreatureActivation> targets)
        {
            // Estimates how long the main effect and any after-effect play. A serial spray shows
            // one effect per item, each skillSerialDelay apart, so n items need n - 1 delays plus
            // one effect duration.
            float elapsedTime = 0f;
            // The target type decides what is counted: creatures for Target, tiles for Tile, and
            // positions in direction.posArray for WideRandom.
            EffectTargetType targetType = TableCreatureSkill.GetActiveEffectTarget(skillId);
            switch (targetType)
            {
                case EffectTargetType.None:
                    break;
                case EffectTargetType.Target:
                    // Example: 4 targets, a serial delay of 0.2 and an effect time of 1.0 give 3 ×
                    // 0.2 + 1.0 = 1.6. A non-serial spray gives just 1.0.
                    if (TableCreatureSkill.GetActiveEffectSpray(skillId) == EffectSprayType.Serial)
                    {
                        elapsedTime += (targets.Count-1) * GameHandler.direction.skillSerialDelay;
                    }
                    break;
                case EffectTargetType.Tile:
                    if (TableCreatureSkill.GetActiveEffectSpray(skillId) == EffectSprayType.Serial)
                    {
                        elapsedTime += (tileIds.Count-1) * GameHandler.direction.skillSerialDelay;
                    }
                    break;
                case EffectTargetType.WideRandom:
                    if (TableCreatureSkill.GetActiveEffectSpray(skillId) == EffectSprayType.Serial)
                    {
                        // Reads direction.posArray as it is at call time; in RunActiveSkill and
                        // RunBuffSkill that is after the effect call has run.
                        elapsedTime += (GameHandler.direction.posArray.Count - 1) * GameHandler.direction.skillSerialDelay;
                    }
                    break;
                case EffectTargetType.WideOnce:
                    break;
            }
            // The effect duration is added once for any target type but None, including WideOnce,
            // which has no serial part.
            if (targetType != EffectTargetType.None)
                elapsedTime += TableCreatureSkill.GetActiveEffectTime(skillId);
            
            // The after-effect is counted only when at least one creature is targeted, since it
            // has nothing to play on otherwise.
            targetType = TableCreatureSkill.GetAfterEffectTarget(skillId);
            if (targetType != EffectTargetType.None && targets.Count > 0)
            {
                elapsedTime += TableCreatureSkill.GetAfterEffectTime(skillId);
            }
            
            // This covers visuals only; damage-text and knockback time come from
            // GetApplySkillValueTime.
            return elapsedTime;
        }
    
        public static float GetApplySkillValueTime(CreatureActivation caster, int skillId, int tileId, List<int> targetTileIds)
        {
            // Returns how long applying values to targets will take, or 0 when no creature is in
            // range.
            float time = 0;
            List<int> skillRangeTileIndexes = null;
            // Only null triggers a range lookup. An empty non-null list stays empty here, whereas
            // the Run* methods treat an empty list as "look it up".
            if(targetTileIds != null)
            {
                skillRangeTileIndexes = new List<int>();
                skillRangeTileIndexes.AddRange(targetTileIds);
            }
            else
            {
                // With no tile list given, the range is worked out again from caster, tile and
                // skill, so the board state at this call decides it.
                skillRangeTileIndexes = FindSkillRangeTileIndexes(caster, tileId, skillId);
            }
            // Targets are filtered again here rather than passed in, so a creature that left or
            // died since the effect started is not counted.
            List<CreatureActivation> skillTargetList = FindSkillTargets(caster, skillRangeTileIndexes, skillId);
    
            SkillPrimaryType primaryType = TableCreatureSkill.GetPrimaryType(skillId);
            // Active skills use damage-print or knockback time; buffs and debuffs use
            // GetApplyBuffSkillTime.
            switch (primaryType)
            {
                case SkillPrimaryType.Active:
                    time = GetApplyActiveSkillValueTime(skillId, skillRangeTileIndexes, skillTargetList.Count);
                    break;
                case SkillPrimaryType.Buff:
                case SkillPrimaryType.Debuff:
                    time = GetApplyBuffSkillValue(skillId, skillTargetList.Count);
                    break;
            }
    
            // Forces 0 when nobody is hit. The helpers already check the count, so this also
            // covers primary types the switch does not match.
            if (skillTargetList.Count == 0)
                time = 0;
    
            return time;
        }
    
        /// <summary>
        /// 스킬에 따른 애니메이션 종료 이후 스킬 타겟에 데미지를 입혀지는 시간을 반환한다.
        /// 스킬위치(range) / skillRangeTileIndexes.Count
        //  스킬타겟(target) / skillTargetList.Count
        /// </summary>
        private static float GetApplyActiveSkillValueTime(int skillId, List<int> tileIds, int targetCount)
        {
            // The time does not grow with the target count; the count only decides between 0 and
            // one duration. The tile list is not read.
            float time = 0f;
            if (targetCount > 0)
            {
                time += GetApplyActiveSkillTime(skillId);
            }
            return time;
        }
    
        /// <summary>
        /// 버프, 디버프 스킬에 따른 애니메이션 종료 이후 스킬 타겟에 데미지를 입혀지는 시간을 반환한다.
        /// 스킬위치(range) / skillRangeTileIndexes.Count
        /// 스킬타겟(target) / skillTargetList.Count
        /// </summary>
        private static float GetApplyBuffSkillValue(int skillId, int targetCount)
        {
            // No targets means no value is applied, so there is nothing to wait for.
            if (targetCount == 0)
                return 0;
    
            return GetApplyBuffSkillTime(skillId);
        }
        
        public static float GetApplyActiveSkillTime(int skillId)
        {
            // One duration per skill, chosen by secondary type; heals and unknown types give 0.
            SkillSecondaryType type = TableCreatureSkill.GetSecondaryType(skillId);
            float value = 0f;
    
            // Both damage types print text with factor 0.75f, matching the PrintSkillDamage calls
            // in ApplyActiveSkillTarget.
            if (type == SkillSecondaryType.DamageValue 
                || type == SkillSecondaryType.DamageMulti)
            {
                value += GameHandler.damage.GetPrintSkillDamageTime(skillId, 0.75f);
            }
            else if (type == SkillSecondaryType.KnockBack)
            {
                // Knockback waits for the fixed move animation time set on the direction object.
                value += GameHandler.direction.knockbackTime;
            }
    
            return value;
        }
        
        public static float GetApplyBuffSkillTime(int skillId)
        {
            // Only DamageIncrease, DamageReduce and DotValue take time; any type not listed, such
            // as Stun or Disarmament, falls out with 0.
            float value = 0f;
            switch (TableCreatureSkill.GetSecondaryType(skillId))
            {
                case SkillSecondaryType.AllStat:
                case SkillSecondaryType.AtkRatio:
                case SkillSecondaryType.CriticalRatio:
                case SkillSecondaryType.CriticalDamage:
                case SkillSecondaryType.DefValue:
                case SkillSecondaryType.HotValue:
                case SkillSecondaryType.HotRatio:
                case SkillSecondaryType.Bind:
                    break;
                case SkillSecondaryType.DamageIncrease:
                case SkillSecondaryType.DamageReduce:
                    // Adds exactly 1.0 second, a fixed value rather than one read from a table.
                    ++value;
                    break;
                case SkillSecondaryType.DotValue:
                    // Uses 0.5f, the same factor as the DoT PrintSkillDamage calls, so the wait
                    // matches the opening DoT hit.
                    value += GameHandler.damage.GetPrintSkillDamageTime(skillId, 0.5f);
                    break;
            }
            return value;
        }
        //------------Get elapsed time for targeting end------------//
    
    
        //------------Release Effect------------//
        public static void ReleaseBuffSkillValue(CreatureActivation target, int skillId, int skillLevel, bool isLeaderSkill)
        {
            // Undoes a buff or debuff by working out the same amounts as AddBuffSkillValue again
            // and applying them with the opposite sign. It uses the current base stats and the
            // skillLevel passed in, so those must match what was used when the skill was added for
            // the totals to return exactly.
            float attackData = 0f;
            float damageIncreaseData = 0f;
            float damageReduceData = 0f;
            float criticalData = 0f;
            float defenseData = 0f;
            float hpData = 0f;
            float hotData = 0f;
            float dotData = 0f;
    
            // The stored deltas are not read back; every amount comes again from the tables and
            // the base stats as they are now.
            CreatureGameData gameData = target.GetCreatureGameData();
            
            // HotValue, HotRatio and DotValue release nothing: their ticks already ran, and the
            // locals stay 0.
            switch (TableCreatureSkill.GetSecondaryType(skillId))
            {
                // This has the same formula as AllStat in AddBuffSkillValue. The HP amount is also
                // removed from current HP below, taking back the heal that came with the buff.
                case SkillSecondaryType.AllStat:
                    attackData += TableCreatureSkill.GetResultByRatio(skillId, gameData.baseAttack);
                    defenseData += TableCreatureSkill.GetResultByRatio(skillId, gameData.baseDefense);
                    hpData += TableCreatureSkill.GetResultByRatio(skillId, gameData.baseHp);
                    attackData += (skillLevel - 1) * TableCreatureSkill.GetIncreaseRatio(skillId);
                    defenseData += (skillLevel - 1) * TableCreatureSkill.GetIncreaseRatio(skillId);
                    hpData += (skillLevel - 1) * TableCreatureSkill.GetIncreaseRatio(skillId);
                    hotData += hpData;
                    break;
                case SkillSecondaryType.AtkRatio:
                    attackData += TableCreatureSkill.GetResultByRatio(skillId, gameData.baseAttack);
                    attackData += (skillLevel - 1) * TableCreatureSkill.GetIncreaseRatio(skillId);
                    break;
                case SkillSecondaryType.CriticalRatio:
                    criticalData += TableCreatureSkill.GetResultByRatio(skillId, gameData.baseCritical);
                    criticalData += (skillLevel - 1) * TableCreatureSkill.GetIncreaseRatio(skillId);
                    break;
                case SkillSecondaryType.DefValue:
                    defenseData += TableCreatureSkill.GetResultByValue(skillId);
                    defenseData += (skillLevel - 1) * TableCreatureSkill.GetIncreaseValue(skillId);
                    break;
                case SkillSecondaryType.HotValue:
                    // Set to 0 so the final Decrease/Increase calls leave HP alone for over-time
                    // skills.
                    hotData = 0f;
                    break;
                case SkillSecondaryType.HotRatio:
                    hotData = 0f;
                    break;
                case SkillSecondaryType.DotValue:
                    dotData = 0f;
                    break;
                case SkillSecondaryType.Bind:
                case SkillSecondaryType.Disarmament:
                case SkillSecondaryType.Stun:
                    // All three status types share one release call, so each of them ends the same
                    // way.
                    target.ReleaseSituation();
                    break;
                case SkillSecondaryType.DamageIncrease:
                    // DamageIncrease and DamageReduce are undone here for leader skills. For other
                    // skills the amount is undone from buffData below.
                    if (isLeaderSkill)
                    {
                        // The leader case works on target.leaderBuffData directly, whereas
                        // AddBuffSkillValue went through GetCreatureGameData().leaderBuffData.
                        target.leaderBuffData._damageIncrease -= TableCreatureSkill.GetMulti(skillId) + (skillLevel - 1) * TableCreatureSkill.GetIncreaseMulti(skillId);
                        // The combo count is subtracted by the table value here, whereas
                        // AddBuffSkillValue assigned it.
                        target.GetCreatureskill().activeCombo -= TableCreatureSkill.GetActiveCombo(skillId);
                    }
                    else
                    {
                        // The non-leader amount is kept in a local and removed from buffData
                        // below, together with the other deltas.
                        damageIncreaseData += TableCreatureSkill.GetMulti(skillId) + (skillLevel - 1) * TableCreatureSkill.GetIncreaseMulti(skillId);
                    }
                    break;
                case SkillSecondaryType.DamageReduce:
                    if(isLeaderSkill)
                    {
                        // Removes the same ratio plus level term that AddBuffSkillValue added for
                        // a leader DamageReduce.
                        target.leaderBuffData._damageReduce -= TableCreatureSkill.GetRatio(skillId) + (skillLevel - 1) * TableCreatureSkill.GetIncreaseRatio(skillId);
                    }
                    else
                    {
                        damageReduceData += TableCreatureSkill.GetRatio(skillId) + (skillLevel - 1) * TableCreatureSkill.GetIncreaseRatio(skillId);
                    }
                    break;
            }
    
            SkillPrimaryType primaryType = TableCreatureSkill.GetPrimaryType(skillId);
            // The primary type picks the sign again: a released Buff subtracts and a released
            // Debuff adds back.
            if (primaryType == SkillPrimaryType.Buff)
            {
                // The leader branch leaves _damageIncrease and _damageReduce alone because the
                // switch above already handled them for leader skills.
                if (isLeaderSkill)
                {
                    gameData.leaderBuffData._attack -= attackData;
                    gameData.leaderBuffData._critical -= (int)criticalData;
                    gameData.leaderBuffData._defense -= defenseData;
                    gameData.maxHP -= hpData;
                }
                else
                {
                    // The critical value is cast to int just as in AddBuffSkillValue, so the
                    // truncated amount added earlier is the amount removed.
                    gameData.buffData._attack -= attackData;
                    gameData.buffData._critical -= (int)criticalData;
                    gameData.buffData._defense -= defenseData;
                    gameData.buffData._damageIncrease -= damageIncreaseData;
                    gameData.buffData._damageReduce -= damageReduceData;
                    gameData.maxHP -= hpData;
                }
                // Max HP is lowered and the gauge refreshed before current HP is reduced by the
                // AllStat HP amount.
                target.UpdateHealthGaugeMaxHP();
                // hotData is non-zero only for AllStat here; for other types this is
                // DecreaseHP(0).
                target.DecreaseHP(hotData);
            }
            else if (primaryType == SkillPrimaryType.Debuff)
            {
                // A released leader debuff adds the stats and max HP back but, unlike the
                // non-leader path in AddBuffSkillValue, the adding side never changed the gauge.
                if (isLeaderSkill)
                {
                    gameData.leaderBuffData._attack += attackData;
                    gameData.leaderBuffData._critical += (int)criticalData;
                    gameData.leaderBuffData._defense += defenseData;
                    gameData.maxHP += hpData;
                }
                else
                {
                    gameData.buffData._attack += attackData;
                    gameData.buffData._critical += (int)criticalData;
                    gameData.buffData._defense += defenseData;
                    gameData.buffData._damageIncrease += damageIncreaseData;
                    gameData.buffData._damageReduce += damageReduceData;
                    gameData.maxHP += hpData;
                }
                target.UpdateHealthGaugeMaxHP();
                // Gives back the AllStat HP amount removed by the debuff. dotData is only ever set
                // to 0 in this method, so the next call deals nothing.
                target.IncreaseHP(hotData);
                target.DecreaseHP(dotData);
            }
        }
        //------------Release Effect end------------//
    
    
        //------------Search Skill Target tile and creature------------//
        public static List<CreatureActivation> FindSkillTargets(CreatureActivation caster, List<int> targetTileIds, int skillId)
        {
            // Builds targets in tile order, with a big boss appended once at the end. The team
            // filter comes from the caster and the skill type, and leader or dungeon skills are
            // then filtered by element and race.
            List<CreatureActivation> skillTargetList = new List<CreatureActivation>();
            CreatureActivation bigboss = null;
            Tile tileInfo = null;
            TeamEnum targetTeam = TeamEnum.None;
            ElementalType targetElemental = ElementalType.None;
            RaceType targetRace = RaceType.None;
    
            // A null caster, as with field skills, leaves targetTeam as None, which means
            // creatures of either team qualify.
            if (null != caster)
            {
                SkillPrimaryType skillPrimaryType = TableCreatureSkill.GetPrimaryType(skillId);
                SkillSecondaryType skillSecondaryType = TableCreatureSkill.GetSecondaryType(skillId);
                if (skillPrimaryType == SkillPrimaryType.Active)
                {
                    if (skillSecondaryType == SkillSecondaryType.DamageValue ||
                        skillSecondaryType == SkillSecondaryType.DamageMulti ||
                        skillSecondaryType == SkillSecondaryType.KnockBack)
                    {
                        // Damage and knockback aim at the other side; Active types that are not
                        // damage, knockback or heal also keep None and hit either side.
                        targetTeam = GameHandler.gameData.GetOppositeTeam(caster);
                    }
                    else if (skillSecondaryType == SkillSecondaryType.HealValue ||
                        skillSecondaryType == SkillSecondaryType.HealRatio)
                    {
                        targetTeam = caster.teamSide;
                    }
                }
                else if (skillPrimaryType == SkillPrimaryType.Buff)
                {
                    targetTeam = caster.teamSide;
                }
                else if (skillPrimaryType == SkillPrimaryType.Debuff)
                {
                    targetTeam = GameHandler.gameData.GetOppositeTeam(caster);
                }
            }
            // Only Leader and Dungeon activations read the element and race filters; for other
            // activations they stay None and nothing is removed.
            ActiveType activeType = TableCreatureSkill.GetActivePoint(skillId);
            if (activeType == ActiveType.Leader ||
                activeType == ActiveType.Dungeon)
            {
                targetElemental = TableCreatureSkill.GetTargetElemental(skillId);
                targetRace = TableCreatureSkill.GetTargetRace(skillId);
            }
    
            // Duplicate tile ids in the input are not removed, so the same creature can be added
            // once per repeated id.
            for (int i = 0; i < targetTileIds.Count; ++i)
            {
                // -1 entries are skipped, so callers can pass lists that contain the "no tile"
                // value.
                if (targetTileIds[i] == -1) continue;
                tileInfo = GameHandler.gameData.GetTileInfo(targetTileIds[i]);
                // Empty tiles are skipped here, though IsSkillTargetTile keeps them in the tile
                // range so that effects can play there.
                if (null == tileInfo._linkedCreature) continue;
                // Creatures at exactly 0 HP are skipped so the dead are not hit again.
                if (tileInfo._linkedCreature.hp == 0) continue;
    
                // A boss covers several tiles, so it is only remembered here and added once after
                // the loop instead of once per tile it covers.
                if (tileInfo._attribute == TileAttr.BigBoss)
                {
                    bigboss = tileInfo._linkedCreature;
                }
                else if (tileInfo._attribute == TileAttr.Creature)
                {
                    // A creature being knocked back is skipped in either branch; the boss has no
                    // such check.
                    if (targetTeam == TeamEnum.None)
                    {
                        if (!tileInfo._linkedCreature.isKnockback)
                        {
                            skillTargetList.Add(tileInfo._linkedCreature);
                        }
                    }
                    else if(targetTeam == tileInfo._linkedCreature.teamSide && !tileInfo._linkedCreature.isKnockback)
                    {
                        skillTargetList.Add(tileInfo._linkedCreature);
                    }
                }
            }
            // The boss gets the same team rule as the others, and it is added last.
            if (null != bigboss)
            {
                if (targetTeam == TeamEnum.None)
                {
                    skillTargetList.Add(bigboss);
                }
                else if (targetTeam == bigboss.teamSide)
                {
                    skillTargetList.Add(bigboss);
                }
            }
    
            // 대상 크리쳐에 대해 속성이나 종족에 해당하지 않는 크리쳐를 제거함.
            if (activeType == ActiveType.Leader ||
                activeType == ActiveType.Dungeon)
            {
                // Removals are collected first because removing from skillTargetList while
                // indexing it would shift later entries and skip some.
                List<CreatureActivation> removeList = new List<CreatureActivation>();
                for (int i = 0; i < skillTargetList.Count; ++i)
                {
                    if (targetElemental != ElementalType.None
                        && targetElemental != skillTargetList[i].elemental)
                    {
                        // The Contains check keeps one removal entry when a creature fails both
                        // the element and race filters. For example, with target element Fire and
                        // race None, only the non-Fire creatures are removed.
                        if (removeList.Contains(skillTargetList[i]) == false)
                            removeList.Add(skillTargetList[i]);
                    }
    
                    if (targetRace != RaceType.None
                        && targetRace != skillTargetList[i].raceType)
                    {
                        if (removeList.Contains(skillTargetList[i]) == false)
                            removeList.Add(skillTargetList[i]);
                    }
                }
                // Removes one matching entry per removal item.
                foreach(CreatureActivation cr in removeList)
                {
                    if( skillTargetList.Contains(cr) )
                    {
                        skillTargetList.Remove(cr);
                    }
                }
            }
    
            // The list is newly built on each call, so callers may change it freely.
            return skillTargetList;
        }
    
        public static List<int> FindActiveRangeTileIndexes(int tileId, int activeRangeTileId)
        {
            // Builds a tile list for a bare range id with no caster or team filtering. The origin
            // always comes first, followed by the ray tiles.
            List<int> tileIndexes = new List<int>();
            // -1 means "no range" and gives an empty list, not even the origin.
            if (activeRangeTileId == -1)
            {
                //콤보스킬은 Range가 xml상에 없으므로 빈 리스트 반환.
                return tileIndexes;
            }
            // The origin is added even for a whole-board range, so in that case it appears twice:
            // here and again in the full loop.
            tileIndexes.Add(tileId);
            
            // Any range whose whole flag is 1 lists every tile from 0 to GetTileCount() - 1 in
            // order.
            if(TableRange.GetWhole(activeRangeTileId) == 1)
            {
                // Whole
                int tileCount = GameHandler.gameData.GetTileCount();
                for(int i=0; i<tileCount; ++i)
                {
                    tileIndexes.Add(i);
                }
            }
            else
            {
                // A null caster means the directions are never flipped; this is the unflipped
                // layout from the range table.
                Dictionary<AttackDir, int> dir = GetSkillRangeAndDirection(null, activeRangeTileId);
                int targetTileId = -1;
                int tileXCount = GameHandler.gameData.tileXCount;
    
                // Each entry is a direction and a length; every tile from 1 to that many steps out
                // is tried.
                foreach (KeyValuePair<AttackDir, int> kv in dir)
                {
                    switch (kv.Key)
                    {
                        case AttackDir.TopLeft:
                            for (int i = 1; i <= kv.Value; ++i)
                            {
                                // Example with tileXCount 7 and tileId 24 (row 3, column 3):
                                // TopLeft at i=1 is 16 and at i=2 is 8, Top at i=1 is 17, and
                                // Right at i=2 is 26.
                                targetTileId = tileId - i - (tileXCount * i);
                                // The arithmetic alone can wrap across a row end; for example,
                                // Left from column 0 lands on the last tile of the row above.
                                // VerifySkillTargetTileId decides whether each candidate is kept.
                                if (TileHandler.VerifySkillTargetTileId(AttackDir.TopLeft, tileId, targetTileId))
                                    tileIndexes.Add(targetTileId);
                            }
                            break;
                        case AttackDir.Top:
                            for (int i = 1; i <= kv.Value; ++i)
                            {
                                targetTileId = tileId - (tileXCount * i);
                                if (TileHandler.VerifySkillTargetTileId(AttackDir.Top, tileId, targetTileId))
                                    tileIndexes.Add(targetTileId);
                            }
                            break;
                        case AttackDir.TopRight:
                            for (int i = 1; i <= kv.Value; ++i)
                            {
                                targetTileId = tileId + i - (tileXCount * i);
                                if (TileHandler.VerifySkillTargetTileId(AttackDir.TopRight, tileId, targetTileId))
                                    tileIndexes.Add(targetTileId);
                            }
                            break;
                        case AttackDir.Left:
                            for (int i = 1; i <= kv.Value; ++i)
                            {
                                targetTileId = tileId - i;
                                if(TileHandler.VerifySkillTargetTileId(AttackDir.Left, tileId, targetTileId))
                                    tileIndexes.Add(targetTileId);
                            }
                            break;
                        case AttackDir.Right:
                            for (int i = 1; i <= kv.Value; ++i)
                            {
                                targetTileId = tileId + i;
                                if(TileHandler.VerifySkillTargetTileId(AttackDir.Right, tileId, targetTileId))
                                    tileIndexes.Add(targetTileId);
                            }
                            break;
                        case AttackDir.BottomLeft:
                            for (int i = 1; i <= kv.Value; ++i)
                            {
                                targetTileId = tileId - i + (tileXCount * i);
                                if (TileHandler.VerifySkillTargetTileId(AttackDir.BottomLeft, tileId, targetTileId))
                                    tileIndexes.Add(targetTileId);
                            }
                            break;
                        case AttackDir.Bottom:
                            for (int i = 1; i <= kv.Value; ++i)
                            {
                                targetTileId = tileId + (tileXCount * i);
                                if(TileHandler.VerifySkillTargetTileId(AttackDir.Bottom, tileId, targetTileId))
                                    tileIndexes.Add(targetTileId);
                            }
                            break;
                        case AttackDir.BottomRight:
                            for (int i = 1; i <= kv.Value; ++i)
                            {
                                targetTileId = tileId + i + (tileXCount * i);
                                if (TileHandler.VerifySkillTargetTileId(AttackDir.BottomRight, tileId, targetTileId))
                                    tileIndexes.Add(targetTileId);
                            }
                            break;
                    }
                }
            }
            return tileIndexes;
        }
        
        public static List<int> FindSkillRangeTileIndexes(CreatureActivation caster, int curTileId, int skillId)
        {
            // Returns the tiles a skill covers from curTileId. A whole-board range is filtered
            // tile by tile; any other range is the origin tile or tiles plus the ray tiles that
            // pass the team rules.
            List<int> returnTileIndexes = new List<int>();
            if(skillId == -1)
            {
                //콤보스킬은 Range가 xml상에 없으므로 빈 리스트 반환.
                return returnTileIndexes;
            }
            
            // The activation and caster type only matter for whole-board ranges; for rays,
            // IsCreatureSkillTargetTile is always used.
            ActiveType activeType = TableCreatureSkill.GetActivePoint(skillId);
            SkillCasterType casterType = TableCreatureSkill.GetCaster(skillId);
            bool isTarget = false;
    
            //Whole일경우에만 Dictionary가 아닌 int, bool 값으로만 테이블이 존재한다. 따라서, 체크하여 사용한다
            if(TableRange.GetWhole(TableCreatureSkill.GetRange(skillId)) == 1)
            {
                // Whole
                int tileCount = GameHandler.gameData.GetTileCount();
                // For whole-board ranges every tile on the board is checked, so the cost grows
                // with board size.
                for(int i=0; i < tileCount; ++i)
                {
                    isTarget = false;
                    // Leader skills filter by the caster's own team, so caster must be non-null
                    // for a whole-board leader skill.
                    if(activeType == ActiveType.Leader)
                    {
                        isTarget = IsLeaderSkillTargetTile(i, skillId, caster.teamSide);
                    }
                    else if(casterType == SkillCasterType.Creature || casterType == SkillCasterType.Object)
                    {
                        isTarget = IsCreatureSkillTargetTile(i, skillId);
                    }
                    else 
                    {
                        isTarget = true;
                    }
    
                    // The cast tile is always included even when the team rules reject it, so the
                    // origin effect has a place to play.
                    if(i == curTileId)
                    {
                        isTarget = true;
                    }
    
                    if(isTarget)
                    {
                        returnTileIndexes.Add(i);
                    }
                }
            }
            else
            {
                // A boss covers a 2×2 block with curTileId as its top-left corner. All four block
                // tiles are added unfiltered, then rays are cast from the block's edges.
                if (null != caster && caster.IsBigBoss())
                {
                    // tileId를 Top으로 칭했을 때 기준이 되는 tile
                    returnTileIndexes.Add(curTileId);
                    // Example with tileXCount 7 and curTileId 10: the block is 10, 11, 17 and 18.
                    returnTileIndexes.Add(curTileId + 1);
                    returnTileIndexes.Add(curTileId + GameHandler.gameData.tileXCount);
                    returnTileIndexes.Add(curTileId + 1 + GameHandler.gameData.tileXCount);
                    // For a boss, the ray tiles that pass the checks are added after the four
                    // block tiles.
                    AddTargetTilesForBigBoss(caster, skillId, curTileId, returnTileIndexes);
                }
                else
                {
                    // tileId를 Top으로 칭했을 때 기준이 되는 tile
                    returnTileIndexes.Add(curTileId);
                    // The origin is added unfiltered; only the ray tiles go through
                    // IsCreatureSkillTargetTile.
                    AddTargetTiles(caster, skillId, curTileId, returnTileIndexes);
                }
            }
            // The order is the origin tile or tiles first, then the rays in dictionary order, so
            // callers that care about order see that layout.
            return returnTileIndexes;
        }
    
        private static void AddTargetTilesForBigBoss(CreatureActivation caster, int skillId, int curTileId, List<int> tiles)
        {
            // Casts rays from the side of the 2×2 block facing each direction. Straight directions
            // cast two parallel rays, one from each edge tile; diagonals cast one ray from the
            // matching corner.
            Dictionary<AttackDir, int> dir = GetSkillRangeAndDirection(caster, TableCreatureSkill.GetRange(skillId));
            int targetTileId = -1;
            int tileXCount = GameHandler.gameData.tileXCount;
    
            // Each candidate must pass both the direction check from its own edge tile and the
            // team check in IsCreatureSkillTargetTile.
            foreach (KeyValuePair<AttackDir, int> kv in dir)
            {
                switch (kv.Key)
                {
                    case AttackDir.TopLeft:
                        for (int i = 1; i <= kv.Value; ++i)
                        {
                            targetTileId = curTileId - i - (tileXCount * i);
                            if (TileHandler.VerifySkillTargetTileId(AttackDir.TopLeft, curTileId, targetTileId) && true == IsCreatureSkillTargetTile(targetTileId, skillId))
                                tiles.Add(targetTileId);
                        }
                        break;
                    case AttackDir.Top:
                        for (int i = 1; i <= kv.Value; ++i)
                        {
                            // With tileXCount 7 and curTileId 10 at i=1, the Top rays reach 3 from
                            // tile 10 and 4 from tile 11.
                            targetTileId = curTileId - (tileXCount * i);
                            if (TileHandler.VerifySkillTargetTileId(AttackDir.Top, curTileId, targetTileId) && true == IsCreatureSkillTargetTile(targetTileId, skillId))
                                tiles.Add(targetTileId);
    
                            // The second Top ray is checked from curTileId + 1, so the direction
                            // check is made from the tile it actually starts from.
                            targetTileId = (curTileId + 1) - (tileXCount * i);
                            if (TileHandler.VerifySkillTargetTileId(AttackDir.Top, curTileId+1, targetTileId) && true == IsCreatureSkillTargetTile(targetTileId, skillId))
                                tiles.Add(targetTileId);
                        }
                        break;
                    case AttackDir.TopRight:
                        for (int i = 1; i <= kv.Value; ++i)
                        {
                            // TopRight starts from the top-right block tile: 11 - 7 + 1 = 5 at i=1
                            // in the example.
                            targetTileId = (curTileId + 1) + i - (tileXCount * i);
                            if (TileHandler.VerifySkillTargetTileId(AttackDir.TopRight, curTileId + 1, targetTileId) && true == IsCreatureSkillTargetTile(targetTileId, skillId))
                                tiles.Add(targetTileId);
                        }
                        break;
                    case AttackDir.Left:
                        for (int i = 1; i <= kv.Value; ++i)
                        {
                            targetTileId = curTileId - i;
                            if (TileHandler.VerifySkillTargetTileId(AttackDir.Left, curTileId, targetTileId) && true == IsCreatureSkillTargetTile(targetTileId, skillId))
                                tiles.Add(targetTileId);
    
                            // The second Left ray starts from the bottom-left block tile, 17, and
                            // reaches 16 at i=1.
                            targetTileId = (curTileId + tileXCount) - i;
                            if (TileHandler.VerifySkillTargetTileId(AttackDir.Left, curTileId + tileXCount, targetTileId) && true == IsCreatureSkillTargetTile(targetTileId, skillId))
                                tiles.Add(targetTileId);
                        }
                        break;
                    case AttackDir.Right:
                        for (int i = 1; i <= kv.Value; ++i)
                        {
                            // The Right rays start from 11 and 18 and reach 12 and 19 at i=1 in
                            // the example.
                            targetTileId = (curTileId + 1) + i;
                            if (TileHandler.VerifySkillTargetTileId(AttackDir.Right, curTileId + 1, targetTileId) && true == IsCreatureSkillTargetTile(targetTileId, skillId))
                                tiles.Add(targetTileId);
    
                            targetTileId = (curTileId + 1 + tileXCount) + i;
                            if (TileHandler.VerifySkillTargetTileId(AttackDir.Right, curTileId + 1 + tileXCount, targetTileId) && true == IsCreatureSkillTargetTile(targetTileId, skillId))
                                tiles.Add(targetTileId);
                        }
                        break;
                    case AttackDir.BottomLeft:
                        for (int i = 1; i <= kv.Value; ++i)
                        {
                            // BottomLeft starts from the bottom-left block tile: 17 + 7 - 1 = 23
                            // at i=1.
                            targetTileId = (curTileId + tileXCount) - i + (tileXCount * i);
                            if (TileHandler.VerifySkillTargetTileId(AttackDir.BottomLeft, curTileId + tileXCount, targetTileId) && true == IsCreatureSkillTargetTile(targetTileId, skillId))
                                tiles.Add(targetTileId);
                        }
                        break;
                    case AttackDir.Bottom:
                        for (int i = 1; i <= kv.Value; ++i)
                        {
                            // The Bottom rays start from 17 and 18 and reach 24 and 25 at i=1.
                            targetTileId = (curTileId + tileXCount) + (tileXCount * i);
                            if (TileHandler.VerifySkillTargetTileId(AttackDir.Bottom, curTileId + tileXCount, targetTileId) && true == IsCreatureSkillTargetTile(targetTileId, skillId))
                                tiles.Add(targetTileId);
    
                            targetTileId = (curTileId + 1 + tileXCount) + (tileXCount * i);
                            if (TileHandler.VerifySkillTargetTileId(AttackDir.Bottom, curTileId + 1 + tileXCount, targetTileId) && true == IsCreatureSkillTargetTile(targetTileId, skillId))
                                tiles.Add(targetTileId);
                        }
                        break;
                    case AttackDir.BottomRight:
                        for (int i = 1; i <= kv.Value; ++i)
                        {
                            // BottomRight starts from the bottom-right block tile: 18 + 7 + 1 = 26
                            // at i=1.
                            targetTileId = (curTileId + 1 + tileXCount) + i + (tileXCount * i);
                            if (TileHandler.VerifySkillTargetTileId(AttackDir.BottomRight, curTileId + 1 + tileXCount, targetTileId) && true == IsCreatureSkillTargetTile(targetTileId, skillId))
                                tiles.Add(targetTileId);
                        }
                        break;
                }
            }
        }
    
    
        private static void AddTargetTiles(CreatureActivation caster, int skillId, int curTileId, List<int> tiles)
        {
            // Same ray arithmetic as FindActiveRangeTileIndexes, but the caster's team can flip
            // the directions and each tile must also pass IsCreatureSkillTargetTile.
            Dictionary<AttackDir, int> dir = GetSkillRangeAndDirection(caster, TableCreatureSkill.GetRange(skillId));
            int targetTileId = -1;
            int tileXCount = GameHandler.gameData.tileXCount;
    
            // Rays are not blocked by creatures: a tile beyond an occupied one is still tried and
            // added.
            foreach (KeyValuePair<AttackDir, int> kv in dir)
            {
                switch (kv.Key)
                {
                    case AttackDir.TopLeft:
                        for (int i = 1; i <= kv.Value; ++i)
                        {
                            // Example with tileXCount 7 and curTileId 24 at range 2: TopLeft tries
                            // 16, then 8.
                            targetTileId = curTileId - i - (tileXCount * i);
                            if (TileHandler.VerifySkillTargetTileId(AttackDir.TopLeft, curTileId, targetTileId) && true == IsCreatureSkillTargetTile(targetTileId, skillId))
                                tiles.Add(targetTileId);
                        }
                        break;
                    case AttackDir.Top:
                        for (int i = 1; i <= kv.Value; ++i)
                        {
                            targetTileId = curTileId - (tileXCount * i);
                            if (TileHandler.VerifySkillTargetTileId(AttackDir.Top, curTileId, targetTileId) && true == IsCreatureSkillTargetTile(targetTileId, skillId))
                                tiles.Add(targetTileId);
                        }
                        break;
                    case AttackDir.TopRight:
                        for (int i = 1; i <= kv.Value; ++i)
                        {
                            targetTileId = curTileId + i - (tileXCount * i);
                            if (TileHandler.VerifySkillTargetTileId(AttackDir.TopRight, curTileId, targetTileId) && true == IsCreatureSkillTargetTile(targetTileId, skillId))
                                tiles.Add(targetTileId);
                        }
                        break;
                    case AttackDir.Left:
                        for (int i = 1; i <= kv.Value; ++i)
                        {
                            targetTileId = curTileId - i;
                            if (TileHandler.VerifySkillTargetTileId(AttackDir.Left, curTileId, targetTileId) && true == IsCreatureSkillTargetTile(targetTileId, skillId))
                                tiles.Add(targetTileId);
                        }
                        break;
                    case AttackDir.Right:
                        for (int i = 1; i <= kv.Value; ++i)
                        {
                            targetTileId = curTileId + i;
                            if (TileHandler.VerifySkillTargetTileId(AttackDir.Right, curTileId, targetTileId) && true == IsCreatureSkillTargetTile(targetTileId, skillId))
                                tiles.Add(targetTileId);
                        }
                        break;
                    case AttackDir.BottomLeft:
                        for (int i = 1; i <= kv.Value; ++i)
                        {
                            targetTileId = curTileId - i + (tileXCount * i);
                            if (TileHandler.VerifySkillTargetTileId(AttackDir.BottomLeft, curTileId, targetTileId) && true == IsCreatureSkillTargetTile(targetTileId, skillId))
                                tiles.Add(targetTileId);
                        }
                        break;
                    case AttackDir.Bottom:
                        for (int i = 1; i <= kv.Value; ++i)
                        {
                            targetTileId = curTileId + (tileXCount * i);
                            if (TileHandler.VerifySkillTargetTileId(AttackDir.Bottom, curTileId, targetTileId) && true == IsCreatureSkillTargetTile(targetTileId, skillId))
                                tiles.Add(targetTileId);
                        }
                        break;
                    case AttackDir.BottomRight:
                        for (int i = 1; i <= kv.Value; ++i)
                        {
                            targetTileId = curTileId + i + (tileXCount * i);
                            if (TileHandler.VerifySkillTargetTileId(AttackDir.BottomRight, curTileId, targetTileId) && true == IsCreatureSkillTargetTile(targetTileId, skillId))
                                tiles.Add(targetTileId);
                        }
                        break;
                }
            }
        }
    
        private static bool IsLeaderSkillTargetTile(int tileId, int skillId, TeamEnum teamSide)
        {
            // Leader skills judge Buff and Debuff sides against the team passed in, usually the
            // caster's.
            return IsSkillTargetTile(tileId, skillId, teamSide);
        }
    
        private static bool IsCreatureSkillTargetTile(int tileId, int skillId)
        {
            // Other skills judge Buff and Debuff sides against the team whose turn it is, not the
            // caster's own side.
            return IsSkillTargetTile(tileId, skillId, GameHandler.gameData.currentTeam);
        }
    
        private static bool IsSkillTargetTile(int tileId, int skillId, TeamEnum teamSide)
        {
            // An id outside the board gives no tile info and is rejected.
            Tile tileInfo = GameHandler.gameData.GetTileInfo(tileId);
            if( tileInfo == null )
            {
                return false;
            }
            bool isTarget = false;
            
            ActiveType activeType = TableCreatureSkill.GetActivePoint(skillId);
            
            // Charge activation accepts every existing tile, occupied or not, of either team.
            if(activeType == ActiveType.Charge)
            {
                return true;
            }
            // An occupied tile passes only when its creature's side matches the skill type; an
            // empty tile passes below.
            if (null != tileInfo._linkedCreature)
            {
                switch (TableCreatureSkill.GetPrimaryType(skillId))
                {
                    case SkillPrimaryType.Active:
                        // Active skills compare with gameData.currentTeam, not with the teamSide
                        // argument, so even leader checks use the current team for Active skills.
                        if( TableCreatureSkill.GetSecondaryType(skillId) == SkillSecondaryType.HealRatio ||
                            TableCreatureSkill.GetSecondaryType(skillId) == SkillSecondaryType.HealValue )
                        {
                            if (tileInfo._linkedCreature.teamSide == GameHandler.gameData.currentTeam)
                            {
                                isTarget = true;
                            }
                        }
                        else 
                        {
                            // Every Active type that is not a heal, damage and knockback included,
                            // aims at creatures not on the current team.
                            if (tileInfo._linkedCreature.teamSide != GameHandler.gameData.currentTeam)
                            {
                                isTarget = true;
                            }
                        }
                        break;
                    case SkillPrimaryType.Buff:
                        // Buffs aim at the given side.
                        if (tileInfo._linkedCreature.teamSide == teamSide)
                        {
                            isTarget = true;
                        }
                        break;
                    case SkillPrimaryType.Debuff:
                        // Debuffs aim at any creature not on the given side.
                        if (tileInfo._linkedCreature.teamSide != teamSide)
                        {
                            isTarget = true;
                        }
                        break;
                }
            }
            else
            {
                // Empty tiles count as in range, so area effects can cover open ground;
                // FindSkillTargets drops them later.
                isTarget = true;
            }
    
            return isTarget;
        }
        //------------Search Skill Target tile and creature end------------//
    
    
        //------------Search target for Knockback------------//
        public static int FindKnockbackTileIndex( int curTileId, AttackDir attackDir )
        {
            // Chooses where a knocked-back creature lands. It tries the straight-back tile, then
            // the two directions next to it, then a random empty tile, so the result is a tile id
            // unless GetRandomEmptyTile itself finds none.
            int knockBackTileId = -1;
            int tileXCount = GameHandler.gameData.tileXCount;
    
            // This holds every acceptable landing tile; the choice between them is made at the
            // end.
            List<int> directions = new List<int>();
    
            Util.DebugInGame("FindKnockbackTileIndex()");
            // Start means no direction was found, so any of the eight neighbours that is valid and
            // empty is a candidate.
            if (attackDir == AttackDir.Start)
            {
                // The loop steps through the enum from TopLeft to BottomRight and depends on those
                // eight values being consecutive.
                for (AttackDir i = AttackDir.TopLeft; i <= AttackDir.BottomRight; ++i)
                {
                    knockBackTileId = GetTileIdByAttackDir(i, curTileId, tileXCount);
                    if (TileHandler.VerifySkillTargetTileId(i, curTileId, knockBackTileId) && GameHandler.dungon.IsEmptyTile(knockBackTileId))
                        directions.Add(knockBackTileId);
                }
            }
            else
            {
                // First candidate: one tile further in the push direction. For example, with
                // tileXCount 7, a Top push from 24 tries 17.
                knockBackTileId = GetTileIdByAttackDir(attackDir, curTileId, tileXCount);
                // Each direction falls back to its two neighbours only when the straight tile is
                // rejected or occupied. A blocked Top push from 24 tries 16 (TopLeft) and 18
                // (TopRight).
                switch(attackDir)
                {
                    case AttackDir.TopLeft:
                        if(TileHandler.VerifySkillTargetTileId(AttackDir.TopLeft, curTileId, knockBackTileId) && GameHandler.dungon.IsEmptyTile(knockBackTileId))
                            directions.Add(knockBackTileId);
                        else
                        {
                            // For TopLeft the two fallbacks are Top and Left, the straight
                            // directions on either side of the diagonal.
                            knockBackTileId = GetTileIdByAttackDir(AttackDir.Top, curTileId, tileXCount);
                            if (TileHandler.VerifySkillTargetTileId(AttackDir.Top, curTileId, knockBackTileId) && GameHandler.dungon.IsEmptyTile(knockBackTileId))
                                directions.Add(knockBackTileId);
    
                            knockBackTileId = GetTileIdByAttackDir(AttackDir.Left, curTileId, tileXCount);
                            if (TileHandler.VerifySkillTargetTileId(AttackDir.Left, curTileId, knockBackTileId) && GameHandler.dungon.IsEmptyTile(knockBackTileId))
                                directions.Add(knockBackTileId);
                        }
                        break;
                    case AttackDir.Top:
                        if(TileHandler.VerifySkillTargetTileId(AttackDir.Top, curTileId, knockBackTileId) && GameHandler.dungon.IsEmptyTile(knockBackTileId))
                            directions.Add(knockBackTileId);
                        else
                        {
                            knockBackTileId = GetTileIdByAttackDir(AttackDir.TopLeft, curTileId, tileXCount);
                            if (TileHandler.VerifySkillTargetTileId(AttackDir.TopLeft, curTileId, knockBackTileId) && GameHandler.dungon.IsEmptyTile(knockBackTileId))
                                directions.Add(knockBackTileId);
    
                            knockBackTileId = GetTileIdByAttackDir(AttackDir.TopRight, curTileId, tileXCount);
                            if (TileHandler.VerifySkillTargetTileId(AttackDir.TopRight, curTileId, knockBackTileId) && GameHandler.dungon.IsEmptyTile(knockBackTileId))
                                directions.Add(knockBackTileId);
                        }
                        break;
                    case AttackDir.TopRight:
                        if(TileHandler.VerifySkillTargetTileId(AttackDir.TopRight, curTileId, knockBackTileId) && GameHandler.dungon.IsEmptyTile(knockBackTileId))
                            directions.Add(knockBackTileId);
                        else
                        {
                            knockBackTileId = GetTileIdByAttackDir(AttackDir.Top, curTileId, tileXCount);
                            if (TileHandler.VerifySkillTargetTileId(AttackDir.Top, curTileId, knockBackTileId) && GameHandler.dungon.IsEmptyTile(knockBackTileId))
                                directions.Add(knockBackTileId);
    
                            knockBackTileId = GetTileIdByAttackDir(AttackDir.Right, curTileId, tileXCount);
                            if (TileHandler.VerifySkillTargetTileId(AttackDir.Right, curTileId, knockBackTileId) && GameHandler.dungon.IsEmptyTile(knockBackTileId))
                                directions.Add(knockBackTileId);
                        }
                        break;
                    case AttackDir.Left:
                        if(TileHandler.VerifySkillTargetTileId(AttackDir.Left, curTileId, knockBackTileId) && GameHandler.dungon.IsEmptyTile(knockBackTileId))
                            directions.Add(knockBackTileId);
                        else
                        {
                            knockBackTileId = GetTileIdByAttackDir(AttackDir.TopLeft, curTileId, tileXCount);
                            if (TileHandler.VerifySkillTargetTileId(AttackDir.TopLeft, curTileId, knockBackTileId) && GameHandler.dungon.IsEmptyTile(knockBackTileId))
                                directions.Add(knockBackTileId);
    
                            knockBackTileId = GetTileIdByAttackDir(AttackDir.BottomLeft, curTileId, tileXCount);
                            if (TileHandler.VerifySkillTargetTileId(AttackDir.BottomLeft, curTileId, knockBackTileId) && GameHandler.dungon.IsEmptyTile(knockBackTileId))
                                directions.Add(knockBackTileId);
                        }
                        break;
                    case AttackDir.Right:
                        if(TileHandler.VerifySkillTargetTileId(AttackDir.Right, curTileId, knockBackTileId) && GameHandler.dungon.IsEmptyTile(knockBackTileId))
                            directions.Add(knockBackTileId);
                        else
                        {
                            knockBackTileId = GetTileIdByAttackDir(AttackDir.TopRight, curTileId, tileXCount);
                            if (TileHandler.VerifySkillTargetTileId(AttackDir.TopRight, curTileId, knockBackTileId) && GameHandler.dungon.IsEmptyTile(knockBackTileId))
                                directions.Add(knockBackTileId);
    
                            knockBackTileId = GetTileIdByAttackDir(AttackDir.BottomRight, curTileId, tileXCount);
                            if (TileHandler.VerifySkillTargetTileId(AttackDir.BottomRight, curTileId, knockBackTileId) && GameHandler.dungon.IsEmptyTile(knockBackTileId))
                                directions.Add(knockBackTileId);
                        }
                        break;
                    case AttackDir.BottomLeft:
                        if(TileHandler.VerifySkillTargetTileId(AttackDir.BottomLeft, curTileId, knockBackTileId) && GameHandler.dungon.IsEmptyTile(knockBackTileId))
                            directions.Add(knockBackTileId);
                        else
                        {
                            knockBackTileId = GetTileIdByAttackDir(AttackDir.Left, curTileId, tileXCount);
                            if (TileHandler.VerifySkillTargetTileId(AttackDir.Left, curTileId, knockBackTileId) && GameHandler.dungon.IsEmptyTile(knockBackTileId))
                                directions.Add(knockBackTileId);
    
                            knockBackTileId = GetTileIdByAttackDir(AttackDir.Bottom, curTileId, tileXCount);
                            if (TileHandler.VerifySkillTargetTileId(AttackDir.Bottom, curTileId, knockBackTileId) && GameHandler.dungon.IsEmptyTile(knockBackTileId))
                                directions.Add(knockBackTileId);
                        }
                        break;
                    case AttackDir.Bottom:
                        if(TileHandler.VerifySkillTargetTileId(AttackDir.Bottom, curTileId, knockBackTileId) && GameHandler.dungon.IsEmptyTile(knockBackTileId))
                            directions.Add(knockBackTileId);
                        else
                        {
                            knockBackTileId = GetTileIdByAttackDir(AttackDir.BottomLeft, curTileId, tileXCount);
                            if (TileHandler.VerifySkillTargetTileId(AttackDir.BottomLeft, curTileId, knockBackTileId) && GameHandler.dungon.IsEmptyTile(knockBackTileId))
                                directions.Add(knockBackTileId);
    
                            knockBackTileId = GetTileIdByAttackDir(AttackDir.BottomRight, curTileId, tileXCount);
                            if (TileHandler.VerifySkillTargetTileId(AttackDir.BottomRight, curTileId, knockBackTileId) && GameHandler.dungon.IsEmptyTile(knockBackTileId))
                                directions.Add(knockBackTileId);
                        }
                        break;
                    case AttackDir.BottomRight:
                        if(TileHandler.VerifySkillTargetTileId(AttackDir.BottomRight, curTileId, knockBackTileId) && GameHandler.dungon.IsEmptyTile(knockBackTileId))
                            directions.Add(knockBackTileId);
                        else
                        {
                            knockBackTileId = GetTileIdByAttackDir(AttackDir.Right, curTileId, tileXCount);
                            if (TileHandler.VerifySkillTargetTileId(AttackDir.Right, curTileId, knockBackTileId) && GameHandler.dungon.IsEmptyTile(knockBackTileId))
                                directions.Add(knockBackTileId);
    
                            knockBackTileId = GetTileIdByAttackDir(AttackDir.Bottom, curTileId, tileXCount);
                            if (TileHandler.VerifySkillTargetTileId(AttackDir.Bottom, curTileId, knockBackTileId) && GameHandler.dungon.IsEmptyTile(knockBackTileId))
                                directions.Add(knockBackTileId);
                        }
                        break;
                }
            }
            
            // With no candidate the creature goes to a random empty tile anywhere, not one next to
            // it.
            if (directions.Count == 0)
            {
                // Whatever the dungeon returns is used as is, so any "no tile" value it returns is
                // passed to Knockback unchanged.
                knockBackTileId = GameHandler.dungon.GetRandomEmptyTile();
            }
            else if (directions.Count == 1)
            {
                knockBackTileId = directions[0];
            }
            else
            {
                // With two fallback candidates one is picked at random, so the same push can land
                // differently between runs.
                int idx = Util.GetRandomInGame(0, directions.Count);
                knockBackTileId = directions[idx];
            }
            Util.DebugInGame("Find Knockback tile : AttackDir = " + attackDir + ", Knockback Tile Id = " + knockBackTileId);
    
            return knockBackTileId;
        }
    
        public static AttackDir GetSkillDirection(CreatureActivation target, int objectTileId, Dictionary<AttackDir, int> skillRanges)
        {
            // Finds which ray of the range reaches the target's first tile, so that a knockback
            // can continue along it.
            int targetTileId = -1;
            int tileXCount = GameHandler.gameData.tileXCount;
            // The first direction in dictionary order whose ray contains the target wins; a tile
            // on two rays takes the earlier one.
            foreach (KeyValuePair<AttackDir, int> kv in skillRanges)
            {
                switch (kv.Key)
                {
                    case AttackDir.TopLeft:
                        for (int i = 1; i <= kv.Value; ++i)
                        {
                            // objectTileId - (x*i + i) is the same TopLeft step as in the range
                            // builders. With width 7 and origin 24 it reaches 16 at i=1.
                            targetTileId = objectTileId - ((tileXCount * i) + i);
                            if (TileHandler.VerifySkillTargetTileId(AttackDir.TopLeft, objectTileId, targetTileId) && targetTileId == target.tileIndexArray[0])
                                return kv.Key;
                        }
                        break;
                    case AttackDir.Top:
                        for (int i = 1; i <= kv.Value; ++i)
                        {
                            targetTileId = objectTileId - (tileXCount * i);
                            if (TileHandler.VerifySkillTargetTileId(kv.Key, objectTileId, targetTileId) && targetTileId == target.tileIndexArray[0])
                                return kv.Key;
                        }
                        break;
                    case AttackDir.TopRight:
                        for (int i = 1; i <= kv.Value; ++i)
                        {
                            // objectTileId - (x*i - i) moves up one row and right one column per
                            // step: 24 becomes 18 at i=1.
                            targetTileId = objectTileId - ((tileXCount * i) - i);
                            if (TileHandler.VerifySkillTargetTileId(kv.Key, objectTileId, targetTileId) && targetTileId == target.tileIndexArray[0])
                                return kv.Key;
                        }
                        break;
                    case AttackDir.Left:
                        for (int i = 1; i <= kv.Value; ++i)
                        {
                            targetTileId = objectTileId - i;
                            if (TileHandler.VerifySkillTargetTileId(kv.Key, objectTileId, targetTileId) && targetTileId == target.tileIndexArray[0])
                                return kv.Key;
                        }
                        break;
                    case AttackDir.Right:
                        for (int i = 1; i <= kv.Value; ++i)
                        {
                            targetTileId = objectTileId + i;
                            if (TileHandler.VerifySkillTargetTileId(kv.Key, objectTileId, targetTileId) && targetTileId == target.tileIndexArray[0])
                                return kv.Key;
                        }
                        break;
                    case AttackDir.BottomLeft:
                        for (int i = 1; i <= kv.Value; ++i)
                        {
                            targetTileId = objectTileId + ((tileXCount * i) - i);
                            if (TileHandler.VerifySkillTargetTileId(kv.Key, objectTileId, targetTileId) && targetTileId == target.tileIndexArray[0])
                                return kv.Key;
                        }
                        break;
                    case AttackDir.Bottom:
                        for (int i = 1; i <= kv.Value; ++i)
                        {
                            targetTileId = objectTileId + (tileXCount * i);
                            if (TileHandler.VerifySkillTargetTileId(kv.Key, objectTileId, targetTileId) && targetTileId == target.tileIndexArray[0])
                                return kv.Key;
                        }
                        break;
                    case AttackDir.BottomRight:
                        for (int i = 1; i <= kv.Value; ++i)
                        {
                            targetTileId = objectTileId + ((tileXCount * i) + i);
                            if (TileHandler.VerifySkillTargetTileId(kv.Key, objectTileId, targetTileId) && targetTileId == target.tileIndexArray[0])
                                return kv.Key;
                        }
                        break;
                }
            }
    
            // Start tells FindKnockbackTileIndex that no direction applies, so any free neighbour
            // is considered.
            return AttackDir.Start;
        }
        //------------Search target for Knockback end------------//
    
    
        //------------Get target information------------//
        public static List<int> GetSkillRangeLastTiles(CreatureActivation caster, int tileId, int skillId)
        {
            // Returns the farthest valid tile along each ray of the skill's range, with at most
            // one tile per direction.
            Dictionary<AttackDir, int> dir = GetSkillRangeAndDirection(caster, TableCreatureSkill.GetRange(skillId));
            int tileXCount = GameHandler.gameData.tileXCount;
            List<int> targetTiles = new List<int>();
            int targetTileId = -1;
            // Directions where no step is accepted add nothing, so the result can be shorter than
            // the number of directions.
            foreach (KeyValuePair<AttackDir, int> kv in dir)
            {
                switch (kv.Key)
                {
                    case AttackDir.TopLeft:
                        // Walks inward from the full length and stops at the first accepted tile.
                        // For example, range 3 to the right tries tileId+3, then +2, then +1.
                        for (int i = kv.Value; i >= 1; --i)
                        {
                            targetTileId = tileId - i - (tileXCount * i);
                            if (TileHandler.VerifySkillTargetTileId(AttackDir.TopLeft, tileId, targetTileId))
                            {
                                // The break leaves the step loop only; the outer loop goes on to
                                // the next direction.
                                targetTiles.Add(targetTileId);
                                break;
                            }
                        }
                        break;
                    case AttackDir.Top:
                        for (int i = kv.Value; i >= 1; --i)
                        {
                            targetTileId = tileId - (tileXCount * i);
                            if (TileHandler.VerifySkillTargetTileId(AttackDir.Top, tileId, targetTileId))
                            {
                                targetTiles.Add(targetTileId);
                                break;
                            }
                        }
                        break;
                    case AttackDir.TopRight:
                        for (int i = kv.Value; i >= 1; --i)
                        {
                            targetTileId = tileId + i - (tileXCount * i);
                            if (TileHandler.VerifySkillTargetTileId(AttackDir.TopRight, tileId, targetTileId))
                            {
                                targetTiles.Add(targetTileId);
                                break;
                            }
                        }
                        break;
                    case AttackDir.Left:
                        for (int i = kv.Value; i >= 1; --i)
                        {
                            targetTileId = tileId - i;
                            if (TileHandler.VerifySkillTargetTileId(AttackDir.Left, tileId, targetTileId))
                            {
                                targetTiles.Add(targetTileId);
                                break;
                            }
                        }
                        break;
                    case AttackDir.Right:
                        for (int i = kv.Value; i >= 1; --i)
                        {
                            targetTileId = tileId + i;
                            if (TileHandler.VerifySkillTargetTileId(AttackDir.Right, tileId, targetTileId))
                            {
                                targetTiles.Add(targetTileId);
                                break;
                            }
                        }
                        break;
                    case AttackDir.BottomLeft:
                        for (int i = kv.Value; i >= 1; --i)
                        {
                            targetTileId = tileId - i + (tileXCount * i);
                            if (TileHandler.VerifySkillTargetTileId(AttackDir.BottomLeft, tileId, targetTileId))
                            {
                                targetTiles.Add(targetTileId);
                                break;
                            }
                        }
                        break;
                    case AttackDir.Bottom:
                        for (int i = kv.Value; i >= 1; --i)
                        {
                            targetTileId = tileId + (tileXCount * i);
                            if (TileHandler.VerifySkillTargetTileId(AttackDir.Bottom, tileId, targetTileId))
                            {
                                targetTiles.Add(targetTileId);
                                break;
                            }
                        }
                        break;
                    case AttackDir.BottomRight:
                        for (int i = kv.Value; i >= 1; --i)
                        {
                            targetTileId = tileId + i + (tileXCount * i);
                            if (TileHandler.VerifySkillTargetTileId(AttackDir.BottomRight, tileId, targetTileId))
                            {
                                targetTiles.Add(targetTileId);
                                break;
                            }
                        }
                        break;
                }
            }
    
            // The order follows the dictionary from GetSkillRangeAndDirection.
            return targetTiles;
        }
        //------------Get target information end------------//
    
    
        //------------Utilization functions------------//
        public static Dictionary<AttackDir, int> GetSkillRangeAndDirection(CreatureActivation caster, int rangeTableIndex)
        {
            //AI 때는 적군은 180도 반대 방향으로 쏴야한다.
            bool isAI = false;
            // Only a RedTeam caster flips; a null caster or any other team uses the table layout
            // as is.
            if (null != caster && caster.teamSide == TeamEnum.RedTeam)
            {
                isAI = true;
            }
            
            AttackDir dirkey = AttackDir.Start;
            // A new dictionary is built on each call, so callers may keep or change it freely.
            Dictionary<AttackDir, int> dir = new Dictionary<AttackDir, int>();
            // Directions whose table length is 0 or less are left out entirely, so callers never
            // see empty rays.
            if (TableRange.GetTileLT(rangeTableIndex) > 0)
            {
                if (isAI)
                {
                    // The flip must send the eight directions to different keys, because
                    // Dictionary.Add throws on a repeated key.
                    dirkey = TableDirection.GetFlipDirection(AttackDir.TopLeft);
                    dir.Add(dirkey, TableRange.GetTileLT(rangeTableIndex));
                }
                else
                {
                    dir.Add(AttackDir.TopLeft, TableRange.GetTileLT(rangeTableIndex));
                }
            }
            if (TableRange.GetTileT(rangeTableIndex) > 0)
            {
                if (isAI)
                {
                    dirkey = TableDirection.GetFlipDirection(AttackDir.Top);
                    dir.Add(dirkey, TableRange.GetTileT(rangeTableIndex));
                }
                else
                {
                    dir.Add(AttackDir.Top, TableRange.GetTileT(rangeTableIndex));
                }
            }
            if (TableRange.GetTileRT(rangeTableIndex) > 0)
            {
                if (isAI)
                {
                    dirkey = TableDirection.GetFlipDirection(AttackDir.TopRight);
                    dir.Add(dirkey, TableRange.GetTileRT(rangeTableIndex));
                }
                else
                {
                    dir.Add(AttackDir.TopRight, TableRange.GetTileRT(rangeTableIndex));
                }
            }
            if (TableRange.GetTileL(rangeTableIndex) > 0)
            {
                if (isAI)
                {
                    dirkey = TableDirection.GetFlipDirection(AttackDir.Left);
                    dir.Add(dirkey, TableRange.GetTileL(rangeTableIndex));
                }
                else
                {
                    dir.Add(AttackDir.Left, TableRange.GetTileL(rangeTableIndex));
                }
            }
            if (TableRange.GetTileR(rangeTableIndex) > 0)
            {
                if (isAI)
                {
                    dirkey = TableDirection.GetFlipDirection(AttackDir.Right);
                    dir.Add(dirkey, TableRange.GetTileR(rangeTableIndex));
                }
                else
                {
                    dir.Add(AttackDir.Right, TableRange.GetTileR(rangeTableIndex));
                }
            }
            if (TableRange.GetTileLB(rangeTableIndex) > 0)
            {
                if (isAI)
                {
                    dirkey = TableDirection.GetFlipDirection(AttackDir.BottomLeft);
                    dir.Add(dirkey, TableRange.GetTileLB(rangeTableIndex));
                }
                else
                {
                    dir.Add(AttackDir.BottomLeft, TableRange.GetTileLB(rangeTableIndex));
                }
            }
            if (TableRange.GetTileB(rangeTableIndex) > 0)
            {
                if (isAI)
                {
                    dirkey = TableDirection.GetFlipDirection(AttackDir.Bottom);
                    dir.Add(dirkey, TableRange.GetTileB(rangeTableIndex));
                }
                else
                {
                    dir.Add(AttackDir.Bottom, TableRange.GetTileB(rangeTableIndex));
                }
            }
            if (TableRange.GetTileRB(rangeTableIndex) > 0)
            {
                if (isAI)
                {
                    dirkey = TableDirection.GetFlipDirection(AttackDir.BottomRight);
                    dir.Add(dirkey, TableRange.GetTileRB(rangeTableIndex));
                }
                else
                {
                    dir.Add(AttackDir.BottomRight, TableRange.GetTileRB(rangeTableIndex));
                }
            }
    
            // Entries are added in the order TopLeft, Top, TopRight, Left, Right, BottomLeft,
            // Bottom, BottomRight (or their flips), and the ray builders above work through them
            // in the order the dictionary yields.
            return dir;
        }
    
        public static int GetTileIdByAttackDir(AttackDir attackDir, int curTileIndex, int tileXCount)
        {
            // Any value outside the eight directions, Start included, gives -1.
            int targetTileIndex = -1;
            switch(attackDir)
            {
                case AttackDir.TopLeft:
                    // A single step with no bounds check. With width 7 and current tile 24,
                    // TopLeft is 16 and BottomRight is 32; callers check the result with
                    // VerifySkillTargetTileId.
                    targetTileIndex = curTileIndex - tileXCount - 1;
                    break;
                case AttackDir.Top:
                    targetTileIndex = curTileIndex - tileXCount;
                    break;
                case AttackDir.TopRight:
                    targetTileIndex = curTileIndex - tileXCount + 1;
                    break;
                case AttackDir.Left:
                    targetTileIndex = curTileIndex - 1;
                    break;
                case AttackDir.Right:
                    targetTileIndex = curTileIndex + 1;
                    break;
                case AttackDir.BottomLeft:
                    targetTileIndex = curTileIndex + tileXCount - 1;
                    break;
                case AttackDir.Bottom:
                    targetTileIndex = curTileIndex + tileXCount;
                    break;
                case AttackDir.BottomRight:
                    targetTileIndex = curTileIndex + tileXCount + 1;
                    break;
            }
            // The result can be negative or past the last tile; only the verify step decides
            // whether it is usable.
            return targetTileIndex;
        }
    
        public static bool IsHaveChainSkill(int skillId)
        {
            // Uses the same -1 marker that RunSkill checks before running a chain skill.
            int chainSkillId = TableCreatureSkill.GetChainedSkillNo(skillId);
            if( chainSkillId != -1)
            {
                return true;
            }
            return false;
        }
        //------------Utilization functions end------------//
    }
}
