using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using creatures;
using NorreNor;
using Soomla.Profile;

namespace Creatures
{
	public class FriendsListViewer : ListViewerBase
	{
		
		public enum ChildParts
		{
			FriendCount = 1,
			LogInOutButton,
			RefreshButton,
			Title = 7,
		}
		
		private UIButton _facebookLoginButton;
		private UILabel _loggedState;
		private UIButton _refreshFriendButton;

		private bool _isLogoutStarted = false;
		private bool _isLoginStarted = false;
		
		private List<ulong> _friendIds = new List<ulong>();
		
		private AccountFaceBook _accountFB = new AccountFaceBook();

		public FriendsListViewer()
		{

		}
		
		public override void OnInitialize()
		{
			base.OnInitialize();
			
			//Init param depend on missions
			SetSimpleInfoGap(93,1);
			
			_facebookLoginButton = GetPart<UIButton>(ChildParts.LogInOutButton);
			EventDelegate.Add(_facebookLoginButton.onClick,LinkFacebookFriends);
			
			_loggedState = UI.GetUIChildList<UILabel>(_facebookLoginButton.gameObject)[1];
			
			if(string.IsNullOrEmpty(GSingleton<AccountInfo>.instance.friendFacebookId ))
			{
				_loggedState.text = Localization.Get("FBFriendConnect");
			}
			else
			{
				_facebookLoginButton.gameObject.SetActive(false);
			}
				
			_refreshFriendButton = GetPart<UIButton>(ChildParts.RefreshButton);
			EventDelegate.Add(_refreshFriendButton.onClick,RefreshFriendList);
			_refreshFriendButton.gameObject.SetActive(false);
		}

		public override void OpenView()
		{
			//call base first
			base.OpenView();	
			
			//clear data list first
			this.ClearAllDataList();
			
			ProfileEvents.OnLoginStarted += OnLoginStarted;
			ProfileEvents.OnLoginCancelled += ONLoginCancelled;
			ProfileEvents.OnLoginFinished += OnLoginFinished;
			ProfileEvents.OnLoginFailed += OnLoginFailed;
			ProfileEvents.OnLogoutFailed += OnLogoutFailed;
			ProfileEvents.OnLogoutFinished += OnLogoutFinished;
			ProfileEvents.OnLogoutStarted += OnLogoutStarted;
			
			ProfileEvents.OnGetContactsStarted += OnGetContactsStarted;
			ProfileEvents.OnGetContactsFinished += OnGetContactsFinished;
			ProfileEvents.OnGetContactsFailed += OnGetContactsFailed;

			//check
			if(SoomlaProfile.IsLoggedIn(Provider.FACEBOOK)
				&& !string.IsNullOrEmpty(GSingleton<AccountInfo>.instance.friendFacebookId ))
			{
				GetFriendList();
			}
			
			RefreshLoggedState();
		}
		
		public override void CloseView()
		{
			//call base
			base.CloseView();
			
			ProfileEvents.OnLoginStarted -= OnLoginStarted;
			ProfileEvents.OnLoginFinished -= OnLoginFinished;
			ProfileEvents.OnLoginCancelled -= ONLoginCancelled;
			ProfileEvents.OnLoginFailed -= OnLoginFailed;
			ProfileEvents.OnLogoutFailed -= OnLogoutFailed;
			ProfileEvents.OnLogoutFinished -= OnLogoutFinished;
			ProfileEvents.OnLogoutStarted -= OnLogoutStarted;
			
			ProfileEvents.OnGetContactsStarted -= OnGetContactsStarted;
			ProfileEvents.OnGetContactsFinished -= OnGetContactsFinished;
			ProfileEvents.OnGetContactsFailed -= OnGetContactsFailed;			
			
		}
		
		public void ClearFriendData()
		{
			_friendIds.Clear();
			GSingleton<StorageUser>.instance.friendList.Clear();
		}
		
