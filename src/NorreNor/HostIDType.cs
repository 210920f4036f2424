/*
 * Lists host id kinds; kHostID_Server is one and kHostID_Last is two.
 */
namespace NorreNor
{
	public enum HostIDType
	{
		kHostID_None = 0,
		kHostID_Server,
		kHostID_Last
	}

}
