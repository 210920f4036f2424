using System.Collections;
using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// Full-screen colour over the UI that the direction popups fade in and out. Fades run over
	/// game time and may overlap: a later fade that starts while another runs draws over it.
	/// </summary>
	public class Directors : MonoSingleton<Directors>
	{
		private UISprite _screen;

		void Awake()
		{
			_screen = GetComponent<UISprite>();
			if (null == _screen)
			{
				_screen = gameObject.AddComponent<UISprite>();
			}
			// Clear until the first fade.
			_screen.color = new Color(0f, 0f, 0f, 0f);
		}

		/// <summary>
		/// After delay seconds the screen goes from colour from to colour to in duration seconds.
		/// </summary>
		public void ScreenColorTo(Color from, Color to, float duration, float delay = 0f)
		{
			StartCoroutine(ScreenColor(from, to, duration, delay));
		}

		private IEnumerator ScreenColor(Color from, Color to, float duration, float delay)
		{
			if (0f < delay)
			{
				yield return new WaitForSeconds(delay);
			}

			float time = 0f;
			while (time < duration)
			{
				_screen.color = Color.Lerp(from, to, time / duration);
				yield return null;
				time += Time.deltaTime;
			}
			_screen.color = to;
		}
	}
}
