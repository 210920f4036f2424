using System;
using System.IO;
using System.Linq;
using Creatures;
using UnityEngine;
using Xunit;
using static Creatures.Tests.LoginTests;

namespace Creatures.Tests
{
	/// <summary>
	/// PvP and the guild raid from the lobby reached by guest login against the server stand-in
	/// (LoginTests' helpers): the league lists, the battle records and a new season's push; the
	/// match search, its cancel and the duel's board; the raid view's donation, browsing, point
	/// gacha, history and the raid battle's start. Overlay answers come from the sample's match/,
	/// season/ and raid/ folders.
	/// </summary>
	[Collection("Engine")]
	public class PvPTests : ServerTest
	{
		const string View = Lobby + "03_ContentView/";
		const string Tabs = Lobby + "07_ContentsFrame/03_TopTab/";
		const string Raid = View + "56_RaidView/";

		public override void Dispose()
		{
			// The raid's battle leaves its way back (kept by the process, as in the game) for the
			// next lobby; the next test starts as a new process would.
			StorageDungeon.instance.lastViewNo = ViewNo.None;
			NetSingleton<ArenaNetHandler_Clone>.instance.DisconnectServer();
			base.Dispose();
		}

		/// <summary>
		/// Frames at the phone's pace (30 a second of real time): the search gives the arena's
		/// connection 20 s of game time, which RunUntil's pace would spend before the connection's
		/// own thread has joined.
		/// </summary>
		static void AtPhonePace(Func<bool> done)
		{
			System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
			while (!done())
			{
				Assert.True(watch.Elapsed.TotalSeconds < 15, "timed out in " + PlayerLoop.SceneName + "\n" + PlayerLoop.Show());
				PlayerLoop.RunFrame();
				System.Threading.Thread.Sleep(33);
			}
		}

		static string RowText(string list, int row, string part)
		{
			return PlayerLoop.FindPath(list).transform.GetChild(row).Find(part).GetComponent<UILabel>().text;
		}

