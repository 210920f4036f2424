/*
 * Gives each S2CCommand code an explicit value; no member takes three to nine.
 */
namespace Internal
{
	public enum S2CCommand
	{
		NONE = 0,
		JOIN_SERVER_COMPLETE = 1,
		TIME_OUT = 2,
		NOTIFY_P2P_MEMBER_JOIN = 10,
		NOTIFY_P2P_MEMBER_LEAVE = 11,
	}
}
