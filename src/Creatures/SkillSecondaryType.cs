namespace Creatures
{
	/// <summary>
	/// Every value after None is implicit, so inserting a member mid-list renumbers all later ones;
	/// for example, Stun is 14 only while thirteen members precede it.
	/// </summary>
	public enum SkillSecondaryType
	{
        None = 0,
        AllStat,                          // 모든 능력치
        AtkRatio,                          // 공격율 상승, 하락
        Bind,                              // 속박
        CriticalRatio,                          // 크리티컬 상승, 하락
        DamageMulti,                          // 다단 공격
        DamageValue,                        // 피해
        DefValue,                            // 방어력 상승, 하락
        Disarmament,                         // 무장해재
		DotValue,                        // 지속형 피해
        HealRatio,                        // 비례치유
		HealValue,                           // 회복
		HotRatio,
		HotValue,                        // 지속형 회복
		Stun,                        // 스턴
		KnockBack,					// 넉백
		Exp,						// 경험치
		Gold,						// 골드
        CriticalDamage,             // 크리티컬 데미지
        DamageIncrease,                 // 받는 데미지 증가(피해 증가)
        DamageReduce,                 // 받는 데미지 감소(피해 감소)
        Counter,                    // 반격
        Evasion,                    // 회피
        Fighter,                    // 불굴
        Pierce,                     // 관통공격
        RecoveryIncrease,           // 받는 회복량 증감(회복 감소)
        Revive,                     // 부활
        MoveRestricrion,            // 지형 제약
        JumpMove,                   // 점프
        DefRatio,                   // 방어도 상승
        HpRatio,                    // 체력 상승
        SkillFullCharge,         // 스킬 완충
		/// <summary>
		/// Count is 32, one past SkillFullCharge (31); append new types just above it.
		/// </summary>
		Count,
	}
}
