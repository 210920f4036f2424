/*
 * Lists connection states in order: disconnected, connecting, connected and disconnecting.
 */
namespace NorreNor
{
	public enum ConnectionState
	{
		kDisconnected = 0,
		kConnecting,
		kConnected,
		kDisconnecting
	}
}
