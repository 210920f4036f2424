/*
 * Lists primary skill kinds; Count, at five, equals the number of members before it.
 */
namespace Creatures
{
	public enum SkillPrimaryType
	{
		None = 0,
		Active,
		Buff,
		Debuff,
		Ability,
		Count,
	}
}
