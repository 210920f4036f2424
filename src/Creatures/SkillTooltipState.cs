namespace Creatures
{
	// 스킬의 부가 설명창 상태값
public enum SkillTooltipState{
	Close = 0,
	/// <summary>
	/// The explicit values 0, 1 and 2 fix Doing between Close and Open.
	/// </summary>
	Doing= 1,
	Open = 2
}
}