		[Fact]
		public void ThePvPTabsListTheLeagueTheTopRankersAndTheRecordsAndANewSeasonResetsTheRecord()
		{
			Overlay("season");
			OpenTitle();
			GuestLogin();
			WaitForLobby();
			PlayerLoop.Click(View + "01_MainUIView/15_PvP");
			Assert.Equal("3 / 1", Text(View + "41_PvPMainView/03_WinLose"));

			// My league: GET_RANKING_LIST's rows; the season's end is pushed after it.
			string myList = View + "43_LeagueMyListViewer/999_List";
			PlayerLoop.Click(Tabs + "02_Tab");
			RunUntil(() => PlayerLoop.FindPath(myList).transform.childCount == 2 && StorageUser.instance.win == 0);
			Assert.Equal("Rival", RowText(myList, 0, "03_UserName"));
			Assert.Equal("1240", RowText(myList, 0, "07_LadderPoint"));
			Assert.Equal("Rank. 4", RowText(myList, 1, "04_Rank"));

			// The top rankers, asked with top_ranking.
			string topList = View + "44_LeagueTopListViewer/999_List";
			PlayerLoop.Click(Tabs + "03_Tab");
			RunUntil(() => Active(topList + "/LadderSimpleInfo(Clone)"));
			Assert.Equal("1", RowText(topList, 0, "02_LadderRanking"));
			Assert.False(Active(View + "43_LeagueMyListViewer"));

			// The records: a win and a loss; no replay file on this device, so no replay or share.
			string records = View + "46_BattleRecordListViewer/999_List";
			PlayerLoop.Click(Tabs + "04_Tab");
			RunUntil(() => PlayerLoop.FindPath(records).transform.childCount == 2);
			Assert.Equal("[9ad5ff]WIN", RowText(records, 0, "05_ResultType"));
			Assert.Equal("Drifter", RowText(records, 1, "02_UserName"));
			Assert.Equal("[ffa6a6]LOSE", RowText(records, 1, "05_ResultType"));
			Assert.False(PlayerLoop.FindPath(records).transform.GetChild(0).Find("08_Replay").GetComponent<UIButton>().isEnabled);

			// Back on the PvP home: the new season's record.
			PlayerLoop.Click(Tabs + "01_Tab");
			Assert.Equal("0 / 0", Text(View + "41_PvPMainView/03_WinLose"));
			Assert.Equal(1000, StorageUser.instance.ladderPoint);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void TheBattleButtonSearchesCancelClosesTheSearchAndAFoundMatchGoesThroughTheDeckSelectToTheDuel()
		{
			// What the logo scene leaves behind: the language that effect paths follow.
			CreaturesConfig._language = LocalizingNations.USA;
			OpenTitle();
			GuestLogin();
			WaitForLobby();
			PlayerLoop.Click(View + "01_MainUIView/15_PvP");

			const string Search = "UI Root/PopupRoot/02_SearchPopup";
			PlayerLoop.Click(View + "41_PvPMainView/01_Battle");
			Assert.True(Active(Search));
			Assert.Equal(Localization.Get("Cont_SearchingOpponent_02"), Text(Search + "/02_Text"));

			// CANCEL_MATCHING's answer, then the server's cancel push closes the search.
			PlayerLoop.Click(Search + "/99_Cancel");
			RunUntil(() => !Active(Search));
			Assert.True(Active(View + "41_PvPMainView"));

			// Found this time: the push names the arena (this server), its login pushes the
			// opponent, and the deck select shows it; Ready starts the duel's scene.
			Overlay("match");
			const string Deck = View + "45_PvpSelectDeckView/";
			PlayerLoop.Click(View + "41_PvPMainView/01_Battle");
			AtPhonePace(() => Active(Deck + "11_Ready"));
			Assert.False(Active(Search));
			Assert.Equal("Rival", Text(Deck + "12_EnemyLadder/04_UserName"));
			Assert.Equal("1240", Text(Deck + "12_EnemyLadder/07_LadderPoint"));
			Assert.True(Active(Deck + "03_MyDeckViewPage/01_CreatureDeck/01_Leader/02_Parent/104_creature(Clone)"));
			PlayerLoop.Click(Deck + "11_Ready");
			RunUntil(() => PlayerLoop.SceneName == "07_Loading");
			Assert.Equal(ViewNo.PVP, StorageDungeon.instance.lastViewNo);
			RunUntil(() => PlayerLoop.SceneName == "06_InGamePvP");

			// The duel's board: both decks of the loading push on their sides; the start push
			// hands the first turn to the player.
			RunUntil(() => GameHandler.gameData != null && GameHandler.gameData.combatState == CombatState.SelectTile);
			InGameData data = GameHandler.gameData;
			Assert.Equal(new[] { 104, 101, 102, 103 }, data.blueTeamCreatures.Select(c => c.tableIndex));
			Assert.Equal(new[] { 103, 102, 101, 104 }, data.redTeamCreatures.Select(c => c.tableIndex));
			Assert.Equal(new[] { 7, 11, 15, 14 }, data.blueTeamCreatures.Select(c => c.tileIndexArray[0]));
			Assert.Equal(new[] { 8, 4, 0, 1 }, data.redTeamCreatures.Select(c => c.tileIndexArray[0]));
			Assert.True(data.isEnemyAIMode);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void AGuildMemberDonatesAKeyBrowsesTheRaidsSpendsRaidPointsReadsTheHistoryAndStartsTheRaid()
		{
			Overlay("raid");
			OpenTitle();
			GuestLogin();
			WaitForLobby();

			// The guild's raid tab: the fixed raid is summoning, two keys of five are in.
			PlayerLoop.Click(View + "01_MainUIView/14_Guild");
			PlayerLoop.Click(Tabs + "02_Tab");
			RunUntil(() => Active(Raid + "05_ReadyLayout/03_Key/00_ActiveKey"));
			Assert.Equal("[a29780]" + Localization.Get("Key") + "2 [56d91f]Rival", Text(Raid + "18_SupportList/01_Key"));
			Assert.Equal("[ffffff]2", Text(Raid + "05_ReadyLayout/06_KeyDescription/02_Count"));

			// The spare key creature (5, outside the decks) is donated: the third key.
			PlayerLoop.Click(Raid + "05_ReadyLayout/03_Key/00_ActiveKey");
			Assert.Equal(Localization.Get("Title_KeyCreatureDonate"), Text(Popup + "/01_Title"));
			PlayerLoop.Click(Popup + "/03_DoneButton");
			RunUntil(() => Active(Raid + "05_ReadyLayout/04_Key/00_ActiveKey"));
			Assert.Equal("[a29780]" + Localization.Get("Key") + "3 [56d91f]Tamer", Text(Raid + "18_SupportList/02_Key"));
			Assert.Null(StorageUser.instance.GetCreatureDataAsNo(5));

			// The next raid is a limited one under way: its HP, its points and their gacha.
			PlayerLoop.Click(Raid + "12_Next");
			Assert.True(Active(Raid + "01_RaidType/02_Limit"));
			Assert.Equal("300 / " + TableCreature.GetCreatureHP(201, 12, 0), Text(Raid + "06_BattleLayout/06_GaugeValue"));
			Assert.Equal("350", Text(Raid + "13_RaidPoint"));
			PlayerLoop.Click(Raid + "15_Gamble");
			RunUntil(() => Text(Raid + "13_RaidPoint") == "340");
			Assert.True(Active("UI Root/PopupRoot/105_RaidGambleDirectionPopup/04_Done"));
			Assert.Equal("13,000", Text(Lobby + "01_TopUserInfo/07_Gold"));

			// Its history: who fought and how hard.
			string history = View + "57_RaidHistoryListViewer/999_List";
			PlayerLoop.Click(Raid + "08_History");
			RunUntil(() => PlayerLoop.FindPath(history).transform.childCount == 2);
			Assert.Equal("Rival", RowText(history, 0, "03_UserName"));
			Assert.Equal("2400", RowText(history, 0, "07_TotalDamage"));

			// Back to the raid and into its battle: TRY_RAID's BP, then the loading scene.
			PlayerLoop.Click(View + "57_RaidHistoryListViewer/08_Raid");
			RunUntil(() => Active(Raid + "06_BattleLayout/03_Battle"));
			PlayerLoop.Click(Raid + "06_BattleLayout/03_Battle");
			RunUntil(() => PlayerLoop.SceneName == "07_Loading");
			Assert.Equal(5, StorageUser.instance.battlePoint);
			RunUntil(() => PlayerLoop.SceneName == "05_InGame");
			Assert.Equal(ViewNo.RaidView, StorageDungeon.instance.lastViewNo);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void TheRaidTabWithNoRaidUnderWayOpensWithNoBoss()
		{
			// No raid under way: GET_RAIDS answers an empty list, and the tab opens naming no boss.
			Overlay("raid");
			File.WriteAllText(System.IO.Path.Combine(_answers, "GET_RAIDS.json"), "{\"raid_list\": []}");
			OpenTitle();
			GuestLogin();
			WaitForLobby();
			PlayerLoop.Click(View + "01_MainUIView/14_Guild");
			PlayerLoop.Click(Tabs + "02_Tab");
			RunUntil(() => !WaitCollider.instance.gameObject.activeSelf);
			Assert.True(Active(Raid));
			Assert.Equal("", Text(Raid + "03_CreatureName"));
			Assert.Empty(PlayerLoop.Errors);
		}
	}
}
