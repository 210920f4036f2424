using System;

namespace Creatures
{
	public enum SkillCasterType
	{
		None = 0,
        Creature,															// 캐릭터
        Field,																// 지형
        Object,																// 오브젝트(배리어, 토템 ...)
		/// <summary>
		/// Count is 4, one past Object (3); None at 0 is also counted.
		/// </summary>
		Count,
	}
}
