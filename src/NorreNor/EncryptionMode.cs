/*
 * Lists the encryption modes kNone, kSecure and kFast, numbered zero to two.
 */
namespace NorreNor
{
	public enum EncryptionMode
	{
		kNone = 0,
		kSecure,
		kFast
	}

}
