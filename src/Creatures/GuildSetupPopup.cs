/*
 * Edits a guild's settings: emblem, public or private joining, minimum rank and minimum ladder
 * score, plus renaming through a gem purchase and breaking up the guild. Edits go into
 * _settingData, which Refresh reloads from the stored guild data. Only the response to
 * CHANGE_GUILD_SETTING copies the edits back into guild data and reopens the guild main view.
 * Emblems are numbered from 1 and shown eight to a page; the page and slot are derived from the
 * emblem number, and the selection marker sits on that slot's button.
 */
using System;
using System.Collections.Generic;
using creatures;
using UnityEngine;

namespace Creatures
{
    public class GuildSetupPopup : PopupBase
    {
        enum Parts
        {
            GuildName,
            ChangeGuildName,
            GuildEmblem = 10,
            GuildEmblemList,
            EmblemSelector,
            PrevEmblem,
            NextEmblem,
            GuildStateValue = 20,
            StateChangeRight,
            StateChangeLeft,
            RankLimitLabel = 30,
            RankLimitDown,
            RankLimitUp,
            LadderLimitLabel = 40,
            LadderLimitDown,
            LadderLimitUp,
            BreakupButton = 50,
            SaveGuildSetting = 60
        }

        /// <summary>
        /// Emblem numbers run from 1 to 20 and are shown eight to a page.
        /// </summary>
        readonly int _maxEmblemCount = 20;
        readonly int _emblemCountOfPage = 8;

        int _emblemPageCount;
        int _currentEmblemPage;

        /// <summary>
        /// Pending settings that the save button sends. Refresh overwrites them from guild data, so
        /// unsaved edits are lost on every refresh.
        /// </summary>
        Request.ChangedGuildSetting _settingData = new Request.ChangedGuildSetting();

        StorageUser.GuildData _guildData;

        /// <summary>
        /// Rank steps that the up and down buttons move through; _currentRankState is the index
        /// into this array.
        /// </summary>
        int[] _rankLimitList = new int[]
        {
            1, 20, 40, 60, 80, 100
        };

        /// <summary>
        /// Ladder score steps that the up and down buttons move through; _currentLadderState is the
        /// index into this array.
        /// </summary>
        int[] _ladderLimitList = new int[]
        {
            0, 200, 400, 600, 800, 1000, 1200, 1400, 1600, 2000
        };
         

        int _currentRankState;
        int _currentLadderState;

        Transform _guildStateSelect;

        /// <summary>
        /// Slot buttons keyed from 1 to 8, one per emblem on the current page.
        /// </summary>
        Dictionary<int, UIButton> _emblemList;

        UILabel _guildName;
        UISprite _guildEmblem;
        UIButton _prevEmblemPage;
        UIButton _nextEmblemPage;
        GameObject _emblemSelector;
        UILabel _guildState;

        string _changedGuildName = string.Empty;

        /// <summary>
        /// Shop item number used for the rename purchase, and checked in ResponseBuyShopItem to
        /// recognise that purchase's response.
        /// </summary>
        int _changeGuildNameShopItemNo = 521000302;

        public GuildSetupPopup()
        {
        }

