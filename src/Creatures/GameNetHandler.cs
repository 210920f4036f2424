/*
 * Connects to the game server and reacts to messages the server pushes there. It logs in with the
 * user, auth and guild ids held in _serverInfo. Incoming messages are dispatched by rmiID into
 * system popups, updates to StorageUser and DirectionFlags, guild chat lists and a new-chat
 * counter. Reconnecting takes a detour: it connects to the login server, copies the server info
 * from that reply, drops the login connection and then reconnects here. The public _isLogout flag
 * is polled in OnFrameMove, so other code can raise the logout popup by setting it.
 */
using UnityEngine;
using System.Timers;
using creatures;

namespace Creatures
{
    /// <summary>
    /// Gives access to the game handler through NetSingleton&lt;GameNetHandler_Clone&gt;. The
    /// private constructor stops this wrapper from being created, so callers use
    /// NetSingleton&lt;GameNetHandler_Clone&gt;.instance.
    /// </summary>
    public class GameNetHandler : NetSingleton<GameNetHandler_Clone>
    {
        private GameNetHandler()
        {
        }
    }

    public sealed class GameNetHandler_Clone : NetHandler
    {
        /// <summary>
        /// Callback type for returning to the main UI view. It is invoked when a grade change
        /// reaches Kickout.
        /// </summary>
        public delegate void GotoMainUIView();

        /// <summary>
        /// One-shot flag read by OnFrameMove. Setting it true shows the logout popup on the next
        /// frame move, and the flag is cleared there.
        /// </summary>
        public bool _isLogout = false;
        /// <summary>
        /// Set by SetGotoMainUIView and may stay null, so the kickout path checks it before
        /// calling.
        /// </summary>
        private GotoMainUIView _gotoMainUIView;
        /// <summary>
        /// Counts pushed chat messages since the last ResetNewChatCount. Guild chat creates
        /// (including deletions) and world chats add one each; NOTICE_CHAT_MODIFY_CHAT does not.
        /// </summary>
        private int _newChatCount = 0;

        public int newChatCount { get { return _newChatCount; } }

        public void SetGotoMainUIView(GotoMainUIView func)
        {
            _gotoMainUIView = func;
        }

        protected override void OnInitialize()
        {
            _netHandlerType = NetHandlerType.Game;
        }

        /// <summary>
        /// Reconnection goes through the login server first, so fresh server info is in place
        /// before the game connection is rebuilt.
        /// </summary>
        protected override void OnReconnectServer()
        {
            WaitCollider.Open();
            ReconnectLoginServer();
        }

        protected override void OnLoginServer(ResponseDelegate loginCallBack)
        {
            // The ids come from _serverInfo, which ReponseReconnectLoginServer replaces through
            // SetServerInfo during a reconnect.
            Request req = new Request();
            req.user_id = _serverInfo.user_id;
            req.auth_id = _serverInfo.auth_id;
            req.guild_id = _serverInfo.guild_id;

            // The user id is stored in StorageUser before the request is sent, so it is set
            // whatever the login reply turns out to be.
            StorageUser.instance.userId = _serverInfo.user_id;

            //	Request(요청). 명령(C2S_Command), 콜백함수 Delegate
            Send(C2S_Command.SERVER_LOGIN, req, loginCallBack, true, NorreNor.EncryptionMode.kNone);
        }

