/*
 * Drives one chat row in a ChatView. InitChatSimpleInfo must run first: it caches the row's
 * widgets by their CommonChatParts index, turns on the sub-panel matching the message's parsing
 * type, wires its buttons, then calls SetChatData to fill the texts, size the row and place the
 * sub-panel. Button handlers send requests through GameNetHandler_Clone, and their responses
 * either rewrite the row or open another view after closing the chat. While enabled, a coroutine
 * refreshes the relative time text, and UpdateUpgradeData redraws the support or join parts from
 * the current message.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using creatures;
using Creatures;

namespace Creatures
{
    public class ChatSimpleInfo : MonoBehaviour
    {
        UIPanel _panel = null;
        ChatData _chatData = null;
        Transform _line = null;
        UILabel _nickName = null;
        UIButton _visitUser = null;
        UISprite _pvpIcon = null;
        UISprite _guildStatus = null;
        UILabel _contents = null;
        UILabel _inputTime = null;
        UIButton _replayButton = null;
        UILabel _enemyName = null;
        UILabel _addedLadder = null;
        UISprite _leagueIcon = null;
        UIButton _supportButton = null;
        UILabel _chargeLabel = null;
        UISprite _chargeGage = null;
        UILabel _creatureName = null;
        UIButton _joinAccept = null;
        UIButton _joinDenied = null;
        UILabel _joinResultMessage = null;
        Transform _transform = null;
        /// <summary>
        /// Base row height used in the line offset; rows whose type has no sub-panel drop it to 80.
        /// </summary>
        float _originHeight = 160.0f;
        ChatView _chatView = null;
        /// <summary>
        /// Row that last started a replay download or opened the support view; set before the chat
        /// closes.
        /// </summary>
        static public ChatSimpleInfo current = null;
        /// <summary>
        /// Sub-panel enabled for this message type; stays null for plain messages.
        /// </summary>
        GameObject _currentObect;

        public ChatData chatData
        {
            get
            {
                return _chatData;
            }
        }

        /// <summary>
        /// The coroutine waits before its first refresh, so the initial time text comes from
        /// SetChatData.
        /// </summary>
        void OnEnable()
        {
            StartCoroutine(UpdateTimeInfo());
        }
        public void InitChatSimpleInfo(ChatView dst, ChatData data)
        {
            _chatView = dst;
            _panel = GetComponent<UIPanel>();
            _chatData = data;
            _transform = GetComponent<Transform>();

            // Children are looked up by CommonChatParts value, so that enum's order must match the
            // keys this list returns.
            var widgetList = UI.GetUIChildList<GameObject>(gameObject);

            _line = widgetList[(int)CommonChatParts.Line].GetComponent<Transform>();
            // Only rows with a nickname widget get the writer, visit, league and guild-status
            // parts. The visit button is wired only for other users' messages and hidden on one's
            // own and for writerId 0, the id SetChatData pairs with an empty name to show the
            // admin label.
            if (widgetList.ContainsKey((int)CommonChatParts.NickName))
            {
                _nickName = widgetList[(int)CommonChatParts.NickName].GetComponent<UILabel>();
                _visitUser = widgetList[(int)CommonChatParts.VisitButton].GetComponent<UIButton>();
                _pvpIcon = widgetList[(int)CommonChatParts.PvPIcon].GetComponent<UISprite>();
                _guildStatus = widgetList[(int)CommonChatParts.GuildStatus].GetComponent<UISprite>();
                if (GSingleton<StorageUser>.instance.userId != data.writerId)
                {
                    EventDelegate.Add(_visitUser.onClick, RequestUserInfo);
                }
                else
                {
                    _visitUser.gameObject.SetActive(false);
                }
                if (data.writerId == 0)
                {
                    _visitUser.gameObject.SetActive(false);
                }
            }
            _contents = widgetList[(int)CommonChatParts.Contents].GetComponent<UILabel>();
            _inputTime = widgetList[(int)CommonChatParts.InputTime].GetComponent<UILabel>();
            // Each case enables one sub-panel and keeps it in _currentObect for positioning; that
            // sub-panel's children are keyed by the nested enums, whose values start at 1.
            switch (_chatData.parsingType)
            {
                case MessageParsingType.ReplayShare:
                    var replaysObj = widgetList[(int)CommonChatParts.ReplayParts];
                    replaysObj.SetActive(true);

                    var replaysList = UI.GetUIChildList<GameObject>(replaysObj);

                    _replayButton = replaysList[(int)ReplayParts.ReplayButton].GetComponent<UIButton>();
                    EventDelegate.Add(_replayButton.onClick, RequestDownloadReplay);
                    _enemyName = replaysList[(int)ReplayParts.EnemyInfo].GetComponent<UILabel>();
                    _addedLadder = replaysList[(int)ReplayParts.AddLadder].GetComponent<UILabel>();
                    _leagueIcon = replaysList[(int)ReplayParts.LeagueIcon].GetComponent<UISprite>();
                    _currentObect = replaysObj;
                    break;
                case MessageParsingType.SupportRequest:
                    var requestUpgradeObj = widgetList[(int)CommonChatParts.RequestUpgradeParts];
                    requestUpgradeObj.SetActive(true);
                    var requestUpgradeList = UI.GetUIChildList<GameObject>(requestUpgradeObj);

                    _supportButton = requestUpgradeList[(int)UpgradeParts.SurpportButton].GetComponent<UIButton>();
                    EventDelegate.Add(_supportButton.onClick, OpenSupportingView);
                    // The support button is hidden on the current user's own request.
                    if (_chatData.writerId == GSingleton<StorageUser>.instance.userId)
                    {
                        _supportButton.gameObject.SetActive(false);
                    }
                    _chargeLabel = requestUpgradeList[(int)UpgradeParts.ChargeLabel].GetComponent<UILabel>();
                    _chargeGage = requestUpgradeList[(int)UpgradeParts.ChargeGage].GetComponent<UISprite>();
                    _creatureName = requestUpgradeList[(int)UpgradeParts.CreatureName].GetComponent<UILabel>();

                    _currentObect = requestUpgradeObj;
                    break;
                case MessageParsingType.GetGoodCreature:
                    //도감쪽으로 이동 시킴.
                    var creatureInfo = widgetList[(int)CommonChatParts.CreatureInfo];
                    creatureInfo.SetActive(true);

                    EventDelegate.Add(creatureInfo.GetComponent<UIButton>().onClick, OpenCreaturePopup);
                    _currentObect = creatureInfo;

                    break;
                // The three join types share one panel; SetChatData later decides which of its
                // buttons and its result label show.
                case MessageParsingType.JoinRequest:
                case MessageParsingType.AcceptRequest:
                case MessageParsingType.RejectRequest:

                    var guildJoinObj = widgetList[(int)CommonChatParts.JoinRequestParts];
                    guildJoinObj.SetActive(true);
                    var guildJoinList = UI.GetUIChildList<GameObject>(guildJoinObj);

                    _joinAccept = guildJoinList[(int)JoinRequestParts.Accept].GetComponent<UIButton>();
                    EventDelegate.Add(_joinAccept.onClick, RequestJoinAccept);
                    _joinDenied = guildJoinList[(int)JoinRequestParts.Denied].GetComponent<UIButton>();
                    EventDelegate.Add(_joinDenied.onClick, RequestJoinDenied);
                    _joinResultMessage = guildJoinList[(int)JoinRequestParts.Result].GetComponent<UILabel>();

                    _currentObect = guildJoinObj;
                    break;
                default:
                    // A plain message has no sub-panel, so the row gets a shorter base height.
                    _originHeight = 80.0f;
                    break;
            }

            SetChatData(_chatData);
            UIDirectionHandler.ChatMessageDiretion(_transform);
        }

        void OpenCreaturePopup()
        {
            var creaturePopup = (CreaturePopup)PopupBase.GetPopup(PopupUINo.CreaturePopup);
            // The creature table id comes from the message's CreatureName word; an empty or
            // non-numeric word makes Convert.ToInt32 throw FormatException before the popup is
            // filled.
            string creatureTableString = _chatData.GetOriginWord(WordParsingType.CreatureName);
            int creatureTableId = System.Convert.ToInt32(creatureTableString);
            //스킬 레벨이 필요가 없으니까. 아디를 넣어주고 0값을 넣어둔다..;;
            CreatureData creatureData = new CreatureData(-1, creatureTableId, 1, 1, 0, 0, 0, false);
            creaturePopup.OpenPopup(creatureData);
            creaturePopup.SetPopupStyle(CreaturePopupStyle.CreatureBookLayout);

            _chatView.CloseChat();
        }

        /// <summary>
        /// The line's local y, which SetChatData places below the row origin, so the value is
        /// negative: with base 160, a label 60 high and font size 20 it is -200.
        /// </summary>
        public float height
        {
            get
            {
                return _line.localPosition.y;
            }
        }
        void RequestJoinAccept()
        {
            creatures.Request request = new creatures.Request();
            request.chat_id = _chatData.chatId;

            // Accept and reject both send ACCEPT_GUILD_MEMBER with this message's chat id; reject
            // differs only by setting request.reject.
            NetSingleton<GameNetHandler_Clone>.instance.Send(creatures.C2S_Command.ACCEPT_GUILD_MEMBER, request, ResponseJoinAccept);
        }

        /// <summary>
        /// The response body is not read: the buttons are hidden, and both the result label and the
        /// row text show the accept text formatted with the current user's nickname.
        /// </summary>
        void ResponseJoinAccept(creatures.Response msg)
        {
            _joinResultMessage.gameObject.SetActive(true);
            _joinAccept.gameObject.SetActive(false);
            _joinDenied.gameObject.SetActive(false);
            _joinResultMessage.text = Util.GetLocalizeText("Chat_AcceptJoin", new object[] { GSingleton<StorageUser>.instance.nickName });
            _contents.text = Util.GetLocalizeText("Chat_AcceptJoin", new object[] { GSingleton<StorageUser>.instance.nickName });
        }

        void RequestJoinDenied()
        {
            creatures.Request request = new creatures.Request();
            request.chat_id = _chatData.chatId;
            request.reject = true;
            NetSingleton<GameNetHandler_Clone>.instance.Send(creatures.C2S_Command.ACCEPT_GUILD_MEMBER, request, ResponseJoinDenied);
        }

        void ResponseJoinDenied(creatures.Response msg)
        {
            // Mirrors ResponseJoinAccept with the reject text.
            _joinResultMessage.gameObject.SetActive(true);
            _joinAccept.gameObject.SetActive(false);
            _joinDenied.gameObject.SetActive(false);
            _joinResultMessage.text = Util.GetLocalizeText("Chat_RejectJoin", new object[] { GSingleton<StorageUser>.instance.nickName });
            _contents.text = Util.GetLocalizeText("Chat_RejectJoin", new object[] { GSingleton<StorageUser>.instance.nickName });

        }
        void OpenMenuPopup()
        {
            float xOffset = _nickName.localSize.x * 2 + 10;

            Vector3 popupPos = _nickName.transform.position + Vector3.right * xOffset;
            GlobalPopupMenu.OpenPopupMenu(new EventDelegate(RequestUserInfo), popupPos);
        }

        /// <summary>
        /// Asks the server for the writer's profile; the response builds user and formation data,
        /// opens VisitUIView with them and closes the chat.
        /// </summary>
        void RequestUserInfo()
        {
            creatures.Request request = new creatures.Request();
            request.user_id = _chatData.writerId;
            NetSingleton<GameNetHandler_Clone>.instance.Send(creatures.C2S_Command.GET_USER_INFO, request, ResponseGetUserInfo);
        }

        void ResponseGetUserInfo(creatures.Response msg)
        {
            var userData = new UserData(msg.user_info);

            var formation = new FormationDeck(msg.user_info.creature_list);
            VisitUIView visitView = (VisitUIView)ContentsViewBase.GetView(ViewNo.VisitUIView);
            visitView.OpenView();
            visitView.SetVisitView(userData, formation, 0, false, false, false);

            _chatView.CloseChat();
        }

        public float SetPosition(float y)
        {
            // The tween moves this object over 0.1 seconds and the call returns at once; the
            // returned height is the line's local offset, which the tween does not alter.
            TweenPosition.Begin(this.gameObject, 0.1f, Vector3.up * y);

            return height;
        }

        void RequestDownloadReplay()
        {
            // current is set and the chat closed before sending; the response then loads the
            // replay data and switches to the replay scene.
            current = this;
            _chatView.CloseChat();
            creatures.Request request = new creatures.Request();
            request.duel_id = _chatData.duelId;
            NetSingleton<GameNetHandler_Clone>.instance.Send(creatures.C2S_Command.DOWNLOAD_REPLAY, request, ResponseDownloadReplay);
        }
        void OpenSupportingView()
        {
            current = this;
            _chatView.CloseChat();
            RequestUpgradeView view = (RequestUpgradeView)ContentsViewBase.GetView(ViewNo.RequestUpgradeView);
            // A CreatureData built only from the request's table number and level, with -1 as its
            // id, feeds the view in its support-selection state.
            CreatureData data = new CreatureData(
                -1,                                     //_aid
                _chatData.upgradingCreatureTableNo,     //_creatureTableNo
                _chatData.upgradingCreatureLevel,       //_level
                1,                                      //_star
                0,                                      //_exp
                0,                                      //_skillLevel
                0,                                      //_skillExp
                false                                   //_isLock
                );

            view.OpenViewByCreatureData(data);
            view.SetViewState(RequestUpgradeViewState.SelectSupport, data);
        }

        IEnumerator UpdateTimeInfo()
        {
            // One WaitForSeconds is reused; the loop runs until Unity stops the coroutine, as when
            // the GameObject is deactivated, and OnEnable starts a new one.
            WaitForSeconds time = new WaitForSeconds(31.0f);
            while (true)
            {
                yield return time;
                SetTime();
            }
        }

        public void SetTime()
        {
            // Shows only the largest non-zero unit, since Days, Hours and Minutes are separate
            // TimeSpan components: 1 day 3 hours reads as 1 day, 2 hours 5 minutes as 2 hours, and
            // anything under a minute as 0 minutes.
            var timeInfo = _chatData.GetAddedTime();
            if (timeInfo.Days > 0)
            {
                _inputTime.text = Util.GetLocalizeText("DaysAgo", new object[] { timeInfo.Days });
            }
            else if (timeInfo.Hours > 0)
            {
                _inputTime.text = Util.GetLocalizeText("HoursAgo", new object[] { timeInfo.Hours });
            }
            else
            {
                _inputTime.text = Util.GetLocalizeText("MinsAgo", new object[] { timeInfo.Minutes });
            }
        }

        /// <summary>
        /// Keys into the row's child list; inserting or reordering members shifts every lookup.
        /// </summary>
        enum CommonChatParts
        {
            Line,
            NickName,
            Contents,
            InputTime,
            RequestUpgradeParts,
            ReplayParts,
            JoinRequestParts,
            CreatureInfo,
            VisitButton,
            PvPIcon,
            GuildStatus,
        }

        enum ReplayParts
        {
            ReplayButton = 1,
            EnemyInfo,
            AddLadder,
            LeagueIcon
        }

        enum UpgradeParts
        {
            SurpportButton = 1,
            ChargeLabel,
            ChargeGage,
            CreatureName,
        
        }

        enum JoinRequestParts
        {
            Accept = 1,
            Denied,
            Result,
        }

        //다시 그릴 그래프

        public void UpdateUpgradeData()
        {
            // Non-support rows redraw only for accepted or rejected joins; every other type
            // returns unchanged.
            if (_chatData.parsingType != MessageParsingType.SupportRequest)
            {
                if (_chatData.parsingType == MessageParsingType.RejectRequest || 
                    _chatData.parsingType == MessageParsingType.AcceptRequest)
                {
                    UpdateGuildJoinData();
                }
                return;
            }

            // Progress reads as received/max: if the table returns 12 and 3 creatures have
            // arrived, the label shows 3/12 and the gauge fills to 0.25.
            int maxChargeCount = TableInitData.GetUpgradeCreatureMaxCount(1);

            _chargeLabel.text = string.Format("{0}/{1}",_chatData.receivedCount, maxChargeCount);

            _chargeGage.fillAmount = _chatData.receivedCount / (float)maxChargeCount;

            // Builds "Lv.", the level and the creature name, each part preceded by an NGUI color
            // tag.
            _creatureName.text = Util.StringFormat(new string[] {
                "[ffd776]Lv.",
                _chatData.upgradingCreatureLevel.ToString(),
                " [ffffff]",
                TableCreature.GetName(_chatData.upgradingCreatureTableNo) });
        }

        public void UpdateGuildJoinData()
        {
            //길드 가입 수락/거절시 처리를 한다.
            _joinResultMessage.gameObject.SetActive(true);
            _joinAccept.gameObject.SetActive(false);
            _joinDenied.gameObject.SetActive(false);

            // The result text is re-expanded from the current message's parsing_string, so a
            // message replaced through ChatData.SetModifyChat shows its new text.
            _joinResultMessage.text = TableMessageParser.GetParsingMessage((int)_chatData.parsingType, _chatData.originData.parsing_string);
            _contents.text = TableMessageParser.GetParsingMessage((int)_chatData.parsingType, _chatData.originData.parsing_string);

            if(_currentObect != null)
            {
                // Join panels sit at the line position rather than under the text.
                _currentObect.transform.localPosition = _line.localPosition;
            }
        }

        private ChatSimpleInfo SetChatData(ChatData chat)
        {
            // A null message leaves the row untouched and returns null.
            if (chat == null)
                return null;

            _chatData = chat;
            if (_nickName)
            {

                _nickName.text = _chatData.writerName;
                // An empty name with writerId 0 is shown as the localized admin label.
                if (string.Equals(_chatData.writerName, string.Empty) && _chatData.writerId == 0)
                {
                    _nickName.text = Localization.Get("Creatures_Admin");
                }
            }

            // League rows show the league icon; others show a guild class sprite named from the
            // member level, so Master gives a name ending in "_master".
            if (_chatData.league > 0)
            {
                _guildStatus.gameObject.SetActive(false);
                _pvpIcon.gameObject.SetActive(true);
                _pvpIcon.spriteName = TableLeague.GetIconName(_chatData.league);
            }
            else
            {
                _pvpIcon.gameObject.SetActive(false);
                _guildStatus.gameObject.SetActive(true);
                _guildStatus.spriteName = "icon_guild_member_class_" + _chatData.guildMemberLevel.ToString().ToLower();
            }

            // Text in ment wins; the template-expanded text is used only when ment is empty.
            if (string.IsNullOrEmpty(_chatData.contents))
            {
                _contents.text = _chatData.parsingMessage;
            }
            else
            {
                _contents.text = _chatData.contents;
            }
            // The line drops by the base height plus any text height beyond one font size, and the
            // sub-panel by that extra text height alone: with base 160, label height 60 and font
            // size 20, the line sits at y -200 and the sub-panel at -40.
            _line.localPosition = Vector3.down * (_originHeight + _contents.height - _contents.fontSize);

            if (_currentObect != null)
            {
                _currentObect.transform.localPosition = Vector3.down * (_contents.height - _contents.fontSize);
            }
            SetTime();

            switch (_chatData.parsingType)
            {
                case MessageParsingType.ReplayShare:
                    _enemyName.text = _chatData.enemyNickName;
                    _addedLadder.text = _chatData.gainLadderScore.ToString();
                    _leagueIcon.gameObject.SetActive(false);
                    break;
                case MessageParsingType.SupportRequest:
                    // Unlike UpdateUpgradeData, the maximum here is fixed at 12, so 3 received
                    // gives 3/12 and a 0.25 fill.
                    int maxChargeCount = 12;
                    _chargeLabel.text = string.Format("{0}/{1}", _chatData.receivedCount, maxChargeCount);
                    _chargeGage.fillAmount = _chatData.receivedCount / (float)maxChargeCount;
                    _creatureName.text = Util.StringFormat(new string[] {
                        "[ffd776]Lv.",
                        _chatData.upgradingCreatureLevel.ToString(),
                        " [ffffff]",
                        TableCreature.GetName(_chatData.upgradingCreatureTableNo) });
                    break;
                case MessageParsingType.JoinRequest:
                    _joinResultMessage.gameObject.SetActive(false);
                    _joinAccept.gameObject.SetActive(false);
                    _joinDenied.gameObject.SetActive(false);

                    // Accept and deny are shown only to guild masters and officers; everyone else
                    // sees no buttons and an empty result.
                    var userType = GSingleton<StorageUser>.instance.guildData.memberType;
                    if (userType == GuildMemberLevel.Master
                        || userType == GuildMemberLevel.Officer
                        )
                    {
                        _joinAccept.gameObject.SetActive(true);
                        _joinDenied.gameObject.SetActive(true);
                    }

                    _joinResultMessage.text = string.Empty;

                    if (_currentObect != null)
                    {
                        _currentObect.transform.localPosition = _line.localPosition;
                    }
                    break;
                case MessageParsingType.AcceptRequest:
                case MessageParsingType.RejectRequest:
                    // Requests already decided show the expanded result text instead of buttons.
                    _joinResultMessage.gameObject.SetActive(true);
                    _joinAccept.gameObject.SetActive(false);
                    _joinDenied.gameObject.SetActive(false);

                    _joinResultMessage.text = _chatData.parsingMessage;

                    if (_currentObect != null)
                    {
                        _currentObect.transform.localPosition = _line.localPosition;
                    }
                    break;
            }
            return this;
        }

        void ConfirmJoinRequest()
        {
            creatures.Request request = new creatures.Request();
            request.chat_id = GuildMemberSimpleInfo.current.userId;
            NetSingleton<GameNetHandler_Clone>.instance.Send(creatures.C2S_Command.ACCEPT_GUILD_MEMBER, request, ResponseAcceptGuildMember);
        }
        void ResponseAcceptGuildMember(creatures.Response msg)
        {
        }

        void ResponseDownloadReplay(creatures.Response msg)
        {
            // Hands the downloaded replay to ReplayHandler before switching to the replay scene.
            GSingleton<ReplayHandler>.instance.LoadReplay(msg.replay_data);
            SceneChanger.ChangeScene(SceneList.InGameReplay);
        }
    }
}
