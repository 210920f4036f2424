/*
 * Drives a skill tooltip panel that slides in from a fixed x position to x = 0 and back, using
 * iTween. A three-way state (Close, Doing, Open) gates calls: Doing blocks any new open or close
 * until the tween's completion callback sets Open or Close. Opening fills the name, description
 * and level labels and wires the use button to the caller's callbacks, followed by a close. During
 * the skill tutorial, opening and closing also move, show or hide the tutorial arrow depending on
 * whether this panel's portrait is the tutorial's target.
 */
using UnityEngine;

namespace Creatures
{
    public class CreatureSkillTooltip : MonoBehaviour
    {
        #region Gui Instance

        /// <summary>
        /// Found in Awake as the child whose name contains "01"; the other labels are matched the
        /// same way by "02", "03" and "04".
        /// </summary>
        private UIButton _useSkillBtn;
        private UILabel _skillToolTipLabel;
        private UILabel _skillNameLabel;
		private UILabel _skillLevel;
		
		private Vector2 _useSkillBtnLocalSize = Vector2.zero;

        #endregion

        #region Member
		private Vector3 _tutorialSkillPos = Vector3.zero;
		private Vector3 _portraitShowPos = Vector3.zero;

        /// <summary>
        /// Set to Doing while a slide runs, then to Open or Close only by the iTween completion
        /// callbacks below.
        /// </summary>
        private SkillTooltipState _skillTooltipState;

        private InGamePortrait _curretPortrait;

        private float _originXPos;
        private float _closeXPos;

        #endregion

        #region Property

        public SkillTooltipState skillTooltipState
        {
            get { return _skillTooltipState; }
            set { _skillTooltipState = value; }
        }

        #endregion




        /// <summary>
        /// Child lookups must finish here before any open or close call, since those use the cached
        /// components without null checks.
        /// </summary>
        private void Awake()
        {
            for (int i = 0; i < transform.childCount; ++i)
            {
                if (transform.GetChild(i).name.Contains("01"))
                {
                    _useSkillBtn = transform.GetChild(i).GetComponent<UIButton>();
					_useSkillBtnLocalSize = _useSkillBtn.GetComponent<UISprite>().localSize;
                }
                if (transform.GetChild(i).name.Contains("02"))
                {
                    _skillToolTipLabel = transform.GetChild(i).GetComponent<UILabel>();
                }
                if (transform.GetChild(i).name.Contains("03"))
                {
                    _skillNameLabel = transform.GetChild(i).GetComponent<UILabel>();
                }
                if (transform.GetChild(i).name.Contains("04"))
                {
                    _skillLevel = transform.GetChild(i).GetComponent<UILabel>();
                }
            }

            // The position the panel has in the scene at Awake is its closed x; opening slides to
            // x = 0, and closing returns here.
            _closeXPos = transform.localPosition.x;
        }

        public void SetEnableState(bool state)
        {
            _useSkillBtn.isEnabled = state;
        }