        /// <summary>
        /// Returns true for each pushed notice handled in the switch. Every other rmiID returns
        /// false, including the SERVER_LOGIN reply, which is only inspected.
        /// </summary>
        protected override bool OnChildProcessReceivedMessage(int rmiID, Response msg)
        {
            //  RMI 반환(rmiID)값에 따른 시스템팝업 작업
            switch (rmiID)
            {
                // 강제 퇴장
                case (int)S2C_Command.SERVER_KICK_OUT:
                    GlobalSystemPopup.OpenPopup();
                    GlobalSystemPopup.SetPopup("Cont_Kickout", "Title_Kickout", false);
                    GlobalSystemPopup.SetCloseAfterFunc(QuitGame);
                    return true;
                //	서버 인터페이스 팝업 출력
                case (int)S2C_Command.SERVER_NOTICE:
                    // Each notice in the list is handled on its own. An empty list shows nothing
                    // but is still reported as handled.
                    for (int loop = 0; loop < msg.server_notice.Count; ++loop)
                    {
                        Response.ServerNotice notice = msg.server_notice[loop];

                        if (notice.notice_type == Response.ServerNotice.NoticeType.MAINTENANCE)
                        {
                            string contents = notice.content;
                            // A remaining time above zero appends a newline and Cont_CloseServer03
                            // localized with remain_time. Zero or less shows the content alone.
                            if (notice.remain_time > 0)
                                contents = Util.StringFormat(notice.content, "\n", Util.GetLocalizeText("Cont_CloseServer03", notice.remain_time));

                            InstancePopup.OpenAndSetPopup(contents, 3.0f);

                            // Only when remain_time is exactly 1 is a call named CloseApplication
                            // scheduled for 60 seconds later.
                            if (notice.remain_time == 1)
                                Invoke("CloseApplication", 60.0f);
                        }
                        else if (notice.notice_type == Response.ServerNotice.NoticeType.POPUP && notice.remain_time == -1)
                        {
                            // Popup notices are shown only when remain_time is -1; popup notices
                            // with any other value are ignored here.
                            InstancePopup.OpenAndSetPopup(notice.content, 3.0f);
                        }
                    }
                    return true;
                //	Duplication Login	Remote
                case (int)S2C_Command.SERVER_DUPLICATION_PC:
                    GlobalSystemPopup.OpenPopup();
                    GlobalSystemPopup.SetPopup("!", "kDuplicatedLogin", false);
                    GlobalSystemPopup.SetCloseAfterFunc(DuplicatedLoginQuitFunc);

                    return true;
                case (int)S2C_Command.SERVER_NOTICE_MATCH:
                    // The friend battle request is offered only while the loaded level is
                    // 04_ContentUI. In any other scene it is declined at once by sending a cancel.
                    if (string.Equals("04_ContentUI", Application.loadedLevelName))
                    {
                        GlobalSystemPopup.OpenPopup();
                        string contents = Util.GetLocalizeText("Cont_RequestFriendBattle", msg.nickname);
                        GlobalSystemPopup.SetPopup("Title_RequestFriendBattle", contents, true);
                        GlobalSystemPopup.SetConfirmationFunc(FriendMatchingAccept);
                        GlobalSystemPopup.SetCancelFunc(FriendMatchingCancel);
                    }
                    else
                    {
                        FriendMatchingCancel();
                    }

                    return true;
                case (int)S2C_Command.SERVER_NOTICE_REJECT_MATCH:
                    // The wait collider is closed first, whichever popup branch follows.
                    WaitCollider.Close();

                    // If the search popup is open, the current popup is closed. The refusal
                    // message shows only when a friend match was pending, and isFriendMatch is
                    // cleared at that point.
                    if (PopupBase.GetPopup(PopupUINo.SearchPopup).isOpen)
                    {
                        PopupBase.current.ClosePopup();

                        if (SearchPopup.isFriendMatch)
                        {
                            SearchPopup.isFriendMatch = false;
                            InstancePopup.OpenAndSetPopup("kRefusedMatch", 3f);
                        }
                    }
                    else
                    {
                        // Otherwise any open popup is closed and the friend-battle cancel message
                        // is shown.
                        if (PopupBase.isOpenPopup)
                        {
                            PopupBase.current.ClosePopup();
                        }

                        InstancePopup.OpenAndSetPopup("FriendBattleCancel", 3f);
                    }

                    return true;
                //RequestClearUserAchievement
                case (int)S2C_Command.NOTICE_ACHIEVE_CLEAR:
                    GSingleton<DirectionFlags>.instance.AddAchievement(msg.new_achieve_data_id);
                    return true;
                //RequestClearUserQuest
                case (int)S2C_Command.NOTICE_QUEST_CLEAR:
                    GSingleton<DirectionFlags>.instance.AddQuest(msg.new_quest_data_id);
                    // Besides updating DirectionFlags, a retention event is recorded, keyed by the
                    // quest id.
                    IGAWorks.AdBrix_RetentionCombine("Quest_", msg.new_quest_data_id.ToString());
                    return true;
                case (int)S2C_Command.NOTICE_EVENT_QUEST_CLEAR:
                    GSingleton<DirectionFlags>.instance.AddEventQuest(msg.new_quest_data_id);
                    return true;
                case (int)S2C_Command.NOTICE_SEASON_END:
                    GSingleton<StorageUser>.instance.SetNewSeasonData(msg.season_remain_time, msg.ladder_score);
                    return true;
                //	Guild Member Out
                case (int)S2C_Command.NOTICE_BANNED_GUILD_USER:
                    // When need_reconnection is false, guild info is refreshed in place through
                    // GuildMainView's response handler. When it is true, a full login runs through
                    // the login handler instead.
                    if (msg.need_reconnection == false)
                    {
                        GuildMainView view = ContentsViewBase.GetView<GuildMainView>(ViewNo.GuildMain);
                        NetSingleton<GameNetHandler_Clone>.instance.RequestGetMyGuildInfo(view.ResponseGetMyGuildInfo);
                        IGAWorks.AdBrix_Retention("joinGuild");
                    }
                    else
                        NetSingleton<LoginNetHandlder_Clone>.instance.Login();
                    return true;
                //	Guild Chat Message
                case (int)S2C_Command.NOTICE_CHAT_CREATE_CHAT:
                    // A deleted message updates the stored entry, so its chat_id is expected to be
                    // in guildChatList already.
                    if (msg.chat_msg.deleted)
                    {
                        long chatId = msg.chat_msg.chat_id;
                        ChatData chatData = StorageUser.instance.guildChatList[chatId];
                        chatData.SetModifyChat(msg.chat_msg);
                    }
                    else
                    {
                        ChatData data = new ChatData(msg.chat_msg, true);
                        // A message whose id is already stored updates that entry instead of being
                        // added a second time.
                        if (StorageUser.instance.guildChatList.ContainsKey(data.chatId))
                        {
                            data.SetModifyChat(msg.chat_msg);
                        }
                        else
                        {
                            StorageUser.instance.guildChatList.Add(data.chatId, data);
                        }

                        // Battle-type messages also show a popup, with text built from the parsing
                        // type and parsing_string.
                        if (msg.parsing_type == (int)Response.INDIVIDUAL_CHAT_TYPE.ICT_BATTLE)
                        {
                            string str = TableMessageParser.GetParsingMessage(msg.parsing_type, msg.chat_msg.parsing_string);
                            InstancePopup.OpenAndSetPopup(str, 3.0f);
                        }
                    }

                    // Reached by both the deletion branch and the new-message branch.
                    _newChatCount++;
                    return true;
                case (int)S2C_Command.NOTICE_CHAT_MODIFY_CHAT:
                    {
                        long chatId = msg.chat_msg.chat_id;
                        ChatData chatData = StorageUser.instance.guildChatList[chatId];
                        chatData.SetModifyChat(msg.chat_msg);

                        // The modified entry is written back under the same key.
                        StorageUser.instance.guildChatList[chatId] = chatData;
                        return true;
                    }
                case (int)S2C_Command.NOTICE_CHAT_WORLD:
                    {
                        // World chat data is built with false where guild chat uses true.
                        // ResetDateTime is applied before it is stored in allChatList.
                        ChatData data = new ChatData(msg.chat_msg, false);
                        data.ResetDateTime();
                        StorageUser.instance.allChatList.Add(data.chatId, data);
                        _newChatCount++;
                        return true;
                    }
                //	Guild Member Grade Up
                case (int)S2C_Command.NOTICE_GRADE_UP_GUILD_MEMBER:
                    // memberType is updated for every level change, including Kickout, before any
                    // guild data is cleared below.
                    StorageUser.instance.guildData.memberType = (GuildMemberLevel)msg.changed_level;
                    // Reaching Kickout removes the user from the guild: return to the main view and
                    // clear the stored guild data.
                    if (msg.changed_level == (int)GuildMemberLevel.Kickout)
                    {
                        if (_gotoMainUIView != null)
                            _gotoMainUIView();

                        StorageUser.instance.SetGuildData(null);

                        IGAWorks.AdBrix_Retention("Guild_Out");
                    }
                    return true;
                //	Guild Support Notify
                case (int)S2C_Command.NOTICE_RECEIVED_GUILD_SUPPORT:
                    // The table template is formatted with nickname as {0} and support_count as
                    // {1}. For example, "{0} sent {1}" with nickname "abc" and count 3 gives "abc
                    // sent 3".
                    string message = TableMessageParser.GetContents(msg.parsing_type);
                    message = string.Format(message, msg.nickname, msg.support_count);
                    InstancePopup.OpenAndSetPopup(message, 3.0f);
                    return true;
            }

            // SERVER_LOGIN has no case in the switch. A reply with error_code 0 marks the login as
            // done, yet the method still returns false.
            if (rmiID == (int)C2S_Command.SERVER_LOGIN)
            {
                if (msg.error_code == 0)
                {
                    _isServerLogin = true;
                }
            }

            return false;
        }

