namespace creatures
{
	/// <summary>
	/// Values a request's serial carries; a normal request carries 1.
	/// </summary>
	public enum SerialConstantValue
	{
		NORMAL_REQUIRED = 1,
	}
}
