/*
 * Runs the login screen. Awake wires the login buttons and the migration popup, starts the
 * optional Soomla store and profile plugins, and, unless the player has just come back from an SNS
 * logout, gives ReadyToLogin to a wait helper so a stored account can log in automatically.
 * Buttons and auto-login go through OnSNSLogin. Guest, test-ID and SNS results end in
 * ConnectLoginServer, either directly or after a popup offering to continue a saved dungeon. The
 * login server's reply leads either to the game server, whose reply fills the package popup lists
 * and opens the Contents scene, or to the terms page and the tutorial for a user without data.
 * Profile event handlers are attached before each login and removed on cancel, failure, tutorial
 * or game login.
 */
using System;
using UnityEngine;
using System.IO;
using System.Collections.Generic;

using CyviVikAPI.Models;

using creatures;
using Soomla;
using Soomla.Store;
using Soomla.Profile;



namespace Creatures
{
	public class LoginSceneUI : NetBehaviour 
	{
		/// <summary>
		/// The values are keys into _partsList, the dictionary built by UI.GetUIChildList. Each
		/// must match a key that call produces for this object's children: FacebookLogin is 1 and
		/// the rest follow as 2 to 5.
		/// </summary>
		public enum Parts
		{
			FacebookLogin = 1,
			GoogleLogin,
			GuestLogin,
			Migration,
			MigrationInputPopup,
		}
		GameObject _waitReadyToLogin = null;
		WaitReadyToLogin _waitReadyToLoginScript = null;
		Dictionary<int, GameObject> _partsList;	
		
		UIButton _facebookLogIn;
		UIButton _googleLogin;
		UIButton _guestLogin;
		UIButton _migration;

		WebViewPopup _webviewPopup = null;
		/// <summary>
		/// Static, so it survives reloads of this scene. It turns true when the market item refresh
		/// finishes, when billing is reported unsupported, or in Start when the store is disabled.
		/// InitializeSoomlaStore checks it so the store is only initialised once.
		/// </summary>
		private static bool _isInitializedSoomlaStore = false;	
		public static bool isInitializedSoomlaStore
		{
			get
			{
				return _isInitializedSoomlaStore;
			}
			set
			{
				_isInitializedSoomlaStore = value;
			}
		}

		/// <summary>
		/// Static like the store flag. It turns true in OnSoomlaProfileInitialized, or in Start
		/// when the profile plugin is disabled, and it stops InitializeSoomlaProfile from
		/// subscribing and initialising a second time.
		/// </summary>
		private static bool _isInitializedSoomlaProfile = false;
		public static bool isInitializedSoomlaProfile
		{
			get
			{
				return _isInitializedSoomlaProfile;
			}
			set
			{
				_isInitializedSoomlaProfile = value;
			}
		}
		
		/// <summary>
		/// When true, Awake skips the wait helper, Start shows the screen at once, and ReadyToLogin
		/// reports true without trying an auto-login.
		/// </summary>
		private static bool _isSNSLogout = false;	// sns에서 logout 하고 돌아왔는지
		public static bool isSNSLogout
		{
			get
			{
				return _isSNSLogout;
			}
			set
			{
				_isSNSLogout = value;
			}
		}
		
		private bool _isCreateUser = false;
		MigrationCodeInputPopup		_inputPopup;
		
		/// <summary>
		/// Initialize must run first because it builds _partsList and the button hooks.
		/// ReadyToLogin is handed to WaitReadyToLogin as its callback rather than called here.
		/// </summary>
		void Awake()
		{
			Initialize();

			InitializeSoomlaStore();
			InitializeSoomlaProfile();
			InitializeAppsFlyer();
			
			if(!_isSNSLogout)
			{
				//Wait 오브젝트
				_waitReadyToLogin = transform.parent.FindChild("WaitReadyToLogin").gameObject;
				_waitReadyToLoginScript = _waitReadyToLogin.GetComponent<WaitReadyToLogin>();
				
				_waitReadyToLoginScript.StartWaitReadyToLogin( new WaitReadyToLogin.ReadyToLogin(ReadyToLogin) );
			}
		}
		
		/// <summary>
		/// The screen starts hidden unless the player came back from an SNS logout. When a plugin
		/// is disabled in CreaturesConfig, its public flag is forced true so it reads as ready.
		/// </summary>
		void Start()
		{
			if(_isSNSLogout)
			{
				gameObject.SetActive(true);	
			}
				
			else 
			{
				gameObject.SetActive(false);
			}

			IGAWorks.AdBrix_FTUE("Title");
			
			if(!CreaturesConfig._enableSoomlaProfile)
				_isInitializedSoomlaProfile = true;
			
			if(!CreaturesConfig._enableSoomlaStore)
				_isInitializedSoomlaStore = true;
		}
		
