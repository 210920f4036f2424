/*
 * Base Unity component for one server link: it owns a NetClient, serves as that client's event
 * delegate and RMI stub, and pumps it every frame in Update. Call SetServerInfo, then
 * ConnectServer; once the join succeeds, OnJoinServerComplete marks the link up, attaches this
 * stub and calls the subclass's OnLoginServer. Send serializes a request and keeps its callback by
 * command id. ProcessReceivedMessage routes each reply to the subclass, then to the notify
 * delegate, then to that callback, then to an error popup. A drop before login starts a timed
 * reconnect loop driven from Update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using NorreNor;
using creatures;

namespace Creatures
{
    /// <summary>
    /// Implementing the three interfaces lets the same object receive connection events and
    /// replies, which Initialize and OnJoinServerComplete hook up.
    /// </summary>
    public abstract class NetHandler : MonoBehaviour, INetCoreEvent, INetClientEvent, IRmiStub
    {
        public bool _isInitialize = false;
        public bool isConnecting { get { return _isConnecting; } }


        #region Server Info

        /// <summary>
        /// Read directly by ConnectServer, so SetServerInfo has to be called first; a negative
        /// server_port makes ConnectServer do nothing further.
        /// </summary>
        protected creatures.Response.ServerInfo _serverInfo;

        /// <summary>
        /// True from a successful join until a leave or DisconnectServer; Send sends directly only
        /// while it is true and the client also reports kConnected.
        /// </summary>
        protected bool _isConnecting = false;
        /// <summary>
        /// Only ever cleared in this class; DelaySend waits for it to become true, and
        /// OnLeaveServer uses it to choose between reconnecting and a full teardown.
        /// </summary>
        protected bool _isServerLogin = false;
        protected bool _isReceivedMinimumData = false;
        public bool isServerLogin { get { return _isServerLogin; } }
        public bool isReceivedMinimumData
        {
            get { return _isReceivedMinimumData; }
            set { _isReceivedMinimumData = value; }
        }
        /// <summary>
        /// Kept because the join finishes later; OnJoinServerComplete passes it on to
        /// OnLoginServer.
        /// </summary>
        protected ResponseDelegate _serverLoginResponse = null;

        #endregion

        #region Reconnect

        protected NotifyDelegate _curNotifyDelegate = null;

        /// <summary>
        /// Reconnect loop state: the start fields hold Time.time marks, and the process fields hold
        /// the seconds elapsed since them, recomputed each frame by UpdateReconnectServer.
        /// </summary>
        private bool _isProcessReconnecting = false;
        private float _startReconnectTime;
        private float _startOpenPopupTime;
        private float _processReconnectTime;
        private float _processOpenPopupTime;

        #endregion


        /// <summary>
        /// Return true to consume the reply; it then reaches neither the notify delegate nor the
        /// send callback, and no error popup is shown.
        /// </summary>
        abstract protected bool OnChildProcessReceivedMessage(int rmiID, creatures.Response response);
        abstract protected void OnLoginServer(ResponseDelegate loginCallBack);
        abstract protected void OnReconnectServer();

        #region Custom initialize

        protected virtual void OnConnectServer()
        {

        }


        protected virtual void OnInitialize()
        {

        }


        protected virtual void OnFrameMove()
        {

        }


        protected virtual void OnDisconnectServer()
        {

        }


        protected virtual void OnLeaveServerCallback()
        {

        }
        #endregion


        protected NetClient _netClient = new NetClient();

        /// <summary>
        /// Holds one pending callback per command id, so two sends of the same command before its
        /// reply leave only the later callback.
        /// </summary>
        protected Dictionary<int, ResponseDelegate> _sendCallbackPool = new Dictionary<int, ResponseDelegate>();
        protected Dictionary<int, ResponseDelegate> _errorCallbackPool = new Dictionary<int, ResponseDelegate>();

        /// <summary>
        /// One-shot: run and then cleared by ProcessReceivedMessage when a reply with a pending
        /// callback carries kExistSnsAccount.
        /// </summary>
        public EventDelegate.Callback _callExistSnsAccount = null;

        protected NetHandlerType _netHandlerType;

        #region Function Control
        /// <summary>
        /// Runs once; later calls return at once, so ConnectServer can call it on every connect.
        /// </summary>
        protected virtual void Initialize()
        {
            if (_isInitialize) return;

            _isInitialize = true;
            OnInitialize();

            _netClient.event_delegate = this;
        }


        public void SetServerInfo(creatures.Response.ServerInfo info)
        {
            _serverInfo = info;
        }


        public void ConnectServer(ResponseDelegate serverLoginResponse = null)
        {
            _serverLoginResponse = serverLoginResponse;
            Initialize();

            // A negative port returns before the wait box is opened.
            if (_serverInfo.server_port < 0) return;

            // isConnecting 이 true면, ConnectServer 호출할 필요없이
            // 바로 LoginServer를 호출해준다.
            if (_isConnecting)
            {
                OnLoginServer(_serverLoginResponse);
            }
            else
            {
                Util.DebugUI("-------------------->>> _netClient.Connect()");
                _netClient.Connect(_serverInfo.server_ip, _serverInfo.server_port, CreaturesConfig._protocolVersion);
                OnConnectServer();
            }
            // Opened on both paths; OnJoinServerComplete or the next received reply closes it.
            WaitCollider.Open();
        }


        protected void Update()
        {
            _netClient.FrameMove();
            _netClient.UpdateExeception();

            OnFrameMove();

            UpdateReconnectServer();
        }


        /// <summary>
        /// Shows the close-server popup and quits the application once that popup is closed.
        /// </summary>
        protected void CloseApplication()
        {
            GlobalSystemPopup.OpenPopup();
            GlobalSystemPopup.SetPopup("Title_CloseServer", "Cont_CloseServer02", false);
            GlobalSystemPopup.SetCloseAfterFunc(Application.Quit);
        }


        public void DisconnectServer()
        {
            _netClient.Disconnect();
            // Closing the link on purpose raises no leave, so the state a leave clears is cleared
            // here: the next ConnectServer connects again instead of logging in on a closed link.
            _isConnecting = false;
            _isServerLogin = false;

            OnDisconnectServer();
        }


        /// <summary>
        /// Gives the notify delegate a turn; the result is true only when a delegate is set and it
        /// returns true.
        /// </summary>
        private bool OnExternalProcessReceivedMessage(int rmiId, creatures.Response msg)
        {
            if (_curNotifyDelegate != null)
            {
                if (_curNotifyDelegate(rmiId, msg))
                    return true;
            }

            return false;
        }

        #endregion


        #region INetCoreEvent & INetClientEvent
        public void OnError(string error_info)
        {
            Util.DebugNetwork("OnError : " + error_info);
        }

        public void OnWarning(string error_info)
        {
            Util.DebugNetwork("OnWarning : " + error_info);
        }

        public void OnInfomation(string error_info)
        {
        }


        public void OnException(string error_info)
        {
            Util.DebugNetwork("OnException : " + error_info);
        }

        
        public void OnNoRmiProcessed(int rmi_id)
        {
            Util.DebugNetwork(string.Format("No have '{0}' stub ", rmi_id));
        }


        public void OnJoinServerComplete(NorreNor.ErrorCode error_code)
        {
            WaitCollider.Close();

            // The stub is attached only after the join succeeds, so replies are routed to this
            // handler only while the session is up. A failed join leaves the handler disconnected.
            if (_netClient.connection_state != ConnectionState.kConnected) return;

            _isConnecting = true;       
            _netClient.AttachStub(this);

            OnLoginServer(_serverLoginResponse);     
        }


        /// <summary>
        /// Before login, the link is treated as lost and a reconnect loop starts. After login, the
        /// handler is torn down and OnLeaveServerCallback runs without any reconnect.
        /// </summary>
        public void OnLeaveServer(string error_info)
        {
            // ★★ LoginDelay를 초과하면 유저가 게임 시작 및 재시작을 하여 LoginEnd가 셋팅 될 수 있습니다.
            // ★★ LoginDelay를 초과했을 경우, LoginHandler에서 계속 로그인을 try하기 때문에 LoginEnd이후에 위 경우로 Reconnect과정으로 넘어갈 수 있습니다.
            if (_isServerLogin == false)
            {
                _netClient.DetachStubAll();
                _isConnecting = false;

                // The guard starts the loop only once: further leaves while it runs only detach
                // and clear _isConnecting, and retries come from UpdateReconnectServer.
                if (_isProcessReconnecting == false)
                {
                    OnReconnectServer();

                    InstancePopup.OpenAndSetPopup("Cont_CloseServer01", 3f);

                    _isProcessReconnecting = true;
                    // Both clocks start now: one spaces out the retries, the other bounds the
                    // whole attempt.
                    _startReconnectTime = _startOpenPopupTime = Time.time;
                }

                return;
            }

            _netClient.DetachStubAll();

            _isConnecting = false;
            _isServerLogin = false;
            WaitCollider.Close();

            OnLeaveServerCallback();
        }


        /// <summary>
        /// If already logged in, it first runs the logged-in leave path, which clears
        /// _isServerLogin. It then yields one frame at a time until _isServerLogin is true again,
        /// and sends with the wait box open and the same encryption.
        /// </summary>
        protected IEnumerator DelaySend(C2S_Command rmiId, creatures.Request request, ResponseDelegate callBack, NorreNor.EncryptionMode encryption = EncryptionMode.kNone)
        {
            if (_isServerLogin == true)
                OnLeaveServer(string.Empty);

            while (_isServerLogin == false)
                yield return null;

            Send(rmiId, request, callBack, true, encryption);
        }


        public void Send(C2S_Command rmiId, creatures.Request request, ResponseDelegate callBack = null, bool isOpenWaitBox = true, NorreNor.EncryptionMode encryption = EncryptionMode.kNone)
        {
            // With no live link, the request is queued in DelaySend and the subclass is asked to
            // reconnect; the caller's isOpenWaitBox is not carried over.
            if (_isConnecting == false || _netClient.connection_state != ConnectionState.kConnected)
            {
                StartCoroutine(DelaySend(rmiId, request, callBack, encryption));
                OnReconnectServer();
                return;
            }

            // Only non-null callbacks are stored; a reply to a command sent without one goes past
            // the callback step in ProcessReceivedMessage and is checked for an error code only.
            if (callBack != null)
            {
                if (_sendCallbackPool.ContainsKey((int)rmiId))
                    _sendCallbackPool.Remove((int)rmiId);
                _sendCallbackPool.Add((int)rmiId, callBack);
            }            

            // The request is serialized into a fresh stream, which is handed to the client
            // together with the command id.
            MemoryStream memoryStream = new MemoryStream();
            creatures.Request.Serialize(memoryStream, request);
            _netClient.Send(1, (int)rmiId, encryption, memoryStream);

            // 클라이언트 측에서 응답이 필요없는 protocol 이어도, 실제 세션이 돌고 있기 때문에 WaitCollider를 열어야 함 (서버에서 응답 줌)
            if (isOpenWaitBox == true)
                WaitCollider.Open();
        }


        /// <summary>
        /// Only one notify delegate is kept; setting a new one replaces the old one.
        /// </summary>
        public virtual void SetNotifyDelegate(NotifyDelegate notifyCallback)
        {
            _curNotifyDelegate = notifyCallback;
        }


        public virtual void ResetNotifyDelegate()
        {
            _curNotifyDelegate = null;
        }
        #endregion


        #region Process Received Message


        /// <summary>
        /// The wait box is closed before anything else, for any reply. After the isPlaying check,
        /// the method returns true on every path, whether or not a handler took the reply.
        /// </summary>
        public bool ProcessReceivedMessage(ReceivedMessage received)
        {
            WaitCollider.Close();
            if (Application.isPlaying == false) return false;

            int rmiId = received.rmi_id;
            creatures.Response response = creatures.Response.Deserialize(received.buffer);
            creatures.ErrorCode err = (creatures.ErrorCode)response.error_code;
            
            if (OnChildProcessReceivedMessage(rmiId, response))
                return true;

            if (OnExternalProcessReceivedMessage(rmiId, response))
                return true;


            // A pending callback runs only for kOk and three login-related codes. For any other
            // code it is removed without being called, so that caller never hears back.
            if (_sendCallbackPool.ContainsKey(rmiId))
            {
                // E.g. a GET_FRIENDS reply with kServerFull and a pending callback: the callback
                // is dropped, the popup shows kServerFull, and the GET_FRIENDS case below closes
                // the search popup.
                if (err == creatures.ErrorCode.kOk || err == creatures.ErrorCode.kCannotLoginFacebook || err == creatures.ErrorCode.kExistSnsAccount || err == creatures.ErrorCode.kNeedFacebookLogin)
                {
                    if (err == creatures.ErrorCode.kExistSnsAccount && _callExistSnsAccount != null)
                    {
                        _callExistSnsAccount();
                        _callExistSnsAccount = null;
                    }
                    
                    _sendCallbackPool[rmiId](response);
                    _sendCallbackPool.Remove(rmiId);
                    return true;
                }
                _sendCallbackPool.Remove(rmiId);
            }            
           

            // Every non-kOk reply that reaches here shows a popup titled "!" with the error name;
            // only the listed codes get the extra handling below.
            if (err != creatures.ErrorCode.kOk)
            {
                GlobalSystemPopup.OpenPopup();
                GlobalSystemPopup.SetPopup("!", err.ToString(), false);

                // 재시도가 의미가 없고, 상위 이벤트 핸들러로 넘어갈 이유가 없는 에러가 존재합니다
                if (err == creatures.ErrorCode.kNotAbleInCurrentState ||
                    err == creatures.ErrorCode.kNotConnectedServer ||
                    err == creatures.ErrorCode.kServerFull ||
                    err == creatures.ErrorCode.kCannotContinuePlay ||               // 같은 패킷 재시도 방지 ( 컨티뉴 시도 시 레벨, 에너지 등 miss 로 발생가능 )
                    err == creatures.ErrorCode.kCannotClearDungeon || 
                    err == creatures.ErrorCode.kNotExistServer || 
                    err == creatures.ErrorCode.kInvalidVersion || 
                    err == creatures.ErrorCode.kNeedUpdate ||
                    err == creatures.ErrorCode.kHostTagIsNull )
                {
                    // All three command groups close the search popup if it is open and clear the
                    // popup's after-close action; any other command turns the popup into a restart
                    // prompt.
                    switch (received.rmi_id)
                    {   
                        // 스테이지 시작 or 처음 부터 시작
                        case (int)C2S_Command.ENTER_DUNGEON:
                        case (int)C2S_Command.kLoadLastRound:
                            {
                                // 팝업을 띄운 상태에서 이 부분에서 불림
                                SearchPopup search_popup = PopupBase.GetPopup(PopupUINo.SearchPopup).GetComponent<SearchPopup>();
                                if (search_popup.isOpen) { search_popup.ClosePopup(); }

                                GlobalSystemPopup.SetCloseAfterFunc(null);
                            } break;

                        // 친구신청 or 친구응답 or 친구요청
                        case (int)C2S_Command.RENT_FRIEND:
                        case (int)C2S_Command.ACCEPT_MATCH:
                        case (int)C2S_Command.GET_FRIENDS:
                            {
                                SearchPopup search_popup = PopupBase.GetPopup(PopupUINo.SearchPopup).GetComponent<SearchPopup>();
                                if (search_popup.isOpen) { search_popup.ClosePopup(); }

                                GlobalSystemPopup.SetCloseAfterFunc(null);
                            } break;

                        // out_room(아레나 퇴장) or ready(아레나 대전 준비 완료) or start_game(아레나 대전 시작)
                        case (int)C2S_Command.GIVE_UP:
                        case (int)C2S_Command.READY:
                        case (int)C2S_Command.LOADING_COMPLETE:
                            {
                                // 팝업을 띄운 상태에서 이 부분에서 불림
                                SearchPopup search_popup = PopupBase.GetPopup(PopupUINo.SearchPopup).GetComponent<SearchPopup>();
                                if (search_popup.isOpen) { search_popup.ClosePopup(); }

                                GlobalSystemPopup.SetCloseAfterFunc(null);
                            } break;

                        default:
                            GlobalSystemPopup.SetPopup("Title_ConnectError_Restart", "Cont_ConnectError_Restart", false);
                            GlobalSystemPopup.SetCloseAfterFunc(ReStartGame);
                            break;
                    }
                    
                }
            }

            return true;
        }


        /// <summary>
        /// Closes the links of all three handlers before destroying their objects and the dialog
        /// popup, then goes straight to the Intro scene.
        /// </summary>
        public void ReStartGame()
        {
            WaitCollider.Close();
            NetSingleton<ArenaNetHandler_Clone>.instance.DisconnectServer();
            NetSingleton<GameNetHandler_Clone>.instance.DisconnectServer();
            NetSingleton<LoginNetHandlder_Clone>.instance.DisconnectServer();

            Destroy(NetSingleton<ArenaNetHandler_Clone>.instance.gameObject);
            Destroy(NetSingleton<GameNetHandler_Clone>.instance.gameObject);
            Destroy(NetSingleton<LoginNetHandlder_Clone>.instance.gameObject);
            Destroy(MonoSingleton<DialogPopup>.instance.gameObject);

            SceneChanger.ChangeSceneDirect(SceneList.Intro);
        }


        public void QuitGame()
        {
            Application.Quit();
        }


        /// <summary>
        /// Example after a leave at t=0: OnReconnectServer runs again at about 2.5, 5 and 7.5
        /// seconds and on, as long as the popup clock is under 15. From 15 to 20 seconds nothing is
        /// retried. At 20 seconds a restart prompt opens and the loop ends.
        /// </summary>
        private void UpdateReconnectServer()
        {
            if (_isProcessReconnecting == false) return;

            _processReconnectTime = Time.time - _startReconnectTime;
            _processOpenPopupTime = Time.time - _startOpenPopupTime;

            if (_processReconnectTime >= 2.5f && _processOpenPopupTime < 15f)
            {
                OnReconnectServer();
                _startReconnectTime = Time.time;
                _processReconnectTime = 0f;
            }

            // 서버 복귀에 실패하면, 강제로 시작 화면으로 이동 
            if (_processOpenPopupTime >= 20f)
            {
                GlobalSystemPopup.OpenPopup();
                GlobalSystemPopup.SetPopup("Title_ConnectError_Restart", "Cont_ConnectError_Restart", false);
                GlobalSystemPopup.SetConfirmationFunc(ReStartGame);

                _startOpenPopupTime = Time.time;
                _processOpenPopupTime = 0f;

                _isProcessReconnecting = false;
                WaitCollider.Close();
            }

            // Checked last, so a join that completes stops the loop even in a frame where a retry
            // was just issued.
            if (_isConnecting) _isProcessReconnecting = false;
        }
        #endregion
    }
}
