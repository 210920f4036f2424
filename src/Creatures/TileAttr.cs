namespace Creatures
{
	/// <summary>
	/// 타일 속성
	/// </summary>
	public enum TileAttr
	{
		Empty = 0,						// 비어있음
		Creature,						// 생명체
		BigBoss,						// 빅보스
		KnockBackTarget,				// 강제 이동 예정 위치
		/// <summary>
		/// Count is 4, one past KnockBackTarget (3); Empty at 0 is the default.
		/// </summary>
		Count,
	}
}
