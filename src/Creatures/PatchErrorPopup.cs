/*
 * Shows a title, a message, an OK button and an optional cancel button, as a plain MonoBehaviour
 * outside the PopupBase popups. Initialize must run first: it finds the four children by their
 * fixed names and records the OK button's x position. Opening resets the OK handler so that it
 * only closes, so a custom confirm callback has to be set after OpenPatchErrorPopup.
 */
using UnityEngine;

namespace Creatures
{
	public class PatchErrorPopup : MonoBehaviour 
	{		
		UILabel _title;
		UILabel _message;
		
		UIButton _okButton;
		UIButton _cancelButton;

		//-----------------------------------------------
		float _doneOriginPosX = 0;

		public void Initialize()
		{
			_title 			= transform.FindChild("01_PopupTitleLabel").GetComponent<UILabel>();
			_message 		= transform.FindChild("02_MessageLabel").GetComponent<UILabel>();
			_okButton 		= transform.FindChild("03_DoneButton").GetComponent<UIButton>();
			_cancelButton 	= transform.FindChild("04_CancleButton").GetComponent<UIButton>();
			// Kept so the OK button can return here after being centred.
			_doneOriginPosX = _okButton.transform.localPosition.x;
		}

		public void OpenPatchErrorPopup (string title, string message, bool isCancel)
		{			
			gameObject.SetActive(true);
			
			SetConfirmationFunc(ClosePopup);
			
			_title.text = title;
			_message.text = message;

			_cancelButton.gameObject.SetActive( isCancel );

			// With no cancel button, the OK button is centred at x 0; otherwise it goes back to
			// its recorded x.
			if ( isCancel == false )
			{
				Vector3 table = _okButton.transform.localPosition;
				_okButton.transform.localPosition = new Vector3(0, table.y, table.z );
			}
			else
			{
				Vector3 table = _okButton.transform.localPosition;
				_okButton.transform.localPosition = new Vector3(_doneOriginPosX, table.y, table.z );
			}
		}
	
		public void ClosePopup()
		{
			// Lets closing do nothing if Initialize has not run yet.
			if ( null == _okButton ) return;

			Vector3 table = _okButton.transform.localPosition;
			_okButton.transform.localPosition = new Vector3(_doneOriginPosX, table.y, table.z );
			gameObject.SetActive(false);
		}

		public void SetCancelFunc(EventDelegate.Callback func)
		{
			// 닫기
			_cancelButton.onClick.Clear();
			
			// 외부 함수 지정
			if (func != new EventDelegate.Callback(ClosePopup) && null != func)
			{
				EventDelegate.Add(_cancelButton.onClick, func);
			}
			
			// 닫기
			EventDelegate.Add(_cancelButton.onClick, new EventDelegate.Callback(ClosePopup));
		}

		public void SetConfirmationFunc(EventDelegate.Callback func)
		{
			// 닫기
			_okButton.onClick.Clear();
			
			// 외부 함수 지정
			if (func != new EventDelegate.Callback(ClosePopup) && null != func)
			{
				// func is added ahead of the closing handler, as in SetCancelFunc. Passing
				// ClosePopup itself does not add it twice, because delegates with the same target
				// and method compare equal.
				EventDelegate.Add(_okButton.onClick, func);
			}
			
			// 닫기
			EventDelegate.Add(_okButton.onClick, new EventDelegate.Callback(ClosePopup));
		}
	}
}
