/*
 * Lists hit kinds: None at zero, then Normal, Counter and Pierce at one to three.
 */
namespace Creatures
{
    public enum UnderAttackType
    {
        None = 0,
		Normal,					    // 일반
        Counter,					// 반격
        Pierce,					    // 관통
    }
}
