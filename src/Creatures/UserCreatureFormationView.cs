/*
 * Shows another user's formation deck with ladder win and lose counts, plus guild management
 * buttons when the caller allows them. OnInitializeFormationView binds the parts and wires four
 * buttons. Each button sends CHANGE_MEMBER_LEVEL for the shown user with a fixed target level and
 * records that level in _thisUserMemberLevel. ResponseChangeMemberLevel reads that recorded level
 * to decide which view to open next. SetDeckView must run before any button is used, because the
 * requests read _userData.
 */
using UnityEngine;

namespace Creatures
{
	public class UserCreatureFormationView : CreatureFormationViewBase 
	{	
		/// <summary>
		/// These values are passed to GetPart, starting at 0.
		/// </summary>
		public enum Parts
		{
			UserInfo = 0,
			LadderWinScore,
			LadderLoseScore,
			GuildManageParent ,
			CreatureInfoParent ,
			TeamCost
		}
		
		UserData _userData;
		FormationDeck _creatureDeck;
		Transform _creatureDeckParent;
        private Transform _guildManageParent;
        private UIButton _removerButton;
        private UIButton _entrust;
        private UIButton _promote;
        private UIButton _demote;
        private UILabel _winLabel;
        private UILabel _loseLabel;
        GuildMemberLevel _thisUserMemberLevel;
        public override void OnInitializeFormationView()
        {
             _creatureDeckParent = GetPart<Transform>(Parts.CreatureInfoParent);
            _guildManageParent = GetPart<Transform>(Parts.GuildManageParent);
            _winLabel = GetPart<UILabel>(Parts.LadderWinScore);
            _loseLabel = GetPart<UILabel>(Parts.LadderLoseScore);
            // The buttons are taken by fixed positions 1 to 4 in the management parent's button
            // list, so the order of those children decides which action each button triggers.
            var child = UI.GetUIChildList<UIButton>(_guildManageParent.gameObject);
            _removerButton = child[1];
            _entrust = child[2];
            _promote = child[3];
            _demote = child[4];
            EventDelegate.Add(_removerButton.onClick, RequestRemoveMember);
            EventDelegate.Add(_entrust.onClick, RequestEntrustMember);
            EventDelegate.Add(_promote.onClick, RequestPromoteMember);
            EventDelegate.Add(_demote.onClick, RequestDemoteMember);
            // The panel is shown here, but SetDeckView hides it again unless management is
            // requested.
            _guildManageParent.gameObject.SetActive(true);
        }
        public void SetDeckView(UserData user ,FormationDeck deck , bool isManageGuild = false)
        {
            // Management is never shown on the player's own deck, whatever the caller passes.
            if (user._userId == StorageUser.instance.userId)
                isManageGuild = false;
            SetCreatureByFormationDeck(deck);
            _guildManageParent.gameObject.SetActive(isManageGuild);
            _userData = user;
            _loseLabel.text = user._lose.ToString();
            _winLabel.text = user._win.ToString();
        }
        public void RequestRemoveMember()
        {
            creatures.Request req = new creatures.Request();
            req.user_id = _userData._userId;
            req.changed_level = (int)GuildMemberLevel.Kickout;
            SendGameServer(creatures.C2S_Command.CHANGE_MEMBER_LEVEL, req, ResponseChangeMemberLevel, false);
            // The level is recorded when the request is sent. If two buttons are pressed before a
            // reply arrives, the response handler sees the later one.
            _thisUserMemberLevel = GuildMemberLevel.Kickout;
        }
        public void RequestPromoteMember()
        {
            creatures.Request req = new creatures.Request();
            req.user_id = _userData._userId;
            req.changed_level = (int)GuildMemberLevel.Officer;
            SendGameServer(creatures.C2S_Command.CHANGE_MEMBER_LEVEL, req,ResponseChangeMemberLevel, false);
            _thisUserMemberLevel = GuildMemberLevel.Officer;
        }
        public void RequestDemoteMember()
        {
            creatures.Request req = new creatures.Request();
            req.user_id = _userData._userId;
            req.changed_level = (int)GuildMemberLevel.Normal;
            SendGameServer(creatures.C2S_Command.CHANGE_MEMBER_LEVEL, req, ResponseChangeMemberLevel, false);
            _thisUserMemberLevel = GuildMemberLevel.Normal;
        }
        public void RequestEntrustMember()
        {
            creatures.Request req = new creatures.Request();
            req.user_id = _userData._userId;
            req.changed_level = (int)GuildMemberLevel.Master;
            SendGameServer(creatures.C2S_Command.CHANGE_MEMBER_LEVEL, req, ResponseChangeMemberLevel, false);
            _thisUserMemberLevel = GuildMemberLevel.Master;
        }
		/// <summary>
		/// Opens the view.
		/// </summary>
		public override void OpenView()
		{
			base.OpenView();
		}
		
		/// <summary>
		/// Closes the view.
		/// </summary>
		public override void CloseView()
		{
			base.CloseView();
		}
        void ResponseChangeMemberLevel(creatures.Response msg)
        {
            // After entrusting the master role, the guild main view opens. Any other change closes
            // this view and reopens the previous one. The reply's contents are not inspected.
            if (_thisUserMemberLevel == GuildMemberLevel.Master)
            {
                GetView(ViewNo.GuildMain).OpenView();
            }
            else
            {
                CloseView();
                ContentsViewBase.previousView.OpenView();
            }
        }
	}
}