		void RefreshFriendList()
		{
			//logined case
			var userprofile = SoomlaProfile.GetStoredUserProfile(Provider.FACEBOOK);
			if(userprofile != null)
			{
				GSingleton<AccountInfo>.instance.friendProfile = userprofile;
				SoomlaProfile.GetContacts(Provider.FACEBOOK,true,string.Empty);
			}
		}
		
		void RefreshLoggedState()
		{
			//check
			if(string.IsNullOrEmpty(GSingleton<AccountInfo>.instance.friendFacebookId ))
			{
				_loggedState.text = Localization.Get("FBFriendConnect");
				_refreshFriendButton.gameObject.SetActive(false);
				
				//setup
				UILabel[] label = _noData.GetComponentsInChildren<UILabel>();
				label[0].text = Localization.Get("NoList_FriendsMain");
				label[1].text = Localization.Get("NoList_FriendsDescription");
			}
			else
			{
				_facebookLoginButton.gameObject.SetActive(false);
				_refreshFriendButton.gameObject.SetActive(true);				
				
				if(GSingleton<StorageUser>.instance.friendList.Count == 0)
				{
					//setup
					UILabel[] label = _noData.GetComponentsInChildren<UILabel>();
					label[0].text = Localization.Get("NoList_FriendsList");
					label[1].text = Localization.Get("NoList_FriendsListDescription");
				}
			}
		}
		
		private void OpenAccountPopup()
		{
			ProfileEvents.OnLoginStarted -= OnLoginStarted;
			ProfileEvents.OnLoginCancelled -= ONLoginCancelled;
			ProfileEvents.OnLoginFinished -= OnLoginFinished;
			ProfileEvents.OnLoginFailed -= OnLoginFailed;
			ProfileEvents.OnLogoutFailed -= OnLogoutFailed;
			ProfileEvents.OnLogoutFinished -= OnLogoutFinished;
			ProfileEvents.OnLogoutStarted -= OnLogoutStarted;
			
			#if !UNITY_EDITOR			
			if(SoomlaProfile.IsLoggedIn(Provider.FACEBOOK))	
				_accountFB.LogoutFaceBook();
			#endif
			_accountFB.SetEndCallFunc(SetLoginProfileEvents);
			StartCoroutine("FaceBookLoginCoroutine");
		}
		
		IEnumerator FaceBookLoginCoroutine()
		{
			float waitTime = 0;
			while(_accountFB.isLogoutStarted)
			{
				yield return new WaitForSeconds(0.1f);
				waitTime += 0.1f;
				if(waitTime > 6f)
				{
					break;
				}
			}
			_accountFB.LoginFaceBook();
		}

		public void SetLoginProfileEvents()
		{
			ProfileEvents.OnLoginStarted += OnLoginStarted;
			ProfileEvents.OnLoginCancelled += ONLoginCancelled;
			ProfileEvents.OnLoginFinished += OnLoginFinished;
			ProfileEvents.OnLoginFailed += OnLoginFailed;
			ProfileEvents.OnLogoutFailed += OnLogoutFailed;
			ProfileEvents.OnLogoutFinished += OnLogoutFinished;
			ProfileEvents.OnLogoutStarted += OnLogoutStarted;
		}
		
		void LinkFacebookFriends()
		{
			if(GSingleton<AccountInfo>.instance.snsType == creatures.Request.SnsType.GUEST)
			{
					SystemPopup popup = (SystemPopup)PopupBase.GetPopup(PopupUINo.SystemSmallPopup);
					popup.OpenPopup();
					popup.SetPopup("Title_FacebookFriendLink","Cont_FacebookFriendLink", false);
					popup.SetConfirmationFunc(OpenAccountPopup);
					return;
			}
			
			if(string.IsNullOrEmpty(GSingleton<AccountInfo>.instance.friendFacebookId ))
			{
				SoomlaProfile.GetContacts(Provider.FACEBOOK, true, string.Empty);
			}
			else
			{
				LogoutFriendFaceBook();
			}
		}

