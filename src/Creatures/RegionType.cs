namespace Creatures
{
	public enum RegionType
	{
        None            = 0,								// 없음
		Normal,												// 스토리 모드
		Ruins,												// 유적
		Advent,												// 출현
		Raid,												// 레이드
		BattleField,										// 배틀필드
		Tutorial,											// 튜토리얼
		ChallengeArena,										// 도전의 투기장
		ChallengeTower,										// 도전의 탑
		/// <summary>
		/// Count is 9, one past ChallengeTower (8); add new region types above it.
		/// </summary>
		Count,
	}
}
