/*
 * Shows one friend or bot that can be hired as a supporter, with the leader creature's portrait,
 * name, rank and hire cost. OnSetSimpleInfo reads a FriendSimpleData and picks one of three costs:
 * gold scaled by the player's rank for bots, free, or a gem cooldown reset while a rental cooldown
 * runs. The FriendCoolTime coroutine counts that cooldown down and keeps the seconds left in
 * _coolTime. SelectFriend uses _isCoolTime to choose between hiring through the list viewer and
 * offering the paid reset, whose server reply stops the countdown.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Creatures {
	public class SupporterSimpleInfo : SimpleInfoBase {
		public enum Parts {
			Background,
			PortraitPos,
			UserNameLabel,
			RankValueLabel,
            ButtonBackground,
			ButtonLabel,
			CostLabel,
			CostIcon,
			ShadowBackground
		}		
		public static SupporterSimpleInfo current{
			get{ return _current as SupporterSimpleInfo; }
		}
		private int		_leaderCreatureTableId = 0;
        private IconPortrait _portrait = null;
        private UILabel _userNameLabel = null;
        private UILabel _rankValueLabel = null;
        private UILabel _costLabel = null;
        private UISprite _costIcon = null;
        private UIButton _checkButton = null;
        private UILabel _buttonLabel = null;

        /// <summary>
        /// Deadline read by UpdateHireLeftTime.
        /// </summary>
        private DateTime _endTime = new DateTime();
        /// <summary>
        /// Set by UpdateHireLeftTime on each tick.
        /// </summary>
        public int _hireCost = 0;
        public int _hireCostTableNo = 0;
        bool _isCoolTime = false;
        /// <summary>
        /// Last value written by FriendCoolTime; it stays at 1 when the loop ends, but _isCoolTime
        /// is false by then, so SelectFriend no longer reads it.
        /// </summary>
        private int _coolTime = -1;

		protected override void OnInitialize ()
		{
			// 몬스터 설정
            _portrait = ResourceLoader.CreatePrefab("UI/", "Portrait", GetPart<GameObject>(Parts.PortraitPos).transform ).GetComponent<IconPortrait>();

			// 이름 라벨 찾아내고
            _userNameLabel = GetPart<UILabel>(Parts.UserNameLabel);
			
			// 랭크라벨
            _rankValueLabel = GetPart<UILabel>(Parts.RankValueLabel);

            // 비용
            _costLabel = GetPart<UILabel>(Parts.CostLabel);
            // Defaults that stand until OnSetSimpleInfo sets the real cost.
            _costLabel.text = Localization.Get("Free");

            _costIcon = GetPart<UISprite>(Parts.CostIcon);

            // 버튼 배경
            _checkButton = GetPart<UIButton>(Parts.ButtonBackground);
            // The check button runs SelectFriend, which itself runs the entry's click list when
            // hiring is allowed.
            EventDelegate.Add(_checkButton.onClick, SelectFriend);

            // 버튼 라벨
            _buttonLabel = GetPart<UILabel>(Parts.ButtonLabel);
            _buttonLabel.text = Localization.Get("Ready");
		}

        private void SelectFriend()
        {
            if (true == _isCoolTime)
            {
                string time = string.Empty;
                // The hours and minutes left are taken straight from the cooldown seconds, so the
                // device's time zone does not change them.
                // At an hour or more only hours are shown, otherwise only minutes.
                if (3600 <= _coolTime)
                {
                    // Integer division drops the remainder: 5400 seconds shows 1 hour and 1800
                    // shows 30 minutes.
                    time = Util.GetLocalizeText("HoursLeft", _coolTime / 3600);
                }
                else
                {
                    time = Util.GetLocalizeText("MinsLeft", _coolTime / 60);
                }

                string contents = Util.StringFormat("Cont_ImmediatelyWithFriends"
                    , "\n"
                    , time);
                
                GlobalSystemPopup.OpenPopup();
                GlobalSystemPopup.SetPopup("Title_ImmediatelyWithFriends", contents, true);
                GlobalSystemPopup.SetConfirmationFunc(ResetCoolTime);
            }
            else
            {
                // Runs the entry's click handlers, SetCurrent first, so this entry is current
                // before the viewer hires it; ContentsViewBase.currentView must be a
                // SupporterSelectListViewer here.
                EventDelegate.Execute(_infoFuncButton.onClick);
                (ContentsViewBase.currentView as SupporterSelectListViewer).SelectHireFriend();
            }
        }

        private void ResetCoolTime()
        {
            // The price is the TableShop cost of the reset product named by TableInitCost; with
            // too few gems the popup leads to the charge shop instead of sending.
            if (StorageUser.instance.gem < TableShop.GetBuyCostAmount(TableInitCost.GetFriendJoinCoolTimeReset(1)))
            {
                GlobalSystemPopup.OpenPopup();
                GlobalSystemPopup.SetPopup("Title_Caution", "Cont_NotEnoughGem", true);
                GlobalSystemPopup.SetConfirmationFunc(OpenChargeShop);
            }
            else
            {
                creatures.Request msg = new creatures.Request();
                msg.buy_item_info = new creatures.Request.BuyItemInfo();
                msg.buy_item_info.shop_data_id = TableInitCost.GetFriendJoinCoolTimeReset(1);
                // The friend whose cooldown is being reset.
                msg.buy_item_info.user_id = _userId;
                NetSingleton<GameNetHandler_Clone>.instance.Send(creatures.C2S_Command.BUY_SHOP_ITEM, msg, ResponseBuyShopItem);
            }
        }

        private void ResponseBuyShopItem(creatures.Response msg)
        {
            // Stopping by name reaches only coroutines started with the string form, which is how
            // OnSetSimpleInfo starts it.
            StopCoroutine("FriendCoolTime");
            _isCoolTime = false;
            _costIcon.spriteName = "icon_gold";
            _costLabel.text = Localization.Get("Free");

            // The gem total is taken from the server reply.
            StorageUser.instance.gem = msg.server_gem;
            ContentsViewBase._topUserInfo.RefreshData();
        }

        public void SetLeaderCreaturePortrait(int leaderCreatureTableNo){
			_leaderCreatureTableId = leaderCreatureTableNo;
            _portrait.SetPortraitFromTableIndex(leaderCreatureTableNo);
		}
		
		protected override void OnSetSimpleInfo (DataStructBase data)
		{
            // A reused entry must not keep counting down for its previous friend.
            StopCoroutine("FriendCoolTime");
			FriendSimpleData fData = data as FriendSimpleData;

			// Null data, or data of another type, blanks the entry, and -1 clears the portrait.
			if(null == fData) {
				_userId = -1;
				_leaderCreatureTableId = -1;
                _rankValueLabel.text = string.Empty;
                _portrait.SetPortraitFromTableIndex(-1);
                _userNameLabel.text = string.Empty;
			}
			else {
				_userId = fData.userID;
                // A leader id of 0 or less leaves the portrait as it was.
                if (0 < fData.leaderCreatureTableID) {
					SetLeaderCreaturePortrait(fData.leaderCreatureTableID);
				}

                _rankValueLabel.text = Util.StringFormat("Rank. ",fData.userRank.ToString());
                _userNameLabel.text = fData.nickName;

                if (true == fData.isBotPlayer)
                {
                    _isCoolTime = false;
                    _costIcon.spriteName = "icon_gold";
                    // A bot's cost is the base gold times a tenth of the player's rank, computed
                    // as a double: base 100 at rank 25 shows 250.
                    _costLabel.text = (TableInitCost.GetDummyFriendJoinGold(1) * (StorageUser.instance.rank * 0.1)).ToString();
                }
                else
                {
                    if (0 >= fData.rentalTime)
                    {
                        _isCoolTime = false;
                        _costIcon.spriteName = "icon_gold";
                        _costLabel.text = Localization.Get("Free");
                    }
                    else
                    {
                        _isCoolTime = true;
                        // Started by name so that StopCoroutine("FriendCoolTime") can stop it.
                        StartCoroutine("FriendCoolTime", fData.rentalTime);
                        _costIcon.spriteName = "icon_gem";
                        _costLabel.text = TableShop.GetBuyCostAmount(TableInitCost.GetFriendJoinCoolTimeReset(1)).ToString();
                    }
                }
			}
		}

        /// <summary>
        /// Counts down once a second, keeping the seconds left in _coolTime for the reset popup;
        /// _isCoolTime is cleared when it reaches zero.
        /// </summary>
        IEnumerator FriendCoolTime(int coolTime)
        {
            WaitForSeconds wfs = new WaitForSeconds(1);
            while (0 < coolTime)
            {
                _coolTime = coolTime;
                yield return wfs;
                --coolTime;
            }
            _isCoolTime = false;
            _costIcon.spriteName = "icon_gold";
            _costLabel.text = Localization.Get("Free");
        }

        /// <summary>
        /// Updates the hire button label every half second from _endTime and recomputes _hireCost;
        /// it ends with Ready once no time remains.
        /// </summary>
        public IEnumerator UpdateHireLeftTime()
        {
            int hoursAgo = 0;
            int hireCostPerTime = TableShop.GetNo(521100007);
            int decreaseCostTime = TableInitCost.GetCooldownBaseTime(1);

            var waitTime = new WaitForSeconds(0.5f);
            while (true)
            {
                TimeSpan ts = _endTime.Subtract(DateTime.Now);

                // Checks the total seconds of the TimeSpan, so this ends only when no time remains.
                if (0 >= ts.TotalSeconds)
                {
                    _buttonLabel.text = Localization.Get("Ready");
                    break;
                }

                hoursAgo = 0;
                if (0 < ts.Days)
                {
                    // Set on every half-second tick, so hoursAgo shows the current remainder.
                    hoursAgo = ts.Days * 24 + ts.Hours;
                }
                else if (0 < ts.Hours)
                {
                    hoursAgo = ts.Hours;
                }
                else if (999 < hoursAgo)
                {
                    hoursAgo = 999;
                }

                if (0 < hoursAgo)
                {
                    // Hours are shown whenever at least one whole hour remains; otherwise the
                    // minutes part is shown.
                    _buttonLabel.text = Util.GetLocalizeText("HoursAgo", hoursAgo);
                }
                else
                {
                    _buttonLabel.text = Util.GetLocalizeText("MinsAgo", ts.Minutes);
                }

                // One cost step plus one step per whole decreaseCostTime of time left: a step of
                // 10, an interval of 3600 and 7300 seconds left give 10 + 10 * 2 = 30.
                _hireCost = hireCostPerTime + hireCostPerTime * (int)(ts.TotalSeconds / decreaseCostTime);

                yield return waitTime;
            }
        }

        public void SelectedSimpleInfo(bool isSelect)
        {
            if(true == isSelect)
            {
                // A selected entry hides its button label and shows the selected sprite.
                _buttonLabel.gameObject.SetActive(false);
                _checkButton.GetComponent<UISprite>().spriteName = "btn_simpleinfo_selected";
                // normalSprite is set too, because UIButton puts normalSprite back when its state
                // changes and would undo a change to the sprite name alone.
                _checkButton.normalSprite = "btn_simpleinfo_selected";
            }
            else
            {
                _buttonLabel.gameObject.SetActive(true);
                _checkButton.GetComponent<UISprite>().spriteName = "btn_simpleinfo_orenge";
                _checkButton.normalSprite = "btn_simpleinfo_orenge";
            }
        }

        private void OpenChargeShop()
        {
            // Opens the shop on its charge category, where gems are bought.
            ShopItemListViewer shopItemListViewer = ContentsViewBase.GetView<ShopItemListViewer>(ViewNo.ShopItemListViewer);
            shopItemListViewer.OpenView();
            shopItemListViewer.OpenSecondListViewer(ShopCategory.Charge);
        }

        public Transform GetSelectButtonTransform()
        {
            return _checkButton.transform;
        }
    }
}