		public void Initialize()
		{
			GSingleton<StorageUser>.instance.InitUserData();
			GSingleton<StorageUser>.instance.isDoLogin = true;
			
			_partsList = UI.GetUIChildList<GameObject>(gameObject);
			
			_facebookLogIn = _partsList[(int)Parts.FacebookLogin].GetComponent<UIButton>();
			// NGUI resolves the EventDelegate by the method name "SelectLogin", and parameters[0]
			// carries the SnsType bound for each button. Renaming SelectLogin or changing its
			// parameter breaks all three buttons.
			EventDelegate thisEventDelegate = new EventDelegate(this, "SelectLogin");
			thisEventDelegate.parameters[0].value = Request.SnsType.FACEBOOK;
			EventDelegate.Add(_facebookLogIn.onClick, thisEventDelegate);
			
			_googleLogin = _partsList[(int)Parts.GoogleLogin].GetComponent<UIButton>();
			EventDelegate thisEventDelegate2 = new EventDelegate(this, "SelectLogin");			
			thisEventDelegate2.parameters[0].value = Request.SnsType.GOOGLE;
			EventDelegate.Add(_googleLogin.onClick, thisEventDelegate2);			
	
			_guestLogin = _partsList[(int)Parts.GuestLogin].GetComponent<UIButton>();
			EventDelegate thisEventDelegate3 = new EventDelegate(this, "SelectLogin");
			thisEventDelegate3.parameters[0].value = Request.SnsType.GUEST;
			EventDelegate.Add(_guestLogin.onClick, thisEventDelegate3);
			
			_migration = _partsList[(int)Parts.Migration].GetComponent<UIButton>();
			EventDelegate thisEventDelegate4 = new EventDelegate(this, "OpenMigration");
			EventDelegate.Add(_migration.onClick, thisEventDelegate4);
			
			_inputPopup = _partsList[(int)Parts.MigrationInputPopup].GetComponent<MigrationCodeInputPopup>();
			// It is hidden at start. LoginBySoomlaProfile checks its activeSelf so the guest
			// confirmation popup is not opened over it.
			_inputPopup.gameObject.SetActive(false);
			
			//Pop-Up
			GameObject uiRoot = GameObject.Find("UI Root");
			_webviewPopup = uiRoot.transform.FindChild("WebViewPopup").GetComponent<WebViewPopup>();
			_testIDInputPopup = transform.parent.FindChild("TestIDInputPopup").GetComponent<InputPopup>();
		}

		/// <summary>
		/// Returns early when the store is disabled or already initialised. Purchase events go to
		/// PurchaseManager, while lifecycle events come here; OnBillingNotSupported is handled by
		/// both. All handlers are attached before SoomlaStore.Initialize so events raised during
		/// initialisation reach them.
		/// </summary>
		void InitializeSoomlaStore()
		{
			if(!CreaturesConfig._enableSoomlaStore)
				return;
			
			if(_isInitializedSoomlaStore)
				return;
			
			Util.DebugUI("-------------------->>> InitializeSoomlaStore() : " + _isInitializedSoomlaStore);
			
			StoreEvents.OnMarketPurchaseStarted += GSingleton<PurchaseManager>.instance.OnMarketPurchaseStarted;
			StoreEvents.OnItemPurchased += GSingleton<PurchaseManager>.instance.OnItemPurchased;
			StoreEvents.OnMarketPurchase += GSingleton<PurchaseManager>.instance.OnMarketPurchase;
			StoreEvents.OnMarketPurchaseCancelled += GSingleton<PurchaseManager>.instance.OnMarketPurchaseCancelled;
			StoreEvents.OnBillingNotSupported += GSingleton<PurchaseManager>.instance.OnBillingNotSupported;
			
			StoreEvents.OnSoomlaStoreInitialized += OnSoomlaStoreInitialized;
			StoreEvents.OnMarketItemsRefreshStarted += OnMarketItemsRefreshStarted;
			StoreEvents.OnMarketItemsRefreshFinished += OnMarketItemsRefreshFinished;
			StoreEvents.OnBillingSupported += OnBillingSupported;
			StoreEvents.OnBillingNotSupported += OnBillingNotSupported;
			
			SoomlaStore.Initialize(new StoreAssetsImplementation ());
		}
		
