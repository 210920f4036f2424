// Stand-in for the AppsFlyer install-tracking SDK: does nothing.
public class AppsFlyer
{
	public static void setAppsFlyerKey(string key)
	{
	}

	public static void setAppID(string appleAppId)
	{
	}

	public static void setCollectIMEI(bool shouldCollect)
	{
	}

	public static void setCollectAndroidID(bool shouldCollect)
	{
	}

	public static void trackAppLaunch()
	{
	}
}
