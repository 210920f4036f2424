/*
 * Shows one daily quest. It looks up the quest's table row by tableNo, then shows either a
 * creature portrait or an item reward button, along with a progress bar, a count and a complete
 * label. A data value of -1 is treated as already completed. SetRewardButtonFunc needs
 * OnSetSimpleInfo to have run first, because it chooses between the portrait and the reward button
 * from the reward type that call stores.
 */
using UnityEngine;

namespace Creatures
{
    public class QuestSimpleInfo : SimpleInfoBase
    {
        public static QuestSimpleInfo current { get { return (QuestSimpleInfo)_current; } }

        /// <summary>
        /// Declaration order gives the slot numbers, from Background 0 to Portrait 6.
        /// </summary>
        private enum Parts
        {
            Background,
            Title,
            Contetns,
            RewardButton,
            Prograss,
            CompleteLabel,
            Portrait
        }
        
        private UILabel         _title;
        private UILabel         _contents;
        private UIButton        _rewardButton;
        private UILabel         _rewardLabel;
        private UILabel         _rewardCount;
        private UISprite        _rewardIcon;
        private GameObject      _progress;
        private UISprite        _progressBar;
        private UILabel         _progressCount;
        private UILabel         _completeLabel;
        private IconPortrait    _portrait;
        private UIButton        _portraitButton;
        private UISprite        _portraitBlind;

        private ItemType        _rewardItemType;
        private int             _progressSizeX;

        protected override void OnInitialize()
        {
            _title              = GetPart<UILabel>(Parts.Title);
            _contents           = GetPart<UILabel>(Parts.Contetns);
            _rewardButton       = GetPart<UIButton>(Parts.RewardButton);
            // These are fixed indices into GetUIChildList's results for the reward button, so the
            // label, count and icon depend on positions 0, 1 and 2 of those lists.
            _rewardLabel        = UI.GetUIChildList<UILabel>(_rewardButton.gameObject)[0];
            _rewardCount        = UI.GetUIChildList<UILabel>(_rewardButton.gameObject)[1];
            _rewardIcon         = UI.GetUIChildList<UISprite>(_rewardButton.gameObject)[2];
            _progress           = GetPart<GameObject>(Parts.Prograss);
            _progressBar        = UI.GetUIChildList<UISprite>(_progress)[1];
            _progressCount      = UI.GetUIChildList<UILabel>(_progress)[2];
            // The full bar width is captured once here, and every later fill scales from it.
            _progressSizeX      = _progressBar.width;
            _completeLabel      = GetPart<UILabel>(Parts.CompleteLabel);
            // Instantiates a Portrait prefab under the Portrait part; its UIButton carries the
            // click for creature rewards.
            _portrait           = ResourceLoader.CreatePrefab("UI/","Portrait",GetPart<GameObject>(Parts.Portrait).transform).GetComponent<IconPortrait>();
            _portraitButton     = _portrait.GetComponent<UIButton>();
            _portraitBlind      = UI.GetUIChildList<UISprite>(GetPart<GameObject>(Parts.Portrait).gameObject)[0];
        }

        /// <summary>
        /// Both branches clear the reward button's list; the portrait button's list is not cleared
        /// before adding. SetCurrent is added before del so it runs first when the click list
        /// executes in order.
        /// </summary>
        public void SetRewardButtonFunc(EventDelegate del)
        {
            if(_rewardItemType == ItemType.Creature)
            {
                _rewardButton.onClick.Clear();
                EventDelegate.Add(_portraitButton.onClick, SetCurrent);
                EventDelegate.Add(_portraitButton.onClick, del);
            }
            else
            {
                _rewardButton.onClick.Clear();
                EventDelegate.Add(_rewardButton.onClick, SetCurrent);
                EventDelegate.Add(_rewardButton.onClick, del);
            }
        }

        protected override void OnSetSimpleInfo(DataStructBase pure)
        {
            QuestData data = pure as QuestData;
            TableDailyQuestData tableData = TableDailyQuest.GetData(data.tableNo);

            _title.text = tableData.name;
            _contents.text = tableData.description;

            _rewardItemType = tableData.rewardType;

            if( _rewardItemType == ItemType.Creature)
            {
                _rewardButton.gameObject.SetActive(false);
                _completeLabel.gameObject.SetActive(false);
                _portrait.SetPortraitFromTableIndex(tableData.rewardAmount, -1);
                _portrait.gameObject.SetActive(true);
                
                // For a creature reward, the portrait becomes clickable only once value reaches
                // functionValue; below that, the blind sprite covers it.
                if(tableData.functionValue > data.value)
                {
                    _portraitButton.isEnabled = false;
                    _portraitBlind.gameObject.SetActive(true);
                }
                else
                {
                    _portraitButton.isEnabled = true;
                    _portraitBlind.gameObject.SetActive(false);
                }
            }
            else
            {
                _portraitBlind.gameObject.SetActive(false);
                _portrait.gameObject.SetActive(false);
                _rewardCount.text = Util.StringFormat("x", tableData.rewardAmount.ToString());
                _rewardIcon.spriteName = Util.GetItemTypeSpriteName(_rewardItemType);
                _rewardButton.gameObject.SetActive(true);
                _completeLabel.gameObject.SetActive(false);
            }

            _progressBar.gameObject.SetActive(true);
            // Progress as a percent of the target; for example, value 3 with functionValue 4 gives
            // 75, so the bar is 75% of _progressSizeX. Values at or past the target clamp to full
            // width.
            float prograss = (data.value / (float)tableData.functionValue) * 100f;

            if(prograss >= 100f)
            {
                _progressBar.width = _progressSizeX;
            }
            else
            {
                _progressBar.width = (int)(_progressSizeX * (prograss / 100f));
            }
            // A value of 0 or less hides the bar entirely, and this includes the -1 completed
            // case.
            if(data.value <= 0)
            {
                _progressBar.gameObject.SetActive(false);
            }
            _progressCount.text = Util.StringFormat(data.value.ToString(), "/", tableData.functionValue.ToString() );

            // -1 marks the quest completed: the portrait and reward are hidden, the complete label
            // is shown, and the count reads functionValue/functionValue.
            if(data.value == -1)
            {
                _portrait.gameObject.SetActive(false);
                _portraitBlind.gameObject.SetActive(false);
                _rewardButton.gameObject.SetActive(false);
                _completeLabel.gameObject.SetActive(true);
                _progressCount.text = Util.StringFormat((tableData.functionValue).ToString(), "/", (tableData.functionValue).ToString());
            }
            else if(tableData.functionValue > data.value)
            {
                // Below the target, the reward button keeps its visibility but cannot be clicked.
                _rewardButton.isEnabled = false;
            }
            else
            {
                _rewardButton.isEnabled = true;
            }
        }
    }
}
