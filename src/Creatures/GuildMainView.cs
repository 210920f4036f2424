/*
 * Shows the current guild's summary, attendance and notice, and sends the player to the guild list
 * when storage holds no guild id. OnInitialize caches the UI parts, wires the buttons and
 * registers a kick-out handler with the network layer. OpenView reloads guild data from
 * StorageUser, builds the four-tab frame and calls Refresh, which paints every label from that
 * data. Button handlers open confirmation or input popups and send a server command. The matching
 * Response method then updates storage or the local copy before reopening or refreshing the view,
 * and notice edits wait in _tempNotice until the server answers.
 */
using System;
using System.Xml.Serialization;
using creatures;

namespace Creatures
{
    public class GuildMainView : ContentsViewBase
    {
        public enum Parts
        {
            GuildEmblem,
            GuildName,
            GuildMasterName,
            GuildMasterInfo,
            MemberCount,
            JoinLimit,
            GuildJoinState,
            Setting,
            LeaveButton,
            EnterNoticeButton,
            GuildNotice,
            TodayCheckCount,
            YesterdayCheckCount,
            CheckButton,
            CheckStateText
        }

        UISprite _guildEmblem;
        UILabel _guildName;
        UILabel _guildMasterName;
        UIButton _guildMasterInfo;
        UILabel _memberCount;
        UILabel _joinLimit;
        UILabel _guildJoinState;
        UIButton _settingButton;
        UIButton _leaveButton;
        UIButton _enterNotice;
        UILabel _guildNotice;
        UILabel _todayCheckCount;
        UILabel _yesterdayCheckCount;
        UIButton _checkButton;
        UILabel _checkState;
        bool _isJoinedGuild;

        /// <summary>
        /// Guild data read from StorageUser. It is reloaded in OnInitialize, OpenView and
        /// ResponseGetMyGuildInfo, and the attendance response changes it directly.
        /// </summary>
        public StorageUser.GuildData _guildData;
        /// <summary>
        /// Holds the notice text sent with CHANGE_GUILD_NOTICE, so ResponseSetGuildNotice can apply
        /// it only after the server answers.
        /// </summary>
        string _tempNotice = string.Empty;

        public GuildMainView()
        {

        }

        public override void OnInitialize()
        {
            // The handlers wired below dereference these fields, so the lookups have to come
            // first.
            _guildEmblem = GetPart<UISprite>(Parts.GuildEmblem);
            _guildName = GetPart<UILabel>(Parts.GuildName);
            _guildMasterName = GetPart<UILabel>(Parts.GuildMasterName);
            _guildMasterInfo = GetPart<UIButton>(Parts.GuildMasterInfo);
            _memberCount = GetPart<UILabel>(Parts.MemberCount);
            _joinLimit = GetPart<UILabel>(Parts.JoinLimit);
            _guildJoinState = GetPart<UILabel>(Parts.GuildJoinState);
            _settingButton = GetPart<UIButton>(Parts.Setting);
            _leaveButton = GetPart<UIButton>(Parts.LeaveButton);
            _enterNotice = GetPart<UIButton>(Parts.EnterNoticeButton);
            _guildNotice = GetPart<UILabel>(Parts.GuildNotice);
            _todayCheckCount = GetPart<UILabel>(Parts.TodayCheckCount);
            _yesterdayCheckCount = GetPart<UILabel>(Parts.YesterdayCheckCount);
            _checkButton = GetPart<UIButton>(Parts.CheckButton);
            _checkState = GetPart<UILabel>(Parts.CheckStateText);

            EventDelegate.Add(_guildMasterInfo.onClick, VisitGuildMaster);
            // The option popup is fetched once, here, and its OpenDefaultPopup is bound directly,
            // so the setting button keeps opening that instance.
            EventDelegate.Add(_settingButton.onClick, PopupBase.GetPopup(PopupUINo.GuildOptionPopup).OpenDefaultPopup);
            EventDelegate.Add(_leaveButton.onClick, OnLeaveGuildPopup);
            EventDelegate.Add(_enterNotice.onClick, OpenWriteNotice);
            EventDelegate.Add(_checkButton.onClick, ClickAttendanceButton);

            _guildData = GSingleton<StorageUser>.instance.guildData;
            // GuildDeportationPopup is handed to the network handler as its callback for returning
            // to the main UI view. It reads _guildData, which is loaded on the line above.
            NetSingleton<GameNetHandler_Clone>.instance.SetGotoMainUIView(GuildDeportationPopup);
        }