        public override void OnInitialize()
        {
            _guildData = GSingleton<StorageUser>.instance.guildData;
            _guildName = GetPart<UILabel>(Parts.GuildName);

            EventDelegate.Add(GetPart<UIButton>(Parts.ChangeGuildName).onClick, OpenChangePopup);
            
            _guildEmblem = GetPart<UISprite>(Parts.GuildEmblem);
            GameObject emblemList = GetPart<GameObject>(Parts.GuildEmblemList);
            _emblemList = UI.GetUIChildList<UIButton>(emblemList);

            // Each slot is bound to SelectGuildEmblem by method name, with its slot number from 1
            // to 8 as the argument, so that method has to keep its name and its int parameter.
            for (int i = 0; i < _emblemCountOfPage; ++i)
            {
                UIButton button = _emblemList[i + 1];
                EventDelegate eventDelegate = new EventDelegate(this, "SelectGuildEmblem");
                eventDelegate.parameters[0].value = i + 1;
                EventDelegate.Add(button.onClick, eventDelegate);
            }

            _emblemSelector = GetPart<GameObject>(Parts.EmblemSelector);
            _emblemSelector.SetActive(false);

            _prevEmblemPage = GetPart<UIButton>(Parts.PrevEmblem);
            EventDelegate.Add(_prevEmblemPage.onClick, PrevEmblemPage);
            _nextEmblemPage = GetPart<UIButton>(Parts.NextEmblem);
            EventDelegate.Add(_nextEmblemPage.onClick, NextEmblemPage);

            _guildState = GetPart<UILabel>(Parts.GuildStateValue);

            EventDelegate.Add(GetPart<UIButton>(Parts.StateChangeLeft).onClick, SetGuildStateChange);
            EventDelegate.Add(GetPart<UIButton>(Parts.StateChangeRight).onClick, SetGuildStateChange);

            EventDelegate.Add(GetPart<UIButton>(Parts.RankLimitDown).onClick, RankLimitDown);
            EventDelegate.Add(GetPart<UIButton>(Parts.RankLimitUp).onClick, RankLimitUp);

            EventDelegate.Add(GetPart<UIButton>(Parts.LadderLimitDown).onClick, LadderLimitDown);
            EventDelegate.Add(GetPart<UIButton>(Parts.LadderLimitUp).onClick, LadderLimitUp);

            EventDelegate.Add(GetPart<UIButton>(Parts.BreakupButton).onClick, OnDeletePopup);

            EventDelegate.Add(GetPart<UIButton>(Parts.SaveGuildSetting).onClick, SaveGuildSetting);

            // Finds the index of the stored rank limit; for example, 40 gives index 2. A value not
            // in the list leaves the index at its default of 0.
            for (int i = 0; i < _rankLimitList.Length; ++i)
            {
                if (_guildData.rankLimit == _rankLimitList[i])
                {
                    _currentRankState = i;
                    break;
                }
            }

            for (int i = 0; i < _ladderLimitList.Length; ++i)
            {
                if (_guildData.ladderLimit == _ladderLimitList[i])
                {
                    _currentLadderState = i;
                    break;
                }
            }

            // 20 / 8 + 1 = 3 pages, holding emblems 1–8, 9–16 and 17–20; the last four slots on
            // page 2 are hidden.
            _emblemPageCount = (_maxEmblemCount / _emblemCountOfPage) + 1;

            Refresh();
            // Runs after a 0.3-second delay through Unity's Invoke; FirstGuildEmblemSetting
            // cancels any other pending calls of itself.
            Invoke("FirstGuildEmblemSetting", 0.3f);
        }

        /// <summary>
        /// Moves one page back, wrapping from page 0 to the last page, 2.
        /// </summary>
        void PrevEmblemPage()
        {
            int targetPage = _currentEmblemPage - 1;
            if (targetPage < 0)
            {
                targetPage = _emblemPageCount - 1;
            }
            SetEmblemPage(targetPage);
        }

        /// <summary>
        /// Moves one page forward, wrapping from the last page back to 0.
        /// </summary>
        void NextEmblemPage()
        {
            int targetPage = _currentEmblemPage + 1;
            if (targetPage >= _emblemPageCount)
            {
                targetPage = 0;
            }

            SetEmblemPage(targetPage);
        }

        /// <summary>
        /// Shows one page of emblems. The selector appears only if the emblem in _settingData is on
        /// this page; for emblem 17 that is page (17 - 1) / 8 = 2, slot (17 - 1) % 8 + 1 = 1.
        /// </summary>
        public void SetEmblemPage(int page)
        {
            _currentEmblemPage = page;

            int curPage = (_settingData.guild_mark - 1) / _emblemCountOfPage;

            if (curPage == _currentEmblemPage)
            {
                _emblemSelector.gameObject.SetActive(true);

                int dicOrder = (_settingData.guild_mark - 1) % _emblemCountOfPage + 1;
                _emblemSelector.transform.localPosition = _emblemList[dicOrder].transform.position;
            }
            else
            { 
                _emblemSelector.gameObject.SetActive(false);
            }

            for (int i = 0; i < _emblemCountOfPage; ++i)
            {
                UIButton button = _emblemList[i + 1];

                // Emblem number for slot i on this page; for example, i = 3 on page 2 gives 3 + 16
                // + 1 = 20. Slots past 20 are hidden.
                int emblemOrder = (i + _currentEmblemPage * _emblemCountOfPage) + 1;

                if (emblemOrder > _maxEmblemCount)
                {
                    button.gameObject.SetActive(false);
                }
                else
                { 
                    button.gameObject.SetActive(true);
                    button.normalSprite = string.Format("icon_guildicon_{0:D2}", emblemOrder);
                }
            }
        }

