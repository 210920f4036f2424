// Stand-in for the Facebook SDK: never initialized, so the game skips its Facebook analytics; does nothing.
public static class FB
{
	public static bool IsInitialized
	{
		get { return false; }
	}

	public static void ActivateApp()
	{
	}
}
