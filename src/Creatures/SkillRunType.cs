namespace Creatures
{
	/// <summary>
	/// There is no None or Count member, so Leader, at 0, is the default value.
	/// </summary>
	public enum SkillRunType
	{
		Leader = 0,	// 리더 스킬. 필드에 나와 있으며 사용횟수는 무제한.
		Normal,		// 패시브 스킬. 필드에 나와 있지 않으며 사용횟수는 1회.
		Chain,		// 체인 스킬. 필드에 나와 있으며 몬스터가 사용하는 스킬.
		Field,		// 필드 스킬. 필드에 나와 있으며 지형에 관련된 스킬.
		ChainField,		// 체인 스킬. 필드에 나와 있으며 몬스터가 사용하는 스킬.
	}
}
