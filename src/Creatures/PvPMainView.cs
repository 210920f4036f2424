using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// PvP home: the player's league and record, the battle button that starts the match search,
	/// and (from LeagueInfoView) the buttons to the league lists. Its tab frame leads to the
	/// league lists and the battle records.
	/// </summary>
	public class PvPMainView : LeagueInfoView
	{
		public new enum Parts
		{
			BattleButton = 1,
			LeagueName,
			WinLose,
		}

		private UIButton _battleButton;
		private UILabel _leagueName;
		private UILabel _winLose;

		public override void OnInitialize()
		{
			base.OnInitialize();

			_battleButton = GetPart<UIButton>(Parts.BattleButton);
			EventDelegate.Add(_battleButton.onClick, OpenSearchPopup);

			_leagueName = GetPart<UILabel>(Parts.LeagueName);
			_winLose = GetPart<UILabel>(Parts.WinLose);
		}

		public override void OpenView()
		{
			base.OpenView();

			// Tab 0 is this view, so its callback slot is null.
			if (null != _contentsFrame)
			{
				_contentsFrame.OpenTabFrame(0, "Tab_PVP", "Tab_MyLeague", "Tab_TOP", "Tab_Record");
				_contentsFrame.SetTabdelegate(null, GetView(ViewNo.LeagueMyListViewer).OpenView,
					GetView(ViewNo.LeagueTopListViewer).OpenView, GetView(ViewNo.BattleRecordListViewer).OpenView);
			}

			StorageUser user = GSingleton<StorageUser>.instance;
			_leagueName.text = TableLeague.GetName(user.leagueTableNo);
			_winLose.text = Util.StringFormat(user.win.ToString(), " / ", user.lose.ToString());
		}

		/// <summary>
		/// The search popup requests a ranked match (a tutorial match until the first PvP is done).
		/// </summary>
		private void OpenSearchPopup()
		{
			SearchPopup searchPopup = PopupBase.GetPopup(PopupUINo.SearchPopup).GetComponent<SearchPopup>();
			searchPopup.OpenPopupWithRequestMatch();
			searchPopup.SetSearchPopup("Cont_SearchingOpponent_02");
		}
	}
}