		/// <summary>
		/// Subscribes to the profile-initialised event before calling SoomlaProfile.Initialize, for
		/// the same reason as the store.
		/// </summary>
		void InitializeSoomlaProfile()
		{
			if(!CreaturesConfig._enableSoomlaProfile)
				return;
			
			if(_isInitializedSoomlaProfile)
				return;
			
			Util.DebugUI("-------------------->>> InitializeSoomlaProfile() : " + _isInitializedSoomlaProfile);
			
			ProfileEvents.OnSoomlaProfileInitialized += OnSoomlaProfileInitialized;
			
			SoomlaProfile.Initialize();
		}
		
		private void InitializeAppsFlyer()
		{
			// AppsFlyer is set up and the app launch tracked only when the service nation is TWN.
			if(CreaturesConfig._serviceNation != ServiceNation.TWN)
				return;
				
			AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
            AppsFlyer.setAppID("YOUR_APP_ID");
            AppsFlyer.setCollectIMEI(false);
            AppsFlyer.setCollectAndroidID(false);
            AppsFlyer.trackAppLaunch();
		}
		
		/// <summary>
		/// Returns true when the login buttons should be offered: after an SNS logout, or when no
		/// stored account loads. When an account loads, AutoLogin starts and the result stays
		/// false. For example, a stored GOOGLE account calls OnSNSLogin(GOOGLE) and returns false.
		/// </summary>
		bool ReadyToLogin()
		{
			bool result = false;

			if (_isSNSLogout == true)
			{
				result = true;
			}
			else
			{
				if(GSingleton<AccountInfo>.instance.LoadUserAccount())
				{
					AutoLogin();
				}
				else
				{
					result = true;
				}			
			}
			
			return result;
		}

		// 자동 로그인
		public void AutoLogin()
		{
			Util.DebugUI("-------------------->>> AutoLogin()");
			// An auto-login reuses the stored account, so there is nothing new to save.
			// SelectLogin sets this flag to true because a fresh choice must be stored.
			GSingleton<AccountInfo>.instance.isNeedSaveAccountInfo = false;
			
			OnSNSLogin(GSingleton<AccountInfo>.instance.snsType);
		}
		
		// 계정 선택 후 로그인
		public void SelectLogin(Request.SnsType snsType)
		{
			Util.DebugUI("-------------------->>> SelectLogin()");
			GSingleton<AccountInfo>.instance.isNeedSaveAccountInfo = true;

			OnSNSLogin(snsType);
		}

		void OpenMigration()
		{
			_inputPopup.OpenInputPopup(this);	
		}
		
		void OnContinuePopup()
		{
			// Runs only when an SNS ID is loaded. Confirming keeps the saved dungeon, while
			// cancelling deletes the save files first; both paths then connect to the login
			// server.
			if(string.IsNullOrEmpty(GSingleton<AccountInfo>.instance.mySnsID))
			{
				return;
			}

			GlobalSystemPopup.OpenPopup();
			GlobalSystemPopup.SetPopup("Title_ContinueDungeon", "Cont_ContinueDungeon", true);
			GlobalSystemPopup.SetConfirmationFunc(ConnectLoginServer);
			GlobalSystemPopup.SetCancelFunc(OnDeleteSaveFile);
		}
		
		void ConnectLoginServer()
		{
			Util.DebugUI("-------------------->>> ConnectLoginServer()");
			
			// ResponseLoginServerLogin receives the reply and carries the flow on.
			NetSingleton<LoginNetHandlder_Clone>.instance.ConnectServer(ResponseLoginServerLogin);
		}
		
		void OnDeleteSaveFile()
		{
			GameProcessData.DeleteSaveFile();
			CreatureProcessData.DeleteSaveFile();
			GSingleton<StorageDungeon>.instance.IsHaveSaveData();
			
			ConnectLoginServer();
		}

		public void OnEmailID()
		{

		}
		
		public void OnPassword()
		{

		}

		/// <summary>
		/// Recorded by OnSNSLogin and read by LoginBySoomlaProfile, LogoutFinishedCallback,
		/// CallBackSnsLogin and ResponseLoginServerLogin to choose their provider branch.
		/// </summary>
		private Request.SnsType _selectedSNSType = Request.SnsType.FACEBOOK;
		public void OnSNSLogin(Request.SnsType snsType)
		{
			_selectedSNSType = snsType;

			Util.DebugUI("-------------------->>> OnSNSLogin() : snsType = " + _selectedSNSType );
			
			// Google keeps the screen visible until its login finishes (OnLoginFinished hides it).
			if(_selectedSNSType != Request.SnsType.GOOGLE)
				this.gameObject.SetActive(false);
			
			// Removing before adding keeps each handler registered once, even when OnSNSLogin runs
			// again after a cancelled attempt.
			CancelProfileEventsDelegate();
			AddProfileEventDelegate();
			
			if(CreaturesConfig._enableSoomlaProfile)
				LoginBySoomlaProfile();
		}
		
