/*
 * Keeps a creature's table-defined abilities, whether each is enabled, and their world-space
 * icons, and applies ability effects in battle. Initialize fills the list from TableCreature and
 * lays the icons out under the creature_jump_position child, keyed by ability type. The query
 * methods scan that list by type and use the first match, except HasAbility, which looks for any
 * enabled entry. UseAbility checks HasAbility before every effect, applies the effect for that
 * type to health, buffs or damage, and then starts the shared effect coroutine. Static helpers run
 * Revive on both teams and HotValue on the current team. ResetAbility re-enables disabled entries,
 * and Save writes only each entry's state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Creatures;
using UnityEngine;
namespace Creatures
{
//캐릭터가 보유하는 스킬의 데이터 리스트를 가진다.
[Serializable]
public class CreatureAbility : CreatureBase
{
    /// <summary>
    /// Null until Initialize runs, so every query and effect method needs Initialize to have been
    /// called first.
    /// </summary>
    private List<CreatureGameData.AbilityData> _abilityDataList;
    public List<CreatureGameData.AbilityData> abilityDataList { get { return _abilityDataList; } }

    /// <summary>
    /// Created once by ComposeCounterDamage and rebuilt in place for each counter, so one
    /// NormalDamage object is reused across counterattacks.
    /// </summary>
    private NormalDamage _counterDamage;
    /// <summary>
    /// Looked up on the first CreateIcon call and cached; every ability icon is parented to it.
    /// </summary>
    private Transform _jumpTransform;

    /// <summary>
    /// Holds one sprite per ability type. A type whose prefab failed to load has no key, which is
    /// why DisableReviveIcon and ResetAbility call ContainsKey before changing alpha.
    /// </summary>
    private Dictionary<SkillSecondaryType, SpriteRenderer> _abilityIcons;

	//----[파괴자]--------------------------------------------
	
	private void OnDestroy ()
	{
        // The null checks let this cleanup run even if Initialize never ran; the references are
        // released before the base cleanup.
        if(null != _abilityDataList)
        {
            _abilityDataList.Clear();
            _abilityDataList = null;
        }

        _counterDamage = null;
        _jumpTransform = null;

        if(null != _abilityIcons)
        {
            _abilityIcons.Clear();
            _abilityIcons = null;
        }

        base.OnDestroy();
	}

    //------[초기자 & 갱신자]-------------------------------------------

    void Awake()
    {
        _creatureAbility = this;
    }

    public void Initialize()
	{
        // Creates a fresh list and icon map, discarding whatever a previous call stored.
        _abilityDataList = new List<CreatureGameData.AbilityData>();
        _abilityIcons    = new Dictionary<SkillSecondaryType, SpriteRenderer>();

        //Ability아이콘을 그릴 시작 위치 계산
        Vector3 iconIniPos = Vector3.zero;
        float deltaX       = 0.0f;

        // Blue icons start left of the anchor and step right, and the other team mirrors this.
        // With three abilities, blue icons sit at x = -35, -14 and 7, and the other side's at 35,
        // 14 and -7, all at y = -18.
        if(teamSide == TeamEnum.BlueTeam)
        {
            iconIniPos = new Vector3(-35.0f, -18.0f, 0.0f);
            deltaX     = 21.0f;
        }
        else
        {
            iconIniPos = new Vector3(35.0f, -18.0f, 0.0f);
            deltaX     = -21.0f;
        }
         
        //보유한 모든 ability에 대해 초기화 및 아이콘 객체 생성
        TableCreature.SetAbilityList(tableIndex, _abilityDataList);

        // Each ability type may appear only once in the table list, because CreateIcon stores it
        // with Dictionary.Add, which throws on a repeated key.
        for(int i = 0; i < _abilityDataList.Count; i++)
        {
            CreateIcon(_abilityDataList[i]._abilityIndex, _abilityDataList[i]._abilityType, iconIniPos);
            iconIniPos.x += deltaX;
        }
	}

    /// <summary>
    /// Repeats Initialize's icon layout for the current list but does not clear _abilityIcons, so
    /// the map must not yet hold any of these types; otherwise Add throws.
    /// </summary>
    public void CreateAbilityIcons()
    {
        //Ability아이콘을 그릴 시작 위치 계산
        Vector3 iconIniPos = Vector3.zero;
        float deltaX = 0.0f;

        if (teamSide == TeamEnum.BlueTeam)
        {
            iconIniPos = new Vector3(-35.0f, -18.0f, 0.0f);
            deltaX = 21.0f;
        }
        else
        {
            iconIniPos = new Vector3(35.0f, -18.0f, 0.0f);
            deltaX = -21.0f;
        }

        for (int i = 0; i < _abilityDataList.Count; i++)
        {
            CreateIcon(_abilityDataList[i]._abilityIndex, _abilityDataList[i]._abilityType, iconIniPos);
            iconIniPos.x += deltaX;
        }
    }

    /// <summary>
    /// Instantiates the icon prefab that the skill table names for abilityIndex under the jump
    /// anchor, and registers its SpriteRenderer under abilityType.
    /// </summary>
    private void CreateIcon(int abilityIndex, SkillSecondaryType abilityType, Vector3 position)
    {
        if(null == _jumpTransform)
        {
            // FindChild with a plain name searches only the direct children of this transform.
            _jumpTransform = gameObject.transform.FindChild("creature_jump_position");
        }

        //해당index에 해당하는 아이콘 스프라이트를 가져온다.
        string path       = Util.StringFormat("UI/Icon/Ability/", TableCreatureSkill.GetDurationIconName(abilityIndex));
        GameObject result = ResourceLoader.CreatePrefab(path, _jumpTransform);

        // When the prefab cannot be created, no key is added for abilityType, and later alpha
        // changes skip that type.
        if(null == result)
            return;

        // The position is local to the jump anchor, so it is an offset from that anchor; icons are
        // drawn at half scale.
        result.transform.parent        = _jumpTransform;
        result.transform.localPosition = position;
        result.transform.localScale    = new Vector3(0.5f, 0.5f, 0.5f);

        _abilityIcons.Add(abilityType, result.GetComponent<SpriteRenderer>());
    }

    //-------[Ability상태 및 값 관련 함수]------------------------------------

    //ablityType의 소유 여부
	public bool HasAbility(SkillSecondaryType ablityType)
	{
		// Returns true as soon as any entry of this type is Enable. An entry that is Disable, as
		// Revive becomes after firing, counts as not owned.
		for(int i = 0; i < _abilityDataList.Count; i++)
		{
			if(ablityType == _abilityDataList[i]._abilityType)
			{
				if(_abilityDataList[i]._abilityState == AbilityState.Enable)
				{
					return true;
            	}
			}
		}

		return false;
	}

    /// <summary>
    /// Returns the table index of the first entry of this type whatever its state, or -1 when there
    /// is none.
    /// </summary>
    public int GetAbilityId(SkillSecondaryType abilityType)
    {
        for(int i = 0; i < _abilityDataList.Count; i++)
        {
            if(_abilityDataList[i]._abilityType == abilityType)
            {
                return _abilityDataList[i]._abilityIndex;
            }
        }

        return -1;
    }


    //귀속값 리턴
    public int GetAbilityValue(SkillSecondaryType abilityType)
    {
        // Returns 0 when the type is absent, so callers cannot tell a missing ability from a zero
        // value.
        for(int i = 0; i < _abilityDataList.Count; i++)
        {
            if(_abilityDataList[i]._abilityType == abilityType)
            {
                return _abilityDataList[i]._value;
            }
        }

        return 0;
    }

    //비율값 리턴
    public float GetAbilityRatio(SkillSecondaryType abilityType)
    {
        // Returns the first matching entry's _ratio, or 0.0f when none matches.
        for(int i = 0; i < _abilityDataList.Count; i++)
        {
            if(_abilityDataList[i]._abilityType == abilityType)
            {
                return _abilityDataList[i]._ratio;
            }
        }

        return 0.0f;
    }



    //ablityType에 해당하는 ability를 enable 상태로 변경
	public void SetEnableAbility(SkillSecondaryType abilityType)
	{
		for(int i = 0; i < _abilityDataList.Count; i++)
		{
            // AbilityData is a reference type, because ResetAbility assigns a field through the
            // list indexer, which C# rejects for structs. Writing to data therefore changes the
            // stored entry.
            CreatureGameData.AbilityData data = _abilityDataList[i];

            // Only the first entry of this type changes, and the icon's alpha is left as it is.
            if (abilityType == data._abilityType)
			{
                data._abilityState = AbilityState.Enable;
				break;
			}
		}
	}

    //ablityType에 해당하는 ability를 disable 상태로 변경
	public void SetDisableAbility(SkillSecondaryType abilityType)
	{
		for(int i = 0; i < _abilityDataList.Count; i++)
		{
            CreatureGameData.AbilityData data = _abilityDataList[i];

            if (abilityType == data._abilityType)
			{
                // A disabled entry fails HasAbility, so UseAbility and CheckEvasion refuse it
                // until SetEnableAbility or ResetAbility runs.
                data._abilityState = AbilityState.Disable;
				break;
			}
		}
	}

    //AbilityImg가 비활성화 된다.
    public void DisableReviveIcon()
    {
        // Dims the Revive icon to half opacity without touching the ability's state; ResetAbility
        // later sets the alpha back to 1.
        if(_abilityIcons.ContainsKey(SkillSecondaryType.Revive))
        {
            Color color     = _abilityIcons[SkillSecondaryType.Revive].color;
            color.a         = 0.5f;
            _abilityIcons[SkillSecondaryType.Revive].color = color;
        }
    }

    //-------[Ability사용 함수]------------------------------------

    //반격 데미지 구축
    public void ComposeCounterDamage(CreatureActivation targetActivation, AttackDir attackDir)
    {
        // On the first call the object is built and ReBakeDamage still runs with the same
        // arguments. Every call therefore leaves it prepared for targetActivation and attackDir.
        if(null == _counterDamage)
        {
            _counterDamage = new NormalDamage(GetCreatureActivation(), targetActivation, null, attackDir, true);
        }

        _counterDamage.ReBakeDamage(GetCreatureActivation(), targetActivation, null, attackDir, true);
    }

    //ablity이벤트 발생시 확률 확인 후 ablity효과 호출
    public bool CheckEvasion()
    {
        // Both checks are needed: the index exists even when the entry is disabled, and HasAbility
        // rejects a disabled entry.
        int abilityId = GetAbilityIndex(SkillSecondaryType.Evasion);

        if(-1 == abilityId)
        {
            return false;
        }

        if(HasAbility(SkillSecondaryType.Evasion) == false)
        {
            return false;
        }

        // The chance comes from the skill table for this index, not from the entry's _ratio. This
        // method only rolls; it plays no effect and changes no state.
        float rand = TableCreatureSkill.GetRatio(abilityId);
        if(Util.IsProbabilityOK(rand) == true)
        {
            return true;
        }

        return false;
    }

    public bool UseAbility(CreatureActivation target, SkillSecondaryType abilityType)
    {
        // Without a target the direction stays AttackDir.Start. The Counter and Pierce cases
        // dereference target, so they need a non-null one.
        AttackDir attackDir = AttackDir.Start;

        if(null != target)
        {
            attackDir = TileHandler.GetAttackDirection(GetCreatureActivation(), target);
        }

        // A disabled or missing ability stops here before any effect. An enabled type with no case
        // below still reaches the effect coroutine.
        if(HasAbility(abilityType) == false)
        {
            return false;
        }

        //---RecoveryIncrease 회복량 증가---
        float value1    = 0.0f;
        float value2    = 0.0f;
        float ratio     = 0.0f;

        // value1 is the amount passed to ProduceAbility after the switch. Only RecoveryIncrease
        // and HotValue set it, so every other type passes 0.
        switch(abilityType)
        {
            case SkillSecondaryType.Counter :
                //반격 쏴~ 알라뷰~
                if(GetCreatureActivation().Attack(target) == true)
                {
                    // Counter damage is built and applied only when Attack succeeds. Afterwards
                    // the attacker gains energy for attacking and the target gains energy for
                    // being hit.
                    ComposeCounterDamage(target, attackDir);
                    _counterDamage.ApplyCounterDamage();
                    GameHandler.damage.PrintAttackDamage(_counterDamage, target.transform.position);

                    GetCreatureskill().ChargingEnergyByAttack(1, 0);
                    target.GetCreatureskill().ChargingEnergyByUnderAttack(1);
                }
                else
                {
                    return false;
                }
                break;
            
            case SkillSecondaryType.Pierce:
                if(HasAbility(SkillSecondaryType.Pierce) == false)
                {
                    return false;
                }

                // Pierce succeeds only when target reports a pierce target for this attacker and
                // direction; nothing else happens here.
                if(null == target.FindPierceTarget(GetCreatureActivation(), attackDir))
                {
                    return false;
                }

                break;
            case SkillSecondaryType.Evasion:
                GameHandler.direction.ShowCreatureEffect("eff_ability_evasion_01", GetCreatureActivation(), EffectType.Ability);

                break;

            case SkillSecondaryType.Fighter:
                
                // Bonuses are base stats times ratio. With baseHp 1000 and ratio 0.2, hp and maxHP
                // both rise by 200, so the missing health is unchanged. Attack and defense gain
                // 20% of their base values in buffData, and critical is truncated to an int. The
                // entry is not disabled, so each call adds the bonus again.
                ratio = GetAbilityRatio(abilityType);

                //증가하는 체력과 증가한 체력을 동일하게 해준다.
                float increaseHP = baseHp * ratio;

                hp    += increaseHP;
                maxHP += increaseHP;

                buffData._attack  += baseAttack    * ratio;
                buffData._defense += baseDefense   * ratio;
                buffData._critical += (int)(baseCritical * ratio);

                GetCreatureActivation().UpdateHealthGaugeMaxHP();
                GetCreatureActivation().GetCreatureHealthGauge().UpdateHPGauge();

                break;

            case SkillSecondaryType.RecoveryIncrease:
                ratio = GetAbilityRatio(abilityType);

                // Heals a share of maxHP, capped at maxHP, and leaves value1 as the health
                // actually gained. With maxHP 1000, ratio 0.3 and hp 800, 800 + 300 is capped to
                // 1000, so value1 becomes 200.
                value1 = maxHP * ratio;
                value2 = hp;

                value2 += value1;
                                    
                if(value2 > maxHP)
                {
                    value2 = maxHP;
                }

                value1 = value2 - hp;
                hp = value2;
                GetCreatureActivation().GetCreatureHealthGauge().UpdateHPGauge();

                break;

            case SkillSecondaryType.HotValue:
                // Uses the same cap with a flat amount. A value of 50 at hp 990 of 1000 ends at
                // 1000 with value1 10. At full health value1 is 0, and the call still returns
                // true.
                value1  = GetAbilityValue(abilityType);
                value2  = hp;
                value2 += value1;
                                    
                if(value2 > maxHP)
                {
                    value2 = maxHP;
                }

                value1 = value2 - hp;
                hp = value2;
                GetCreatureActivation().GetCreatureHealthGauge().UpdateHPGauge();

                break;

            case SkillSecondaryType.Revive:
                // Only a creature at exactly 0 hp revives; any other hp returns false without
                // changing state.
                if(hp != 0.0f)
                {
                    return false;
                }

                //GameObject   : 활성화
                //JumpPosition : 활성화
                gameObject.SetActive(true);
                GetJumpTransform().gameObject.SetActive(true);

                //Gauge        : 활성화
                GetCreatureActivation().isDie      = false;
                GetCreatureActivation().dieState   = DieState.StartRevive;
                GetCreatureActivation().situation  = Situation.None;
                GetCreatureActivation().GetCreatureHealthGauge().SetActiveHealthGauge(true);

                //HP           : 설정 값으로 설정

                ratio  = GetAbilityRatio(abilityType);

                // The revive health is maxHP * ratio, truncated to an int: maxHP 1000 and ratio
                // 0.5 give 500.
                float increaseHp = maxHP * ratio;
                GetCreatureActivation().IncreaseHP((int)(increaseHp));
                        
                //Ability      : disable
                //Portrait     : 비활성화
                SetDisableAbility(SkillSecondaryType.Revive);
                // Revive has just been disabled, so a later death at 0 hp fails HasAbility until
                // the ability is re-enabled. The revive also uses the leader skill and sets the
                // portrait state to false.
                GetCreatureActivation().GetCreatureskill().UseLeaderSkill();
                GetCreatureActivation().GetCreatureskill().SetPortraitState(false);
                
                break;
        }

        //이펙트를 시작 시킨다.
        StartCoroutine(GameHandler.direction.ProduceAbility(GetCreatureActivation(), abilityType, (int)value1));
        // Every path that reaches here has started ProduceAbility on this component with value1.
        return true;
    }

    //부활 Ability가 발동될 경우 true 리턴
    public static bool CheckReviveAbility()
    {
        bool result = false;

        // Tries Revive on every creature of both teams without stopping at the first success, so
        // one call revives every creature at 0 hp that has an enabled Revive. The result is true
        // if at least one revived.
        for(int i = 0; i < GameHandler.gameData.blueTeamCreatures.Count; i++)
        {
            if(GameHandler.gameData.blueTeamCreatures[i].GetCreatureAbility().UseAbility(null, SkillSecondaryType.Revive))
            {
                result = true;
            }
        }

        for(int i = 0; i < GameHandler.gameData.redTeamCreatures.Count; i++)
        {
            if(GameHandler.gameData.redTeamCreatures[i].GetCreatureAbility().UseAbility(null, SkillSecondaryType.Revive))
            {
                result = true;
            }
        }

        return result;
    }

    public void Revive()
    {
        // The bool result is discarded, so the caller cannot learn whether the revive happened.
        UseAbility(null, SkillSecondaryType.Revive);
    }


    //재생능력이 발동될 경우 true 리턴
    public static bool UpdateRegenerationAbilityCurrentTeam()
    {
        bool result = false;
        // Dead creatures are skipped, and every living one with an enabled HotValue heals. The
        // result is true if any did, even when the heal was 0 at full health.
        List<CreatureActivation> creatureActivationList = GameHandler.gameData.GetCurrentTeamList();

        for(int i = 0; i < creatureActivationList.Count; i++)
        {
            if(creatureActivationList[i].isDie)
            {
                continue;
            }

            if(creatureActivationList[i].GetCreatureAbility().UseAbility(null, SkillSecondaryType.HotValue))
            {
                result = true;
            }
        }

        return result;
    }


    //enable 상태로 되돌아 온다.
    public void ResetAbility()
    {
        for(int i = 0; i < _abilityDataList.Count; i++)
        {
            // Re-enables every disabled entry and restores its icon to full opacity. This undoes
            // both SetDisableAbility, including Revive's self-disable, and DisableReviveIcon.
            if(_abilityDataList[i]._abilityState == AbilityState.Disable)
            {
                _abilityDataList[i]._abilityState = AbilityState.Enable;

                if(_abilityIcons.ContainsKey(_abilityDataList[i]._abilityType))
                {
                    Color color = _abilityIcons[_abilityDataList[i]._abilityType].color;

                    color.a = 1.0f;
                    _abilityIcons[_abilityDataList[i]._abilityType].color = color;
                }
            }
        }
    }


    //--------[저장 및 불러오기]--------

    public void Save(BinaryWriter binWriter)
    {
        // Writes an int count, then one int state per entry in list order. No indices or types are
        // stored, so the states map back to entries only by position.
        binWriter.Write(_abilityDataList.Count);
        
        for (int i = 0; i < _abilityDataList.Count; i++)
        {
            int state = (int)_abilityDataList[i]._abilityState;
            binWriter.Write(state);
        }
    }
}
}
