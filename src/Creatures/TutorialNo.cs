namespace Creatures
{
	/// <summary>
	/// All numbers are implicit, so inserting a tutorial shifts every later value; for example,
	/// CreatureCreate is 25 only in this order.
	/// </summary>
	public enum TutorialNo
	{
		None = 0,
		CombatBigboss,                  // 전투 - 빅보스
		FirstContents,                  // 콘텐츠가 열리는 첫 날
		FirstCpGamble,                  // GP로 첫 뽑기
		FirstGemGamble,                 // Gem으로 첫 뽑기
		FirstCreatureDeck,              // 덱 설정하기
		FirstEnterDungeon,              // 첫 진입
		CombatShowElemental,            // 전투 - 속성
		CreatureLevelUp,                // 생명체 - 레벨업
		CreatureEvolve,                 // 생명체 - 진화
		EnterDungeon,                   // 현재 던전 진입
		CombatUseSkill,                 // 전투 - 스킬
		CreatureReinforce,              // 생명체 - 강화
		CreatureSkillLevelUp,           // 생명체 - 스킬 레벨업
		CombatAuto,                     // 전투 - AI 설정
		CreatureMix,                    // 생명체 - 합성
		RevengeBigboss,                 // 빅보스의 복수 - 빅보스가 출현할 위치로 이동
		FirstGuild,                     // 길드에 가입하기 전 온보딩
		GuildJoin,                      // 길드 - 길드에 가입하기
		FirstPvP,                       // 결투를 신청하고 대기하는 화면까지
		FirstPvPEnd,                    // 첫 결투 후 돌아오면
		FirstRaid,                      // 길드 - 레이드에 입장
		RuinsOpen,                      // 첫 탐험 개방
		AdventOpen,                     // 첫 출현 개방
		First5Combo,                    // 첫 5콤보
		CreatureCreate,                 // 생명체 - 생성
		FirstMoveRestriction,			// 첫 이동 제약 스킬
		/// <summary>
		/// Count is 27, one past FirstMoveRestriction (26); add new tutorials just above it.
		/// </summary>
		Count,
		
	}
}