		void LoginBySoomlaProfile()
		{
			Util.DebugUI("-------------------->>> LoginBySoomlaProfile()" );
			
			// If Facebook is already logged in, the stored profile is taken and contacts are
			// fetched, and OnGetContactsFinished continues to CallBackSnsLogin. Otherwise Login is
			// called, and OnLoginFinished continues the flow.
			if(_selectedSNSType == Request.SnsType.FACEBOOK)
			{
				if(SoomlaProfile.IsLoggedIn(Provider.FACEBOOK))
				{
					GSingleton<AccountInfo>.instance.loginProfile = SoomlaProfile.GetStoredUserProfile(Provider.FACEBOOK);
					SoomlaProfile.GetContacts(Provider.FACEBOOK, true);
				}
				else
				{
					SoomlaProfile.Login(Provider.FACEBOOK);
				}
			}
			
			else if(_selectedSNSType == Request.SnsType.GOOGLE)
			{
				SoomlaProfile.Login(Provider.GOOGLE);
			}
						
			else if(_selectedSNSType == Request.SnsType.GUEST)
			{
				// A guest with a stored account goes straight to LoginGuest. A new guest must
				// confirm first, and cancelling shows the screen again.
				if(GSingleton<AccountInfo>.instance.LoadUserAccount())
				{
					LoginGuest();
				}
				else
				{
					if(!_inputPopup.gameObject.activeSelf)
					{
						GlobalSystemPopup.OpenPopup();
						GlobalSystemPopup.SetPopup("Title_GuestLogin", "Cont_GuestLogin", true);
						GlobalSystemPopup.SetConfirmationFunc(LoginGuest);
						GlobalSystemPopup.SetCancelFunc(CancelLoginGuest);
					}
				}
			}
		}
		
		/// <summary>
		/// When set, OnLogoutFinished calls it. LogoutFinishedCallback logs in again with the
		/// selected provider and then clears the field, so it runs once per logout.
		/// </summary>
		EventDelegate.Callback _LogoutFinishedCallback;
		void LogoutFinishedCallback()
		{
			if(_selectedSNSType == Request.SnsType.FACEBOOK)
			{
				SoomlaProfile.Login(Provider.FACEBOOK);
			}
			
			else if(_selectedSNSType == Request.SnsType.GOOGLE)
			{
				SoomlaProfile.Login(Provider.GOOGLE);
			}
			
			_LogoutFinishedCallback = null;
		}
		
		void LoginGuest()
		{
			// Invoke calls OnContinuePopup by name after 0.5 s, so renaming that method breaks
			// this path without a compile error.
			GSingleton<AccountInfo>.instance.GenerateDeviceID();
			
			if(GSingleton<StorageDungeon>.instance.IsHaveSaveData())
			{
				Invoke("OnContinuePopup", 0.5f);
			}
			else
			{
				ConnectLoginServer();
			}
		}
		
		void CancelLoginGuest()
		{
			// OnSNSLogin hid the screen for guests, so a declined guest login has to bring it
			// back.
			if(!this.gameObject.activeSelf)
			{
				this.gameObject.SetActive(true);
			}
		}

		#region Soomla
		void OnSoomlaProfileInitialized()
		{
			Util.DebugUI("#################### OnSoomlaProfileInitialized()");
						
			_isInitializedSoomlaProfile = true;
			
			//컨텀 정보
			if(FB.IsInitialized) 
				FB.ActivateApp();
		}
		
		void OnSoomlaStoreInitialized()
		{
			Util.DebugUI("#################### OnSoomlaStoreInitialized()");
		}
		
		void OnBillingSupported()
		{
			Util.DebugUI("#################### OnBillingSupported()");
		}
		
		void OnBillingNotSupported()
		{
			Util.DebugUI("#################### OnBillingNotSupported()");
			
			// Unsupported billing still counts as initialised, so anything reading the flag is not
			// left waiting.
			_isInitializedSoomlaStore = true;
		}
		
		void OnMarketItemsRefreshStarted()
		{
			Util.DebugUI("#################### OnMarketItemsRefreshStarted()");
		}
		
		void OnMarketItemsRefreshFinished(List<MarketItem> items)
		{
			Util.DebugUI("#################### OnMarketItemsRefreshFinished()");
			
			// The market currency code comes from the first item. An empty list leaves the
			// previous code in place, but the store is still marked initialised.
			if(items.Count > 0)
			{
				CreaturesConfig._marketCurrencyCode = items[0].MarketCurrencyCode;
				Util.DebugUI("=====================> MarketCurrencyCode : " + items[0].MarketCurrencyCode);
			}
			
			_isInitializedSoomlaStore = true;
		}
		