        /// <summary>
        /// Tells the player they were removed from the guild named in _guildData. Closing the popup
        /// opens the main UI view only when one of the listed guild-related views is current;
        /// anywhere else the popup just closes.
        /// </summary>
        public void GuildDeportationPopup()
        {
            GlobalSystemPopup.OpenPopup();
            GlobalSystemPopup.SetPopup("Title_KickoutMember", Util.GetLocalizeText("Cont_KickoutMember", _guildData.name), false);

            if (currentView.viewNo == ViewNo.GuildMain ||
                currentView.viewNo == ViewNo.GuildMemberListViewer ||
                currentView.viewNo == ViewNo.RaidView ||
                currentView.viewNo == ViewNo.RaidHistoryListViewer ||
                currentView.viewNo == ViewNo.RequestUpgradeView)
            {
                GlobalSystemPopup.SetCloseAfterFunc(GetView(ViewNo.MainUIView).OpenView);

            }
        }

        public override void OpenView()
        {
            base.OpenView();

            // Reloaded on every open, so changes that other views write into storage, such as a
            // rename or a settings save, show up here.
            _guildData = GSingleton<StorageUser>.instance.guildData;

            // A guild id above zero means the player belongs to a guild. Zero or less sends them
            // to the recommended guild list, and the early return skips Refresh and the tutorial.
            if (GSingleton<StorageUser>.instance.guildId > 0)
            {
                _contentsFrame.OpenTabFrame(0, "Tab_Guild", "Tab_Raid", "Tab_MEMBER", "Tab_Request");
                // Tab 0 is this view, so its delegate is null. The other delegates open the raid,
                // member list and upgrade-request views, in the same order as the tab labels
                // above.
                _contentsFrame.SetTabdelegate(null, GetView(ViewNo.RaidView).OpenView, GetView(ViewNo.GuildMemberListViewer).OpenView, GetView<RequestUpgradeView>(ViewNo.RequestUpgradeView).OpenRequestUpgradeView);
            }
            else
            {
                OpenJoinPossibleGuildList();
                return;
            }
          
            Refresh();

            // The guild-join tutorial starts on every open until storage marks it complete.
            if (!GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.GuildJoin))
            {
                MonoSingleton<TutorialHandler>.instance.RunTutorial("TutorialGuildJoin");
            }
        }

        void OnCancel()
        {
            GetView(ViewNo.Dungeon).OpenView();
        }

        public override void CloseView()
        {
            base.CloseView();
        }

