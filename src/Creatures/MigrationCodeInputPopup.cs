/*
 * Moves a guest account onto this device using a serial code. OpenInputPopup initializes once,
 * clears the input and shows the popup, and the fetch button is enabled only while the code has
 * exactly nine characters. Fetching sends VERIFY_GUEST_SERIAL, and the reply shows a confirmation
 * panel with the rank and nickname and removes local chat and mail files. Confirming sends
 * CHANGE_GUEST with the returned user id and this device's id. The success reply closes the popup
 * and, once the notice is closed, starts a guest login through the LoginSceneUI passed at open.
 */
namespace Creatures
{
    using creatures;
    using System.Collections.Generic;
    using UnityEngine;

    public class MigrationCodeInputPopup : NetBehaviour
    {
        /// <summary>
        /// Child objects keyed by numeric id, matching the Parts values. Initialize replaces this
        /// dictionary.
        /// </summary>
        private Dictionary<int, GameObject> _partDic = new Dictionary<int, GameObject>();
        private UIInput _codeInput;
        private UIButton _gettingMigration;
        private UIButton _cancelInput;
        private GameObject _guestLinkPopup;
        private UIButton _confirmButton;
        private UIButton _cancelMigration;
        private UILabel _rankInfo;
        private UILabel _nickNameInfo;
        /// <summary>
        /// OnWriteCode enables fetching only at exactly 9 characters, while RequestMigrationInfo
        /// itself accepts 9 or more.
        /// </summary>
        private readonly int MigrationSerialLength = 9;
        private string _serialCode;
        /// <summary>
        /// Filled by the VERIFY_GUEST_SERIAL reply. RequestChangeMigration reads its user_id, so
        /// confirming only works after that reply has arrived.
        /// </summary>
        private Response.Guest _guestInfo;
        private LoginSceneUI _loginUI;
        private bool isInitialize;

        public void CloseGuestLinkPopup()
        {
            this._guestLinkPopup.SetActive(false);
        }

        public void CloseInputPopup()
        {
            base.gameObject.SetActive(false);
        }

        /// <summary>
        /// The isInitialize guard makes the lookups, handler registration and server connection
        /// happen on the first open only. Outer keys follow Parts and inner keys follow
        /// LinkGuestParts.
        /// </summary>
        private void Initialize()
        {
            if (this.isInitialize)
            {
                return;
            }
            this._partDic = UI.GetUIChildList<GameObject>(base.gameObject);
            this._codeInput = this._partDic[1].GetComponent<UIInput>();
            EventDelegate.Add(this._codeInput.onChange, new EventDelegate.Callback(this.OnWriteCode));
            this._gettingMigration = this._partDic[2].GetComponent<UIButton>();
            EventDelegate.Add(this._gettingMigration.onClick, new EventDelegate.Callback(this.RequestMigrationInfo));
            // The button starts disabled until OnWriteCode sees a 9-character code.
            this._gettingMigration.isEnabled = false;
            this._cancelInput = this._partDic[0x63].GetComponent<UIButton>();
            EventDelegate.Add(this._cancelInput.onClick, new EventDelegate.Callback(this.CloseInputPopup));
            this._guestLinkPopup = this._partDic[3];
            Dictionary<int, GameObject> uIChildList = UI.GetUIChildList<GameObject>(this._guestLinkPopup);
            this._confirmButton = uIChildList[1].GetComponent<UIButton>();
            EventDelegate.Add(this._confirmButton.onClick, new EventDelegate.Callback(this.RequestChangeMigration));
            this._cancelMigration = uIChildList[0x63].GetComponent<UIButton>();
            EventDelegate.Add(this._cancelMigration.onClick, new EventDelegate.Callback(this.CloseGuestLinkPopup));
            this._guestLinkPopup.SetActive(false);
            this._rankInfo = uIChildList[2].GetComponent<UILabel>();
            this._nickNameInfo = uIChildList[3].GetComponent<UILabel>();
            // Connects to the login server with no callback during the first open.
            NetSingleton<LoginNetHandlder_Clone>.instance.ConnectServer(null);
            this.isInitialize = true;
        }

        /// <summary>
        /// Runs on every input change. An 8-character code disables the button, 9 characters enable
        /// it, and 10 disable it again.
        /// </summary>
        public void OnWriteCode()
        {
            if (this._codeInput.value.Length == this.MigrationSerialLength)
            {
                this._gettingMigration.isEnabled = true;
            }
            else
            {
                this._gettingMigration.isEnabled = false;
            }
        }

        private void OnLoginBoxEnable()
        {
            this._loginUI.OnSNSLogin(Request.SnsType.GUEST);
        }

        public void OpenInputPopup(LoginSceneUI loginUI)
        {
            // Initialize must come first, because _codeInput is null until it runs.
            this.Initialize();
            this._codeInput.value = string.Empty;
            base.gameObject.SetActive(true);
            this._loginUI = loginUI;
        }

        public void RequestChangeMigration()
        {
            Request request = new Request();
            request.guest_info = new Request.Guest();
            // The account on the server is taken from the verified guest, and a freshly generated
            // device id becomes its new sns_id.
            request.guest_info.base_user_id = this._guestInfo.user_id;
            request.guest_info.sns_id = GSingleton<AccountInfo>.instance.GenerateDeviceID();
            this.SendLoginServer(C2S_Command.CHANGE_GUEST, request, new ResponseDelegate(this.ResponseChangeMigration), false);
        }

        public void RequestMigrationInfo()
        {
            this._serialCode = this._codeInput.value;
            if (this._serialCode.Length >= this.MigrationSerialLength)
            {
                Request request = new Request();
                request.guest_serial = this._serialCode;
                this.SendLoginServer(C2S_Command.VERIFY_GUEST_SERIAL, request, new ResponseDelegate(this.ResponseMigrationInfo), false);
            }
        }

        public void ResponseChangeMigration(Response msg)
        {
            this.CloseInputPopup();
            GlobalSystemPopup.OpenPopup();
            GlobalSystemPopup.SetPopup("Title_MigrationSuccess", "Cont_MigrationSuccess", false);
            // The guest login through _loginUI starts only after the player closes the success
            // notice.
            GlobalSystemPopup.SetCloseAfterFunc(new EventDelegate.Callback(this.OnLoginBoxEnable));
        }

        public void ResponseMigrationInfo(Response msg)
        {
            this._guestLinkPopup.SetActive(true);
            this._guestInfo = msg.guest_info;
            // The label is built from "Rank", "." and the rank number through Util.StringFormat.
            this._rankInfo.text = Util.StringFormat(new string[] { "Rank", ".", this._guestInfo.rank.ToString() });
            this._nickNameInfo.text = this._guestInfo.nickname.ToString();
            // Local chat and mail files are removed as soon as the guest info arrives, before the
            // player confirms.
            ChatData.RemoveFile();
            MailData.RemoveFile();
        }

        /// <summary>
        /// Keys into the confirmation panel's children, which Initialize uses as raw numbers.
        /// </summary>
        private enum LinkGuestParts
        {
            ConfirmMigration = 1,
            CancelMigration = 0x63,
            UserNickName = 3,
            UserRank = 2
        }

        private enum Parts
        {
            CodeInput = 1,
            GetMigrationInfo = 2,
            LinkGuest = 3,
            CancelInput = 0x63
        }
    }
}
