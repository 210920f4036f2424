/*
 * Drives the home screen: it binds the screen's buttons, labels and sprites once in OnInitialize,
 * then redraws them from the user, dungeon and option stores each time OpenView runs. Button
 * clicks either open another content view, open a tooltip or popup built from stored values, or
 * first check the user's rank against an unlock rank and show a lock popup instead. OpenView
 * refreshes every indicator, forces the menu box closed and, when the dungeon store names a view
 * to return to, reopens that view chain through ReturnToLastView. ReturnToLastView then clears the
 * stored view and result state, so the return happens once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{
    /// <summary>
    /// Home screen view; the _creatureFormationView and _contentsFrame fields it uses are not
    /// declared here, so they come from ContentsViewBase or above.
    /// </summary>
    public class MainUIView : ContentsViewBase
    {
        private UILabel _rank;
        private UILabel _nickName;

        // Dungeon
        private UIButton _enterStory;
        private UIButton _enterAdvent;
        private UIButton _enterEvent;

        private UIButton _enterAccount;

        private UISprite _userExp;
        private UIButton _userExpButton;

        private UIButton _enterMail;
        private UIButton _enterAchievement;
        private UIButton _enterCreatureBook;
        private UIButton _enterPvP;
        private UIButton _enterGuild;

        private UIButton _guildButton;
        private UISprite _guildIcon;
        private UISprite _leagueIcon;

        /// <summary>
        /// The VIP button also holds the label that shows the VIP level, found among its child
        /// labels.
        /// </summary>
        private UIButton _openVipBenefits;
        private UILabel _vipLabel;


        private UIButton _openDayReward;
        private UIButton _openGameEvent;

        private UIButton _accountGoogle;
        private UIButton _openOption;
        private UIButton _openFriend;
        private UIButton _retentionButton;

        private UIButton _menuButton;
        private UIButton _hotTimeButton;

        /// <summary>
        /// Badge objects that are only switched on or off by the Refresh methods; their text is not
        /// set here.
        /// </summary>
        private UILabel _newMailCount;
        private UILabel _newAchievementCount;
        private UILabel _newMaxLevelCreatureCount;

        //던전 열기 할 Viewer
        private RegionListViewer _regionListViewer;
        private DungeonListViewer _dungeonListViewer;

        /// <summary>
        /// Ids passed to GetPart to find child parts; UserExp and EnterPvPRank are each asked for
        /// two component types, so one id can yield both a sprite and a button.
        /// </summary>
        private enum Parts
        {
            Rank            = 1,
            NickName        = 2,
            EnterStory      = 3,
            EnterAdvent     = 4,
            EnterEvent      = 5,

            EnterAccount    = 6,
            
            UserExp         = 7,

            EnterMail           = 11,
            EnterAchievement    = 12,
            EnterCreatureBook   = 13,
            EnterGuildFlag      = 14,
            EnterPvPRank        = 15,

            AchievementValue    = 21,
            MailValue           = 22,
            BookValue           = 23,

            PopVIPBenefit       = 31,
            PopGoogle           = 32,
            PopOption           = 33,
            PopFriend           = 34,
            RetentionBuff       = 35,
            MenuButton          = 36,
            HotTimeButton       = 37,

            MenuBox             = 40,
        }

        private UnityEngine.GameObject _menuBox;
        private Dictionary<int, UIButton> _menuButtonList;
        /// <summary>
        /// Tracks whether the menu box is shown so ToggleMenuBox can flip it without reading the
        /// object's state.
        /// </summary>
        private bool _isMeneBoxActive;

        /// <summary>
        /// Finds every part once and binds click handlers; views are looked up here and their
        /// OpenView methods bound directly, so the same view instances are reused on every click.
        /// </summary>
        public override void OnInitialize()
        {
            _rank = GetPart<UILabel>(Parts.Rank);
            _nickName = GetPart<UILabel>(Parts.NickName);

            _enterStory = GetPart<UIButton>(Parts.EnterStory);
            EventDelegate.Add(_enterStory.onClick, OpenStoryDungeon);

            _enterAdvent = GetPart<UIButton>(Parts.EnterAdvent);
            EventDelegate.Add(_enterAdvent.onClick, OpenAdventDungeon);

            _enterEvent = GetPart<UIButton>(Parts.EnterEvent);
            EventDelegate.Add(_enterEvent.onClick, OpenEventDungeon);

            _enterAccount = GetPart<UIButton>(Parts.EnterAccount);
            EventDelegate.Add(_enterAccount.onClick, OpenAccountPopup);

            _userExp = GetPart<UISprite>(Parts.UserExp);
            _userExpButton = GetPart<UIButton>(Parts.UserExp);
            EventDelegate.Add(_userExpButton.onClick, OpenExpTooltip);

            _enterMail = GetPart<UIButton>(Parts.EnterMail);
            MailListViewer mailListViewer = GetView<MailListViewer>(ViewNo.Mail);
            EventDelegate.Add(_enterMail.onClick, mailListViewer.OpenView);

            _enterAchievement = GetPart<UIButton>(Parts.EnterAchievement);
            QuestListViewer questListViewer = GetView<QuestListViewer>(ViewNo.QuestView);
            EventDelegate.Add(_enterAchievement.onClick, questListViewer.OpenView);

            _enterCreatureBook = GetPart<UIButton>(Parts.EnterCreatureBook);
            CreatureBookView creatureBookView = GetView<CreatureBookView>(ViewNo.CreatureBook);
            EventDelegate.Add(_enterCreatureBook.onClick, creatureBookView.OpenView);

            _enterPvP = GetPart<UIButton>(Parts.EnterPvPRank);
            EventDelegate.Add(_enterPvP.onClick, OpenPvPMainView);

            _enterGuild = GetPart<UIButton>(Parts.EnterGuildFlag);
            EventDelegate.Add(_enterGuild.onClick, OpenGuildView);

            _leagueIcon = GetPart<UISprite>(Parts.EnterPvPRank);
            
            _guildIcon = GetPart<UISprite>(Parts.EnterGuildFlag);
            _guildButton = _guildIcon.GetComponent<UIButton>();

            _openVipBenefits = GetPart<UIButton>(Parts.PopVIPBenefit);
            EventDelegate.Add(_openVipBenefits.onClick, OpenBenefitPopup);
            // The VIP level label is taken as the child keyed 1 under the VIP button.
            Dictionary<int, UILabel> labelList = UI.GetUIChildList<UILabel>(_openVipBenefits.gameObject);
            _vipLabel = labelList[1];

            _accountGoogle = GetPart<UIButton>(Parts.PopGoogle);
            EventDelegate.Add(_accountGoogle.onClick, OpenAccountGoole);

            _openOption = GetPart<UIButton>(Parts.PopOption);
            OptionSettingView optionSettingView = GetView<OptionSettingView>(ViewNo.OptionSettingView);
            EventDelegate.Add(_openOption.onClick, optionSettingView.OpenView);

            _openFriend = GetPart<UIButton>(Parts.PopFriend);
            FriendsListViewer friendsListViewer = GetView<FriendsListViewer>(ViewNo.FriendsListView);
            EventDelegate.Add(_openFriend.onClick, friendsListViewer.OpenView);
            
            _retentionButton = GetPart<UIButton>(Parts.RetentionBuff);
            EventDelegate.Add(_retentionButton.onClick, OpenRetentionTooltip);
            
            _menuButton = GetPart<UIButton>(Parts.MenuButton);
            EventDelegate.Add(_menuButton.onClick, ToggleMenuBox);

            _hotTimeButton = GetPart<UIButton>(Parts.HotTimeButton);
            EventDelegate.Add(_hotTimeButton.onClick, OpenHotTimeTooltip);

            _regionListViewer = GetView<RegionListViewer>(ViewNo.Region);
            _dungeonListViewer = GetView<DungeonListViewer>(ViewNo.Dungeon);

            _newMailCount = GetPart<UILabel>(Parts.MailValue);
            _newAchievementCount = GetPart<UILabel>(Parts.AchievementValue);
            _newMaxLevelCreatureCount = GetPart<UILabel>(Parts.BookValue);
            // Hidden until RefreshBook finds new entries in newBookCreatureList.
            _newMaxLevelCreatureCount.gameObject.SetActive(false);

            _menuBox = GetPart<UnityEngine.GameObject>(Parts.MenuBox);
            // Menu box buttons are keyed by the MenuBoxItem values, so a child missing key 1 or 2
            // makes the lookups below fail.
            _menuButtonList = UI.GetUIChildList<UIButton>(_menuBox);
            _openDayReward = _menuButtonList[(int)MenuBoxItem.PopDayReward];
            EventDelegate.Add(_openDayReward.onClick, OpenDayReward);
            _openGameEvent = _menuButtonList[(int)MenuBoxItem.PopGameEvent];
            EventDelegate.Add(_openGameEvent.onClick, OpenGameEvent);
            // The event button's enabled state is read from the option store only here, so a later
            // change to isOnOffEventPopup shows on this button only after the view is initialized
            // again.
            _openGameEvent.isEnabled = GSingleton<StorageGameOption>.instance.isOnOffEventPopup;
        }

        private enum MenuBoxItem
        {
            PopDayReward        = 1,
            PopGameEvent        = 2
        }

        /// <summary>
        /// Shows current experience over the experience needed for the next rank, e.g. exp 350 at a
        /// rank needing 1000 gives "350/1000".
        /// </summary>
        private void OpenExpTooltip()
        {
            long curExp = GSingleton<StorageUser>.instance.exp;
            int maxExp = TableUserRank.GetNextExp(GSingleton<StorageUser>.instance.rank);
            string tooltipText = string.Format("{0}/{1}", curExp, maxExp);
            GlobalTooltip.OpenTooltip(tooltipText, true);
        }

        /// <summary>
        /// Remaining days use -1 or lower to mean the buff is not held; when none of the three
        /// buffs is held a default text is shown instead.
        /// </summary>
        private void OpenRetentionTooltip()
        {
            string tooltipText = string.Empty;

            if (-1 >= GSingleton<StorageUser>.instance.remainMonthlyItemDays &&
                -1 >= GSingleton<StorageUser>.instance.comebackItemDays &&
                -1 >= GSingleton<StorageUser>.instance.startItemDays)
            {
                tooltipText = Localization.Get("DefaultBuffText");
            }
            else
            {
                // Lines are added in a fixed order, monthly, start, then comeback, each as the
                // item name, " : " and the localized days-left text.
                if (GSingleton<StorageUser>.instance.remainMonthlyItemDays > -1)
                {
                    tooltipText = Util.StringFormat(
                        TableRetentionItem.GetName(TableInitData.GetMonthlyRewardNo(1))  , " : ",
                        Util.GetLocalizeText("DaysLeft", GSingleton<StorageUser>.instance.remainMonthlyItemDays));
                }

                if (GSingleton<StorageUser>.instance.startItemDays > -1)
                {
                    // An empty text means no earlier buff line was written, so the line goes in
                    // without a leading newline; e.g. monthly -1, start 4, comeback 2 gives two
                    // lines, start first.
                    if (string.Equals(tooltipText, string.Empty))
                    {
                        tooltipText = Util.StringFormat(
                            TableRetentionItem.GetName(TableInitData.GetStartUserRewardNo(1)), " : ",
                            Util.GetLocalizeText("DaysLeft", GSingleton<StorageUser>.instance.startItemDays));
                    }
                    else
                    {
                        tooltipText = Util.StringFormat(
                            tooltipText, "\n", TableRetentionItem.GetName(TableInitData.GetStartUserRewardNo(1)), " : ",
                            Util.GetLocalizeText("DaysLeft", GSingleton<StorageUser>.instance.startItemDays));
                    }
                }

                if (GSingleton<StorageUser>.instance.comebackItemDays > -1)
                {
                    if (string.Equals(tooltipText, string.Empty))
                    {
                        tooltipText = Util.StringFormat(
                            TableRetentionItem.GetName(TableInitData.GetComeBackRewardNo(1)), " : ",
                            Util.GetLocalizeText("DaysLeft", GSingleton<StorageUser>.instance.comebackItemDays));
                    }
                    else
                    {
                        tooltipText = Util.StringFormat(
                            tooltipText, "\n", TableRetentionItem.GetName(TableInitData.GetComeBackRewardNo(1)), " : ",
                            Util.GetLocalizeText("DaysLeft", GSingleton<StorageUser>.instance.comebackItemDays));
                    }
                }
            }

            GlobalTooltip.OpenTooltip(tooltipText, true);
        }

        /// <summary>
        /// The button is disabled only when the monthly buff is at -1 or lower and comeback days
        /// are at 0 or lower; startItemDays is not checked here.
        /// </summary>
        private void RefreshRetentionButton()
        {
            if (GSingleton<StorageUser>.instance.remainMonthlyItemDays <= -1 &&
                GSingleton<StorageUser>.instance.comebackItemDays <= 0)
            {
                _retentionButton.isEnabled = false;
            }
            else
            {
                _retentionButton.isEnabled = true;
            }
        }

        /// <summary>
        /// Builds one block per hot-time event: a start and end hour line plus a blank line, then
        /// each nonzero bonus on its own line, with blocks split by a blank line.
        /// </summary>
        private void OpenHotTimeTooltip()
        {
            string tooltipText = string.Empty;
            
            List<EventRegion> hotTimeData = GSingleton<StorageDungeon>.instance.hotTimeEventList;
            // An empty event list leaves the text empty, though RefreshHotTimeButton hides the
            // button in that case.
            for (int i = 0; i < hotTimeData.Count; i++)
            {
                tooltipText = Util.StringFormat(
                    tooltipText, hotTimeData[i].startTime.ToString(), ":00 ~ ", hotTimeData[i].endTime.ToString(), ":00\n\n");

                if (hotTimeData[i].apBonus != 0)
                {
                    tooltipText = Util.StringFormat(tooltipText,
                        Util.GetLocalizeText("APBonus", hotTimeData[i].apBonus));
                }

                if (hotTimeData[i].expBonus != 0)
                {
                    // A newline goes before a bonus only if an earlier bonus in the same event was
                    // nonzero; e.g. AP 10, exp 0, gold 5 gives the AP line, one newline, then the
                    // gold line, with no blank line between.
                    if (hotTimeData[i].apBonus != 0)
                    {
                        tooltipText = Util.StringFormat(tooltipText, "\n");
                    }
                    tooltipText = Util.StringFormat(tooltipText,
                        Util.GetLocalizeText("ExpBonus", hotTimeData[i].expBonus));
                }

                if (hotTimeData[i].goldBonus != 0)
                {
                    if (hotTimeData[i].apBonus != 0
                        ||
                        hotTimeData[i].expBonus != 0)
                    {
                        tooltipText = Util.StringFormat(tooltipText, "\n");
                    }
                    tooltipText = Util.StringFormat(tooltipText,
                        Util.GetLocalizeText("GoldBonus", hotTimeData[i].goldBonus));
                }

                if (hotTimeData[i].dropBonus != 0)
                {
                    if (hotTimeData[i].apBonus != 0
                        ||
                        hotTimeData[i].expBonus != 0
                        ||
                        hotTimeData[i].goldBonus != 0)
                    {
                        tooltipText = Util.StringFormat(tooltipText, "\n");
                    }
                    tooltipText = Util.StringFormat(tooltipText,
                        Util.GetLocalizeText("DropRateBonus", hotTimeData[i].dropBonus));
                }

                // No separator follows the last event, so the tooltip does not end in blank lines.
                if (i != hotTimeData.Count - 1)
                {
                    tooltipText = Util.StringFormat(tooltipText, "\n\n");
                }
            }

            GlobalTooltip.OpenTooltip(tooltipText, false);
        }

        /// <summary>
        /// The hot-time button is shown only while the dungeon store lists at least one event.
        /// </summary>
        private void RefreshHotTimeButton()
        {
            if (GSingleton<StorageDungeon>.instance.hotTimeEventList.Count > 0)
            {
                _hotTimeButton.gameObject.SetActive(true);
            }
            else
            {
                _hotTimeButton.gameObject.SetActive(false);
            }
        }

        private void ToggleMenuBox()
        {
            _menuBox.SetActive(!_isMeneBoxActive);
            _isMeneBoxActive = !_isMeneBoxActive;
        }

        /// <summary>
        /// World map icons are disabled before the region list opens, and the region type is set
        /// after OpenView.
        /// </summary>
        private void OpenStoryDungeon()
        {
            ContentsViewBase._layoutRoot.worldMap.WorldMapIconDisable();
            _regionListViewer.OpenView();
            _regionListViewer.SetRegionView(RegionType.Normal);
        }

        /// <summary>
        /// Opening is blocked with a lock popup while the user's rank is below unlockAdventRank;
        /// otherwise it follows the same steps as the story dungeon with the Advent region type.
        /// </summary>
        public void OpenAdventDungeon()
        {
            //모험섬 개방 조건 체크
            if (GSingleton<StorageUser>.instance.rank < GSingleton<StorageUser>.instance.unlockAdventRank)
            {
                GlobalSystemPopup.OpenPopup();
                GlobalSystemPopup.SetPopup("Title_LockAdvent", "Cont_LockAdvent", false);
                return;
            }

            ContentsViewBase._layoutRoot.worldMap.WorldMapIconDisable();
            _regionListViewer.OpenView();
            _regionListViewer.SetRegionView(RegionType.Advent);
        }

        /// <summary>
        /// Gated by unlockRuinsRank and opens the Ruins region type.
        /// </summary>
        public void OpenEventDungeon()
        {
            //유물섬 개방 조건 체크
            if (GSingleton<StorageUser>.instance.rank < GSingleton<StorageUser>.instance.unlockRuinsRank)
            {
                GlobalSystemPopup.OpenPopup();
                GlobalSystemPopup.SetPopup("Title_LockRuins", "Cont_LockRuins", false);
                return;
            }

            ContentsViewBase._layoutRoot.worldMap.WorldMapIconDisable();
            _regionListViewer.OpenView();
            _regionListViewer.SetRegionView(RegionType.Ruins);
        }

        /// <summary>
        /// A new AccountFaceBook is made on every click and its login called.
        /// </summary>
        public void OpenAccountPopup()
        {
            AccountFaceBook accountFacebook = new AccountFaceBook();
            accountFacebook.LoginFaceBook();
        }

        /// <summary>
        /// The button is hidden first and shown again only for a guest account, so it never stays
        /// visible after the account type changes.
        /// </summary>
        public void RefreshAccountButton()
        {
            _enterAccount.gameObject.SetActive(false);

            //GUEST일때 생성
            if (GSingleton<AccountInfo>.instance.snsType == creatures.Request.SnsType.GUEST)
            {
                _enterAccount.gameObject.SetActive(true);
            }
        }

        public void OpenGuildView()
        {
            // Entry is blocked only when the rank is below unlockGuildRank and the user has no
            // guild id above 0, so a user already in a guild can enter at any rank.
            if (GSingleton<StorageUser>.instance.rank < GSingleton<StorageUser>.instance.unlockGuildRank && GSingleton<StorageUser>.instance.guildId <= 0)
            {
                GlobalSystemPopup.OpenPopup();
                GlobalSystemPopup.SetPopup("Title_LockGuild", "Cont_LockGuild", false);
                return;
            }

            //길드 메인화면으로 이동
            ContentsViewBase.GetView(ViewNo.GuildMain).OpenView();
        }

        public void OpenPvPMainView()
        {
            // Blocked while the rank is below unlockPvpRank.
            if (GSingleton<StorageUser>.instance.rank < GSingleton<StorageUser>.instance.unlockPvpRank)
            {
                GlobalSystemPopup.OpenPopup();
                GlobalSystemPopup.SetPopup("Title_LockPvp", "Cont_LockPvp", false);
                return;
            }

            GetView(ViewNo.PVP).OpenView();
        }

        public void OpenDayReward()
        {
            DailyRewardPopup dayRewardPopup = (DailyRewardPopup)PopupBase.GetPopup(PopupUINo.DailyRewardPopup);
            dayRewardPopup.OpenPopup(true);
        }

        public void OpenGameEvent()
        {
            MonoSingleton<WebViewPopupList>.instance.OpenNormalWebViewList(
                "Title_WebviewAdvertise", CreaturesConfig._noticeUrlList, null
            );
        }

        public void OpenAccountGoole()
        {
            ContentsViewBase.GetView(ViewNo.QuestView).OpenView();
        }

        /// <summary>
        /// The mail badge is shown only while mailCount is above 0.
        /// </summary>
        public void RefreshMailInfo()
        {
            if (GSingleton<StorageUser>.instance.mailCount > 0)
                _newMailCount.gameObject.SetActive(true);
            else
                _newMailCount.gameObject.SetActive(false);
        }

        public void RefreshAchievement()
        {
            if (GSingleton<StorageUser>.instance.achievementCount > 0)
                _newAchievementCount.gameObject.SetActive(true);
            else
                _newAchievementCount.gameObject.SetActive(false);
        }

        public void RefreshBook()
        {
            if (GSingleton<StorageUser>.instance.newBookCreatureList.Count > 0)
                _newMaxLevelCreatureCount.gameObject.SetActive(true);
            else
                _newMaxLevelCreatureCount.gameObject.SetActive(false);
        }

        public void OpenBenefitPopup()
        {
            VipBenefitPopup signPopup = (VipBenefitPopup)PopupBase.GetPopup(PopupUINo.BenefitPopup);
            signPopup.OpenPopup(false);
        }

        /// <summary>
        /// Redraws name, rank, VIP level, experience bar, formation, league icon and guild emblem
        /// from the user store.
        /// </summary>
        public void Refresh()
        {
            _nickName.text = GSingleton<StorageUser>.instance.nickName;
            _rank.text = GSingleton<StorageUser>.instance.rank.ToString();

            //VIP Level Check
            _vipLabel.text = GSingleton<StorageUser>.instance.vipLevel.ToString();

            //경험치 이미지
            float rival = (float)GSingleton<StorageUser>.instance.exp / TableUserRank.GetNextExp(GSingleton<StorageUser>.instance.rank);
            // The fill is the current experience divided by the next rank's requirement, then
            // halved.
            _userExp.fillAmount = rival / 2.0f;

            _creatureFormationView.SetCreatureFormationView(FormationDeck.current);
            _leagueIcon.spriteName = TableLeague.GetIconName(GSingleton<StorageUser>.instance.leagueTableNo);

            if (GSingleton<StorageUser>.instance.guildData != null)
            {
                // The emblem number is padded to two digits, so emblem 7 gives
                // "icon_guildicon_07"; with no guild data the 00 icon is used.
                string iconName = string.Format("icon_guildicon_{0:D2}", GSingleton<StorageUser>.instance.guildData.emblem);
                _guildButton.normalSprite = iconName;
                _guildIcon.spriteName = iconName;
            }
            else
            {
                _guildButton.normalSprite = "icon_guildicon_00";
                _guildIcon.spriteName = "icon_guildicon_00";
            }

            RefreshMailInfo();
        }

        /// <summary>
        /// Refreshes run after base.OpenView and before any return to an earlier view, so the home
        /// screen is up to date underneath whatever ReturnToLastView opens.
        /// </summary>
        public override void OpenView()
        {
            base.OpenView();
            _creatureFormationView.SetActiveFormationDeck(true);
            Refresh();
            RefreshMailInfo();
            RefreshAchievement();
            RefreshBook();
            RefreshAccountButton();
            RefreshRetentionButton();
            RefreshHotTimeButton();

            _contentsFrame.CloseFrame();
            // Setting the flag to true before toggling always leaves the menu box hidden and the
            // flag false, whatever state the view was closed in.
            _isMeneBoxActive = true;
            ToggleMenuBox();

            MonoSingleton<UIPopupDirectionHandler>.instance.CheckWithDirection();

            // ViewNo.None means there is no earlier view to restore.
            if (GSingleton<StorageDungeon>.instance.lastViewNo != ViewNo.None)
            {
                ReturnToLastView();
            }
        }

        /// <summary>
        /// Turns off the formation deck that OpenView turned on, before the base close runs.
        /// </summary>
        public override void CloseView()
        {
            _creatureFormationView.SetActiveFormationDeck(false);
            base.CloseView();
        }

        /// <summary>
        /// Rebuilds the view chain named by lastViewNo, then resets lastViewNo and
        /// dungeonResultState to None so later opens of the home screen do not repeat it.
        /// </summary>
        private void ReturnToLastView()
        {
            switch (GSingleton<StorageDungeon>.instance.lastViewNo)
            {
                case ViewNo.Dungeon:
                case ViewNo.SupporterSelectListViewer:
                    {
                        // A MainView result keeps the user on the home screen; the state is still
                        // cleared at the end.
                        if (GSingleton<StorageDungeon>.instance.dungeonResultState == DungeonResultState.MainView)
                            break;
                        // The region list is reopened through the same methods the buttons use, so
                        // the rank checks apply again here.
                        if (GSingleton<StorageDungeon>.instance.lastRegion == RegionType.Normal)
                            OpenStoryDungeon();
                        else if (GSingleton<StorageDungeon>.instance.lastRegion == RegionType.Advent)
                            OpenAdventDungeon();
                        else if (GSingleton<StorageDungeon>.instance.lastRegion == RegionType.Ruins)
                            OpenEventDungeon();

                        RegionSimpleData lastRegionSimpleData = (RegionSimpleData)GSingleton<StorageDungeon>.instance.lastRegionSimpleInfo.infoData;
                        // After abandoning, or after moving on when the last region is already
                        // cleared, only the region list is shown; in any other case the dungeon
                        // list for the last region is opened on top.
                        if (GSingleton<StorageDungeon>.instance.dungeonResultState == DungeonResultState.AbandonDungeon ||
                            (GSingleton<StorageDungeon>.instance.dungeonResultState == DungeonResultState.NextDungeon &&
                                GSingleton<StorageUser>.instance.IsClearRegion(lastRegionSimpleData.regionData.no)))
                        {
                            GSingleton<StorageDungeon>.instance.dungeonResultState = DungeonResultState.None;
                        }
                        else
                        {
                            _dungeonListViewer.OpenView();
                            _dungeonListViewer.SetDungeonView(GSingleton<StorageDungeon>.instance.lastRegionSimpleInfo);

                            // Selects the last region on the world map by its region number.
                            ContentsViewBase._layoutRoot.worldMap.SelectDungeon(((RegionSimpleData)GSingleton<StorageDungeon>.instance.lastRegionSimpleInfo.infoData).regionData.no);

                            // A repeat run also opens supporter selection over the dungeon list.
                            if (GSingleton<StorageDungeon>.instance.dungeonResultState == DungeonResultState.AgainDungeon)
                            {
                                SupporterSelectListViewer supporterSelectListViewer = (SupporterSelectListViewer)ContentsViewBase.GetView(ViewNo.SupporterSelectListViewer);
                                supporterSelectListViewer.OpenView();
                            }
                        }
                    }
                    break;
                case ViewNo.PVP:
                    {
                        // Marks the first PvP tutorial complete when neither it nor its end step
                        // has been completed, before the PvP view opens.
                        if (!GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.FirstPvP) &&
                            !GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.FirstPvPEnd))
                        {
                            GSingleton<StorageScenario>.instance.CompleteTutorial(TutorialNo.FirstPvP);
                        }

                        PvPMainView pvpMainView = ContentsViewBase.GetView<PvPMainView>(ViewNo.PVP);
                        pvpMainView.OpenView();
                    }
                    break;
                case ViewNo.BattleRecordListViewer:
                    {
                        // The PvP main view is opened before the battle record list, giving the
                        // same order as reaching the list from PvP.
                        PvPMainView pvpMainView = ContentsViewBase.GetView<PvPMainView>(ViewNo.PVP);
                        pvpMainView.OpenView();

                        BattleRecordListViewer battleRecordListViewer = ContentsViewBase.GetView<BattleRecordListViewer>(ViewNo.BattleRecordListViewer);
                        battleRecordListViewer.OpenView();
                    }
                    break;
                case ViewNo.RaidView:
                    {
                        // The guild main view is opened before the raid view, in the same way.
                        GuildMainView guildMainView = ContentsViewBase.GetView<GuildMainView>(ViewNo.GuildMain);
                        guildMainView.OpenView();

                        RaidView raidView = ContentsViewBase.GetView<RaidView>(ViewNo.RaidView);
                        raidView.OpenView();
                    }
                    break;

            }

            GSingleton<StorageDungeon>.instance.lastViewNo = ViewNo.None;
            GSingleton<StorageDungeon>.instance.dungeonResultState = DungeonResultState.None;

            // The wait collider is closed whether or not any case above matched.
            WaitCollider.Close();
        }

        /// <summary>
        /// Return the dungeon entry buttons to callers; the ruins getter returns _enterEvent, the
        /// button bound to OpenEventDungeon, which opens the Ruins region type.
        /// </summary>
        public UIButton GetEnterStoryDungeonButton()
        {
            return _enterStory;
        }

        public UIButton GetEnterRuinsDungeonButton()
        {
            return _enterEvent;
        }

        public UIButton GetEnterAdventDungeonButton()
        {
            return _enterAdvent;
        }
    }
}
