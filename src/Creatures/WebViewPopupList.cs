using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// Notice and advert pages shown one after another over the lobby. There is no web view
	/// here: each page asked for is recorded in the log, and the list closes on the next frame,
	/// which runs the function its opener passed. A one-day list shows a page at most once a day.
	/// </summary>
	public class WebViewPopupList : MonoSingleton<WebViewPopupList>
	{
		/// <summary>
		/// PlayerPrefs key of the pages a one-day list has shown today: the date, then the urls,
		/// one a line.
		/// </summary>
		private const string OneDayUrlKey = "OneDayWebViewList";

		private static List<string> _oneDayUrlList = new List<string>();

		private bool _isOpenWebView = false;
		private EventDelegate.Callback _closeFunc = null;

		public bool isOpenWebView { get { return _isOpenWebView; } }

		public void OpenNormalWebViewList(string title, List<string> urlList, EventDelegate.Callback closeFunc)
		{
			OpenWebViewList(WebViewType.Normal, title, urlList, closeFunc);
		}

		public void OpenOneDayWebViewList(string title, List<string> urlList, EventDelegate.Callback closeFunc)
		{
			List<string> showList = new List<string>();
			foreach (string url in urlList)
			{
				if (_oneDayUrlList.Contains(url) == false)
				{
					showList.Add(url);
					_oneDayUrlList.Add(url);
				}
			}
			SaveOneDayUrlList();

			OpenWebViewList(WebViewType.CheckOneDay, title, showList, closeFunc);
		}

		private void OpenWebViewList(WebViewType type, string title, List<string> urlList, EventDelegate.Callback closeFunc)
		{
			_isOpenWebView = true;
			_closeFunc = closeFunc;

			foreach (string url in urlList)
			{
				Debug.Log("WebViewPopupList " + type.ToString() + " " + Localization.Get(title) + ": " + url);
			}

			StopCoroutine("CloseNextFrame");
			StartCoroutine("CloseNextFrame");
		}

		private IEnumerator CloseNextFrame()
		{
			yield return null;
			CloseWebViewList();
		}

		/// <summary>
		/// The close function runs once.
		/// </summary>
		public void CloseWebViewList()
		{
			StopCoroutine("CloseNextFrame");
			_isOpenWebView = false;

			if (null != _closeFunc)
			{
				EventDelegate.Callback func = _closeFunc;
				_closeFunc = null;
				func();
			}
		}

		/// <summary>
		/// Reads the pages shown today; a record of an earlier day is dropped.
		/// </summary>
		public static void LoadOneDayUrlList()
		{
			_oneDayUrlList.Clear();

			string[] lines = PlayerPrefs.GetString(OneDayUrlKey, string.Empty).Split('\n');
			if (lines[0] != Today())
			{
				return;
			}
			for (int i = 1; i < lines.Length; ++i)
			{
				_oneDayUrlList.Add(lines[i]);
			}
		}

		private static void SaveOneDayUrlList()
		{
			List<string> lines = new List<string>();
			lines.Add(Today());
			lines.AddRange(_oneDayUrlList);
			PlayerPrefs.SetString(OneDayUrlKey, string.Join("\n", lines.ToArray()));
			PlayerPrefs.Save();
		}

		private static string Today()
		{
			return DateTime.Now.ToString("yyyyMMdd");
		}
	}
}
