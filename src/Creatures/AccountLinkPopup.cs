/*
 * Links the current account to a Facebook or Google profile through the Soomla profile events.
 * Opening the popup subscribes the login handlers, and for a guest account the logout handlers as
 * well. It also wires each button to OnSNSLogin with its provider; closing unsubscribes the same
 * handlers. A button press waits for a pending logout to end, then logs in, logging out of
 * Facebook first when a Facebook friend id is already stored. A finished login stores the profile
 * and sends SNS_LOGIN to the game server, and the reply wipes local game data, saves the account
 * and restarts the game unless it carries one of two listed error codes.
 */
namespace Creatures
{
    using creatures;
    using Soomla.Profile;
    using System;
    using System.Collections;
    using UnityEngine;

    public class AccountLinkPopup : PopupBase
    {
        /// <summary>
        /// Provider chosen by the last button press. OnLoginFinished and ExistSnsAccount read it,
        /// so it must be set before the SDK login completes.
        /// </summary>
        private creatures.Request.SnsType _selectedSNSType = creatures.Request.SnsType.FACEBOOK;
        /// <summary>
        /// One-shot action that OnLogoutFinished runs and then clears. It is set only when a
        /// Facebook login has to follow a Facebook logout.
        /// </summary>
        private EventDelegate.Callback _facebookLogoutFinishedCallback;
        private UIButton _loginFaceBook;
        private UIButton _loginGooglePlus;
        /// <summary>
        /// True while the logout handlers are subscribed, so ClosePopup removes only what OpenPopup
        /// added.
        /// </summary>
        private bool _isLogoutCheck;
        /// <summary>
        /// True from OnLogoutStarted until OnLogoutFinished or OnLogoutFailed. It only changes
        /// while the logout handlers are subscribed, which happens for guest accounts.
        /// </summary>
        private bool _isLogoutStarted;

        /// <summary>
        /// Reply handler for the SNS_LOGIN request sent in OnLoginFinished.
        /// </summary>
        private void AccountLinkSNSLoginCallback(Response msg)
        {
            // Any error code other than 0xab and 0xa9 takes this path; with either of those two
            // codes the popup stays open and no data is touched.
            if ((msg.error_code != 0xab) && (msg.error_code != 0xa9))
            {
                this.ClosePopup();
                // Order matters: local game data is wiped, then the linked email, profile id and
                // provider are written, and the restart comes last.
                GAMEDATA_FILE.DeleteAllGameData();
                GSingleton<AccountInfo>.instance.WriteUserAccount(GSingleton<AccountInfo>.instance.loginProfile.Email, GSingleton<AccountInfo>.instance.loginProfile.ProfileId, this._selectedSNSType);
                LoginSceneUI.isSNSLogout = false;
                NetSingleton<GameNetHandler_Clone>.instance.ReStartGame();
            }
        }

        /// <summary>
        /// Shows the kExistSnsAccount message and logs out of the provider named by
        /// _selectedSNSType. For any other type, such as GUEST, it shows the message and logs out
        /// of nothing.
        /// </summary>
        public void ExistSnsAccount()
        {
            GlobalSystemPopup.OpenPopup();
            GlobalSystemPopup.SetPopup("!", "kExistSnsAccount", false);
            if (this._selectedSNSType == creatures.Request.SnsType.FACEBOOK)
            {
                SoomlaProfile.Logout(Soomla.Profile.Provider.FACEBOOK);
            }
            else if (this._selectedSNSType == creatures.Request.SnsType.GOOGLE)
            {
                SoomlaProfile.Logout(Soomla.Profile.Provider.GOOGLE);
            }
        }

        /// <summary>
        /// Kept in _facebookLogoutFinishedCallback so that the Facebook login starts only after the
        /// preceding logout has finished.
        /// </summary>
        private void FacebookLogoutFinishedCallback()
        {
            SoomlaProfile.Login(Soomla.Profile.Provider.FACEBOOK, string.Empty, null);
        }

        public override void OnInitialize()
        {
            this._loginFaceBook = base.GetPart<UIButton>(Parts.LoginFaceBook);
            this._loginGooglePlus = base.GetPart<UIButton>(Parts.LoginGooglePlus);
        }

        private void OnLoginCancelled(Soomla.Profile.Provider provider, bool autoLogin, string payload)
        {
            // NetworkWaitNot is the key of the input-blocking wait overlay shared by all the login
            // and logout handlers.
            WaitCollider.Close((int)Colliders.NetworkWaitNot);
        }

