/*
 * General message popup with a title, a message, a confirm button and an optional cancel button.
 * Each handler setter clears its button's list and appends ClosePopup last, so a click runs the
 * caller's callback and then closes. OpenPopup resets the confirm button to close-only, so
 * SetConfirmationFunc must be called after OpenPopup. The confirm button is centred when cancel is
 * hidden and returned to its recorded x position otherwise, and again on close.
 */
namespace Creatures
{
	using UnityEngine;

	public class SystemPopup : PopupBase
	{
		public enum Parts
		{
			Title			= 1,
			Message			= 2,
			DoneButton		= 3,
			Cancel			= 99,
		}

		private UILocalize _title;
		private UILocalize _message;
		private UIButton _doneButton;

		/// <summary>
		/// Local x of the confirm button as placed in the prefab, recorded at initialization.
		/// </summary>
		private float _doneOriginPosX;

		private EventDelegate.Callback _cancelFunc;

		public EventDelegate.Callback cancelFunc
		{
			get { return _cancelFunc; }
			set { _cancelFunc = value; }
		}

		public void EnableDoneButton(bool isEnable)
		{
			// Disabling both turns off the component and forces the disabled look.
			if(!isEnable)
			{
				_doneButton.enabled = false;
				_doneButton.SetState(UIButtonColor.State.Disabled, true);
			}
			else
			{
				_doneButton.enabled = true;
				_doneButton.SetState(UIButtonColor.State.Normal, true);
			}
		}

		public override void OnInitialize()
		{
			_title = GetPart<UILocalize>( Parts.Title );
			_message = GetPart<UILocalize>( Parts.Message );
			_doneButton = GetPart<UIButton>( Parts.DoneButton );
			_doneOriginPosX = _doneButton.transform.localPosition.x;

			SetConfirmationFunc( ClosePopup );
		}

		public override void OpenPopup( bool isIndependent )
		{
			base.OpenPopup(isIndependent);
			SetConfirmationFunc(ClosePopup);
		}

		public override void ClosePopup()
		{
			// 팝업 더블체크
			if(null == _doneButton)
				return ;

			// 확인버튼 위치 초기화
			Vector3 doneButtonPos = _doneButton.transform.localPosition;
			// Restoring x keeps a later open that skips SetPopup from inheriting the centred
			// position.
			_doneButton.transform.localPosition = new Vector3(_doneOriginPosX, doneButtonPos.y, doneButtonPos.z);

			// 나머지는 부모에 맡김
			base.ClosePopup();
		}

		public virtual void SetCancelFunc( EventDelegate.Callback func )
		{
			_cancelFunc = func;
			_cancelButton.onClick.Clear();
			// Excluding ClosePopup and null keeps close from being added twice; delegate equality
			// compares target and method.
			if( func != ClosePopup && func != null )
				EventDelegate.Add( _cancelButton.onClick, func );
			EventDelegate.Add( _cancelButton.onClick, ClosePopup );
		}

		public virtual void SetConfirmationFunc( EventDelegate.Callback func )
		{
			_doneButton.onClick.Clear();
			if( func != ClosePopup && func != null )
				EventDelegate.Add( _doneButton.onClick, func );
			EventDelegate.Add( _doneButton.onClick, ClosePopup );
		}

		public void SetPopup( string title, string message, bool isCancel = true )
		{
			_title.value = title;
			_message.value = message;
			// Cancel is looked up by its part key and shown only when isCancel is true.
			GetPart<UIButton>( Parts.Cancel ).gameObject.SetActive( isCancel );

			// 확인 버튼만으로 구성
			if (!isCancel)
			{
				Vector3 doneButtonPos = _doneButton.transform.localPosition;
				// An x of 0 centres the lone confirm button.
				_doneButton.transform.localPosition = new Vector3(0, doneButtonPos.y, doneButtonPos.z);
			}
			// 취소버튼 추가
			else
			{
				Vector3 doneButtonPos = _doneButton.transform.localPosition;
				_doneButton.transform.localPosition = new Vector3(_doneOriginPosX, doneButtonPos.y, doneButtonPos.z);
			}

			// 확인버튼에 text 라벨이 있다면 살림
			UI.GetUIChildList<UILabel>(_doneButton.gameObject)[0].gameObject.SetActive(true);
			// Shows the button's text label and hides the cost, which undoes SetCostValue, so
			// SetCostValue must come after SetPopup.
			if(null != _costValue)
				_costValue.gameObject.SetActive(false);
		}

		public void SetCostValue( int value, ItemType itemType = ItemType.Gold )
		{
			// 확인버튼 text 라벨 끈다
			if(null != _costValue)
			{
				// The first UILabel under the confirm button is taken as its text label, and the
				// first UISprite under the cost object is taken as the currency icon.
				UI.GetUIChildList<UILabel>(_doneButton.gameObject)[0].gameObject.SetActive(false);
				_costValue.gameObject.SetActive(true);
				_costValue.text = value.ToString();
				UI.GetUIChildList<UISprite>(_costValue.gameObject)[0].spriteName = Util.GetItemTypeSpriteName(itemType);
			}
		}

		public void DisableDoneButton()
		{
			_doneButton.gameObject.SetActive( false );
		}

		public UIButton GetDoneButton()
		{
			return _doneButton;
		}

	}
}
