/*
 * Shows one event quest. It displays a title and description from TableEventQuest by tier, a
 * reward as either a clickable creature portrait or an icon button, a progress bar and count, a
 * completed label, and a live countdown. OnSetSimpleInfo decides which reward widget is visible
 * and stores the reward type that SetRewardButtonFunc reads, so the click callback must be wired
 * after data is set. The countdown runs as a coroutine, and each new data set stops the running
 * one before possibly starting another.
 */
using System.Collections;
using Creatures;
using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// Copies one quest entry from the server response. A value of -1 is shown as a completed
	/// quest, and remainTime is counted in seconds.
	/// </summary>
	public class EventQuestData : DataStructBase
	{
		public int eventSeq;
		public int tier;
		public int value;
		public long remainTime;

		public EventQuestData(creatures.Response.EventQuest data)
		{
			eventSeq = data.event_seq;
			tier = data.tier;
			value = data.value;
			remainTime = data.remain_time;
		}
	}

	public class EventQuestSimpleInfo : SimpleInfoBase
	{
		private enum Parts
		{
			Background = 0,
			Title,
			Contetns,
			RewardButton,
			Prograss,
			CompleteLabel,
			Portrait,
			RemainTime,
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
		private IconPortrait _portrait;
		private UIButton _portraitButton;
		private UILabel _remainTime;

		private ItemType _rewardItemType;
		private int _progressSizeX;

		private EventQuestData eventQuestData;
		private IEnumerator _coroutine;


		public static EventQuestSimpleInfo current
		{
			get { return (EventQuestSimpleInfo)_current; }
		}

		protected override void OnInitialize()
		{
			_title = GetPart<UILabel> (Parts.Title);
			_contents = GetPart<UILabel> (Parts.Contetns);
			_rewardButton = GetPart<UIButton> (Parts.RewardButton);
			_rewardLabel = UI.GetUIChildList<UILabel>(_rewardButton.gameObject) [0];
			_rewardCount = UI.GetUIChildList<UILabel>(_rewardButton.gameObject) [1];
			_rewardIcon = UI.GetUIChildList<UISprite>(_rewardButton.gameObject) [2];
			_progress = GetPart<GameObject> (Parts.Prograss);
			_progressBar = UI.GetUIChildList<UISprite> (_progress) [1];
			_progressCount = UI.GetUIChildList<UILabel> (_progress) [2];
			// The bar's width at setup is kept as its full width and used to scale progress later.
			_progressSizeX = _progressBar.width;

			_completeLabel = GetPart<UILabel>(Parts.CompleteLabel);

			_portrait = ResourceLoader.CreatePrefab("UI/", "Portrait",
				GetPart<GameObject> (Parts.Portrait).transform).GetComponent<IconPortrait> ();
			// This portrait button, rather than the reward button, takes the click for creature
			// rewards.
			_portraitButton = _portrait.GetComponent<UIButton>();
			_remainTime = GetPart<UILabel> (Parts.RemainTime);
		}

		public void SetRewardButtonFunc(EventDelegate del)
		{
			// Only the widget used by the current reward type is rewired. Its handlers are
			// cleared, and SetCurrent is added before the given delegate so it runs first.
			if (_rewardItemType == ItemType.Creature) {
				_portraitButton.onClick.Clear ();
				EventDelegate.Add (_portraitButton.onClick, SetCurrent);
				EventDelegate.Add (_portraitButton.onClick, del);
			} else {
				_rewardButton.onClick.Clear ();
				EventDelegate.Add (_rewardButton.onClick, SetCurrent);
				EventDelegate.Add (_rewardButton.onClick, del);
			}
		}

		private IEnumerator UpdateLeftTime()
		{
			WaitForSeconds waitTime = new WaitForSeconds(0.5f);
			System.DateTime dateTime = new System.DateTime();
			// The end time is fixed once from remainTime, so later changes to remainTime do not
			// move it.
			dateTime = System.DateTime.Now.AddSeconds(eventQuestData.remainTime);
			int secondCheck = 0;

			while(true)
			{
				System.TimeSpan span = dateTime - System.DateTime.Now;
				// More than 24 hours left shows whole days, so 30 hours gives 1. At least one hour
				// shows the hours component, so 90 minutes gives 1. Anything less shows minutes.
				if(span.TotalHours > 24)
				{
					_remainTime.text = Util.GetLocalizeText("DaysLeft", span.Days);
				}                
				else if(span.Hours >= 1)
				{
					_remainTime.text = Util.GetLocalizeText("HoursLeft", span.Hours);
				}
				else
				{
					_remainTime.text = Util.GetLocalizeText("MinsLeft", span.Minutes);
				}

				// The minutes component turns negative once the end time has passed by a full
				// minute, and that ends the loop.
				if(0 > span.Minutes)
				{
					break;
				}

				secondCheck++;

				// With a 0.5 second wait per pass, remainTime drops by one about once a second.
				if(2 <= secondCheck)
				{
					eventQuestData.remainTime--;
					secondCheck = 0;
				}
				
				yield return waitTime;
			}

			yield return null;
		}

		protected override void OnSetSimpleInfo(DataStructBase pure)
		{
			// Only one countdown should write _remainTime, so the previous one is stopped first.
			if(null != _coroutine)
				StopCoroutine(_coroutine);

			this.eventQuestData = (EventQuestData)pure;
			EventQuestData eventQuestData = (EventQuestData)pure;

			TableEventQuestData questInfo = TableEventQuest.GetData(eventQuestData.tier);
			_title.text = questInfo.name;
			_contents.text = questInfo.description;

			_rewardItemType = questInfo.rewardType;

			if (_rewardItemType == ItemType.Creature) {
				_completeLabel.gameObject.SetActive(false);
				_portrait.SetPortraitFromTableIndex(questInfo.rewardNo, -1);
				_portrait.gameObject.SetActive(true);

				// The portrait is clickable only once progress reaches the goal.
				if (questInfo.functionValue > eventQuestData.value) {
					_portraitButton.isEnabled = false;
				} else {
					_portraitButton.isEnabled = true;
				}
			} else if (_rewardItemType == ItemType.GachaTicket) {
				_portrait.gameObject.SetActive(false);
				_rewardIcon.spriteName = TableShop.GetProductImage(questInfo.rewardNo);
				_rewardButton.gameObject.SetActive (true);
				_completeLabel.gameObject.SetActive(false);
			} else {
				_portrait.gameObject.SetActive(false);
				_rewardIcon.spriteName = Util.GetItemTypeSpriteName(_rewardItemType);
				_rewardButton.gameObject.SetActive (true);
				_completeLabel.gameObject.SetActive(false);
			}
			_rewardCount.text = Util.StringFormat("x",(questInfo.rewardAmount).ToString());
			
			_progressBar.gameObject.SetActive(true);
			// Width scales with progress and caps at full: a value of 30 against a goal of 120 is
			// 25%, so a 200-wide bar becomes 50.
			float percentage = (eventQuestData.value / (float)questInfo.functionValue) * 100;
			if (percentage >= 100) {
				_progressBar.width = _progressSizeX;
			} else {
				_progressBar.width = (int)(_progressSizeX * (percentage / 100));
			}
			// Zero, negative values and the completed marker -1 all hide the bar.
			if (eventQuestData.value <= 0) {
				_progressBar.gameObject.SetActive(false);
			}

			if (questInfo.questFunction == EventQuestFunction.CollectGold)
			{
				_progressCount.text = eventQuestData.value.ToString();
			}
			else
			{
				_progressCount.text = Util.StringFormat(eventQuestData.value.ToString(), "/", questInfo.functionValue.ToString());
			}

			// A completed quest hides both reward widgets, shows the complete label and reports
			// the goal as reached.
			if(eventQuestData.value == -1)
			{
				_portrait.gameObject.SetActive(false);
				_rewardButton.gameObject.SetActive(false);
				_completeLabel.gameObject.SetActive(true);

				if (questInfo.questFunction == EventQuestFunction.CollectGold)
				{
					_progressCount.text = questInfo.functionValue.ToString();
				}
				else
				{
					_progressCount.text = Util.StringFormat(questInfo.functionValue.ToString(), "/", questInfo.functionValue.ToString());
				}

			}
			else
			{
				if (questInfo.functionValue > eventQuestData.value)
				{
					_rewardButton.isEnabled = false;
				}
				else
				{
					_rewardButton.isEnabled = true;
				}
			}

			// The countdown starts only when time remains; otherwise _remainTime keeps its
			// previous text.
			if (0 < eventQuestData.remainTime)
			{
				_coroutine = UpdateLeftTime();
				StartCoroutine(_coroutine);
			}
		}
	}
}