        /// <summary>
        /// The SDK's failure message is shown to the player unchanged.
        /// </summary>
        private void OnLoginFailed(Soomla.Profile.Provider provider, string message, bool autoLogin, string payload)
        {
            WaitCollider.Close((int)Colliders.NetworkWaitNot);
            GlobalSystemPopup.OpenPopup();
            GlobalSystemPopup.SetPopup("!", message, false);
        }

        private void OnLoginFinished(UserProfile userProfile, bool autoLogin, string payload)
        {
            WaitCollider.Close((int)Colliders.NetworkWaitNot);
            // Hands ExistSnsAccount to the net handler as its _callExistSnsAccount callback before
            // the request is sent.
            NetSingleton<GameNetHandler_Clone>.instance._callExistSnsAccount = new EventDelegate.Callback(this.ExistSnsAccount);
            // Old account info is cleared before the new profile is stored. The profile id read
            // back from it becomes the request's sns_id.
            GSingleton<AccountInfo>.instance.ClearAccountInfo();
            GSingleton<AccountInfo>.instance.loginProfile = userProfile;
            string profileId = GSingleton<AccountInfo>.instance.loginProfile.ProfileId;
            Request request = new Request();
            request.sns_id = profileId;
            request.sns_type = this._selectedSNSType;
            this.SendGameServer(C2S_Command.SNS_LOGIN, request, new ResponseDelegate(this.AccountLinkSNSLoginCallback), false);
        }

        /// <summary>
        /// Only a Facebook login opens the wait overlay. The finish, fail and cancel handlers close
        /// it for every provider.
        /// </summary>
        private void OnLoginStarted(Soomla.Profile.Provider provider, bool autoLogin, string payload)
        {
            if (Soomla.Profile.Provider.FACEBOOK == provider)
            {
                WaitCollider.Open((int)Colliders.NetworkWaitNot);
            }
        }

        private void OnLogoutFailed(Soomla.Profile.Provider provider, string message)
        {
            // The flag is cleared on failure too, so a waiting OnSNSLoginCoroutine is released.
            this._isLogoutStarted = false;
            WaitCollider.Close((int)Colliders.NetworkWaitNot);
            GlobalSystemPopup.OpenPopup();
            GlobalSystemPopup.SetPopup("!", message, false);
        }

        private void OnLogoutFinished(Soomla.Profile.Provider provider)
        {
            this._isLogoutStarted = false;
            WaitCollider.Close((int)Colliders.NetworkWaitNot);
            // The pending action runs at most once, because it is set to null right after it is
            // called.
            if (this._facebookLogoutFinishedCallback != null)
            {
                this._facebookLogoutFinishedCallback();
                this._facebookLogoutFinishedCallback = null;
            }
        }

        private void OnLogoutStarted(Soomla.Profile.Provider provider)
        {
            this._isLogoutStarted = true;
            WaitCollider.Open((int)Colliders.NetworkWaitNot);
        }

        private void OnSNSLogin(creatures.Request.SnsType snsType)
        {
            base.StartCoroutine(this.OnSNSLoginCoroutine(snsType));
        }

        /// <summary>
        /// Polls _isLogoutStarted every 0.1 s and gives up after roughly 6 s (about 60 polls), then
        /// starts the login even if the logout never reported back.
        /// </summary>
        private IEnumerator OnSNSLoginCoroutine(creatures.Request.SnsType snsType)
        {
            this._selectedSNSType = snsType;
            float waitTime = 0f;
            while (this._isLogoutStarted)
            {
                yield return new WaitForSeconds(0.1f);
                waitTime += 0.1f;
                if (waitTime > 6f)
                {
                    break;
                }
            }
            if (this._selectedSNSType == creatures.Request.SnsType.FACEBOOK)
            {
                // With no stored Facebook friend id the login starts at once. Otherwise the code
                // logs out first and leaves the login to OnLogoutFinished through the stored
                // callback.
                if (string.IsNullOrEmpty(GSingleton<AccountInfo>.instance.friendFacebookId))
                {
                    SoomlaProfile.Login(Soomla.Profile.Provider.FACEBOOK, string.Empty, null);
                }
                else
                {
                    this._facebookLogoutFinishedCallback = new EventDelegate.Callback(this.FacebookLogoutFinishedCallback);
                    SoomlaProfile.Logout(Soomla.Profile.Provider.FACEBOOK);
                }
            }
            else if (this._selectedSNSType == creatures.Request.SnsType.GOOGLE)
            {
                SoomlaProfile.Login(Soomla.Profile.Provider.GOOGLE, string.Empty, null);
            }
        }

