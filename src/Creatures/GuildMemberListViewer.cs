/*
 * Lists the guild's members by requesting them from the server each time the view opens, then
 * fills the base list with one UserData per member and selects the member tab. The response also
 * writes the member count back into the stored guild data, which the guild setup popup checks
 * before it allows a breakup.
 */
using System;
using System.Collections.Generic;
using creatures;

namespace Creatures
{
    public class GuildMemberListViewer : ListViewerBase
    {
        public GuildMemberListViewer()
        {
        }

        public override void OnInitialize()
        {
            base.OnInitialize();

            SetSimpleInfoGap(93, 1);
        }

        public override void OpenView()
        {
            base.OpenView();

            Request request = new Request();
            request.serial = 1;

            SendGameServer(C2S_Command.GET_GUILD_MEMBERS, request, ResponseGetGuildMembers);

            SetSimpleInfoFunc(RequestUserInfo);

            // Admin mode is on only for the guild master.
            _isAdmin = GSingleton<StorageUser>.instance.guildData.memberType == GuildMemberLevel.Master ? true : false;
        }

        void ResponseGetGuildMembers(Response msg)
        {
            List<UserData> userList = new List<UserData>();

            for (int i = 0; i < msg.member_list.Count; ++i)
            {
                UserData user = new UserData(msg.member_list[i]);
                userList.Add(user);
            }

            // Keeps the stored member count equal to the length of the list just received.
            GSingleton<StorageUser>.instance.guildData.memberCount = msg.member_list.Count;
            SetDataListWithRefresh<UserData>(ResponsePacketType.GuildMemberSimpleInfo, userList);
            // Tab 2 is this view, so its delegate is null.
            _contentsFrame.OpenTabFrame(2, "Tab_Guild", "Tab_Raid", "Tab_MEMBER", "Tab_Request");
            _contentsFrame.SetTabdelegate(GetView(ViewNo.GuildMain).OpenView, GetView(ViewNo.RaidView).OpenView, null, GetView<RequestUpgradeView>(ViewNo.RequestUpgradeView).OpenRequestUpgradeView);
        }     

        public override void CloseView()
        {
            base.CloseView();
        }

        /// <summary>
        /// Removes the selected member item's data from the list, destroys that item and then
        /// refreshes.
        /// </summary>
        void ResponseAcceptGuildMember(Response msg)
        {
            _dataList.Remove(GuildMemberSimpleInfo.current.infoData);
            UnityEngine.Object.Destroy(GuildMemberSimpleInfo.current);
            Refresh();
        }

        void VisitGuildMember(UserData user, FormationDeck deck)
        {
            VisitUIView view = GetView(ViewNo.VisitUIView).GetComponent<VisitUIView>();
            view.OpenView();
            view.SetVisitView(user, deck, 0, true);
        }
    }
}
