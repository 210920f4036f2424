/*
 * Shows the top league ranking, mirroring the my-league viewer but selecting tab 2 and requesting
 * with top_ranking on; the response is converted to LadderUserData rows and redrawn.
 */
using UnityEngine;
using System.Collections.Generic;

using creatures;
namespace Creatures
{
	public class LeagueTopListViewer : ListViewerBase 
	{
		public override void OnInitialize ()
		{
			base.OnInitialize();
			SetSimpleInfoGap(93);
		}

		public override void OpenView ()
		{
			base.OpenView();
			_contentsFrame.OpenTabFrame(2, new string[]{"Tab_PVP", "Tab_MyLeague", "Tab_TOP", "Tab_Record"});
			// Slot 2 is left null as this view's own tab, while slot 1 switches to the my-league
			// viewer.
			_contentsFrame.SetTabdelegate(new EventDelegate.Callback[4]{
			new EventDelegate.Callback(ContentsViewBase.GetView(ViewNo.PVP).OpenView), 
			new EventDelegate.Callback(ContentsViewBase.GetView(ViewNo.LeagueMyListViewer).OpenView), 
			null,
			new EventDelegate.Callback(ContentsViewBase.GetView(ViewNo.BattleRecordListViewer).OpenView)});
			RequestRankingList();
		}

		private void RequestRankingList()
		{
			creatures.Request req = new Request();
			req.serial = 1;
			req.top_ranking = true;
			
			SendGameServer(C2S_Command.GET_RANKING_LIST, req, ResponseGetRankList, false);
			// Row taps fetch the tapped user's profile through the base class.
			SetSimpleInfoFunc(RequestUserInfo);
		}		

		public void ResponseGetRankList(Response msg)
		{
			List<Response.UserInfo> userInfoList = msg.ranking_list;
			List<LadderUserData> _dataList = new List<LadderUserData>();

			for(int i = 0 ; i < userInfoList.Count; i ++)
			{
				_dataList.Add(new LadderUserData(userInfoList[i]));
			}
			SetDataListWithRefresh(ResponsePacketType.LadderSimpleInfo, _dataList);
		}
	}

}
