/*
 * Names Android API levels by their own numbers (APILevel26 is 26), so members compare as API
 * levels.
 */
namespace SA.Android.Notifications {

	public enum UM_NotificationAPI {
		APILevel15  =  15,
		APILevel16  =  16,
		APILevel19  =  19,
		APILevel20  =  20,
		APILevel21  =  21,
		APILevel26  =  26,
	}

}