		void LogoutFriendFaceBook()
		{
			_refreshFriendButton.gameObject.SetActive(false);
			
			var request = new creatures.Request();			
			request.serial = 1;
			NetSingleton<GameNetHandler_Clone>.instance.Send(C2S_Command.FACEBOOK_LOGOUT,request,RequestFBFriendLogout, true, EncryptionMode.kNone);
		}
		void RequestFBFriendLogout(creatures.Response msg)
		{
			GSingleton<AccountInfo>.instance.friendFacebookId = null;
			ClearAllDataList();
			RefreshLoggedState();
		}
		
		void GetFriendList()
		{
			var request =  new creatures.Request();
			request.serial = 1;
			NetSingleton<GameNetHandler_Clone>.instance.Send(C2S_Command.GET_FRIENDS, request, ResponseGetFriends, true, EncryptionMode.kNone);
		}
		void RequestFBFriendLogin()
		{
			var requestFB =  new creatures.Request();	
			requestFB.facebook_id = Convert.ToUInt64(SoomlaProfile.GetStoredUserProfile(Provider.FACEBOOK).ProfileId);
			NetSingleton<GameNetHandler_Clone>.instance.Send(C2S_Command.FACEBOOK_LOGIN, requestFB,ResponseFBFriendLogin, true, EncryptionMode.kNone);
		}
		void ResponseFBFriendLogin(creatures.Response msg)
		{
			if(0 < msg.remain_time)
			{
				string contentsText = Localization.Get("Cont_FailConnectFacebookFriend");
				TimeSpan registableTime = new TimeSpan(0, 0, (int)msg.remain_time);
				contentsText = Util.StringFormat(contentsText, "\n", registableTime.Hours.ToString("00"), ":", 
					registableTime.Minutes.ToString("00"), ":", registableTime.Seconds.ToString("00"));
				
				GlobalSystemPopup.OpenPopup();
				GlobalSystemPopup.SetPopup("Title_FailConnectFacebookFriend", contentsText, false);
				return;
			}
			
			GSingleton<AccountInfo>.instance.friendFacebookId = SoomlaProfile.GetStoredUserProfile(Provider.FACEBOOK).ProfileId;				
			GSingleton<AccountInfo>.instance.WriteUserAccount();
			GetFriendList();
		}
		void RequestFriendsList()
		{
			if(_friendIds.Count > 0)
			{
				var request = new creatures.Request();
				request.facebook_ids = new List<ulong>();
				request.facebook_id = Convert.ToUInt64(SoomlaProfile.GetStoredUserProfile(Provider.FACEBOOK).ProfileId);
				for(int i = 0; i < _friendIds.Count; i++)
				{
					request.facebook_ids.Add(_friendIds[i]);
				}		
				SendGameServer(C2S_Command.FACEBOOK_LOGIN,request, ResponseFBFriendLogin, false);
			}
			else
			{
				RefreshLoggedState();
			}
		}


		public void SetFriendDataListWithRefresh(List<FriendSimpleData> dataList)
		{
			var dataListClone = (dataList != null)? dataList.GetRange(0,dataList.Count) : new List<FriendSimpleData>();
			SetDataListWithRefresh( ResponsePacketType.FriendSimpleInfo , dataListClone);
			
			var countUI = GetPart<UILabel>(ChildParts.FriendCount);
			countUI.text = dataListClone.Count.ToString();
		}
		void SearchBattle(ulong facebookId)
		{
			var search = PopupBase.GetPopup(PopupUINo.SearchPopup).GetComponent<SearchPopup>();
			search.OpenPopupWithFriendMatch(facebookId);
			search.SetSearchPopup("Title_WiatFriendBattle", "Cont_WiatFriendBattle01");
		}
		
