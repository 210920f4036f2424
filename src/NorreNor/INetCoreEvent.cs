/*
 * Declares callbacks for error, warning, information and exception strings, plus one for an
 * unprocessed rmi id.
 */
namespace NorreNor
{
	public interface INetCoreEvent
	{
		void OnError(string error_info);
		void OnWarning(string error_info);
		void OnInfomation(string error_info);
		void OnException(string error_info);
		void OnNoRmiProcessed(int rmi_id);
	}

}
