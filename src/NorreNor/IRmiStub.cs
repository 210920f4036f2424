/*
 * Declares a stub that processes a ReceivedMessage and returns a bool result.
 */
namespace NorreNor
{
	public interface IRmiStub
	{
		bool ProcessReceivedMessage(ReceivedMessage msg);
	}
}
