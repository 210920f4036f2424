/*
 * Shows short messages one at a time in a panel that slides in, stays for a while and fades out.
 * All its state is held in static fields shared through the singleton. OpenAndSetPopup shows a
 * message at once, or queues it when one is already on screen. The chain OpenDirection,
 * WaitInstancePopup, CloseDirection and CloseInstancePopup then runs through iTween callbacks and
 * Invoke, which call these methods by name, so renaming any of them breaks the sequence.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Creatures{

	public class InstancePopup : MonoSingleton<InstancePopup> {

		public static GameObject 		_popup = null;
		public static UILabel 			_message = null;
		public static UISprite 			_contentBase = null;
		public static bool				_isOpen = false;
		public static Queue<string>		_instanceMessageList = new Queue<string>();
		public static float				_retainTime = 3.0f;

		public void Awake()
		{
			_popup = ResourceLoader.CreatePrefab( "UI/", "InstancePopup", transform );
			_message = _popup.GetComponentInChildren<UILabel>();
			_contentBase = _popup.GetComponentInChildren<UISprite>();
			_instanceMessageList.Clear();

			if ( null != FindObjectOfType<UIRoot>() )
				transform.parent = FindObjectOfType<UIRoot>().transform;

			transform.localPosition = new Vector3(0, 500, 0);
			transform.localScale = Vector3.one;
			_isOpen = false;
		}

		public static void OpenAndSetPopup(string keyOrMsg, float retainTime = 3.0f)
		{
			// Activating the singleton's object lets Awake run and create _popup before it is used
			// below.
			if( null == _popup )
				InstancePopup.instance.gameObject.SetActive(true);

			if( _isOpen )
			{
				_instanceMessageList.Enqueue( keyOrMsg );
				return;
			}

			_message.text = Localization.Get( keyOrMsg );
			// The background is 50 units taller than the text; for example, a label 40 high gives
			// 90.
			_contentBase.height = _message.height + 50;
			InstancePopup.instance.gameObject.SetActive(true);
			_popup.SetActive( true );
			// Only messages shown directly set _retainTime; queued ones reuse whatever value is
			// left.
			_retainTime = retainTime;
			InstancePopup.instance.OpenDirection();
		}

		private void OpenNextPopup()
		{
			_message.text = Localization.Get( _instanceMessageList.Dequeue() );
			_contentBase.height = _message.height + 50;
			InstancePopup.instance.gameObject.SetActive(true);
			_popup.SetActive( true );
			InstancePopup.instance.OpenDirection();
		}
		
		public static void ClosePopup()
		{
			_isOpen = false;
			InstancePopup.instance.transform.localPosition = new Vector3(0, Screen.height, 0);
			InstancePopup.instance.gameObject.SetActive(false);
			_popup.SetActive( false );
		}

		private void OpenDirection()
		{
			_isOpen = true;

			// 알파값 비추고 들어온다.
			TweenAlpha.Begin(InstancePopup.instance.gameObject, 0.2f, 1f);

			iTween.MoveTo( InstancePopup.instance.gameObject, iTween.Hash(
				"position", new Vector3(0, 300, 0),
				"time", 0.5f,
				"easeType", iTween.EaseType.easeOutQuad,
				"OnComplete", "WaitInstancePopup", "OnCompleteTarget", InstancePopup.instance.gameObject));
		}

		private void WaitInstancePopup()
		{
			// The panel stays for _retainTime seconds, 3 by default, before sliding out.
			Invoke("CloseDirection", _retainTime); 
		}

		private void CloseDirection()
		{
			TweenAlpha.Begin(InstancePopup.instance.gameObject, 0.2f, 0);
			
			iTween.MoveTo(InstancePopup.instance.gameObject, iTween.Hash(
				"position", InstancePopup.instance.transform.localPosition,
				"time", 0.2f,
				"delay", 0.2f,
				"easeType", iTween.EaseType.easeOutQuad,
				"OnComplete", "CloseInstancePopup", "OnCompleteTarget", InstancePopup.instance.gameObject));
		}

		private void CloseInstancePopup()
		{
			// Queued messages follow after 0.2 seconds. _isOpen stays true between them, so new
			// messages keep queuing.
			if( _instanceMessageList.Count > 0 )
				Invoke ("OpenNextPopup", 0.2f);
			else
				ClosePopup ();
		}
	}

}
