/*
 * Holds a header as five ints; encryption is a plain int, not an EncryptionMode.
 */
namespace NorreNor
{
	public struct HeaderPacket
	{
		public int size;
		public int encryption;
		public int rmi_id;
		public int sender;
		public int receiver;
	}

}
