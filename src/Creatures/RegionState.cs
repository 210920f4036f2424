/*
 * Lists region states: Normal at zero, then Cleared, New and Lock.
 */
namespace Creatures
{
	public enum RegionState
	{
        Normal = 0,
		Cleared,
        New,
        Lock,
	}
}
