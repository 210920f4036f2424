/*
 * Draws one duel record row: opponent name, league icon, ladder score change, colored result and
 * how long ago the local replay was saved. The replay and share buttons work only when a replay
 * file exists for the duel id. Replay stores the return view and switches to the replay scene.
 * Share opens an input popup for guild members, or an explanation popup for everyone else.
 * RequestShareReplay then checks the cooldown and text length and sends the replay bytes, and the
 * server response starts the cooldown.
 */
using System;
using UnityEngine;
using NorreNor;
using creatures;

namespace Creatures
{
    public class BattleRecordSimpleInfo : SimpleInfoBase
    {
        private enum Parts
        {
            Background = 0,
            Rank = 1,
            UserName = 2,
            LadderTierIcon = 3,
            ResultAddedPoint = 4,
            ResultType = 5,
            TimeAgo = 6,            
            ReplayButton = 8,
            ShareButton = 9,
        }

        private BattleRecordData _recordData;
        private UILabel _rank;
        private UILabel _userName;
        private UISprite _ladderTierIcon;
        private UILabel _resultPoint;
        private UILabel _resultType;
        private UILabel _timeAgo;
        private UIButton _replayButton;
        private UIButton _shareButton;
        /// <summary>
        /// Time before which sharing is refused; OnInitialize sets it to now, so the first share is
        /// allowed.
        /// </summary>
        private DateTime _shareCooltime = new DateTime();

        protected void StartCoolTime()
        {
            // The table cooldown plus one second: a value of 30 blocks sharing for 31 seconds.
            double cooltime = TableInitData.GetGuildShareCooldown(1) + 1;
            _shareCooltime = DateTime.Now.AddSeconds(cooltime);
        }

        protected override void OnInitialize()
        {
            _rank = GetPart<UILabel>(Parts.Rank);
            _userName = GetPart<UILabel>(Parts.UserName);
            _ladderTierIcon = GetPart<UISprite>(Parts.LadderTierIcon);
            _resultPoint = GetPart<UILabel>(Parts.ResultAddedPoint);
            _resultType = GetPart<UILabel>(Parts.ResultType);
            _timeAgo = GetPart<UILabel>(Parts.TimeAgo);
            _replayButton = GetPart<UIButton>(Parts.ReplayButton);
            _replayButton.onClick.Clear();
            EventDelegate.Add(_replayButton.onClick, RunReplay);
            _shareButton = GetPart<UIButton>(Parts.ShareButton);
            // The handler is chosen once, from guildId at initialization time.
            if (0 < GSingleton<StorageUser>.instance.guildId)
            {
                EventDelegate.Add(_shareButton.onClick, OpenRequestInputPopup);
            }
            else
            {
                EventDelegate.Add(_shareButton.onClick, OpenNoGuildPopup);
            }
            _shareCooltime = DateTime.Now;
        }

        protected override void OnSetSimpleInfo(DataStructBase data)
        {
            _recordData = (BattleRecordData)data;

            _userName.text = _recordData.enemyNickName;

            int leagueDataID = _recordData.leagueDataID;
            _ladderTierIcon.spriteName = TableLeague.GetIconName(leagueDataID);

            _resultPoint.text = _recordData.rewardLadderScore.ToString(); ;

            // The bracketed NGUI color tag colors the text, and effectColor sets its effect color.
            // Any result other than DEFEAT or DRAW shows as WIN.
            string resultText = "[9ad5ff]WIN";
            Color color = new Color();
            color.r = 0.15f;
            color.g = 0.28f;
            color.b = 0.53f;
            color.a = 1.0f;

            if (_recordData.resultType == Response.DuelRecord.Result.DEFEAT)
            {
                resultText = "[ffa6a6]LOSE";
                color.r = 0.39f;
                color.g = 0.21f;
                color.b = 0.0f;

            }
            else if (_recordData.resultType == Response.DuelRecord.Result.DRAW)
            {
                resultText = "[94ff80]DRAW";
                color.r = 0.07f;
                color.g = 0.39f;
                color.b = 0.0f;
            }

            _resultType.text = resultText;
            _resultType.effectColor = color;

            _replayButton.isEnabled = true;
            _shareButton.isEnabled = true;
            DateTime startTime;
            // Shows the coarsest elapsed unit since the replay start time: 1 day 5 h gives 1 day,
            // 3 h 20 m gives 3 hours, and 45 m gives 45 minutes.
            if (GSingleton<ReplayHandler>.instance.IsExistReplayFile(_recordData.duelID, out startTime) == true)
            {
                TimeSpan takenTime = new TimeSpan(DateTime.Now.Ticks - startTime.Ticks);
                if (takenTime.Days > 0)
                {
                    _timeAgo.text = Util.GetLocalizeText("DaysAgo", takenTime.Days);
                }
                else if (takenTime.Hours > 0)
                {
                    _timeAgo.text = Util.GetLocalizeText("HoursAgo", takenTime.Hours);
                }
                else
                {
                    _timeAgo.text = Util.GetLocalizeText("MinsAgo", takenTime.Minutes);
                }
            }
            else
            {
                // Without a local replay file there is no time text and nothing to replay or
                // share.
                _timeAgo.text = string.Empty;
                _replayButton.isEnabled = false;
                _shareButton.isEnabled = false;
            }
        }

