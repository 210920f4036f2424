// Stand-in for the OneSignal push SDK: only the nested types that src/OneSignalPlatform.cs names; nothing runs.
using System.Collections.Generic;

public class OneSignal
{
	public enum LOG_LEVEL
	{
	}

	public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);
}
