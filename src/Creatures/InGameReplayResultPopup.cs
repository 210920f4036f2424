/*
 * A confirmation-style popup for replays. It sets a localized title and message, wires a try-again
 * button and a cancel button, and moves try-again to the centre when cancel is hidden. The
 * try-again button's original x position is saved on initialize and restored on close. Every
 * handler set through the two setters is followed by ClosePopup, so either button also closes the
 * popup.
 */
using UnityEngine;


namespace Creatures
{
	// 리플레이 UI
    public class InGameReplayResultPopup : PopupBase
    {
	 	// 파츠
		public enum Parts
        {
            Title = 1,
            Message = 2,
            TryAgain = 3,

            Cancel = 99,
        }

		// Done버튼 상태 변경
		public void EnableDoneButton(bool isEnable)
		{
			// The button's enabled flag and its visual state are changed together, and the state
			// change is applied immediately instead of tweened.
			if(!isEnable)
			{
				_tryAgainButton.enabled = false;
				_tryAgainButton.SetState(UIButtonColor.State.Disabled, true);				
			}
			else
			{
				_tryAgainButton.enabled = true;
				_tryAgainButton.SetState(UIButtonColor.State.Normal, true);								
			}
		}

		// 초기화
        public override void OnInitialize()
        {
            _title = GetPart<UILocalize>(Parts.Title);
            _message = GetPart<UILocalize>(Parts.Message);

            _tryAgainButton = GetPart<UIButton>(Parts.TryAgain);
            _tryAgainBtnLocalize = _tryAgainButton.transform.FindChild("Label").GetComponent<UILocalize>();

            // The original x is kept so that SetPopup and ClosePopup can put try-again back after
            // it has been centred.
            _doneOriginPosX = _tryAgainButton.transform.localPosition.x;

            SetConfirmationFunc(ClosePopup);
        }

        public override void OpenPopup(bool isIndependent)
        {
            base.OpenPopup(isIndependent);

            // The confirm action is reset on every open, so a callback from an earlier use does
            // not carry over. After this, try-again only closes the popup until a new function is
            // set.
            SetConfirmationFunc(ClosePopup);
        }

        public override void ClosePopup()
        {
            // If initialize has not run, closing does nothing at all, not even the base close.
            if (null == _tryAgainButton)
			{
				return;
			}

            Vector3 localPos = _tryAgainButton.transform.localPosition;
            _tryAgainButton.transform.localPosition = new Vector3( _doneOriginPosX, localPos.y, localPos.z );

            base.ClosePopup();
        }

		public virtual void SetCancelFunc(EventDelegate.Callback func)
        {
            _cancelButton.onClick.Clear();
            // A null callback or one equal to ClosePopup is not added, so ClosePopup runs once,
            // and it is always appended last.
            if( func != new EventDelegate.Callback(ClosePopup) && null != func)
            {
                EventDelegate.Add(_cancelButton.onClick, func);
            }
            EventDelegate.Add(_cancelButton.onClick, ClosePopup);
        }

        public virtual void SetConfirmationFunc(EventDelegate.Callback func)
        {
            _tryAgainButton.onClick.Clear();
            // Same rule for the confirm button: the list is cleared, the caller's callback is
            // added unless it is null or ClosePopup, and ClosePopup goes last.
            if( func != new EventDelegate.Callback(ClosePopup) && null != func )
            {
                EventDelegate.Add(_tryAgainButton.onClick, func);
            }
            EventDelegate.Add(_tryAgainButton.onClick, ClosePopup);
        }

        public void SetPopup(string title, string message, bool isCancel = true)
        {
            _title.value = title;
            _message.value = message;
            GetPart<UIButton>(Parts.Cancel).gameObject.SetActive(isCancel);

            // With no cancel button, try-again moves to x 0; with cancel shown, it returns to its
            // saved x.
            if( false == isCancel)
            {
                Vector3 localPos = _tryAgainButton.transform.localPosition;
                _tryAgainButton.transform.localPosition = new Vector3( 0.0f, localPos.y, localPos.z );
            }
            else
            {
                Vector3 localPos = _tryAgainButton.transform.localPosition;
                _tryAgainButton.transform.localPosition = new Vector3( _doneOriginPosX, localPos.y, localPos.z );
            }
        }

        /// <summary>
        /// This hides try-again entirely, unlike EnableDoneButton, which only greys it out.
        /// </summary>
        public void DisableDoneButton()
        {
            _tryAgainButton.gameObject.SetActive(false);
        }

        private UILocalize       _title;
        private UILocalize       _message;

        private UILocalize      _tryAgainBtnLocalize;

        private UIButton        _tryAgainButton;

        private float _doneOriginPosX;
    }
}