        private void DuplicatedLoginQuitFunc()
        {
            // Stored game data is deleted before the application quits.
            GAMEDATA_FILE.DeleteAllGameData();
            Application.Quit();
        }

        void FriendMatchingAccept()
        {
            // Setting isFriendMatch lets a later SERVER_NOTICE_REJECT_MATCH show the refusal
            // message.
            SearchPopup.isFriendMatch = true;
            SearchPopup popup = PopupBase.GetPopup(PopupUINo.SearchPopup).GetComponent<SearchPopup>();

            popup.OpenDefaultPopup();
            popup.SetSearchPopup("Title_WiatFriendBattle", "Cont_WiatFriendBattle01");

            Request req = new Request();
            // Accepting and cancelling both send the FRIEND matching mode in serial and pass no
            // response callback.
            req.serial = (int)Request.MatchingMode.FRIEND;

            Send(C2S_Command.ACCEPT_MATCH, req, null, true);
        }

        void FriendMatchingCancel()
        {
            Request req = new Request();
            req.serial = (int)Request.MatchingMode.FRIEND;

            Send(C2S_Command.CANCEL_MATCHING, req, null, true);
        }

        #region Link Login Methods
        public void ReconnectLoginServer()
        {
            // This handler disconnects first. The login handler then connects with
            // ReponseReconnectLoginServer as its reply callback.
            DisconnectServer();
            NetSingleton<LoginNetHandlder_Clone>.instance.ConnectServer(ReponseReconnectLoginServer);
        }

