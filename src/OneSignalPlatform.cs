/*
 * Contract for a per-platform OneSignal back end covering log levels, push registration, tag
 * sending, reading and deleting, pause notices, id lookup, and raising received-notification
 * events from a JSON string. GetTags and IdsAvailable return void, so an implementation must
 * deliver their results through some other path.
 */
using System.Collections.Generic;

public interface OneSignalPlatform {
	void SetLogLevel(OneSignal.LOG_LEVEL logLevel, OneSignal.LOG_LEVEL visualLevel);
	void RegisterForPushNotifications();
	void SendTag(string tagName, string tagValue);
	void SendTags(IDictionary<string, string> tags);
	void GetTags();
	void DeleteTag(string key);
	void DeleteTags(IList<string> keys);
	void OnApplicationPause(bool paused);
	void IdsAvailable();
	void FireNotificationReceivedEvent(string jsonString, OneSignal.NotificationReceived notificationReceived);
}
