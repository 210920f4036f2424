/*
 * Gives each C2SCommand code an explicit value, from 100 up to 102.
 */
namespace Internal
{
	public enum C2SCommand
	{
		CONNECT = 100,
		HEART_BEAT = 101,
		RESPONSE_P2P_MEMBER_JOIN = 102,
	}
}
