/*
 * Shows one stage region as a tappable list entry and lets the player claim that region's clear
 * reward. RegionSimpleData carries a region number plus an optional state or end time.
 * SetSimpleInfo in the base class passes it to OnSetSimpleInfo, which draws the banner, title,
 * event marker and status icon, then calls RefreshReward to choose between the gem reward block
 * and the time-left block by region type. A claim goes from popup to server request to response,
 * with _rewardRegionId holding the region from the wiring of the claim button until the response
 * has redrawn it. ShopItemData and ShopItemSimpleInfo do the same for a shop product: price and
 * currency, bonus, sold-out, a half-second countdown for time-limited items, and a creature
 * portrait with a help button.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Creatures {
	// 스테이지 정보 Data
	public class RegionSimpleData : DataStructBase {
        /// <summary>
        /// Left at the enum's default value when a constructor without a state is used.
        /// </summary>
        private RegionState _state;
        private ClearRegionState _clearState;
        private int _regionNo = -1;
        /// <summary>
        /// Created for every instance, so endTime is never null; only the second constructor sets
        /// its seconds.
        /// </summary>
        private DFTime _endTime = new DFTime();

		public RegionSimpleData(int no) { 
			_regionNo = no; 
		}

        public RegionSimpleData(int no, long endTime) { 
			_regionNo = no; 
            _endTime.sec = endTime;
		}

		public RegionSimpleData(int no, RegionState state) {
			_regionNo = no;
			_state = state;
		}

		public int regionNo { get{ return _regionNo; } }
		/// <summary>
		/// Looked up in TableRegion on every read rather than kept here.
		/// </summary>
		public TableRegionData regionData { get{ return TableRegion.GetData(_regionNo); } }
		public RegionState state { get{ return _state; } }
        public DFTime endTime { get { return _endTime; } }
	}
	
	// Region Tapping Simple Info
	public class RegionSimpleInfo : SimpleInfoBase {
		/// <summary>
		/// These values are the keys passed to GetPart, so the jumps to 11 and 21 must match the
		/// keys UI.GetUIChildList gives this prefab's children; members after a jump count on from
		/// it, so Lock is 12, ClearReward 22 and RegionEvent 23.
		/// </summary>
		private enum Parts {
			Background,
			TitleNormal,
			Banner,
			State = 11,
			Lock,
			RemainTime = 21,
            ClearReward,
            RegionEvent,
		}

        /// <summary>
        /// Indexes into the child lists of the reward and timer blocks; Label, value 1, is also the
        /// slot the timer text is written to.
        /// </summary>
        private enum RewardAndTimeParts {
            Icon,
            Label,
            Desable,
            Enable
        }

        /// <summary>
        /// _current is one static field shared by every SimpleInfoBase subclass, so this returns
        /// null when the last tapped entry was of another type.
        /// </summary>
        public static RegionSimpleInfo current {
			get { 
				return _current as RegionSimpleInfo;
			}
		}

		// UI Parts
        private UISprite _backBoardImg = null;
		private UILabel _titleNormal = null;
		private Transform _bannerParent = null;
		private UISprite _stateImage = null;
        private GameObject _lockSprite = null;
        private GameObject _remainTime = null;

        private GameObject _clearReward = null;
        private Dictionary<int, GameObject> _clearRewardChild = null;
        private Dictionary<int, GameObject> _enableChild = null;
        private Dictionary<int, GameObject> _remainTimeChild = null;

        private GameObject _regionEvent = null;

		/// <summary>
		/// Folder handed to ResourceLoader.CreatePrefab; the region table supplies the prefab name
		/// inside it.
		/// </summary>
		protected readonly string _bannerPath = "UI/Icon/DungeonBanner";
        /// <summary>
        /// Region whose reward claim is in progress: set when the claim button is wired, read by
        /// the request and response, and put back to -1 after the response.
        /// </summary>
        private int _rewardRegionId = -1;

		protected override void OnInitialize ()
		{
            _backBoardImg = GetPart<UISprite>(Parts.Background);
			_titleNormal = GetPart<UILabel>(Parts.TitleNormal);

		 	_bannerParent = GetPart<Transform>(Parts.Banner);
			_stateImage	 = GetPart<UISprite>(Parts.State);
            _lockSprite = GetPart<GameObject>(Parts.Lock);
            _remainTime = GetPart<GameObject>(Parts.RemainTime);
            _remainTimeChild = UI.GetUIChildList<GameObject>(_remainTime);
            _clearReward = GetPart<GameObject>(Parts.ClearReward);
            _clearRewardChild = UI.GetUIChildList<GameObject>(_clearReward);
            _regionEvent = GetPart<GameObject>(Parts.RegionEvent);

            // The Enable child has children of its own, so its label is reached through a second
            // child list; the reward block's list must already be filled when this runs.
            _enableChild = UI.GetUIChildList<GameObject>(_clearRewardChild[(int)RewardAndTimeParts.Enable].gameObject);
		}
		
		/// <summary>
		/// Draws the entry from a RegionSimpleData; the base class calls it from both SetSimpleInfo
		/// and RefreshSimpleInfo.
		/// </summary>
		protected override void OnSetSimpleInfo(DataStructBase pure)	{
            RegionSimpleData data = pure as RegionSimpleData;
            _backBoardImg.spriteName = data.regionData.bannerBoardName;
            // Hidden first so a reused entry loses an earlier region's marker; it is shown again
            // if this region or region number 0 has an active event.
            _regionEvent.gameObject.SetActive(false);

            if (StorageDungeon.instance.IsActiveEventRegion(data.regionNo) || StorageDungeon.instance.IsActiveEventRegion(0))
            {
                _regionEvent.gameObject.SetActive(true);
            }

            // Old banners are removed before a new one is made, so repeated draws do not stack
            // banners under the parent.
            UI.RemoveAllChildObject(_bannerParent);
            UISprite bannerImg = ResourceLoader.CreatePrefab(_bannerPath, data.regionData.bannerImg, _bannerParent).GetComponent<UISprite>();
            // Locked regions turn this grey below; every other case keeps it white.
            bannerImg.color = Color.white;
            _titleNormal.text = data.regionData.regionName;
            // Defaults are lock hidden and status icon shown; the branches below change only what
            // differs.
            _lockSprite.gameObject.SetActive(false);
            _stateImage.gameObject.SetActive(true);

            // 상태아이콘
            if (data.state == RegionState.Cleared || StorageUser.instance.IsClearRegion(data.regionNo))
            {
                // Cleared wins over every other state: if storage reports the region cleared, this
                // icon shows even when data.state is New or Lock.
                _stateImage.spriteName = "icon_clear";
            }
            else if (data.state == RegionState.New)
            {
                _stateImage.spriteName = "icon_new";
            }
            else if (data.state == RegionState.Lock)
            {
                // A locked region shows the lock instead of a status icon and greys its banner.
                _lockSprite.gameObject.SetActive(true);
                _stateImage.gameObject.SetActive(false);
                bannerImg.color = Color.grey;
            }
            else
            {
                _stateImage.gameObject.SetActive(false);
            }
            // The reward or timer area is drawn last, after banner and status.
            RefreshReward(data.regionNo);
		}

        /// <summary>
        /// Chooses what the lower area shows: Normal regions get the gem clear reward, while other
        /// types hide it, and Ruins and Advent show the time left from StorageUser's matching list.
        /// </summary>
        private void RefreshReward(int regionNo)
        {
            if (TableRegion.GetType(regionNo) == RegionType.Normal)
            {
                _remainTime.SetActive(false);
                _clearReward.SetActive(true);
                // Both claim looks start hidden; the branches below turn on whichever applies.
                _clearRewardChild[(int)RewardAndTimeParts.Enable].SetActive(false);
                _clearRewardChild[(int)RewardAndTimeParts.Desable].SetActive(false);
                _clearRewardChild[(int)RewardAndTimeParts.Label].GetComponent<UILabel>().text = Util.StringFormat("[d7e1ff]x", TableRegion.GetClearRewardGem(regionNo).ToString());
                
                // The same gem count goes into the label inside Enable, so the active and inactive
                // looks show one value.
                _enableChild[(int)RewardAndTimeParts.Label].GetComponent<UILabel>().text = Util.StringFormat("[d7e1ff]x", TableRegion.GetClearRewardGem(regionNo).ToString());

                // In the dungeon view the reward block is not shown at all.
                if (ContentsViewBase.currentView.viewNo == ViewNo.Dungeon)
                {
                    _clearReward.SetActive(false);
                }
                else if (StorageUser.instance.IsNotRewardGetClearRegion(regionNo))
                {
                    // Kept for GetRewardClearRegion, which sends this id once the popup is
                    // confirmed.
                    _rewardRegionId = regionNo;
                    _clearRewardChild[(int)RewardAndTimeParts.Enable].SetActive(true);
                    _clearRewardChild[(int)RewardAndTimeParts.Desable].SetActive(true);

                    // The target is found by method name, so renaming RewardClearRegionPopup
                    // breaks this binding; parameters[0] is its int rewardCount and gets the gem
                    // count.
                    EventDelegate eventDelegate = new EventDelegate(this, "RewardClearRegionPopup");
                    eventDelegate.parameters[0].value = TableRegion.GetClearRewardGem(regionNo);
                    EventDelegate.Add(_clearRewardChild[(int)RewardAndTimeParts.Enable].GetComponent<UIButton>().onClick, eventDelegate);
                }
                else if (!StorageUser.instance.IsNotRewardGetClearRegion(regionNo) && !StorageUser.instance.IsClearRegion(regionNo))
                {
                    // Only the inactive look shows when storage lists neither an unclaimed reward
                    // nor a clear for this region.
                    _clearRewardChild[(int)RewardAndTimeParts.Desable].SetActive(true);
                }
                else
                {
                    // A cleared region whose reward is already taken hides the block.
                    _clearReward.SetActive(false);
                }
            }
            else
            {
                _clearReward.SetActive(false);

                // Normal cannot reach here; Ruins and Advent regions both turn the timer on.
                if (TableRegion.GetType(regionNo) == RegionType.Ruins
                    || TableRegion.GetType(regionNo) == RegionType.Advent)
                {
                    _remainTime.SetActive(true);
                }

                // Ruins read StorageUser.eventRegionList and Advent read adventRegionList; the
                // entry is then matched by region number.
                List<RegionSimpleData> findList = null;

                if (TableRegion.GetType(regionNo) == RegionType.Ruins)
                {
                    findList = StorageUser.instance.eventRegionList;
                }
                else if (TableRegion.GetType(regionNo) == RegionType.Advent)
                {
                    findList = StorageUser.instance.adventRegionList;
                }

                for (int i = 0; i < findList.Count; i++)
                {
                    if (findList[i].regionNo == regionNo)
                    {
                        // endTime.sec is read as a count of seconds; for example 90000 gives 1 day
                        // 1 hour, which EndTimeString shows in days.
                        TimeSpan time = TimeSpan.FromSeconds(findList[i].endTime.sec);
                        // Index 1 is the Label slot of the timer block.
                        _remainTimeChild[1].GetComponent<UILabel>().text = EndTimeString(time);
                    }
                }
            }
        }

        /// <summary>
        /// Shows a confirm popup with the gem count; confirming calls GetRewardClearRegion.
        /// </summary>
        private void RewardClearRegionPopup(int rewardCount)
        {
            GlobalSystemPopup.OpenPopup();
            GlobalSystemPopup.SetPopup("Title_RegionReward", Util.GetLocalizeText("Cont_RegionReward", rewardCount), true);
            GlobalSystemPopup.SetConfirmationFunc(new EventDelegate.Callback(GetRewardClearRegion));
        }

        private void GetRewardClearRegion()
        {
            // Sends the claim for _rewardRegionId; the reply arrives in ResponseRewardClearRegion.
            creatures.Request req = new creatures.Request();
            req.region_id = _rewardRegionId;
            NetSingleton<GameNetHandler_Clone>.instance.Send(creatures.C2S_Command.RECEIVE_REGION_REWARD, req, new ResponseDelegate(ResponseRewardClearRegion));
        }

        private void ResponseRewardClearRegion(creatures.Response msg)
        {
            GlobalSystemPopup.OpenPopup();
            GlobalSystemPopup.SetPopup("Title_GetReward", "Cont_GetReward");
            // The gem total is taken from the server reply, not added locally.
            StorageUser.instance.gem = msg.server_gem;
            ContentsViewBase._topUserInfo.RefreshData();
            // The region leaves the unclaimed list first, so the RefreshReward call after it no
            // longer offers the claim; the id is reset only after that call, which still needs it.
            StorageUser.instance.RemoveRewardClearRegion(_rewardRegionId);
            RefreshReward(_rewardRegionId);
            _rewardRegionId = -1;
        }

        public override void SetCurrent()
        {
            // This runs on every tap of the entry, because the base class wires SetCurrent to its
            // button; it also makes this region the dungeon's current one.
            base.SetCurrent();
            RegionSimpleData data = infoData as RegionSimpleData;
            StorageDungeon.instance.currentRegionNo = data.regionNo;
        }

        /// <summary>
        /// Only the largest unit is shown: 1 day or more gives days, else 1 hour or more gives
        /// hours, else minutes; 5400 seconds, which is 1 h 30 m, shows 1 hour.
        /// </summary>
        private string EndTimeString(TimeSpan timeSpan)
        {
            string endTime = string.Empty;

            if (timeSpan.Days >= 1)
            {
                endTime = Util.StringFormat("[ffde42]", Util.GetLocalizeText("DaysLeft", timeSpan.Days));
            }
            else if(timeSpan.Hours >= 1)
            {
                endTime = Util.StringFormat("[ffde42]", Util.GetLocalizeText("HoursLeft", timeSpan.Hours));
            }
            else
            {
                endTime = Util.StringFormat("[ffde42]", Util.GetLocalizeText("MinsLeft", timeSpan.Minutes));
            }
            return endTime;
        }

	}

	/// <summary>
	/// Shop entry state: _time is an absolute local deadline made from a seconds count, and
	/// _isTimeLimitItem records whether it was set.
	/// </summary>
	public class ShopItemData:DataStructBase {
        public int				_tableNo;
        public bool             _isSoldOut;
        public bool             _isTimeLimitItem;
        public DateTime         _time = new DateTime();
		
		public ShopItemData(int tableNo) {  
			_tableNo = tableNo; 		
		}

        public ShopItemData(int tableNo, bool isSoldOut, long leftTime)
        {
            _tableNo = tableNo;
            _isSoldOut = isSoldOut;

            // A zero or negative count leaves the item unlimited with the default _time; 7200 puts
            // the deadline two hours from now.
            if (0 < leftTime)
            {
                _time = DateTime.Now.AddSeconds(leftTime);
                _isTimeLimitItem = true;
            }
        }
	}

	public class ShopItemSimpleInfo:SimpleInfoBase {
		/// <summary>
		/// Bonus = 10 makes SoldOut 11, LeftTime 12 and QuestionButton 13; these must match the
		/// prefab's child keys.
		/// </summary>
		private enum Parts {
			Background,
			FirstTitle,
			Price,
			Currency,
			ExchangeIcon,
			ItemIcon,
			Bonus = 10,
			SoldOut,
			LeftTime,
            QuestionButton
		}

		public static ShopItemSimpleInfo current{
			get{
				// A direct cast, so this throws InvalidCastException when the current entry is of
				// another SimpleInfoBase type, unlike the as used by the other entries.
				return (ShopItemSimpleInfo)_current;
			}
		}

		// UI Parts
        private UISprite    _backgroundImg;
        private UILabel     _firstTitle;
        private UILabel     _price;
        private UILabel     _currency;
        private UISprite    _exchangeIcon;
        private UISprite    _itemIcon;
        private UILabel     _bonus;
        private UISprite    _soldout;
        private UILabel     _leftTime;
        /// <summary>
        /// Created only when a creature product is first shown; null until then.
        /// </summary>
        private IconPortrait _portrait;
        /// <summary>
        /// Creature shown by the help popup; -1 until a creature product is set.
        /// </summary>
        private int creatureNo = -1;
        private UIButton _questionButton;

		protected override void OnInitialize ()
		{
            _backgroundImg = GetPart<UISprite>(Parts.Background);
            _firstTitle = GetPart<UILabel>(Parts.FirstTitle);
            _price = GetPart<UILabel>(Parts.Price);
            _currency = GetPart<UILabel>(Parts.Currency);
            _exchangeIcon = GetPart<UISprite>(Parts.ExchangeIcon);
            _itemIcon = GetPart<UISprite>(Parts.ItemIcon);
            _bonus = GetPart<UILabel>(Parts.Bonus);
            _soldout = GetPart<UISprite>(Parts.SoldOut);
            _leftTime = GetPart<UILabel>(Parts.LeftTime);
            _questionButton = GetPart<UIButton>(Parts.QuestionButton);
		}

        public override void SetSimpleInfoFuncUnit(EventDelegate del)
        {
            // The portrait also gets the delegate, so tapping it acts like tapping the entry.
            base.SetSimpleInfoFuncUnit(del);
            if(null != _portrait)
            {
                _portrait.SetSlotCallFunc(del);
            }
        }

        public override void SetSimpleInfoFuncUnit(EventDelegate.Callback func)
        {
            base.SetSimpleInfoFuncUnit(func);

            if (null != _portrait)
            {
                _portrait.SetSlotCallFunc(new EventDelegate(func));
            }
        }

        /// <summary>
        /// Rewrites the left-time label every half second from ShopItemData._time, showing only the
        /// largest whole unit, and ends once the minutes part turns negative.
        /// </summary>
        public IEnumerator UpdateLeftTime()
        {
            var waitTime = new WaitForSeconds(0.5f);

            ShopItemData data = infoData as ShopItemData;
            while(true)
            {
                TimeSpan ts = data._time - DateTime.Now;
                if(0 < ts.Days)
                {
                    _leftTime.text = Util.GetLocalizeText("DaysLeft", ts.Days);
                }
                else if(0 < ts.Hours)
                {
                    _leftTime.text = Util.GetLocalizeText("HoursLeft", ts.Hours);
                }
                else
                {
                    _leftTime.text = Util.GetLocalizeText("MinsLeft",ts.Minutes);
                }

                if(0 > ts.Minutes)
                {
                    break;
                }

                yield return waitTime;
            }

            yield return null;
        }

		/// <summary>
		/// Draws a product from its TableShop row, first resetting the exchange icon, help button
		/// and portrait so a reused entry keeps nothing from its last product.
		/// </summary>
		protected override void OnSetSimpleInfo (DataStructBase data)
		{
			ShopItemData info = data as ShopItemData;
            TableShopData tableData = TableShop.GetData(info._tableNo);

            _backgroundImg.spriteName = tableData.productBackGround;
            _firstTitle.text = tableData.productName;
            _price.text = tableData.buyCostAmount.ToString();
            _exchangeIcon.gameObject.SetActive(true);
            _questionButton.gameObject.SetActive(false);
            if (null != _portrait)
            {
                _portrait.gameObject.SetActive(false);
            }
            
            if(ItemType.Gem == tableData.buyCostType)
            {
                _exchangeIcon.spriteName = "icon_gem";
            }
            else if(ItemType.Gold == tableData.buyCostType)
            {
                _exchangeIcon.spriteName = "icon_gold";
            }
            else if (ItemType.Gp == tableData.buyCostType)
            {
                _exchangeIcon.spriteName = "icon_gp";
            }
            else if (ItemType.Cp == tableData.buyCostType)
            {
                _exchangeIcon.spriteName = "icon_cp";
            }

            else if (ItemType.Cash == tableData.buyCostType)
            {
                // Cash prices come from a tier name, which is split on "Tier"; the first remaining
                // piece is the tier number, so "Tier3" gives 3, and that piece must be numeric for
                // Convert.ToInt32.
                string priceTier = TableStoreInfo.GetPriceTier(tableData.buyCostAmount);
                string[] spilt = { "Tier" };
                string[] tempData = priceTier.Split(spilt, StringSplitOptions.RemoveEmptyEntries);

                // If no piece remains, the price text keeps the cost amount set above.
                if (0 < tempData.Length)
                {
                    string currencyCode = string.Empty;
                    int priceId = Convert.ToInt32(tempData[0]);
                    float price = 0.0f;

                    // 국가별 마켓용 코드를 분리시킴
                    if (CreaturesConfig._marketCurrencyCode.Equals("KRW"))
                    {
                        // The market currency code picks both the label text and the price column;
                        // an unknown code uses US dollar prices with the label USD.
                        currencyCode = "KRW";
                        price = TableTierPrice.GetCurrencyKRW(priceId);
                    }
                    else if (CreaturesConfig._marketCurrencyCode.Equals("USD"))
                    {
                        currencyCode = "$";
                        price = TableTierPrice.GetCurrencyUSD(priceId);
                    }
                    else if (CreaturesConfig._marketCurrencyCode.Equals("HKD"))
                    {
                        currencyCode = "HK$";
                        price = TableTierPrice.GetCurrencyHKD(priceId);
                    }
                    else if (CreaturesConfig._marketCurrencyCode.Equals("TWD"))
                    {
                        currencyCode = "NT$";
                        price = TableTierPrice.GetCurrencyTWD(priceId);
                    }
                    else
                    {
                        currencyCode = "USD";
                        price = TableTierPrice.GetCurrencyUSD(priceId);
                    }

                    _price.text = price.ToString();
                    _currency.text = currencyCode;
                    // A cash price is shown as text with its currency, so the exchange icon is
                    // hidden.
                    _exchangeIcon.gameObject.SetActive(false);
                }
            }
            else
            {
                // Any other cost type shows no icon.
                _exchangeIcon.gameObject.SetActive(false);
            }
            _itemIcon.spriteName = tableData.productImage;
            _bonus.gameObject.SetActive(false);

            // A single space marks no bonus; any other value shows the bonus label.
            if(" " != tableData.productBonusValue)
            {
                _bonus.text = Util.StringFormat("+",tableData.productBonusValue);
                _bonus.gameObject.SetActive(true);
            }
            _soldout.gameObject.SetActive(info._isSoldOut);

            if(info._isTimeLimitItem)
            {
                _leftTime.gameObject.SetActive(true);
                // Started each time a time-limited product is set; the coroutine reads infoData,
                // which SetSimpleInfo stores before calling this method.
                StartCoroutine(UpdateLeftTime());
            }
            else
            {
                _leftTime.gameObject.SetActive(false);
            }
            
            if(ItemType.Creature == tableData.item)
            {
                _questionButton.gameObject.SetActive(true);
                EventDelegate.Add(_questionButton.onClick, OpenCreaturePopup);
                // Remembered for OpenCreaturePopup.
                creatureNo = tableData.itemIndex;
                
                if(info._isSoldOut)
                {
                    // Sold-out creature products drop the help handler and clear the portrait.
                    _questionButton.onClick.Clear();
                    _questionButton.gameObject.SetActive(false);
                    if (null != _portrait)
                    {
                        _portrait.SetPortrait(null);
                        _portrait.gameObject.SetActive(false);
                    }
                    
                }
                else if (0 < tableData.itemIndex)
                {
                    if (null == _portrait)
                    {
                        // The portrait goes under the item icon object, and its collider is turned
                        // off so it does not catch the entry's taps.
                        Transform itemIconParent = GetPart<Transform>(Parts.ItemIcon);
                        _portrait = ResourceLoader.CreatePrefab("UI/","Portrait",itemIconParent).GetComponent<IconPortrait>();
                        _portrait.collider.enabled = false;
                    }
                    _portrait.gameObject.SetActive(true);
                    _portrait.SetPortraitFromTableIndex(tableData.itemIndex);
                }
            }
        }

        private void OpenCreaturePopup()
        {
            // -1 means no creature product has been shown yet.
            if (-1 == creatureNo)
            {
                return;
            }

            CreatureData linkCreatureInfo = new CreatureData(-1, creatureNo, 1, 1, 0, 0, 0, false);
            CreaturePopup creaturePopup = PopupBase.GetPopup(PopupUINo.CreaturePopup) as CreaturePopup;
            creaturePopup.OpenPopup(linkCreatureInfo);
            creaturePopup.SetPopupStyle(CreaturePopupStyle.CreatureBookLayout);
        }
	}
}