		void OnLoginStarted(Provider provider, bool autoLogin, string payload)
		{
			// Every login handler ignores automatic logins, so only logins started from this
			// screen change the UI.
			if(autoLogin)
				return;
			
			Util.DebugUI("#################### OnLoginStarted()");

			// The wait collider is opened only for Facebook. For Google the screen stays visible
			// until OnLoginFinished hides it.
			if(Provider.FACEBOOK == provider)
				WaitCollider.Open((int)Colliders.NetworkWaitNot);
		}
		
		void OnLoginCancelled(Provider provider, bool autoLogin, string payload)
		{
			if(autoLogin)
				return;
			
			Util.DebugUI("#################### OnLoginCancelled()");
			
			// The screen and collider are restored, and the handlers are dropped. The next button
			// press re-adds them through OnSNSLogin.
			WaitCollider.Close((int)Colliders.NetworkWaitNot);
			this.gameObject.SetActive(true);
			CancelProfileEventsDelegate();
		}
		
		void OnLoginFinished(UserProfile userProfile, bool autoLogin, string payload)
		{
			if(autoLogin)
				return;
			
			Util.DebugUI("#################### OnLoginFinished()");
						
			WaitCollider.Close((int)Colliders.NetworkWaitNot);
			// This hide also covers Google, whose screen OnSNSLogin left visible.
			this.gameObject.SetActive(false);
			GSingleton<AccountInfo>.instance.loginProfile = userProfile;
			
			Util.DebugUI("ProfileId : " + userProfile.ProfileId);
			
			CallBackSnsLogin();
		}
		
		void OnLoginFailed(Provider provider, string message, bool autoLogin, string payload)
		{
			if(autoLogin)
				return;
			
			Util.DebugUI("#################### OnLoginFailed()");
			
			WaitCollider.Close((int)Colliders.NetworkWaitNot);
			this.gameObject.SetActive(true);
			CancelProfileEventsDelegate();
		}
		
		void OnLogoutFailed(Provider provider, string payload)
		{
			Util.DebugUI("#################### OnLogoutFailed()");
			
			// Logout is retried with the same provider, and the handlers are removed, so events
			// from that retry reach no handler here.
			SoomlaProfile.Logout(provider);
						
			CancelProfileEventsDelegate();
		}
		
		void OnLogoutFinished(Provider provider)
		{
			Util.DebugUI("#################### OnLogoutFinished()");
			
			if(_LogoutFinishedCallback != null)
				_LogoutFinishedCallback();

		}
			
		void OnLogoutStarted(Provider provider)
		{
			Util.DebugUI("#################### OnLogoutStarted()");
		}
		
		void OnGetContactsStarted(Provider provider, bool fromStart, string payload)
		{
			Util.DebugUI("#################### OnGetContactsStarted()");

			// The collider stays open until contacts finish or fail.
			WaitCollider.Open((int)Colliders.NetworkWaitNot);
		}
		
		void OnGetContactsFinished(Provider provider, SocialPageData<UserProfile> contactsData, string payload)
		{
			Util.DebugUI("#################### OnGetContactsFinished()");
			
			WaitCollider.Close((int)Colliders.NetworkWaitNot);
			
			CallBackSnsLogin();
		}  
		
		void OnGetContactsFailed(Provider provider, string message, bool fromStart, string payload)
		{
			Util.DebugUI("#################### OnGetContactsFailed()");
			
			WaitCollider.Close((int)Colliders.NetworkWaitNot);
			
			CancelProfileEventsDelegate();
		}
		
		public void CallBackSnsLogin()
		{
			// For Facebook this profile is the stored one or the one from OnLoginFinished; for
			// Google it comes from OnLoginFinished.
			UserProfile profile = GSingleton<AccountInfo>.instance.loginProfile;
			
			if(_selectedSNSType == Request.SnsType.FACEBOOK)
			{
				GSingleton<AccountInfo>.instance.SetUserAccount(profile.Email, profile.ProfileId, _selectedSNSType);
				MonoSingleton<ServiceModuleForDranoNex>.instance.SendFBConnectEventRestAPI();
			}
			
			else if(_selectedSNSType == Request.SnsType.GOOGLE)
			{
				GSingleton<AccountInfo>.instance.SetUserAccount(profile.Email, profile.ProfileId, _selectedSNSType);
			}
						
			else if(_selectedSNSType == Request.SnsType.GUEST)
			{
				// device id
				string deviceID = GSingleton<AccountInfo>.instance.GenerateDeviceID();
				
				// Guests are stored with the literal string "null" as the email and the device ID
				// as the account ID.
				GSingleton<AccountInfo>.instance.SetUserAccount("null", deviceID, Request.SnsType.GUEST);
			}
						
			// Unlike LoginGuest, this opens the continue popup immediately, without a delay.
			if(GSingleton<StorageDungeon>.instance.IsHaveSaveData())
			{
				OnContinuePopup();
			}
			else
			{
				ConnectLoginServer();
			}
		}
		
