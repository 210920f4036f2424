/*
 * Connects to the login server using the address configured in CreaturesConfig. The login phase
 * does one of two things. It creates an account and then logs in, or it logs in directly; both
 * send account details from AccountInfo. _isCreateAccount, set by ConnectWithCreateAccount,
 * selects the account-creation path once and is then cleared. Replies are checked for maintenance
 * notices, a successful SERVER_LOGIN, and a version-update error, which opens a popup linking to
 * the market URL the server sent.
 */
using UnityEngine;
using creatures;

namespace Creatures
{
    /// <summary>
    /// Wrapper whose private constructor leaves access to
    /// NetSingleton&lt;LoginNetHandlder_Clone&gt;.instance.
    /// </summary>
    public class LoginNetHandlder : NetSingleton<LoginNetHandlder_Clone>
    {
        private LoginNetHandlder()
        {
        }
    }

    public sealed class LoginNetHandlder_Clone : NetHandler
    {
        /// <summary>
        /// One-shot choice between creating an account and logging in when the login phase runs.
        /// </summary>
        private bool _isCreateAccount = false;

        private LoginNetHandlder_Clone()
        {
            // The login server IP and port come from CreaturesConfig rather than from a server
            // reply.
            _serverInfo = new Response.ServerInfo();
            _serverInfo.server_ip = CreaturesConfig._loginServerIP;
            _serverInfo.server_port = CreaturesConfig._loginServerPort;
        }

        protected override void OnInitialize()
        {
            _netHandlerType = NetHandlerType.Login;
        }

        protected override void OnLoginServer(ResponseDelegate loginCallBack)
        {
            // The flag is cleared right after CreateAccount sends, so the next login phase logs in
            // directly.
            if (_isCreateAccount)
            {
                CreateAccount(loginCallBack);
                _isCreateAccount = false;
            }
            else
            {
				// Without the flag, Login runs only when a callback is given. Login itself always
				// answers through _serverLoginResponse.
				if (loginCallBack != null)
					Login();
            }
        }

        protected override bool OnChildProcessReceivedMessage(int rmiID, Response msg)
        {
            switch (rmiID)
            {
                #region IGCommand.RMI_CALLBACKINDEX.LOGIN RMI
                case (int)S2C_Command.SERVER_NOTICE:
                    // Only maintenance notices are shown here; other notice types are ignored.
                    for (int loop = 0; loop < msg.server_notice.Count; ++loop)
                    {
                        Response.ServerNotice notice = msg.server_notice[loop];

                        if (notice.notice_type == Response.ServerNotice.NoticeType.MAINTENANCE)
                        {
                            string contents = notice.content;
                            if (notice.remain_time > 0)
                                contents = Util.StringFormat(notice.content, "\n", Util.GetLocalizeText("Cont_CloseServer03", notice.remain_time));

                            InstancePopup.OpenAndSetPopup(contents, 3.0f);
                        }
                    }
                    return true;
                case (int)S2C_Command.SERVER_LOGIN:
                    if (msg.error_code == 0)
                    {
                        _isServerLogin = true;
                    }
                    // Uses break instead of return, so a SERVER_LOGIN reply still goes through the
                    // version check below.
                    break;
                #endregion
            }

            //	버젼 갱신 필요
            if (msg.error_code == (int)ErrorCodeDefine.ERROR_CODE_UPDATE_VERSION)
            {
                // Any reply not returned above that carries the version-update error stores
                // url_info first, so OpenMarketLink opens it once the popup is confirmed.
                CreaturesConfig._marketURL = msg.url_info;

                GlobalSystemPopup.OpenPopup();
                GlobalSystemPopup.SetPopup("Title_VersionUpdate", "Cont_VersionUpdate", false);
                GlobalSystemPopup.SetConfirmationFunc(OpenMarketLink);

                return true;
            }

            return false;
        }

        protected override void OnReconnectServer()
        {
            WaitCollider.Open();
            DisconnectServer();

            // Reconnects with _serverLoginResponse as the callback.
            ConnectServer(_serverLoginResponse);
        }

        #region Link Create Account Methods
        public void ConnectWithCreateAccount(ResponseDelegate createCallBack)
        {
            // The flag must be set before ConnectServer so the following login phase takes the
            // account-creation path.
            _isCreateAccount = true;

            ConnectServer(createCallBack);
        }

        private void CreateAccount(ResponseDelegate createCallBack)
        {
            Request req = new Request();

            req.account_info = new Request.Account();
            req.account_info.email = GSingleton<AccountInfo>.instance.email;
            req.account_info.sns_id = GSingleton<AccountInfo>.instance.mySnsID.ToString();
            req.account_info.sns_type = GSingleton<AccountInfo>.instance.snsType;

            // CREATE_USER is answered by ResponseCreateAccount, which then calls Login.
            Send(C2S_Command.CREATE_USER, req, new ResponseDelegate(ResponseCreateAccount), true);
        }

        public void ResponseCreateAccount(Response msg)
        {
            Login();
        }
        #endregion

        protected override void OnLeaveServerCallback()
        {
        }

        #region Login Methods
        public void Login()
        {
            Request req = new Request();

            req.version = CreaturesConfig._protocolVersion;
            req.account_info = new Request.Account();
            req.account_info.email = GSingleton<AccountInfo>.instance.email;
            req.account_info.sns_id = GSingleton<AccountInfo>.instance.mySnsID.ToString();
            req.account_info.sns_type = GSingleton<AccountInfo>.instance.snsType;
            req.account_info.device_model = SystemInfo.deviceModel;
            // The store code is fixed to GOOGLE whatever the device.
            req.account_info.store_code = StoreCode.GOOGLE;

            Send(C2S_Command.LOGIN, req, _serverLoginResponse, true);
        }

        #endregion

        private void ChangeLoginScene()
        {
            Application.LoadLevel(0);
        }

        private void OpenMarketLink()
        {
            Application.OpenURL(CreaturesConfig._marketURL);
        }
    }
}
