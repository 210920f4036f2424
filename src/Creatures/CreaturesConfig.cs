using System.Collections.Generic;

namespace Creatures
{
	/// <summary>
	/// Build and run settings: StartApplication.Awake copies the inspector values in; the patch
	/// check, the login answer and the store fill the rest.
	/// </summary>
	public static class CreaturesConfig
	{
		public static LocalizingNations		_language = LocalizingNations.KOR;
		public static ServiceNation			_serviceNation = ServiceNation.KOR;
		public static bool					_enableSoomlaProfile = true;
		public static bool					_enableSoomlaStore = true;
		public static ConnectTarget			_connectTarget = ConnectTarget.develope;
		public static string				_patchServerURL = string.Empty;
		public static string				_loginServerIP = "127.0.0.1";
		public static int					_loginServerPort;
		public static string				_protocolVersion = string.Empty;
		public static string				_marketURL = string.Empty;
		public static string				_marketCurrencyCode = string.Empty;
		public static string				_appVersionName = string.Empty;
		public static List<string>			_noticeUrlList = new List<string>();
	}
}
