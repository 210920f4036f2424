/*
 * Gives each store code an explicit value; no member takes four, or seven to nine.
 */
namespace creatures
{
	public enum StoreCode
	{
		SK = 1,
		KT = 2,
		LG = 3,
		IOS = 5,
		GOOGLE = 6,
		NAVER = 10,
	}
}