        /// <summary>
        /// Paints every label from _guildData and does nothing when it is null. Counts are shown as
        /// value/max: for example, 12 members with a table maximum of 30 gives "12/30".
        /// </summary>
        public void Refresh()
        {
            if (_guildData != null)
            {
                // Emblem numbers are zero-padded to two digits, so emblem 7 gives
                // icon_guildicon_07 and emblem 15 gives icon_guildicon_15.
                _guildEmblem.spriteName = string.Format("icon_guildicon_{0:D2}", _guildData.emblem);
                _guildName.text = _guildData.name;
                _guildMasterName.text = _guildData.masterName;
                _memberCount.text = Util.StringFormat(_guildData.memberCount.ToString(), "/", TableInitData.GetGuildMaxMember().ToString());
                _joinLimit.text = Util.StringFormat("Rank ", _guildData.rankLimit.ToString(), " / ", Localization.Get("Ladder"), " ", _guildData.ladderLimit.ToString());
                _guildJoinState.text = Localization.Get(_guildData.isPublic ? "PUBLIC" : "PRIVATE");
                _guildNotice.text = _guildData.notice;
                _todayCheckCount.text = Util.StringFormat(_guildData.todayAttendanceCount.ToString(), "/", TableInitData.GetGuildMaxMember().ToString());
                _yesterdayCheckCount.text = Util.StringFormat(_guildData.yesterdayAttendanceCount.ToString(), "/", TableInitData.GetGuildMaxMember().ToString());

                // Only the label and sprite change here; the button itself stays clickable, and
                // ClickAttendanceButton handles a repeat press with its own popup.
                if (_guildData.isTodayAttendance)
                {
                    _checkState.text = Localization.Get("GuildAttendance_02");
                    _checkButton.normalSprite = "btn_base_disable";
                }
                else
                { 
                    _checkState.text = Localization.Get("GuildAttendance_01");
                    _checkButton.normalSprite = "btn_base_green";
                }

                // The buttons shown depend on the role, which is read from StorageUser rather than
                // from _guildData. The master gets settings and notice editing but no leave
                // button, an officer gets leave and notice editing, and any other member gets only
                // leave.
                if (GSingleton<StorageUser>.instance.guildData.memberType == GuildMemberLevel.Master)
                {
                    _settingButton.gameObject.SetActive(true);
                    _leaveButton.gameObject.SetActive(false);
                    _enterNotice.gameObject.SetActive(true);
                }
                else
                {
                    _settingButton.gameObject.SetActive(false);
                    _leaveButton.gameObject.SetActive(true);

                    if (GSingleton<StorageUser>.instance.guildData.memberType == GuildMemberLevel.Officer)
                    {
                        _enterNotice.gameObject.SetActive(true);
                    }
                    else
                    {
                        _enterNotice.gameObject.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Leaving needs confirmation; SendLeaveGuildPacket runs only if the player confirms.
        /// </summary>
        void OnLeaveGuildPopup()
        {
            GlobalSystemPopup.OpenPopup();
            GlobalSystemPopup.SetPopup("Title_GuildLeave", "Cont_GuildLeave", true);
            GlobalSystemPopup.SetConfirmationFunc(SendLeaveGuildPacket);
        }

        void SendLeaveGuildPacket()
        {
            Request request = new Request();
            request.serial = 1;

            SendGameServer(C2S_Command.LEAVE_GUILD, request, ResponseLeaveGuild);
        }

        /// <summary>
        /// Opens the shared small input popup. RequestWriteNotice runs on confirm and reads the
        /// typed text back through InputPopup.GetValue.
        /// </summary>
        void OpenWriteNotice()
        {
            InputPopup inputPopup = PopupBase.GetPopup(PopupUINo.InputSmallPopup) as InputPopup;
            inputPopup.OpenPopup();
            inputPopup.SetPopupLabel("Title_GuildNotice", "Input_GuildNotice", "Cont_GuildNotice");
            inputPopup.SetConfirmationFunc(RequestWriteNotice);
			
			// 길드 탈퇴.
            IGAWorks.AdBrix_Retention("Guild_Out");
        }

        /// <summary>
        /// Validates the typed notice before sending it. Surrounding whitespace is trimmed first,
        /// and a blank notice is replaced by the localized placeholder text rather than rejected. A
        /// forbidden word, or text over the byte limit for notice input, shows a three-second
        /// message and sends nothing.
        /// </summary>
        void RequestWriteNotice()
        {
            string result = InputPopup.GetValue();
            result = result.Trim();

            if (0 >= result.Length)
            {
                result = Localization.Get("Input_GuildNotice");
            }

            if (!Util.IsFreeOfForbiddenWords(result))
            {
                InstancePopup.OpenAndSetPopup("Cont_ForbiddenWord", 3f);
                return;
            }

            if (!Util.IsStringCheckToByte(ChatType.GuildNoticeInput, result))
            {
                InstancePopup.OpenAndSetPopup("Cont_OverText", 3f);
                return;
            }

            Request request = new Request();
            request.changed_guild_notice = result;

            // Saved so that ResponseSetGuildNotice shows exactly the text that was sent.
            _tempNotice = request.changed_guild_notice;

            SendGameServer(C2S_Command.CHANGE_GUILD_NOTICE, request, ResponseSetGuildNotice);
        }

        /// <summary>
        /// Used instead of the guild tabs when the player has no guild.
        /// </summary>
        public void OpenJoinPossibleGuildList()
        {
            openViewList.Clear();

            GuildInfoListViewer view = GetView(ViewNo.GuildListViewer) as GuildInfoListViewer;
            view.OpenView();
            // Sets the list up for join requests: tapping an entry opens the list view's own
            // decide popup, and the first request asks for recommended guilds.
            view.SetSortButtonType(GuildInfoListViewer.SortButtonType.RequestJoinGuild);
            view.SetSimpleInfoFunc(view.OpenDecidePopup);
            view.RequestGuildList(GuildInfoListViewer.RequestType.Recommand);
        }

        /// <summary>
        /// A press on a day that is already attended shows a notice and sends nothing.
        /// </summary>
        void ClickAttendanceButton()
        {
            if (_guildData.isTodayAttendance)
            {
                GlobalSystemPopup.OpenPopup();
                GlobalSystemPopup.SetPopup("Title_GuildAlreadyAttendance", "Cont_GuildAlreadyAttendance", false);
                return;
            }

            Request request = new Request();
            request.serial = 1;

            SendGameServer(C2S_Command.ATTEND_GUILD, request, ResponseGuildAttendance);
        }

        /// <summary>
        /// Calls SetGuildData with no data, then reopens this view, so OpenView decides between the
        /// guild tabs and the join list from whatever storage now holds.
        /// </summary>
        void ResponseLeaveGuild(Response msg)
        {
            GSingleton<StorageUser>.instance.SetGuildData();
            GetView(ViewNo.GuildMain).OpenView();
        }

        /// <summary>
        /// Stores the server's guild info through SetGuildData, keeps the returned object and
        /// reopens the view, which reads it again from storage.
        /// </summary>
        public void ResponseGetMyGuildInfo(Response msg)
        {
            _guildData = GSingleton<StorageUser>.instance.SetGuildData(msg.my_guild_info);

            OpenView();
        }

        /// <summary>
        /// Applies the notice only after the server accepts it, both to the stored guild data and
        /// to the label.
        /// </summary>
        void ResponseSetGuildNotice(Response msg)
        {
            GSingleton<StorageUser>.instance.guildData.notice = _tempNotice;
            GetPart<UILabel>(Parts.GuildNotice).text = _tempNotice;
        }

        /// <summary>
        /// Updates the local copy instead of fetching again: it marks today as attended and adds
        /// one to today's count, so 4 attendees becomes 5, then repaints. The extra popup appears
        /// only when yesterday's count is above zero.
        /// </summary>
        void ResponseGuildAttendance(Response msg)
        {
            if (_guildData.yesterdayAttendanceCount > 0)
            {
                GlobalSystemPopup.OpenPopup();
                GlobalSystemPopup.SetPopup("Title_GuildAttendance", "Cont_GuildAttendance", false);
            }

            _guildData.isTodayAttendance = true;
            ++_guildData.todayAttendanceCount;
            Refresh();
        }

        /// <summary>
        /// Requests the guild master's profile by masterId; ResponseGetUserInfo opens the visit
        /// view with the result.
        /// </summary>
        void VisitGuildMaster()
        {
            Request request = new Request();
            request.user_id = _guildData.masterId;
            SendGameServer(C2S_Command.GET_USER_INFO, request, ResponseGetUserInfo);
        }

        /// <summary>
        /// Builds the user and a formation deck from the returned creature list, and passes the
        /// user's guild mark on to the visit view.
        /// </summary>
        void ResponseGetUserInfo(Response msg)
        {
            UserData user = new UserData(msg.user_info);
            FormationDeck deck = new FormationDeck(msg.user_info.creature_list);

            VisitUIView view = GetView(ViewNo.VisitUIView) as VisitUIView;
            view.OpenView();
            view.SetVisitView(user, deck, msg.user_info.guild_mark);
        }
    }
}