        public void OpenSkillTooltip(int skillId, int skillLevel, EventDelegate.Callback func,
            EventDelegate.Callback move, InGamePortrait portrait)
        {
            // A call during a slide is ignored, and a call while open closes the panel instead, so
            // the same input toggles the tooltip.
            if (_skillTooltipState == SkillTooltipState.Doing)
                return;
            if (_skillTooltipState == SkillTooltipState.Open)
            {
                iTween.Stop(gameObject);
                CloseSkillToolTip();
                return;
            }

            _skillTooltipState = SkillTooltipState.Doing;


            // Cleared first so callbacks from a previous skill don't stay attached; close is added
            // last so func and move run before the slide back starts.
            _useSkillBtn.onClick.Clear();
            EventDelegate.Add(_useSkillBtn.onClick, func);
            EventDelegate.Add(_useSkillBtn.onClick, move);
            EventDelegate.Add(_useSkillBtn.onClick, CloseSkillToolTip);

            _skillNameLabel.text = TableCreatureSkill.GetName(skillId);
            var skillValue = TableCreatureSkill.GetSkillValue(skillId, skillLevel);
            // A positive value is passed as the first format argument of the description; zero or
            // less shows the description text as stored.
            if (skillValue > 0)
            {
                _skillToolTipLabel.text = string.Format(TableCreatureSkill.GetDescription(skillId), skillValue);
            }
            else
            {
                _skillToolTipLabel.text = TableCreatureSkill.GetDescription(skillId);
            }
			_skillLevel.text = Util.StringFormat(new string[] { "Lv ", skillLevel.ToString() });

            EventDelegate.Add(GetComponent<UIButton>().onClick, move);
            EventDelegate.Add(GetComponent<UIButton>().onClick, CloseSkillToolTip);


			// Only x changes; y and z keep their current local values.
			Vector3 _targetPos = transform.localPosition;
            _targetPos.x = 0;
            _curretPortrait = portrait;
            // The completion callback is found by method name on this gameObject, so renaming
            // OnCompleteShowSkillTooltip stops the state ever reaching Open.
            iTween.MoveTo(gameObject,
                iTween.Hash("position", _targetPos,
                    "time", 0.2f,
                    "islocal", true,
                    "oncompletetarget", gameObject,
                    "oncomplete", "OnCompleteShowSkillTooltip"));

            //튜토리얼
            if (GameHandler.tutorial.tutorialState == TutorialState.PreprareUseSkill
                && GameHandler.tutorial.tutorialArrowAlpha != null
                && GameHandler.tutorial.tutorialArrowAlpha.isShow)
            {
                // Only the tutorial's target portrait gets the arrow pointed at the use button;
                // opening any other portrait hides the arrow.
                if (GameHandler.tutorial.tutorialTargetPortrait == _curretPortrait)
                {
                    var targetPos = _useSkillBtn.transform.position;
                    // Adds the panel's remaining slide, converted to world space, because the
                    // panel has not yet finished sliding.
                    var slide = _targetPos - transform.localPosition;
                    if (transform.parent != null)
                        slide = transform.parent.TransformVector(slide);
                    targetPos += slide;

                    GameHandler.tutorial.MoveTutorialArrow(targetPos, 20f);
                    _portraitShowPos = _curretPortrait.transform.position;
                }
                else
                {
                    GameHandler.tutorial.HideTutorialArrow();
                }
            }
        }

        public void CloseSkillToolTip()
        {
            // Unlike opening, closing is not blocked by the Close state, so it can run again and
            // slide to the same x.
            if (_skillTooltipState == SkillTooltipState.Doing)
                return;

            _skillTooltipState = SkillTooltipState.Doing;

            var _target = transform.localPosition;
            _target.x = _closeXPos;

            iTween.MoveTo(gameObject,
                iTween.Hash("position", _target,
                    "time", 0.2f,
                    "islocal", true,
                    "oncompletetarget", gameObject,
                    "oncomplete", "OnCompleteCloseSkillToolTip"));

            //튜토리얼
            if (GameHandler.tutorial.tutorialState == TutorialState.PreprareUseSkill)
            {
                // If another portrait's tooltip closes, the arrow is shown again at the target
                // portrait; if the target's own tooltip closes, the arrow moves back there.
                if (_curretPortrait != GameHandler.tutorial.tutorialTargetPortrait)
                {
                    GameHandler.tutorial.ShowTutorialArrow(GameHandler.tutorial.targetPortraitPos, 0f, false);
                }
                else
                {
                    GameHandler.tutorial.MoveTutorialArrow(GameHandler.tutorial.targetPortraitPos, 0f);
                    _portraitShowPos = Vector3.zero;
                }
            }

        }

        /// <summary>
        /// Returns false while sliding, even when the panel is on its way open.
        /// </summary>
        public bool IsOpen()
        {
            return _skillTooltipState == SkillTooltipState.Open;
        }

        private void OnCompleteShowSkillTooltip()
        {
            _skillTooltipState = SkillTooltipState.Open;
        }

        /// <summary>
        /// Invoked by iTween by name when the close slide ends, which frees the Doing guard.
        /// </summary>
        private void OnCompleteCloseSkillToolTip()
        {
            _skillTooltipState = SkillTooltipState.Close;
        }
    }
}
