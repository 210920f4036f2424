/*
 * League hub view that wires its my-league and top-ranker buttons to open the matching list
 * viewers.
 */
using UnityEngine;

namespace Creatures
{
	public class LeagueInfoView : ContentsViewBase 
	{
		public enum Parts
		{
			MyLeagueButton = 4,
			TopRankerButton,
			InfoButton,

		}
		
		public override void OnInitialize ()
		{
			EventDelegate.Add(GetPart<UIButton>(Parts.MyLeagueButton).onClick, OpenMyLeagueView);
			EventDelegate.Add(GetPart<UIButton>(Parts.TopRankerButton).onClick, OpenLeagueTopListView);	
		}

		private void OpenMyLeagueView()
		{						
			// Players whose league table number maps to no tier get no my-league list; the tap is
			// simply ignored.
			int tier = TableLeague.GetTier(GSingleton<StorageUser>.instance.leagueTableNo);

			if(tier == (int) LeagueType.None)
			{
				return;
			}

			LeagueMyListViewer view = (LeagueMyListViewer) GetView(ViewNo.LeagueMyListViewer);
			view.OpenView();
		}

		private void OpenLeagueTopListView()
		{
			LeagueTopListViewer view = (LeagueTopListViewer) GetView(ViewNo.LeagueTopListViewer);
			view.OpenView();
		}
	}
}
