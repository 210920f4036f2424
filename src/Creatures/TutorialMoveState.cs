namespace Creatures
{
	/// <summary>
	/// 튜토리얼에서 이동
	/// </summary>
	public enum TutorialMoveState
	{
		None = -1,				// 튜토리얼 종료
		FirstMove = 0,			// 첫 이동
		SecondMove = 1,			// 임의 이동
		ThirdMove = 2,			// 스킬 가능한 곳으로 이동
		/// <summary>
		/// None is -1 so FirstMove starts at 0; Count evaluates to 3.
		/// </summary>
		Count,
	}
}
