/*
 * Declares a host that attaches and detaches stubs and sends a stream, returning a bool.
 */
using System.IO;



namespace NorreNor
{
	public interface IRmiHost
	{
		void AttachStub(IRmiStub stub);
		void DetachStub(IRmiStub stub);
		bool Send(int receiver, int rmi_id, EncryptionMode encryption, MemoryStream stream);
	}
}