        /// <summary>
        /// Records the emblem for a slot on the current page without showing the selector, so
        /// SetEmblemPage must set the page first: slot 3 on page 1 gives emblem 3 + 8 = 11. The
        /// preview sprite is copied from the slot button.
        /// </summary>
        public void RefreshSelectGuildEmblem(int dicOrder)
        {
            int index = dicOrder + _currentEmblemPage * _emblemCountOfPage;
            _settingData.guild_mark = index;

            _emblemSelector.gameObject.SetActive(false);
            _guildEmblem.spriteName = _emblemList[dicOrder].normalSprite;  
        }

        /// <summary>
        /// Runs after the delay. Cancelling first drops the other queued calls, since OnInitialize,
        /// OpenPopup and OnEnable can each queue one, so only one run makes the selection.
        /// </summary>
        void FirstGuildEmblemSetting()
        {
            CancelInvoke("FirstGuildEmblemSetting");

            int dicOrder;
            // Finds the emblem's slot on its page, so emblem 11 becomes 3 on page 1, and shows
            // that page before the selection is made.
            dicOrder = ((_settingData.guild_mark - 1) % _emblemCountOfPage) + 1;
            SetEmblemPage((_settingData.guild_mark - 1) / _emblemCountOfPage);

            // SelectGuildEmblem uses the page just set, so it gets back the same emblem number.
            SelectGuildEmblem(dicOrder);
            _emblemSelector.gameObject.SetActive(true);
            _emblemSelector.transform.localPosition = _emblemList[dicOrder].transform.position;
        }

        /// <summary>
        /// Called by the slot buttons with a value from 1 to 8. It turns the slot into an emblem
        /// number using the current page, stores it, and moves the marker and the preview to that
        /// slot.
        /// </summary>
        public void SelectGuildEmblem(int dicOrder)
        {
            int index = dicOrder + _currentEmblemPage * _emblemCountOfPage;
            _settingData.guild_mark = index;
            _emblemSelector.gameObject.SetActive(true);

            _emblemSelector.transform.localPosition = _emblemList[dicOrder].transform.position;
            _guildEmblem.spriteName = _emblemList[dicOrder].normalSprite;
        }

        /// <summary>
        /// Each open reloads the settings from guild data and queues the delayed emblem selection.
        /// </summary>
        public override void OpenPopup(bool isIndependent)
        {
            base.OpenPopup(isIndependent);

            Refresh();
            Invoke("FirstGuildEmblemSetting", 0.3f);
        }

        /// <summary>
        /// Unity calls OnEnable whenever the object becomes active, so this can queue a second
        /// delayed call next to the one from OpenPopup.
        /// </summary>
        void OnEnable()
        {
            Refresh();
            Invoke("FirstGuildEmblemSetting", 0.3f);
        }

        /// <summary>
        /// Reloads _settingData from guild data and repaints. The emblem selection is rebuilt
        /// through SetEmblemPage and then RefreshSelectGuildEmblem, which hides the marker until
        /// FirstGuildEmblemSetting shows it.
        /// </summary>
        public void Refresh()
        {
            _guildName.text = _guildData.name;

            _settingData.auto_joining = _guildData.isPublic;
            _settingData.rank_condition = _guildData.rankLimit;
            _settingData.ladder_score_condition = _guildData.ladderLimit;
            _settingData.guild_mark = _guildData.emblem;

            if (_settingData.auto_joining)
            {
                _guildState.text = Localization.Get("PUBLIC");
            }
            else
            {
                _guildState.text = Localization.Get("PRIVATE");
            }

            int dicOrder;
            dicOrder = ((_settingData.guild_mark - 1) % _emblemCountOfPage) + 1;
            // The page holding the emblem is shown here as well, before the selection is
            // rebuilt.
            SetEmblemPage((_settingData.guild_mark - 1) / _emblemCountOfPage);

            RefreshSelectGuildEmblem(dicOrder);

            GetPart<UILabel>(Parts.RankLimitLabel).text = _guildData.rankLimit.ToString();
            GetPart<UILabel>(Parts.LadderLimitLabel).text = _guildData.ladderLimit.ToString();
        }

