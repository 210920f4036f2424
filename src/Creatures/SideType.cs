/*
 * Lists sides; Both sits between Ally and Enemy, so its value is two.
 */
namespace Creatures
{
	public enum SideType
	{
        None    = 0,
		Ally,
        Both,
		Enemy,
		Count,
	}
}