		public void RunTutorial()
		{
			// The tutorial starts in the default region from TableInitData for key 1, at that
			// region's start dungeon, with a freshly composed random area list. The Prologue scene
			// then moves on to the Tutorial scene when tapped.
			SceneChanger.nextScene = SceneList.Prologue;	
			StorageDungeon storageDungeonInstance = GSingleton<StorageDungeon>.instance;
			storageDungeonInstance.currentRegionNo = TableInitData.GetTutorialDefaultRegionNo(1);
			storageDungeonInstance.currentDungeonNo = TableRegion.GetStartDungeonNo(GSingleton<StorageDungeon>.instance.currentRegionNo);
			storageDungeonInstance.currentAreaList.Clear(); 
			storageDungeonInstance.currentAreaList = TableDungeon.ComposeRandomArea(storageDungeonInstance.currentDungeonNo);
			
			// 채팅, 우편 리스트 삭제
			ChatData.RemoveFile();
			MailData.RemoveFile();
			
			// The handlers are removed before the scene changes, so profile events no longer call
			// into this object.
			CancelProfileEventsDelegate();
			SceneChanger.ChangeSceneDirect(SceneList.Prologue);
		}
		
		private void ResponseLoginServerLogin(Response msg)
		{
			Util.DebugUI("-------------------->>> ResponseLogin : USER ID = " + msg.server_info.user_id);
			Util.DebugUI("-------------------->>> ResponseLogin : LOGIN SERVER IP = " + msg.server_info.server_ip);
			
			// The user ID and server info are stored before the login server connection is closed,
			// because the game server connection depends on them.
			GSingleton<StorageUser>.instance.userId = msg.server_info.user_id;
			
			NetSingleton<GameNetHandler_Clone>.instance.SetServerInfo(msg.server_info);
			NetSingleton<LoginNetHandlder_Clone>.instance.DisconnectServer();
			
			//OneDeyNotice URL 리스트 갱신을 위해서 한번 비운다.
			WebViewPopupList.LoadOneDayUrlList();
			// The notice URL list is cleared and refilled in the order the server sent it.
			CreaturesConfig._noticeUrlList.Clear();
			for (int i = 0; i < msg.server_notice.Count; i++)
			{
				CreaturesConfig._noticeUrlList.Add(msg.server_notice[i].url);
			}
			
			if(_selectedSNSType == Request.SnsType.FACEBOOK)
			{
				MonoSingleton<ServiceModuleForDranoNex>.instance.SendFBConnectEventRestAPI();
			}
			
			MonoSingleton<ServiceModuleForDranoNex>.instance.SendAccessEventRestAPI();
			MonoSingleton<ServiceModuleForDranoNex>.instance.RegisterPushNotfyDeviceToken();
			MonoSingleton<ServiceModuleForDranoNex>.instance.SendLoginEventForAppsFlyer();
			
			IGAWorks.AdBrix_SetUserId(msg.server_info.user_id.ToString());
			
			// Each option is on only when the server sends 1; any other value turns it off. A null
			// option_view leaves the previous settings unchanged.
			if(msg.option_view != null) // 1.7x이상에서만 호환되는 구버전에서는 NULL일 수 있다.
			{
				GSingleton<StorageGameOption>.instance.isOnOffOptionAccount = ( msg.option_view.option_view == 1 ? true : false );
				GSingleton<StorageGameOption>.instance.isOnOffOptionInfo = ( msg.option_view.info_view == 1 ? true : false );
				GSingleton<StorageGameOption>.instance.isOnOffTermsPopup = ( msg.option_view.provision_view == 1 ? true : false );
				GSingleton<StorageGameOption>.instance.isOnOffEventPopup = ( msg.option_view.popup_view == 1 ? true : false );
			}
			
			// A user with existing data goes to the game server. A new user sees the terms page,
			// when enabled, and then the tutorial popup; otherwise the tutorial starts at once.
			if(msg.server_info.has_user_info)
			{
				NetSingleton<GameNetHandler_Clone>.instance.ConnectServer(ResponseGameServerLogin);
			}
			else
			{
				if(_webviewPopup != null)
				{
					if(GSingleton<StorageGameOption>.instance.isOnOffTermsPopup)
						_webviewPopup.OpenTermsPage(OpenRunTutorialPopup);
					else
						RunTutorial();
					
				}
			}
		}

