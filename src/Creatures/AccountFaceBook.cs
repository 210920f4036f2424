using creatures;
using Soomla.Profile;

namespace Creatures
{
	/// <summary>
	/// Facebook sign-in from the lobby, as in AccountLinkPopup: a finished login links the account
	/// on the game server, replaces the local game data with the linked account and restarts. The
	/// function set by SetEndCallFunc runs once the login has ended without a restart.
	/// </summary>
	public class AccountFaceBook
	{
		/// <summary>
		/// ID of the wait overlay shared by the login and logout handlers (as in AccountLinkPopup).
		/// </summary>
		private const int WaitColliderId = 0x2712;

		private EventDelegate.Callback _endCallFunc = null;
		private bool _isLogoutStarted = false;

		public bool isLogoutStarted { get { return _isLogoutStarted; } }

		public void SetEndCallFunc(EventDelegate.Callback func)
		{
			_endCallFunc = func;
		}

		public void LoginFaceBook()
		{
			ProfileEvents.OnLoginStarted += OnLoginStarted;
			ProfileEvents.OnLoginCancelled += OnLoginCancelled;
			ProfileEvents.OnLoginFinished += OnLoginFinished;
			ProfileEvents.OnLoginFailed += OnLoginFailed;
			SoomlaProfile.Login(Provider.FACEBOOK, string.Empty, null);
		}

		public void LogoutFaceBook()
		{
			ProfileEvents.OnLogoutStarted += OnLogoutStarted;
			ProfileEvents.OnLogoutFinished += OnLogoutFinished;
			ProfileEvents.OnLogoutFailed += OnLogoutFailed;
			SoomlaProfile.Logout(Provider.FACEBOOK);
		}

		private void OnLoginStarted(Provider provider, bool autoLogin, string payload)
		{
			WaitCollider.Open(WaitColliderId);
		}

		private void OnLoginCancelled(Provider provider, bool autoLogin, string payload)
		{
			WaitCollider.Close(WaitColliderId);
			EndLogin();
		}

		private void OnLoginFailed(Provider provider, string message, bool autoLogin, string payload)
		{
			WaitCollider.Close(WaitColliderId);
			GlobalSystemPopup.OpenPopup();
			GlobalSystemPopup.SetPopup("!", message, false);
			EndLogin();
		}

		/// <summary>
		/// An account already linked elsewhere is reported through ExistSnsAccount.
		/// </summary>
		private void OnLoginFinished(UserProfile userProfile, bool autoLogin, string payload)
		{
			WaitCollider.Close(WaitColliderId);
			RemoveLoginEvents();

			NetSingleton<GameNetHandler_Clone>.instance._callExistSnsAccount = ExistSnsAccount;
			GSingleton<AccountInfo>.instance.ClearAccountInfo();
			GSingleton<AccountInfo>.instance.loginProfile = userProfile;

			Request request = new Request();
			request.sns_id = userProfile.ProfileId;
			request.sns_type = Request.SnsType.FACEBOOK;
			NetSingleton<GameNetHandler_Clone>.instance.Send(C2S_Command.SNS_LOGIN, request, ResponseSNSLogin);
		}

		/// <summary>
		/// The codes 0xab and 0xa9 change nothing (as in AccountLinkPopup).
		/// </summary>
		private void ResponseSNSLogin(Response msg)
		{
			if ((msg.error_code == 0xab) || (msg.error_code == 0xa9))
			{
				EndLogin();
				return;
			}

			GAMEDATA_FILE.DeleteAllGameData();
			AccountInfo account = GSingleton<AccountInfo>.instance;
			account.WriteUserAccount(account.loginProfile.Email, account.loginProfile.ProfileId, Request.SnsType.FACEBOOK);
			LoginSceneUI.isSNSLogout = false;
			NetSingleton<GameNetHandler_Clone>.instance.ReStartGame();
		}

		private void ExistSnsAccount()
		{
			GlobalSystemPopup.OpenPopup();
			GlobalSystemPopup.SetPopup("!", "kExistSnsAccount", false);
			LogoutFaceBook();
			EndLogin();
		}

		private void OnLogoutStarted(Provider provider)
		{
			_isLogoutStarted = true;
			WaitCollider.Open(WaitColliderId);
		}

		private void OnLogoutFinished(Provider provider)
		{
			EndLogout();
		}

		private void OnLogoutFailed(Provider provider, string message)
		{
			EndLogout();
		}

		private void EndLogout()
		{
			_isLogoutStarted = false;
			WaitCollider.Close(WaitColliderId);
			ProfileEvents.OnLogoutStarted -= OnLogoutStarted;
			ProfileEvents.OnLogoutFinished -= OnLogoutFinished;
			ProfileEvents.OnLogoutFailed -= OnLogoutFailed;
		}

		private void RemoveLoginEvents()
		{
			ProfileEvents.OnLoginStarted -= OnLoginStarted;
			ProfileEvents.OnLoginCancelled -= OnLoginCancelled;
			ProfileEvents.OnLoginFinished -= OnLoginFinished;
			ProfileEvents.OnLoginFailed -= OnLoginFailed;
		}

		/// <summary>
		/// The end function runs once.
		/// </summary>
		private void EndLogin()
		{
			RemoveLoginEvents();
			if (null != _endCallFunc)
			{
				EventDelegate.Callback func = _endCallFunc;
				_endCallFunc = null;
				func();
			}
		}
	}
}
