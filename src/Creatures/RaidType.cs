/*
 * Lists raid kinds; Count, at three, equals the number of members before it.
 */
namespace Creatures
{
	public enum RaidType
	{
		None,
        Fixed,
        Limit,
		Count,
	}
}
