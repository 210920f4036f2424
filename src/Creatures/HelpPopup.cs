/*
 * Shows a title and description, both passed through Localization.Get as keys by SetPopup, with a
 * done button that closes the popup.
 */
using UnityEngine;


namespace Creatures
{
    /// <summary>
    /// 캐릭터 도감 - 우상단 버튼(?)
    /// </summary>
    public class HelpPopup : PopupBase
    {
        /// <summary>
        /// Keys 1 to 3 that GetPart uses to find the labels and the button.
        /// </summary>
        enum Parts
        {
            LabelTitle = 1,
            LabelDesc,
            BtnDone,
        }

        UILabel _labelTitle;
        UILabel _labelDesc;
        UIButton _btnDone;

        public override void OnInitialize()
        {
            _labelTitle = GetPart<UILabel>(Parts.LabelTitle);
            _labelDesc = GetPart<UILabel>(Parts.LabelDesc);
            _btnDone = GetPart<UIButton>(Parts.BtnDone);

            EventDelegate.Add(_btnDone.onClick, ClosePopup);
        }

        public override void OpenPopup(bool isIndependant)
        {
            base.OpenPopup(isIndependant);
        }

        public void SetPopup(string title, string desc)
        {
            _labelTitle.text = Localization.Get(title);
            _labelDesc.text = Localization.Get(desc);
        }
    }
}
