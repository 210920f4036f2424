/*
 * Shows a skill's current and upgraded name and description with an upgrade cost. Callers fill it
 * with SetPopup and supply the confirm action through SetConfirmationFunc.
 */
namespace Creatures
{
	using UnityEngine;

	public class SkillLevelUpPopup : PopupBase
	{
		public enum Parts
		{
			Title			= 1,
			DoneButton		= 3,
            BaseSkillName   = 4,
            BaseSkillDesc   = 5,
            UpSkillName     = 6,
            UpSkillDesc     = 7,
		}

        private UILabel _title;
        private UIButton _doneButton;
        private UILabel _baseSkillName;
        private UILabel _baseSkillDesc;
        private UILabel _upSkillName;
        private UILabel _upSkillDesc;

        public override void OnInitialize()
        {
            // 스킬 레벨업 팝업 초기화
            _title = GetPart<UILabel>(Parts.Title);
            _doneButton = GetPart<UIButton>(Parts.DoneButton);
            _baseSkillName = GetPart<UILabel>(Parts.BaseSkillName);
            _baseSkillDesc = GetPart<UILabel>(Parts.BaseSkillDesc);
            _upSkillName = GetPart<UILabel>(Parts.UpSkillName);
            _upSkillDesc = GetPart<UILabel>(Parts.UpSkillDesc);
        }

        public override void OpenPopup( bool isIndependent )
        {
            base.OpenPopup( isIndependent );
        }

        /// <summary>
        /// Every text argument is a localization key passed through Localization.Get. The cost is
        /// written as a plain number into _costValue, which comes from PopupBase.
        /// </summary>
        public void SetPopup(string title, int cost, string baseSkillName, string baseSkillDesc, string upSkillName, string upSkillDesc)
        {
            _title.text = Localization.Get(title);
            _baseSkillName.text = Localization.Get(baseSkillName);
            _baseSkillDesc.text = Localization.Get(baseSkillDesc);
            _upSkillName.text = Localization.Get(upSkillName);
            _upSkillDesc.text = Localization.Get(upSkillDesc);

            _costValue.text = cost.ToString();
        }

        /// <summary>
        /// Clears earlier handlers, so a click runs only func and then ClosePopup, in that order;
        /// calling again replaces the previous func.
        /// </summary>
        public void SetConfirmationFunc(EventDelegate.Callback func)
        {
            _doneButton.onClick.Clear();
            EventDelegate.Add(_doneButton.onClick, func);
            EventDelegate.Add(_doneButton.onClick, ClosePopup);
        }

        public UIButton GetDoneButton()
        {
            return _doneButton;
        }

    }
}