        private void OpenRequestInputPopup()
        {
            InputPopup _inputPopup = (InputPopup)PopupBase.GetPopup(PopupUINo.InputMiddlePopup);
            _inputPopup.OpenPopup(false);
            _inputPopup.SetConfirmationFunc(RequestShareReplay);
            _inputPopup.SetPopupLabel("Tilte_ShareReplay", "Input_ShareReplay", "Cont_ShareReplay");
        }

        private void OpenNoGuildPopup()
        {
            GuildMainView guildView = (GuildMainView)ContentsViewBase.GetView(ViewNo.GuildMain);
            GlobalSystemPopup.OpenPopup();
            if (GSingleton<StorageUser>.instance.rank < GSingleton<StorageUser>.instance.unlockGuildRank)
            {
                GlobalSystemPopup.SetPopup("Title_NotGuildMember", "Cont_LockGuild", false);
            }
            else
            {
                GlobalSystemPopup.SetConfirmationFunc(guildView.OpenView);
                GlobalSystemPopup.SetPopup("Title_NotGuildMember", "Cont_NotGuildMember", true);
            }
        }

        private void RequestShareReplay()
        {
            string inputText = InputPopup.GetValue(0);
            inputText = inputText.Trim();

            // Blank or whitespace-only input falls back to the localized default message.
            if (0 >= inputText.Length)
            {
                inputText = Localization.Get("Input_ShareReplay");
            }

            // A positive remaining time means the cooldown is still running.
            if (0.0 < _shareCooltime.Subtract(DateTime.Now).TotalSeconds)
            {
                GlobalSystemPopup.OpenPopup();
                GlobalSystemPopup.SetPopup("Title_CoolTime", "Cont_CoolTime", false);
                return;
            }

            // Rejects text whose byte length exceeds the limit for the replay share input type.
            if (false == Util.IsStringCheckToByte(ChatType.ReplayShareInput, inputText))
            {
                GlobalSystemPopup.OpenPopup();
                GlobalSystemPopup.SetPopup("Title_OverText", "Cont_OverText", false);
                return;
            }

            if (string.IsNullOrEmpty(inputText))
            {
                inputText = Localization.Get("Input_ShareReplay");
            }
            byte[] replayData = GSingleton<ReplayHandler>.instance.GetReplayData(_recordData.duelID);

            Request requestMsg = new Request();
            requestMsg.replay_info = new Request.ReplayInfo();
            requestMsg.replay_info.duel_id = _recordData.duelID;
            requestMsg.replay_info.ment = inputText;
            // The opponent name is sent with a color tag prefix.
            requestMsg.replay_info.nickname = "[ef5e5f]" + _recordData.enemyNickName;
            requestMsg.replay_info.reward_ladder_score = _recordData.rewardLadderScore;
            requestMsg.replay_info.snapshot = replayData;

            // This request goes through a separate net handler and is sent without encryption.
            NetSingleton<GameNetHandler_Clone>.instance.Send(C2S_Command.SHARE_REPLAY,
                                                    requestMsg,
                                                    ResponseShareReplay,
                                                    true,
                                                    EncryptionMode.kNone);
        }

        private void RunReplay()
        {
            GSingleton<StorageDungeon>.instance.lastViewNo = ViewNo.BattleRecordListViewer;
            BattleRecordData _data = (BattleRecordData)infoData;
            // The replay is loaded by duel id before the scene changes; lastViewNo is recorded
            // first.
            GSingleton<ReplayHandler>.instance.LoadReplay(_data.duelID);
            SceneChanger.ChangeScene(SceneList.InGameReplay);
        }

        private void ResponseShareReplay(creatures.Response msg)
        {
            // The cooldown starts when the reply arrives, so the check in RequestShareReplay
            // blocks only after a reply.
            StartCoolTime();
        }
    }
}