		private void ResponseGameServerLogin(Response msg)
		{
			string model = SystemInfo.deviceModel;

			CancelProfileEventsDelegate();
			
			// An entry with last_purchased_time 0 has never been bought and is always listed.
			// Otherwise that value is read as DateTime ticks and checked against its period, and a
			// failed check skips the entry with continue. For example, under EVERYDAY a purchase
			// made today is skipped, and under EVERYMONTH an entry is skipped when its month
			// number equals the current month.
			for (int n = 0; n < msg.popup_item_list.Count; n++)
			{
				// 처음 구매가 아니면
				if (0 < msg.popup_item_list[n].last_purchased_time)
				{
					System.DateTime lastPurchasedTime = new System.DateTime(msg.popup_item_list[n].last_purchased_time);
					switch (msg.popup_item_list[n].second_period)
					{
					// 매일
					case (int)CyviVikAPI.Models.popup_period.EVERYDAY:
						if(	(System.DateTime.Now.Year == lastPurchasedTime.Year) &&
							(System.DateTime.Now.Month == lastPurchasedTime.Month) &&
							(System.DateTime.Now.Day == lastPurchasedTime.Day) )
						{
							continue;
						}
						break;
					// 매주
					case (int)CyviVikAPI.Models.popup_period.EVERYWEEK:
						int lastDay = System.DateTime.DaysInMonth(System.DateTime.Now.Year, System.DateTime.Now.Month);
						int timer = System.DateTime.Now.Day + 7;

						// n일 다음달로 넘어가면
						if(timer > lastDay)
						{
							timer = timer - lastDay;
						}

						// 현재 날짜와 timer 가 다르면 구매 못하도록
						if(System.DateTime.Now.Day != timer)
						{
							continue;
						}
						break;
					// 매월
					case (int)CyviVikAPI.Models.popup_period.EVERYMONTH:
						if(lastPurchasedTime.Month == System.DateTime.Now.Month)
						{
							continue;
						}
						break;
					}
				}
				
				ServiceModule.PackagePopup getPackagePopup = new ServiceModule.PackagePopup();
				getPackagePopup.seq = msg.popup_item_list[n].seq;
				getPackagePopup.shopIndex = msg.popup_item_list[n].shop_index;
				getPackagePopup.popupType = msg.popup_item_list[n].popup_type;
				getPackagePopup.url = msg.popup_item_list[n].url;
				getPackagePopup.firstPeriod = msg.popup_item_list[n].first_period;
				getPackagePopup.secondPeriod = msg.popup_item_list[n].second_period;
				getPackagePopup.lastPurchasedTime = msg.popup_item_list[n].last_purchased_time;

				// 팝업 타입에 따른 개별 관리
				if (getPackagePopup.popupType == (int)CyviVikAPI.Models.popup_type.MAIN)
				{
					GSingleton<ServiceModule>.instance.packagePopupMainOpenList.Add(getPackagePopup);	
				}
				else if (getPackagePopup.popupType == (int)CyviVikAPI.Models.popup_type.SHOP)
				{
					GSingleton<ServiceModule>.instance.packagePopupShopOpenList.Add(getPackagePopup);
				}
			}

			// Retention Push가 켜져 있으면 추가
			if(GSingleton< StorageGameOption >.instance.isPushOn)
			{
				ServiceModule.AddLocalPushRetention24h();
				ServiceModule.AddLocalPushRetention7day();
			}
			
			SceneChanger.ChangeScene(SceneList.Contents);
		}

		public void OpenRunTutorialPopup()
		{
			// Confirming and closing both run RunTutorial, so the tutorial starts however the
			// popup is dismissed.
			GlobalSystemPopup.OpenPopup();
			GlobalSystemPopup.SetPopup("Title_StartTutorial", "Cont_StartTutorial", false);
			GlobalSystemPopup.SetConfirmationFunc(RunTutorial);
			GlobalSystemPopup.SetCloseAfterFunc(RunTutorial);
		}
		#endregion
		
		#region Soomla/Delegate 등록
		
