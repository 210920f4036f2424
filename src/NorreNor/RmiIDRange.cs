/*
 * Bounds rmi ids from zero up to 0xffff, which is 65535.
 */
namespace NorreNor
{
	public enum RmiIDRange
	{
		kRmiID_First= 0x00000000,
		kRmiID_Last	= 0xffff,
	}
}
