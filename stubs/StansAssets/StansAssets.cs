// Stand-in for Stan's Assets (Android Native, Ultimate Mobile, UnionAssets FLE): package info answers at once; notifications do nothing.
using System;
using System.Collections.Generic;

/// <summary>One shared instance per type, made on first use.</summary>
public class SA_Singleton<T> where T : new()
{
	static T _instance;

	public static T instance
	{
		get
		{
			if (_instance == null)
				_instance = new T();
			return _instance;
		}
	}
}

/// <summary>The installed package's details, as the Android package manager gives them.</summary>
public class PackageAppInfo
{
	public string versionName;
}

/// <summary>
/// Reads the app's package info. There is no installed package here, so LoadPackageInfo answers
/// at once with version name 1.0.
/// </summary>
public class AndroidAppInfoLoader
{
	public const string PACKAGE_INFO_LOADED = "package_info_loaded";

	Dictionary<string, Action> _listeners = new Dictionary<string, Action>();
	PackageAppInfo _packageInfo;

	/// <summary>The vendor's spelling.</summary>
	public PackageAppInfo PacakgeInfo
	{
		get { return _packageInfo; }
	}

	public void addEventListener(string eventName, Action handler)
	{
		Action listeners;
		_listeners.TryGetValue(eventName, out listeners);
		_listeners[eventName] = listeners + handler;
	}

	public void removeEventListener(string eventName, Action handler)
	{
		Action listeners;
		if (_listeners.TryGetValue(eventName, out listeners))
			_listeners[eventName] = listeners - handler;
	}

	public void LoadPackageInfo()
	{
		_packageInfo = new PackageAppInfo();
		_packageInfo.versionName = "1.0";

		Action listeners;
		if (_listeners.TryGetValue(PACKAGE_INFO_LOADED, out listeners) && listeners != null)
			listeners();
	}
}

/// <summary>Local notifications: none is shown or scheduled.</summary>
public class UM_NotificationController
{
	public void ShowNotificationPoup(string title, string message)
	{
	}

	/// <summary>Returns 0: nothing was scheduled.</summary>
	public int ScheduleLocalNotification(string title, string message, int seconds)
	{
		return 0;
	}

	public void CancelLocalNotification(int id)
	{
	}

	public void CancelAllLocalNotifications()
	{
	}
}

namespace UnionAssets.FLE
{
	/// <summary>An event's data; src/UnionAssets/FLE/EventHandlerFunction.cs names it, nothing raises one.</summary>
	public class CEvent
	{
	}
}
