/*
 * Runs the arena's network connection as a singleton handler. ArenaNetHandler has only a private
 * constructor and derives from NetSingleton over ArenaNetHandler_Clone, which fills in the
 * NetHandler hooks. The clone tags itself as the arena handler and logs in with the stored user id
 * and the server's duel id. It copies incoming duel snapshots into StorageArena, turns server
 * notices into popups, and sets _isServerLogin on a successful login reply. Disconnecting clears
 * its two notify flags.
 */
using UnityEngine;
using creatures;

namespace Creatures
{
    public class ArenaNetHandler : NetSingleton<ArenaNetHandler_Clone>
    {
        #region Constructor
        ArenaNetHandler()
        {
        }
        #endregion
    }

    public sealed class ArenaNetHandler_Clone : NetHandler
    {

        #region Variable Declaration
        /// <summary>
        /// Read through the properties below; ResetNotifyState clears both.
        /// </summary>
        bool _isMatchingComplete = false;
        bool _isCompleteFieldLoading = false;
        #endregion

        public bool isMatchingComplete
        {
            get { return _isMatchingComplete;  }
        }

        public bool isCompleteFieldLoading
        {
            get { return _isCompleteFieldLoading;  }
        }
            

        #region NetHandler Override
        protected override void OnInitialize()
        {
            _netHandlerType = NetHandlerType.Arena;
        }

        protected override void OnReconnectServer() 
        {
        }
        
        /// <summary>
        /// Builds an arena login request from the StorageUser user id and the current server info's
        /// duel id, sent without encryption; loginCallBack receives the reply.
        /// </summary>
        protected override void OnLoginServer(ResponseDelegate loginCallBack)
        {
            Request rq = new Request();
            rq.arena_login_info = new Request.ArenaLoginInfo();
            rq.arena_login_info.user_id = GSingleton<StorageUser>.instance.userId;
            rq.arena_login_info.duel_id = _serverInfo.duel_id;
            Send(C2S_Command.ARENA_LOGIN, rq, loginCallBack, true, NorreNor.EncryptionMode.kNone);
        }

        /// <summary>
        /// Returns true for the two cases that open popups, and false for the snapshot cases, the
        /// login reply and any other id.
        /// </summary>
        protected override bool OnChildProcessReceivedMessage(int rmiId, creatures.Response msg)
        {
            switch (rmiId)
            {
                case 6200:
                    {
                        // Opens the restart popup; closing it calls ReStartGame.
                        GlobalSystemPopup.OpenPopup();
                        GlobalSystemPopup.SetPopup("Title_ConnectError_Restart", "Cont_ConnectError_Restart", false);
                        GlobalSystemPopup.SetCloseAfterFunc(ReStartGame);
                        return true;
                    }

                case 6120:
                    {
                        for (int i = 0; i < msg.server_notice.Count; i++)
                        {
                            creatures.Response.ServerNotice notifyMsg = msg.server_notice[i];

                            if (notifyMsg.notice_type == Response.ServerNotice.NoticeType.MAINTENANCE)
                            {
                                string serverMsg = notifyMsg.content;

                                // A positive remaining time appends a line break and the localized
                                // close-server text filled with that time, so remain_time 5 adds a
                                // second line built from Cont_CloseServer03 and 5.
                                if (notifyMsg.remain_time > 0)
                                {
                                    serverMsg = Util.StringFormat(notifyMsg.content, "\n", Util.GetLocalizeText("Cont_CloseServer03", notifyMsg.remain_time));
                                }

                                InstancePopup.OpenAndSetPopup(serverMsg, 3f);

                                // At exactly 1, CloseApplication is invoked by name after 60
                                // seconds.
                                if (notifyMsg.remain_time == 1)
                                {
                                    Invoke("CloseApplication", 60f);
                                }
                            }
                            else if (notifyMsg.notice_type == Response.ServerNotice.NoticeType.POPUP)
                            {
                                // Popup notices appear only when remain_time is -1; any other
                                // value shows nothing.
                                if (notifyMsg.remain_time == -1)
                                {
                                    InstancePopup.OpenAndSetPopup(notifyMsg.content, 3f);
                                }
                            }
                        }

                        return true;
                    }

                case 6010:
                    {
                        // Three message ids store the duel snapshot in StorageArena the same way.
                        GSingleton<StorageArena>.instance.SetBattleFieldData(msg.duel_snapshot);
                        return false;
                    }

                case 6011:
                    {
                        GSingleton<StorageArena>.instance.SetBattleFieldData(msg.duel_snapshot);
                        return false;
                    }

                case 6014:
                    {
                        GSingleton<StorageArena>.instance.SetBattleFieldData(msg.duel_snapshot);
                        return false;
                    }

                case 6019:
                    {
                        return false;
                    }

                case 5200:
                    {
                        // A zero error code marks the handler as logged in; any other code leaves
                        // the flag as it was.
                        if (msg.error_code == 0)
                        {
                            _isServerLogin = true;
                        }
                        return false;
                    }
            }

            return false;
        }

        protected override void OnDisconnectServer() 
        {
            // Clears both notify flags, so a later connection starts with them false.
            ResetNotifyState();
        }

        public void ResetNotifyState()
        {
            _isMatchingComplete = false;
            _isCompleteFieldLoading = false;
        }

        protected override void OnLeaveServerCallback() 
        {
        }

        #endregion
    }
}
