/*
 * Lists error codes; kOk is zero and the failures are numbered one to six.
 */
namespace NorreNor
{
	public enum ErrorCode
	{
		kOk = 0,
		kUnexpected,
		kNotifyServerDeniedConnection,
		kTimeOut,
		kUnknownRmi,
		kAlreadyExists,
		kInternalVersionMismatch

	}

}
