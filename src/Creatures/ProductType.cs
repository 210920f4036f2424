/*
 * Lists product kinds; Count, at four, equals the number of members before it.
 */
namespace Creatures
{
    public enum ProductType
    {
		None = 0,
		Normal,
		Event,
		Vip,
		Count,
    }
}