        /// <summary>
        /// Toggles public joining in the pending settings; both arrow buttons call this, so either
        /// one flips the value.
        /// </summary>
        void SetGuildStateChange()
        {
            if (_settingData.auto_joining)
            {
                _settingData.auto_joining = false;
                _guildState.text = Localization.Get("PRIVATE");
            }
            else
            {
                _settingData.auto_joining = true;
                _guildState.text = Localization.Get("PUBLIC");
            }
        }

        /// <summary>
        /// Breakup is refused while the stored member count is above 1; for example, 2 members
        /// gives the failure popup. The member list view writes that count. Otherwise a
        /// confirmation leads to SendDeleteGuildPacket.
        /// </summary>
        void OnDeletePopup()
        {
            if (GSingleton<StorageUser>.instance.guildData.memberCount > 1)
            {
                GlobalSystemPopup.OpenPopup();
                GlobalSystemPopup.SetPopup("Title_GuildBreakupFail", "Cont_GuildBreakupFail", false);
                return;
            }

            GlobalSystemPopup.OpenPopup();
            GlobalSystemPopup.SetPopup("Title_GuildBreakup", "Cont_GuildBreakup", true);
            GlobalSystemPopup.SetConfirmationFunc(SendDeleteGuildPacket);
        }

        void SendDeleteGuildPacket()
        {
            Request request = new Request();
            request.serial = 1;

            SendGameServer(C2S_Command.DELETE_GUILD, request, ResponseDeleteGuild);
        }

        /// <summary>
        /// Shows the rename input with the gem cost of the item that the cost table returns;
        /// ChangeGuildName runs on confirm.
        /// </summary>
        void OpenChangePopup()
        {
            int itemNo = TableInitCost.GetGuildNameChangeGem();
            int needGem = TableShop.GetBuyCostAmount(itemNo);

            InputPopup inputPopup = PopupBase.GetPopup(PopupUINo.InputSmallPopup) as InputPopup;
            inputPopup.OpenPopup();
            inputPopup.SetPopupLabel("Title_GuildNameChange", "Input_GuildNameChange", "Cont_GuildNameChange");
            inputPopup.SetCostValue(needGem, ItemType.Gem);
            inputPopup.SetConfirmationFunc(ChangeGuildName);
        }

        /// <summary>
        /// Validates the new name and then buys the rename. A name that is empty after trimming
        /// returns with no message. A pattern mismatch, too many bytes or a forbidden word shows a
        /// three-second message. A gem balance below the rename cost offers the charge shop
        /// instead.
        /// </summary>
        void ChangeGuildName()
        {
            string str = InputPopup.GetValue();

            str = str.Trim();
            
            if (string.IsNullOrEmpty(str) == true)
            {
                return;
            }

            if (Util.IsRegexMatch(str) == false)
            {
                InstancePopup.OpenAndSetPopup("Cont_UnableTextInput", 3f);
                return;
            }

            if (Util.IsStringCheckToByte(ChatType.GuildNameInput, str) == false)
            { 
                InstancePopup.OpenAndSetPopup("Cont_OverText", 3f);
                return;
            }

            if (Util.IsFreeOfForbiddenWords(InputPopup.GetValue()) == false)
            {
                InstancePopup.OpenAndSetPopup("Cont_ForbiddenWord", 3f);
                return;
            }

            int needGem = TableShop.GetBuyCostAmount(_changeGuildNameShopItemNo);

            if (GSingleton<StorageUser>.instance.gem < needGem)
            {
                GlobalSystemPopup.OpenPopup();
                GlobalSystemPopup.SetPopup("Title_Caution", "Cont_NotEnoughGem", true);
                GlobalSystemPopup.SetConfirmationFunc(OpenChargeShop);

                return;
            }


            // Kept for ResponseBuyShopItem, which applies the name once the purchase succeeds.
            _changedGuildName = str;

            GSingleton<PurchaseManager>.instance.ChangeGuildName(_changeGuildNameShopItemNo, _changedGuildName, ResponseBuyShopItem);
        }

        /// <summary>
        /// Closes this popup and opens the shop on its charge category.
        /// </summary>
        void OpenChargeShop()
        { 
            ClosePopup();

            ShopItemListViewer view = ContentsViewBase.GetView<ShopItemListViewer>(ViewNo.ShopItemListViewer);
            view.OpenView();
            view.OpenSecondListViewer(ShopCategory.Charge);
        }