        public void ReponseReconnectLoginServer(Response msg)
        {
            // Server info from the login reply replaces this handler's. The login connection is
            // dropped before connecting here with the new info.
            SetServerInfo(msg.server_info);
            NetSingleton<LoginNetHandlder_Clone>.instance.DisconnectServer();
            ConnectServer(ReconnectGameServerComplete);
        }

        public void ReconnectGameServerComplete(Response msg)
        {
        }

        public void RequestGetMyGuildInfo(ResponseDelegate response)
        {
            // Chat data is loaded first so that guildChatLastOrder reflects stored chats; that
            // value is sent as chat_id.
            ChatData.LoadChatData();
            Request req = new Request();
            req.chat_id = ChatData.guildChatLastOrder;
            Send(C2S_Command.GET_MY_GUILD_INFO, req, response, true);
        }
        #endregion

        protected override void OnConnectServer()
        {
            // The wait collider opens on every connect. In this class it is closed on a rejected
            // match and on logout.
            WaitCollider.Open();
        }

        protected override void OnDisconnectServer()
        {
            Util.DebugNetwork(string.Concat("Disconnecting Game Server"));
        }

        protected override void OnFrameMove()
        {
            if (_isLogout)
            {
                // The flag is cleared before the popup opens, so each setting raises the popup
                // only once.
                _isLogout = false;
                WaitCollider.Close();

                GlobalSystemPopup.OpenPopup();
                GlobalSystemPopup.SetPopup("Title_Logout", "Cont_Logout", true);
                GlobalSystemPopup.SetConfirmationFunc(ChangeLoginScene);
            }
        }

        protected override void OnLeaveServerCallback()
        {
        }

        private void ChangeLoginScene()
        {
            // Loads the scene at build index 0 when the logout popup is confirmed.
            Application.LoadLevel(0);
        }

        public void DisconnectAllServer()
        {
        }

        void RedirectionLogin()
        {
            // Switches to the Title scene through SceneChanger instead of loading index 0
            // directly.
            SceneChanger.ChangeScene(SceneList.Title);
        }

        public void ResetNewChatCount()
        {
            _newChatCount = 0;
        }
    }
}