		private void ResponseGetFriends(creatures.Response msg)
		{
			var list = GSingleton<StorageUser>.instance.SetFriendList( msg.friends_info );				
			this.SetFriendDataListWithRefresh(list);
			
			//battle call func setting
			for(int i =0 ; i < this._simpleInfoList.Count; ++i)
			{
				var friendInfo = this._simpleInfoList[i] as FriendSimpleInfo;	
				friendInfo.SetBattleCallFunc(RequestFriendBattle);
			}
			
			RefreshLoggedState();
		}

		public void RequestFriendBattle()
		{
			if(GSingleton<StorageUser>.instance.creatureSlotCount <= GSingleton<StorageUser>.instance.invenCreatures.Count)
			{
				GlobalSystemPopup.OpenPopup();
				GlobalSystemPopup.SetPopup("Title_OverInven","Cont_OverInven", true);
				GlobalSystemPopup.SetConfirmationFunc(EnterCreatureInven);
				return;
			}	
			
			var selectedFriend = (FriendSimpleData)FriendSimpleInfo.current.infoData;	
			
			SearchBattle(selectedFriend.facebookID);
		}
		
		private void ResponseRequestMatch(creatures.Response msg)
		{			
		}
		
		void OnLoginStarted(Provider provider, bool autoLogin, string payload)
		{
			if(autoLogin)
			{
				return;
			}
			WaitCollider.Open((int)Colliders.NetworkWaitNot);	
			_isLoginStarted = true;
		}
		void ONLoginCancelled(Provider provider, bool autoLogin, string payload)
		{
			if(autoLogin)
			{
				return;
			}
			WaitCollider.Close((int)Colliders.NetworkWaitNot);	
		}
		void OnLoginFinished(UserProfile userProfile, bool autoLogin, string payload)
		{
			if(autoLogin)
			{
				return;
			}
			WaitCollider.Close((int)Colliders.NetworkWaitNot);	
			if(userProfile.ProfileId == SoomlaProfile.GetStoredUserProfile(Provider.FACEBOOK).ProfileId)
			{
			}
			_isLoginStarted = false;
			GSingleton<AccountInfo>.instance.friendProfile = userProfile;
			
			RequestFBFriendLogin();
		}

		void OnLoginFailed(Provider provider, string message, bool autoLogin, string payload)
		{
			if(autoLogin)
			{
				return;
			}
			WaitCollider.Close((int)Colliders.NetworkWaitNot);	
	        GlobalSystemPopup.OpenPopup();			
			GlobalSystemPopup.SetPopup("!", message, false);
		}
		
		void OnGetContactsStarted(Provider provider, bool fromStart, string payload)
		{
			WaitCollider.Open((int)Colliders.NetworkWaitNot);	
		}
		void OnGetContactsFinished(Provider provider, SocialPageData<UserProfile> contactsData, string payload)
		{
			WaitCollider.Close((int)Colliders.NetworkWaitNot);	
			for(int i =0 ; i < contactsData.PageData.Count; ++i)
			{				
				ulong friendFacebookId = Convert.ToUInt64( contactsData.PageData[i].ProfileId );
				_friendIds.Add(friendFacebookId);
			}
			
			if(contactsData.HasMore)
			{
				SoomlaProfile.GetContacts(Provider.FACEBOOK, false, string.Empty);
				return;
			}
			
			RequestFriendsList(); 
		}
		void OnGetContactsFailed(Provider provider, string message, bool fromStart, string payload)
		{
			WaitCollider.Close((int)Colliders.NetworkWaitNot);	
	        GlobalSystemPopup.OpenPopup();	
			GlobalSystemPopup.SetPopup("!", message, false);
		}
		
		void OnLogoutStarted(Provider provider)
		{
			_isLogoutStarted = true;
		}
		void OnLogoutFinished(Provider provider)
		{
			_isLogoutStarted = false;
	 	 }
		void OnLogoutFailed(Provider provider, string message)
		{
			_isLogoutStarted = false;
	        GlobalSystemPopup.OpenPopup();	
			GlobalSystemPopup.SetPopup("!", message, false);
		}
	}
}
