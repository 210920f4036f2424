/*
 * Extends INetCoreEvent with callbacks for joining the server, given an ErrorCode, and for leaving
 * it.
 */
namespace NorreNor
{
	public interface INetClientEvent : INetCoreEvent
	{
		void OnJoinServerComplete(ErrorCode error_code);
		void OnLeaveServer(string error_info);
	}

}