		//해제
		void CancelProfileEventsDelegate()
		{
			// Guarded by the same config flag as AddProfileEventDelegate so the two stay paired.
			// Removing a handler that was never added has no effect, so repeated calls do no harm.
			if(CreaturesConfig._enableSoomlaProfile)
			{
				ProfileEvents.OnLoginStarted -= OnLoginStarted;
				ProfileEvents.OnLoginCancelled -= OnLoginCancelled;
				ProfileEvents.OnLoginFinished -= OnLoginFinished;
				ProfileEvents.OnLoginFailed -= OnLoginFailed;
				
				ProfileEvents.OnLogoutFailed -= OnLogoutFailed;
				ProfileEvents.OnLogoutFinished -= OnLogoutFinished;
				ProfileEvents.OnLogoutStarted -= OnLogoutStarted;
				
				ProfileEvents.OnGetContactsStarted -= OnGetContactsStarted;
				ProfileEvents.OnGetContactsFinished -= OnGetContactsFinished;
				ProfileEvents.OnGetContactsFailed -= OnGetContactsFailed;
			}
		}

		//등록
		void AddProfileEventDelegate()
		{
			if(CreaturesConfig._enableSoomlaProfile)
			{
				ProfileEvents.OnLoginStarted += OnLoginStarted;
				ProfileEvents.OnLoginCancelled += OnLoginCancelled;
				ProfileEvents.OnLoginFinished += OnLoginFinished;
				ProfileEvents.OnLoginFailed += OnLoginFailed;
				
				ProfileEvents.OnLogoutFailed += OnLogoutFailed;
				ProfileEvents.OnLogoutFinished += OnLogoutFinished;
				ProfileEvents.OnLogoutStarted += OnLogoutStarted;
				
				ProfileEvents.OnGetContactsStarted += OnGetContactsStarted;
				ProfileEvents.OnGetContactsFinished += OnGetContactsFinished;
				ProfileEvents.OnGetContactsFailed += OnGetContactsFailed;
			}
		}

		#endregion

		#region TestID로 게임 실행
		private InputPopup _testIDInputPopup;
		private bool _isLoginByTestId = false;
		private string _testIdString = string.Empty;		// 최종적으로 서버에게 전달되는 TestID 변수
		
		
		private void OpenTestIDInputPopup()
		{
			// The popup is prefilled from the saved test ID and hides the login screen; closing it
			// brings the screen back.
			_testIDInputPopup.OpenPopup(false);
			_testIDInputPopup.SetConfirmationFunc(LoginTestID);
			_testIDInputPopup.SetCloseAfterFunc(CloseTestIdInputPopup);
			
			LoadTestId();
			
			if(this.gameObject.activeSelf)
				this.gameObject.SetActive(false);
		}
		
		private void LoginTestID()
		{
			// A changed value is saved before the empty check. For example, a stored "abc" with an
			// empty input saves "" and then returns without logging in.
			string inputID = InputPopup.GetValue(0);
			if (!_testIdString.Equals(inputID))
			{
				_testIdString = inputID;
				SaveTestId();
			}

			if (string.IsNullOrEmpty(_testIdString)) 
				return;
			
			
			// From here on it branches like LoginGuest: the continue popup after a delay when a
			// save exists, otherwise a direct connection.
			GSingleton<AccountInfo>.instance.GenerateTestID(_testIdString);
			
			if(GSingleton<StorageDungeon>.instance.IsHaveSaveData())
			{
				Invoke("OnContinuePopup", 0.5f);
			}
			else
			{
				ConnectLoginServer();
			}
		}
		
		private void CloseTestIdInputPopup()
		{
			this.gameObject.SetActive(true);
		}

		private void SaveTestId()
		{
			string	path = Util.StringFormat(Application.persistentDataPath, "/editor_testid.save");
			// FileMode.Create replaces any earlier file. BinaryWriter.Write(string) writes a
			// length-prefixed string, which LoadTestId reads back with ReadString.
			FileStream fileStream = new FileStream(path, FileMode.Create, FileAccess.Write);
			if (fileStream == null)
				return ;
			
			BinaryWriter writer = new BinaryWriter(fileStream);

			writer.Write(_testIdString);
			
			writer.Close();
			fileStream.Close();
			
			_isLoginByTestId = true;
		}
		
		private void LoadTestId()
		{
			string path = Util.StringFormat(Application.persistentDataPath, "/editor_testid.save");
			// With no file, both the field and _testIdString keep their current values.
			if (File.Exists(path) == false)
				return ;
			
			FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
			if (fileStream == null)
				return ;
			
			BinaryReader reader = new BinaryReader(fileStream);
			
			_testIdString = reader.ReadString();
			InputPopup.SetValue(0, _testIdString);
			
			reader.Close();
			fileStream.Close();
		}
		#endregion
	}
}
