/*
 * View for visiting another user's profile. It shows rank, nickname, guild icon and formation
 * deck. When the viewer may manage the guild, it also shows buttons to expel, promote, demote or
 * hand over mastership. Each button sends CHANGE_MEMBER_LEVEL with a level number and records the
 * matching GuildMemberLevel in _thisUserMemberLevel, and ResponseChangeMemberLevel branches on
 * that record. Expel and hand-over first ask for confirmation through GlobalSystemPopup.
 * OnInitialize must run before SetVisitView, because it binds the parts and buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using creatures;

namespace Creatures
{
    public class VisitUIView : ContentsViewBase
    {
        /// <summary>
        /// GuildManage uses index 21 rather than the next value in sequence.
        /// </summary>
        public enum Parts
        {
            Rank = 1,			//계급내용
            NickName,			//닉네임내용
            BackButton,		//뒤로가기버튼
            GuildIcon, //길드 아이콘
            GuildManage = 21,		//길드 관련 버튼들 모아놓은 오브젝트
        }

        private UserData _userData;
        private Transform _guildManageParent;
        private UIButton _removerButton;
        private UIButton _entrust;
        private UIButton _promote;
        private UIButton _demote;
        private UILabel _rank;		
        private UILabel _nickName;		
        private UIButton _back;
        private UISprite _guildIcon;
        GuildMemberLevel _thisUserMemberLevel;

        public override void OnInitialize()
        {
            _rank = GetPart<UILabel>(Parts.Rank);
            _nickName = GetPart<UILabel>(Parts.NickName);
            _back = GetPart<UIButton>(Parts.BackButton);
            _guildManageParent = GetPart<Transform>(Parts.GuildManage); 
            _guildIcon = GetPart<UISprite>(Parts.GuildIcon);

            EventDelegate.Add(_back.onClick, OnBackButton);

            // The manage buttons are taken from child keys 1 to 4, in the fixed order expel,
            // entrust, promote, demote.
            Dictionary<int, UIButton> btnList = UI.GetUIChildList<UIButton>(_guildManageParent.gameObject);
			_removerButton = btnList[1];
            _entrust = btnList[2];
            _promote = btnList[3];
            _demote = btnList[4]; 

            EventDelegate.Add(_removerButton.onClick, RemoveMember);
            EventDelegate.Add(_entrust.onClick, RequestEntrustMember);
            EventDelegate.Add(_promote.onClick, RequestPromoteMember);
            EventDelegate.Add(_demote.onClick, RequestDemoteMember);

            if(null != _guildManageParent)
                _guildManageParent.gameObject.SetActive(true);
        }
        protected void OnBackButton()
        {
            _backController.OnBackButton();
        }

        //뷰 정보세팅   
        public virtual void SetVisitView(UserData user, FormationDeck deck, int guildIcon = 0, bool isGuildView = false, bool isManageGuild = false, bool isStaff = false)
        {
            // In guild view, staff lose management, a guild master always gets it, and nobody
            // manages their own entry. Because the master check follows the staff check, a master
            // flagged as staff still manages.
            if(isGuildView)
            {
                if(isStaff)
                    isManageGuild = false;
                if(GSingleton<StorageUser>.instance.guildData.memberType == GuildMemberLevel.Master)
                    isManageGuild = true;
                if(user._userId == GSingleton<StorageUser>.instance.userId)
                    isManageGuild = false;
            }
  
            _creatureFormationView.SetCreatureFormationView(deck);

            if(null != _guildManageParent)
                _guildManageParent.gameObject.SetActive(isManageGuild);

            // The icon number is formatted to two digits. Example: 7 gives "icon_guildicon_07".
            _guildIcon.spriteName = string.Format("icon_guildicon_{0:D2}", guildIcon);

            // All four buttons are shown again first, because an earlier visit may have hidden
            // some of them.
            _removerButton.gameObject.SetActive(true);
            _entrust.gameObject.SetActive(true);
            _promote.gameObject.SetActive(true);
            _demote.gameObject.SetActive(true);

            // An officer managing outside the staff flag keeps only the expel button.
            if(isManageGuild && false == isStaff && GSingleton<StorageUser>.instance.guildData.memberType == GuildMemberLevel.Officer)
            {
                _entrust.gameObject.SetActive(false);
                _promote.gameObject.SetActive(false);
                _demote.gameObject.SetActive(false);
            }

            _userData = user;
            _nickName.text = user._nickName;
            _rank.text = user._rank.ToString();

			_creatureFormationView.SetActiveFormationDeck(true);
        }

        private void RemoveMember()
        {
			GlobalSystemPopup.OpenPopup();
			GlobalSystemPopup.SetPopup("Title_MemberExile", "Cont_MemberExile", true);
			GlobalSystemPopup.SetConfirmationFunc(RequestRemoveMember);
        }

        public void RequestRemoveMember() {
            Request req = new Request();
            req.user_id = _userData._userId;
            // Level numbers pair with recorded levels across the requests: 1 Master, 2 Officer, 3
            // Normal, 4 Kickout.
            req.changed_level = 4;

            SendGameServer(C2S_Command.CHANGE_MEMBER_LEVEL, req, ResponseChangeMemberLevel, false);
            // ResponseChangeMemberLevel decides its follow-up from this value.
            _thisUserMemberLevel = GuildMemberLevel.Kickout;
        }

        public void RequestPromoteMember() {
            Request req = new Request();
            req.user_id = _userData._userId;
            req.changed_level = 2;
			
            SendGameServer(C2S_Command.CHANGE_MEMBER_LEVEL, req, ResponseChangeMemberLevel, false);
            _thisUserMemberLevel = GuildMemberLevel.Officer;
        }

        public void RequestDemoteMember() {
            Request req = new Request();
            req.user_id = _userData._userId;
            req.changed_level = 3;
            SendGameServer(C2S_Command.CHANGE_MEMBER_LEVEL, req, ResponseChangeMemberLevel, false);
            _thisUserMemberLevel = GuildMemberLevel.Normal;
        }

        public void RequestEntrustMember() {
			GlobalSystemPopup.OpenPopup();
			GlobalSystemPopup.SetPopup("Title_GuildEntrust", "Cont_GuildEntrust", true);
			GlobalSystemPopup.SetConfirmationFunc(EntrustMember);
        }

        private void EntrustMember() {
			Request req = new Request();
			req.user_id = _userData._userId;
			req.changed_level = 1;

			SendGameServer(C2S_Command.CHANGE_MEMBER_LEVEL, req, ResponseChangeMemberLevel, false);
            _thisUserMemberLevel = GuildMemberLevel.Master;
        }
        
		//뷰 열기
        public override void OpenView()
        {
            base.OpenView();
			// Tab, chat and back button are hidden while visiting. CloseView shows tab, chat and
			// top user info again.
			_tabView.gameObject.SetActive(false);
			_chatView.gameObject.SetActive(false);
			_backController.SetBackButtonActive(false);
			_creatureFormationView.SetActiveFormationDeck(true);
			_contentsFrame.CloseFrame();
        }

		//뷰 닫기
		public override void CloseView()
		{
			_creatureFormationView.SetActiveFormationDeck(false);
			_chatView.gameObject.SetActive(true);
			_topUserInfo.gameObject.SetActive(true);
			_tabView.gameObject.SetActive(true);

            base.CloseView();
		}

        private void ResponseChangeMemberLevel(Response msg) {
            // After an expel, guild info is requested again through GuildMainView's handler,
            // passing the last guild chat order loaded from ChatData.
            if(_thisUserMemberLevel == GuildMemberLevel.Kickout)
            {
                GuildMainView guildMainView = GetView<GuildMainView>(ViewNo.GuildMain);
                ChatData.LoadChatData();
                Request chatHistoryReq = new Request();
                chatHistoryReq.chat_id = ChatData.guildChatLastOrder;

                SendGameServer(C2S_Command.GET_MY_GUILD_INFO, chatHistoryReq, guildMainView.ResponseGetMyGuildInfo, false);
            }
            else if(_thisUserMemberLevel == GuildMemberLevel.Master) 
            {
                // After handing over mastership, the local user is set to officer and the guild
                // main view reopens.
                GSingleton<StorageUser>.instance.guildData.memberType = GuildMemberLevel.Officer;
                GetView(ViewNo.GuildMain).OpenView();
            }
            else
            {
                // Promote and demote return to the previous view.
                CloseView();
                previousView.OpenView();
            }
        }
    }
}
