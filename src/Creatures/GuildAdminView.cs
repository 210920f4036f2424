/*
 * Builds the guild management screen. OnInitialize wires the setup button to the guild option
 * popup and the manage-member button to the member list view's OpenView. OpenView then shows
 * either the master-only parts or the regular-member parts, based on the stored member level. It
 * also opens a four-tab frame whose tabs open the guild main, raid, member list and
 * upgrade-request views.
 */
using creatures;
using NorreNor;

namespace Creatures
{
	public class GuildAdminView : ContentsViewBase
	{
		/// <summary>
		/// Values double as indexes into parts: Setup 0, ManageMember 2, DeleteGuild 3,
		/// MasterMenuCount 4, LeaveGuild 5, NormalMemberMenuCount 6, so the count entries mark
		/// where each loop in OpenView stops.
		/// </summary>
		public enum Parts
		{
			Setup,
			ManageMember = 2,
			DeleteGuild,
			MasterMenuCount,
			LeaveGuild,
			NormalMemberMenuCount,
		}
		
		public GuildAdminView()
		{
			
		}
		
		public override void OnInitialize()
		{
			//Popup setting
			var popup = (GuildSetupPopup)PopupBase.GetPopup(PopupUINo.GuildOptionPopup);
			var part = GetPart<UIButton>(Parts.Setup);
			EventDelegate.Add(part.onClick, popup.OpenDefaultPopup);
			
			GuildMemberListViewer memberView = ContentsViewBase.GetView(ViewNo.GuildMemberListViewer) as GuildMemberListViewer;
			part = GetPart<UIButton>(Parts.ManageMember);
			EventDelegate.Add(part.onClick, memberView.OpenView);
		}
		
		public override void OpenView()
		{
			base.OpenView();
			
			//Setup parts.
			bool parts_state = false;
			if(GSingleton<StorageUser>.instance.guildData.memberType == GuildMemberLevel.Master)
			{
				parts_state = true;
			}
			
			//Master
			for(int i = (int)Parts.Setup; i < (int)Parts.MasterMenuCount; ++i)
			{
				// Covers indexes 0 to 3, including the unnamed index 1, so every part in that
				// range follows the master flag.
				parts[i].SetActive(parts_state);	
			}	
			
			//Member
			for(int i = (int)Parts.LeaveGuild; i < (int)Parts.NormalMemberMenuCount; ++i)
			{
				// Only index 5 (LeaveGuild) falls in this range, and it gets the opposite state of
				// the master parts.
				parts[i].SetActive(!parts_state);	
			}	
			
			_contentsFrame.OpenTabFrame(0,"Tab_Guild","Tab_Raid","Tab_MEMBER","Tab_Request");
			_contentsFrame.SetTabdelegate(ContentsViewBase.GetView(ViewNo.GuildMain).OpenView, 
				ContentsViewBase.GetView(ViewNo.RaidView).OpenView,
				ContentsViewBase.GetView(ViewNo.GuildMemberListViewer).OpenView,
				ContentsViewBase.GetView(ViewNo.RequestUpgradeView).OpenView);	
		}
		
		void OnSetup()
		{
			
		}
		
		void VisitGuildMember(UserData user, FormationDeck deck)
		{
			VisitUIView VisitView = ContentsViewBase.GetView(ViewNo.VisitUIView).GetComponent<VisitUIView>();
			VisitView.OpenView();
			VisitView.SetVisitView(user, deck);	
		}
	}
}
