using System.Collections;
using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// The terms page shown to a new account on the title screen. There is no web view here: the
	/// page is recorded in the log and taken as agreed on the next frame, which runs the function
	/// its opener passed.
	/// </summary>
	public class WebViewPopup : MonoBehaviour
	{
		private EventDelegate.Callback _agreeFunc = null;

		public void OpenTermsPage(EventDelegate.Callback agreeFunc)
		{
			_agreeFunc = agreeFunc;
			gameObject.SetActive(true);
			Debug.Log("WebViewPopup " + WebViewType.Agree.ToString() + ": terms page");
			StartCoroutine(AgreeNextFrame());
		}

		private IEnumerator AgreeNextFrame()
		{
			yield return null;

			gameObject.SetActive(false);
			if (null != _agreeFunc)
			{
				EventDelegate.Callback func = _agreeFunc;
				_agreeFunc = null;
				func();
			}
		}
	}
}
