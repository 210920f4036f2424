/*
 * Draws one achievement row. OnInitialize caches labels and sprites from part indices and from
 * child lists under the button, progress and star objects. OnSetSimpleInfo fills them from the
 * TableAchievement row for the entry's tableNo, scales the progress bar and enables the reward
 * button once the goal is met. SetRewardButtonFunc rebinds the click so this row becomes current
 * before the list viewer's handler runs.
 */
using UnityEngine;

namespace Creatures
{
    public class AchievementsSimpleInfo : SimpleInfoBase
    {
        private enum Parts
        {
            Background = 0,
            Title = 1,
            Contetns = 2,
            RewardButton = 3,
            Prograss = 4,
            CompleteLabel = 5,
            AchivementStar = 6,
        }

        private UILabel _title;
        private UILabel _contents;
        private UIButton _rewardButton;
        private UILabel _rewardLabel;
        private UILabel _rewardCount;
        private UISprite _rewardIcon;
        private GameObject _progress;
        private UISprite _progressBar;
        private UILabel _progressCount;
        private UILabel _completeLabel;
        private GameObject _achivement;
        private UISprite _achivementStarBG;
        private UISprite _achivementStar;
        private IconPortrait _portrait;
        private UIButton _portraitButton;
        private UISprite _portraitBlind;
        private int _progressSizeX;

        /// <summary>
        /// Casts the base class's shared _current, so it is meaningful only when the last row made
        /// current was an achievement row.
        /// </summary>
        public static AchievementsSimpleInfo current
        {
            get { return (AchievementsSimpleInfo)_current; }
        }

        protected override void OnInitialize()
        {
            _title = GetPart<UILabel>(Parts.Title);
            _contents = GetPart<UILabel>(Parts.Contetns);

            _rewardButton = GetPart<UIButton>(Parts.RewardButton);
            // These child indices (labels 0 and 1, sprite 2) depend on the prefab's child layout.
            _rewardLabel = UI.GetUIChildList<UILabel>(_rewardButton.gameObject)[0];
            _rewardCount = UI.GetUIChildList<UILabel>(_rewardButton.gameObject)[1];
            _rewardIcon = UI.GetUIChildList<UISprite>(_rewardButton.gameObject)[2];
         
            _progress = GetPart<GameObject>(Parts.Prograss);
            _progressBar = UI.GetUIChildList<UISprite>(_progress)[1];
            _progressCount = UI.GetUIChildList<UILabel>(_progress)[2];
            // The full bar width is captured once as the 100% reference, before any later resize
            // changes it.
            _progressSizeX = _progressBar.width;

            _completeLabel = GetPart<UILabel>(Parts.CompleteLabel);

            _achivement = GetPart<GameObject>(Parts.AchivementStar);
            _achivementStarBG = UI.GetUIChildList<UISprite>(_achivement)[0];
            _achivementStar = UI.GetUIChildList<UISprite>(_achivement)[1];
        }

        public void SetRewardButtonFunc(EventDelegate del)
        {
            // Clearing first keeps repeated list refreshes from stacking handlers on the same
            // button.
            _rewardButton.onClick.Clear();
            EventDelegate.Add(_rewardButton.onClick, SetCurrent);
            EventDelegate.Add(_rewardButton.onClick, del);
        }

        protected override void OnSetSimpleInfo(DataStructBase pure)
        {
            AchievementsData _simpleData = (AchievementsData)pure;

            TableAchievementData data = TableAchievement.GetData(_simpleData.tableNo);

            _title.text = data.name;
            _contents.text = data.acheivementDescription;
            _rewardCount.text = Util.StringFormat("x", data.acheiveRewardGem.ToString());
            _achivementStarBG.spriteName = "icon_acnievement_star_bg_" + data.maxTier;
            // Star sprite names carry the number directly: tier 3 selects the "_2" sprite, and
            // maxTier selects the background.
            _achivementStar.spriteName = "icon_acnievement_star_" + (data.tier - 1).ToString();
            _progressCount.text = string.Format("{0}/{1}", _simpleData.value, data.value);
            _progressBar.gameObject.SetActive(true);

            // Progress is a percentage: value 30 of goal 120 gives 25, so the bar is a quarter of
            // full width. Values at or above 100 use the full width.
            float progress = (_simpleData.value / (float)data.value) * 100f;
            if (100f <= progress)
            {
                _progressBar.width = _progressSizeX;
            }
            else
            {
                _progressBar.width = (int)(_progressSizeX * (progress / 100f));
            }

            // With no progress the bar is hidden rather than drawn at width zero.
            if (_simpleData.value <= 0)
            {
                _progressBar.gameObject.SetActive(false);
            }

            // The button is enabled only when value is at or above the goal, the same test
            // RequestAchievementReward applies.
            if (data.value > _simpleData.value)
            {
                _rewardButton.isEnabled = false;
            }
            else
            {
                _rewardButton.isEnabled = true;
            }
        }
    }
}
