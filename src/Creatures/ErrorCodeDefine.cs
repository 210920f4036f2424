namespace creatures
{
	/// <summary>
	/// Error codes the login handler checks by name before the general error handling.
	/// </summary>
	public enum ErrorCodeDefine
	{
		/// <summary>
		/// The client is too old: the reply's url_info is the store page to update from.
		/// </summary>
		ERROR_CODE_UPDATE_VERSION = ErrorCode.kNeedUpdate,
	}
}
