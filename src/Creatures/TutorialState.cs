namespace Creatures
{
    public enum TutorialState
    {
        None = -1,								// 튜토리얼 종료
        Move = 0,								// 움직인다.
		FirstUnderAttack = 1,					// 공격당한 Item1을 탭하여 선택하세요.
		PreprareUseSkill = 2,					// 핑크색 경로를 따라가면 도착할 수 있어요.
		AfterUseSkill = 3,						// 스킬을 익혔어요
		BetelAttack = 4,						// 베텔은 살아있네...
		GoNextArea = 5,							// 주변을 탐색하다보면 보스가 나와요.
		FreeCombat = 6,							// 마음대로 해보자...?
        Clear = 7,								// 승리
        Defeat = 8,								// 패배
        /// <summary>
        /// Count is 9; None at -1 lies outside the 0 to 8 range it counts.
        /// </summary>
        Count,
    }
}
