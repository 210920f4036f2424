/*
 * Popup with a title, description title, icon description and done and cancel buttons.
 * OnInitialize collects child objects into a dictionary keyed by Construction values, and the
 * count label is optional. SetConfirmationFunc and SetCancelFunc rebuild a button's handlers so
 * the given callback runs first and ClosePopup runs last. ClosePopup clears the done button's
 * handlers, so the button does nothing after a close until SetConfirmationFunc is called again.
 * _cancelButton and _costValue are inherited members.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{	
	/// <summary>
	/// 이미지 아이콘이 등장하는 팝업
	/// </summary>
	public class ImageIconPopup : PopupBase
	{
		/// <summary>
		/// 팝업 구성
		/// </summary>
		public enum Construction
		{
			/// <summary>
			/// Keys into the child dictionary built in OnInitialize.
			/// </summary>
			PopupTitle = 1,
            DescTitle = 2,
            IconDesc = 4,
			DoneButton = 5,
            ContinueCount = 6,
        }


        /// <summary>
        /// 팝업 제목
        /// </summary>
        private UILocalize _popupTitle;

        /// <summary>
        /// 해설 타이틀
        /// </summary>
        private UILocalize _descTitle;

        /// <summary>
        /// 아이콘 해설
        /// </summary>
        private UILocalize _iconDesc;

        /// <summary>
        /// 완료 버튼
        /// </summary>
        private UIButton _doneButton;

        /// <summary>
        /// 연속 진행 숫자
        /// </summary>
        UILabel _continueCount;

        public override void OnInitialize()
        {
            Dictionary<int, GameObject> _popupParts = new Dictionary<int, GameObject>();
            // Fills the dictionary with this popup's children keyed by integer. The first four
            // lookups below throw if a key is absent.
            UI.GetUIChildList<GameObject>(_popupParts, gameObject);

            _popupTitle = _popupParts[(int)Construction.PopupTitle].GetComponent<UILocalize>();
            _descTitle = _popupParts[(int)Construction.DescTitle].GetComponent<UILocalize>();
            _iconDesc = _popupParts[(int)Construction.IconDesc].GetComponent<UILocalize>();
            _doneButton = _popupParts[(int)Construction.DoneButton].GetComponent<UIButton>();

            EventDelegate.Add(_doneButton.onClick, ClosePopup);
            EventDelegate.Add(_cancelButton.onClick, ClosePopup);

            // Only ContinueCount is optional. SetContinueCount relies on it having been found
            // here.
            if (_popupParts.ContainsKey((int)Construction.ContinueCount))
            {
                _continueCount = _popupParts[(int)Construction.ContinueCount].GetComponent<UILabel>();
            }
        }

        /// <summary>
        /// 버튼 활성/비활성
        /// </summary>
        /// <param name="isEnable">활성/비활성 여부</param>
        public void EnableConfirmButton(bool isEnable)
        {
            _doneButton.isEnabled = isEnable;
        }

        /// <summary>
        /// 팝업 열기
        /// </summary>
        /// <param name="isIndependent">독자행동 여부</param>
        public void OpenIconPopup(bool isIndependent)
        {
            OpenPopup(isIndependent);
            // Shows the done button's first label and hides the cost display. SetCostValue does
            // the reverse.
            UI.GetUIChildList<UILabel>(_doneButton.gameObject)[0].gameObject.SetActive(true);

            if (null != _costValue)
            {
                _costValue.gameObject.SetActive(false);
            }
        }
		
		/// <summary>
		/// 회당 비용 입력
		/// </summary>
		/// <param name="value">비용</param>
        public void SetCostValue(int value, ItemType itemType = ItemType.Gold)
        {
            if (null != _costValue)
            {
                // For example, SetCostValue(500, ItemType.Gem) hides the button text, shows "500"
                // and sets the item-type sprite from Util.GetItemTypeSpriteName.
                UI.GetUIChildList<UILabel>(_doneButton.gameObject)[0].gameObject.SetActive(false);
                _costValue.gameObject.SetActive(true);
                _costValue.text = value.ToString();
                UI.GetUIChildList<UISprite>(_costValue.gameObject)[0].spriteName = Util.GetItemTypeSpriteName(itemType);
            }
        }

        /// <summary>
        /// 연속 횟수 표시
        /// </summary>
        /// <param name="value">연속 횟수</param>
        public void SetContinueCount(int value)
        {
            _continueCount.text = value.ToString();
        }

        /// <summary>
        /// 팝업 제목 변경
        /// </summary>
        /// <param name="key">제목 키</param>
        public void SetPopupTitleKey(string key)
        {
            // A null or empty key leaves the current title as it is.
            if (string.IsNullOrEmpty(key) == false)
            {
                _popupTitle.value = key;
            }
        }

        /// <summary>
        /// 아이콘 설명 텍스트 제목 변경
        /// </summary>
        /// <param name="key">제목 키</param>
        /// <param name="args">추가 매개변수</param>
        public void SetIconDescTitleKey(string key, params object[] args)
        {
            Util.SetLocalizeFormat(_descTitle, key, args);
        }

        /// <summary>
        /// 팝업 닫기(강제)
        /// </summary>
        public override void ClosePopup()
        {
            // The null check lets a close run even before OnInitialize has set _doneButton.
            if (null != _doneButton)
            {
                _doneButton.onClick.Clear();
            }
            base.ClosePopup();
        }

        /// <summary>
        /// 확인버튼에 추가적 기능 넣기
        /// </summary>
        /// <param name="func"></param>
        public virtual void SetConfirmationFunc(EventDelegate.Callback func)
        {
            _doneButton.onClick.Clear();
            // Skipping null and ClosePopup keeps ClosePopup from being registered twice. The
            // resulting order is the callback, then ClosePopup.
            if (func != ClosePopup && null != func)
            {
                EventDelegate.Add(_doneButton.onClick, func);
            }
            EventDelegate.Add(_doneButton.onClick, ClosePopup);
        }

        /// <summary>
        /// 취소버튼에 추가적 기능 넣기
        /// </summary>
        /// <param name="func"></param>
        public virtual void SetCancelFunc(EventDelegate.Callback func)
        {
            _cancelButton.onClick.Clear();
            if (func != ClosePopup && null != func)
            {
                EventDelegate.Add(_cancelButton.onClick, func);
            }
            EventDelegate.Add(_cancelButton.onClick, ClosePopup);
        }

        public void SetOkBtnName(string name)
        {
            // Only a child named "txt_DoneButton" carrying a UILabel is updated. Otherwise nothing
            // changes, and the text is set as given, without localization.
            Transform t = _doneButton.transform.FindChild("txt_DoneButton");
            if (null != t)
            {
                UILabel label = t.GetComponent<UILabel>();
                if (null != label)
                {
                    label.text = name;
                }
            }
        }

        public void SetCancelBtnName(string name)
        {
            // Same lookup as SetOkBtnName, for the cancel button's child "txt_CancleButton".
            Transform t = _cancelButton.transform.FindChild("txt_CancleButton");
            if (null != t)
            {
                UILabel label = t.GetComponent<UILabel>();
                if (null != label)
                {
                    label.text = name;
                }
            }
        }
    }
}
