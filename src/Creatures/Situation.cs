/*
 * Lists situations; None is minus one, so Count, at three, counts the rest.
 */
namespace Creatures
{
	public enum Situation
	{
		None = -1,
		Bind,
		Stun,
		Disarmament,
		Count,
	}
}