        /// <summary>
        /// Every subscription made here is undone in ClosePopup, so each open must be paired with a
        /// close.
        /// </summary>
        public override void OpenPopup(bool isIndependent)
        {
            base.OpenPopup(isIndependent);
            ProfileEvents.OnLoginStarted += new Action<Soomla.Profile.Provider, bool, string>(this.OnLoginStarted);
            ProfileEvents.OnLoginCancelled += new Action<Soomla.Profile.Provider, bool, string>(this.OnLoginCancelled);
            ProfileEvents.OnLoginFinished += new Action<UserProfile, bool, string>(this.OnLoginFinished);
            ProfileEvents.OnLoginFailed += new Action<Soomla.Profile.Provider, string, bool, string>(this.OnLoginFailed);
            // Logout events are only subscribed for guest accounts, and _isLogoutCheck records
            // that for ClosePopup.
            if (GSingleton<AccountInfo>.instance.snsType == creatures.Request.SnsType.GUEST)
            {
                this._isLogoutCheck = true;
                ProfileEvents.OnLogoutStarted += new Action<Soomla.Profile.Provider>(this.OnLogoutStarted);
                ProfileEvents.OnLogoutFinished += new Action<Soomla.Profile.Provider>(this.OnLogoutFinished);
                ProfileEvents.OnLogoutFailed += new Action<Soomla.Profile.Provider, string>(this.OnLogoutFailed);
            }
            // Clearing before Add keeps a reopened popup from stacking a second handler on each
            // button.
            this._loginFaceBook.onClick.Clear();
            // NGUI binds OnSNSLogin by name, and the delegate's first parameter is fixed to the
            // provider this button stands for.
            EventDelegate delegate2 = new EventDelegate(this, "OnSNSLogin");
            delegate2.parameters[0].value = creatures.Request.SnsType.FACEBOOK;
            EventDelegate.Add(this._loginFaceBook.onClick, delegate2);
            this._loginGooglePlus.onClick.Clear();
            EventDelegate delegate3 = new EventDelegate(this, "OnSNSLogin");
            delegate3.parameters[0].value = creatures.Request.SnsType.GOOGLE;
            EventDelegate.Add(this._loginGooglePlus.onClick, delegate3);
            // The provider already linked to the account loses its click handler and shows its
            // disabled sprite.
            if (GSingleton<AccountInfo>.instance.snsType == creatures.Request.SnsType.FACEBOOK)
            {
                this._loginFaceBook.onClick.Clear();
                this._loginFaceBook.GetComponent<UISprite>().spriteName = "btn_facebook_disabled";
            }
            else if (GSingleton<AccountInfo>.instance.snsType == creatures.Request.SnsType.GOOGLE)
            {
                this._loginGooglePlus.onClick.Clear();
                this._loginGooglePlus.GetComponent<UISprite>().spriteName = "btn_google_disabled";
            }
        }

        public override void ClosePopup()
        {
            base.ClosePopup();
            // Removing a new delegate built from the same instance method matches the one added in
            // OpenPopup.
            ProfileEvents.OnLoginStarted -= new Action<Soomla.Profile.Provider, bool, string>(this.OnLoginStarted);
            ProfileEvents.OnLoginCancelled -= new Action<Soomla.Profile.Provider, bool, string>(this.OnLoginCancelled);
            ProfileEvents.OnLoginFinished -= new Action<UserProfile, bool, string>(this.OnLoginFinished);
            ProfileEvents.OnLoginFailed -= new Action<Soomla.Profile.Provider, string, bool, string>(this.OnLoginFailed);
            if (this._isLogoutCheck)
            {
                this._isLogoutCheck = false;
                ProfileEvents.OnLogoutStarted -= new Action<Soomla.Profile.Provider>(this.OnLogoutStarted);
                ProfileEvents.OnLogoutFinished -= new Action<Soomla.Profile.Provider>(this.OnLogoutFinished);
                ProfileEvents.OnLogoutFailed -= new Action<Soomla.Profile.Provider, string>(this.OnLogoutFailed);
            }
        }

        /// <summary>
        /// Child ids passed to GetPart in OnInitialize.
        /// </summary>
        private enum Parts
        {
            LoginFaceBook = 10,
            LoginGooglePlus = 11
        }
    }
}
