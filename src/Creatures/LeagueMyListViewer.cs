/*
 * Shows the player's own league ranking. Opening it selects tab 1 of the shared contents frame and
 * requests the ranking list with top_ranking off. Each returned user becomes a LadderUserData row.
 */
using UnityEngine;
using System.Collections.Generic;

using creatures;

namespace Creatures
{
	public class LeagueMyListViewer : ListViewerBase 
	{
		int _listCount;
		
		public override void OnInitialize ()
		{
			base.OnInitialize();
			
			SetSimpleInfoGap(93);
		}

		public override void OpenView ()
		{
			base.OpenView();
			_contentsFrame.OpenTabFrame(1, new string[]{"Tab_PVP", "Tab_MyLeague", "Tab_TOP", "Tab_Record"});
			// Slot 1 is null because it is this view's own tab; the other slots reopen the PvP,
			// top list and battle record views.
			_contentsFrame.SetTabdelegate(new EventDelegate.Callback[4]{
			new EventDelegate.Callback(ContentsViewBase.GetView(ViewNo.PVP).OpenView), 
			null, 
			new EventDelegate.Callback(ContentsViewBase.GetView(ViewNo.LeagueTopListViewer).OpenView),
			new EventDelegate.Callback(ContentsViewBase.GetView(ViewNo.BattleRecordListViewer).OpenView)});
			// _listCount still holds the previous response's count here, since the new request has
			// not answered yet.
			SetViewType(true);
			RequestRankingList();
		}

		private void SetViewType(bool isListViewer)
		{
			if(isListViewer)
			{
				if(0 >= _listCount)
				{
					_noData.SetActive(isListViewer);
				}
				else
				{
					_noData.SetActive(false);
				}
			}
			else
			{
				_noData.SetActive(isListViewer);
			}
		}			
		private void RequestRankingList()
		{
			creatures.Request req = new Request();
			req.serial = 1;
			req.top_ranking = false;
			
			SendGameServer(C2S_Command.GET_RANKING_LIST, req, ResponseGetRankingList, false);
			// Tapping a row then requests that user's info, which opens the visit view.
			SetSimpleInfoFunc(RequestUserInfo);
		}

		private void ResponseGetRankingList(Response msg)
		{
			List<Response.UserInfo> userInfoList = msg.ranking_list;
			List<LadderUserData> _dataList = new List<LadderUserData>();
			
			for(int i = 0 ; i < userInfoList.Count; i ++)
			{
				_dataList.Add(new LadderUserData(userInfoList[i]));
			}
			_listCount = _dataList.Count;
			SetDataListWithRefresh(ResponsePacketType.LadderSimpleInfo, _dataList);
			
		}		
			
	}

}
