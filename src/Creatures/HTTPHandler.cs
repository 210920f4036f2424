/*
 * Sends GET and form POST requests with Unity's WWW and hands every result, failed or not, to one
 * shared _responseDelegate along with the caller's id. Each request runs in its own coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Creatures
{
	public class HTTPHandler : MonoSingleton<HTTPHandler>
	{
		public delegate void HttpRequestDelegate(int id, WWW www);

		private int requestId = 0;

		public HttpRequestDelegate _responseDelegate;

		public void Get(int id, string url)
		{
			WWW www = new WWW(url);

			StartCoroutine(WaitForRequest(id, www));
		}

		public void Post(int id, string url, IDictionary<string, string> data)
		{
			WWWForm form = new WWWForm();

			foreach (KeyValuePair<string, string> item in data)
				form.AddField(item.Key, item.Value);

			WWW www = new WWW(url, form);

			StartCoroutine(WaitForRequest(id, www));
		}

		IEnumerator WaitForRequest(int id, WWW www)
		{
			yield return www;

			OnHttpRequest(id, www);

            www.Dispose();

            yield return null;
		}

		/// <summary>
		/// Failed requests also reach _responseDelegate; callers can check www.error.
		/// </summary>
		void OnHttpRequest(int id, WWW www)
		{
			//	Error
			if (www.error != null)
			{
				if (_responseDelegate != null)
					_responseDelegate(id, www);
			}
			else
			{
				if (_responseDelegate != null)
					_responseDelegate(id, www);
			}
		}
	}
}