        /// <summary>
        /// Steps to the next rank value and clamps at the last one, so pressing up at 100 keeps
        /// 100.
        /// </summary>
        void RankLimitUp()
        {
            ++_currentRankState;

            if (_currentRankState >= _rankLimitList.Length)
            {
                _currentRankState = _rankLimitList.Length - 1;
            }

            _settingData.rank_condition = _rankLimitList[_currentRankState];

            GetPart<UILabel>(Parts.RankLimitLabel).text = _settingData.rank_condition.ToString();
        }

        /// <summary>
        /// Steps down and clamps at index 0, so pressing down at 1 keeps 1.
        /// </summary>
        void RankLimitDown()
        {
            --_currentRankState;

            if (_currentRankState <= 0)
            {
                _currentRankState = 0;
            }

            _settingData.rank_condition = _rankLimitList[_currentRankState];
            GetPart<UILabel>(Parts.RankLimitLabel).text = _settingData.rank_condition.ToString();
        }

        /// <summary>
        /// Uses the same clamping as rank, so 2000 is the highest ladder limit.
        /// </summary>
        void LadderLimitUp()
        {
            ++_currentLadderState;

            if (_currentLadderState >= _ladderLimitList.Length)
            {
                _currentLadderState = _ladderLimitList.Length - 1;
            }

            _settingData.ladder_score_condition = _ladderLimitList[_currentLadderState];

            GetPart<UILabel>(Parts.LadderLimitLabel).text = _settingData.ladder_score_condition.ToString();
        }

        /// <summary>
        /// Clamps at index 0, which is a ladder limit of 0.
        /// </summary>
        void LadderLimitDown()
        {
            --_currentLadderState;

            if (_currentLadderState <= 0)
            {
                _currentLadderState = 0;
            }

            _settingData.ladder_score_condition = _ladderLimitList[_currentLadderState];
            GetPart<UILabel>(Parts.LadderLimitLabel).text = _settingData.ladder_score_condition.ToString();
        }

        /// <summary>
        /// Sends all pending settings in one request; nothing is written to guild data until the
        /// response arrives.
        /// </summary>
        void SaveGuildSetting()
        {
            Request request = new Request();
            request.changed_guild_setting = _settingData;

            SendGameServer(C2S_Command.CHANGE_GUILD_SETTING, request, ResponseChangeGuildSetting);
        }

        /// <summary>
        /// Ignores purchase responses for any other item number. For the rename item it applies the
        /// name, reopens the guild main view so that it repaints, reports success and takes the gem
        /// total from the server.
        /// </summary>
        void ResponseBuyShopItem(Response msg)
        {
            int itemNo = GSingleton<PurchaseManager>.instance.lastPurchaseItemNo;

            if (itemNo != _changeGuildNameShopItemNo)
            {
                return;
            }

            _guildData.name = _changedGuildName;

            _guildName.text = _changedGuildName;

            ContentsViewBase.GetView(ViewNo.GuildMain).OpenView();

            GlobalSystemPopup.OpenPopup();
            GlobalSystemPopup.SetPopup("Title_GuildNameChangeDone", "Cont_GuildNameChangeDone", false);

            GSingleton<StorageUser>.instance.gem = msg.server_gem;
            ContentsViewBase._topUserInfo.RefreshSingleData(ItemType.Gem);
        }

        /// <summary>
        /// Copies the sent settings into guild data only after the server accepts them. It then
        /// closes the popup and reopens the guild main view, whose OpenView reloads guild data from
        /// storage.
        /// </summary>
        void ResponseChangeGuildSetting(Response msg)
        {
            _guildData.isPublic = _settingData.auto_joining;
            _guildData.rankLimit = _settingData.rank_condition;
            _guildData.ladderLimit = _settingData.ladder_score_condition;
            _guildData.emblem = _settingData.guild_mark;

            ClosePopup();

            ContentsViewBase.GetView(ViewNo.GuildMain).OpenView();
            GlobalSystemPopup.OpenPopup();
            GlobalSystemPopup.SetPopup("Title_GuildSetupDone", "Cont_GuildSetupDone", false);
        }

        /// <summary>
        /// Calls SetGuildData with no data, then reopens the guild main view, so its OpenView picks
        /// a layout from what storage now holds.
        /// </summary>
        void ResponseDeleteGuild(Response msg)
        {
            GSingleton<StorageUser>.instance.SetGuildData();
            ClosePopup();
            ContentsViewBase.GetView(ViewNo.GuildMain).OpenView();
            
			// 길드 해체.
            IGAWorks.AdBrix_Retention("Guild_Break");
        }
    }
}
