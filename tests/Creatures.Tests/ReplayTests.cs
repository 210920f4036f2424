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
	/// A duel's end and its replay, from the guest login against the server stand-in (LoginTests'
	/// helpers) on the sample's match/ and replay/ answers: the game-over push opens the result
	/// popup, whose exit returns to the lobby (with the league's popup when the duel changed it); the
	/// saved replay plays in the replay scene with its controls; a guild member shares it, and the
	/// shared chat row downloads it and plays it.
	/// </summary>
	[Collection("Engine")]
	public class ReplayTests : ServerTest
	{
		const string View = Lobby + "03_ContentView/";
		const string Records = View + "46_BattleRecordListViewer/999_List/";
		const string Tiles = "Logic_Game/GameHandler/DungeonHandler/TileColliderRoot/";
		const string Main = "UI Root/InGameMain/";
		const string Result = Main + "112_Popup_PvPResult/";
		const string Deck = View + "45_PvpSelectDeckView/";

		readonly TextWriter _oldOut = Console.Out;
		readonly StringWriter _serverLog = new StringWriter();

		public ReplayTests()
		{
			// What the logo scene leaves behind: the language that effect paths follow.
			CreaturesConfig._language = LocalizingNations.USA;
			Overlay("match");
			Overlay("replay");
			// The requests that the server stand-in prints.
			Console.SetOut(TextWriter.Synchronized(_serverLog));
		}

		public override void Dispose()
		{
			Console.SetOut(_oldOut);
			StorageDungeon.instance.lastViewNo = ViewNo.None;
			NetSingleton<ArenaNetHandler_Clone>.instance.DisconnectServer();
			base.Dispose();
		}

		/// <summary>
		/// From the lobby through the match to the duel's board, where the leader's first move
		/// (tile 7 to 5) is answered by the game-over push: a win of 15 ladder points, 150 gold
		/// (100 of them the Bronze league's bonus) and 20 CP, in duel 5001.
		/// </summary>
		static void PlayDuelToItsResult()
		{
			OpenTitle();
			GuestLogin();
			WaitForLobby();
			PlayerLoop.Click(View + "01_MainUIView/15_PvP");
			DuelToItsResult();
		}

		/// <summary>From the PvP home through the match and the duel's first move to its result.</summary>
		static void DuelToItsResult()
		{
			BattleToTheDeckSelect();
			PlayerLoop.Click(Deck + "11_Ready");
			RunUntil(() => PlayerLoop.SceneName == "06_InGamePvP" && GameHandler.gameData != null && GameHandler.gameData.combatState == CombatState.SelectTile);
			PlayerLoop.Touch(Tiles + "7-3x1");
			PlayerLoop.RunFrame();
			PlayerLoop.RunFrame();
			PlayerLoop.Release(Tiles + "5-1x1");
			RunUntil(() => Active(Result));
		}

		/// <summary>From the PvP home to the found match's deck select.</summary>
		static void BattleToTheDeckSelect()
		{
			PlayerLoop.Click(View + "41_PvPMainView/01_Battle");
			// The arena's connection runs on its own thread: frames at the phone's pace.
			System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
			while (!Active(Deck + "11_Ready"))
			{
				Assert.True(watch.Elapsed.TotalSeconds < 15, "timed out in " + PlayerLoop.SceneName + "\n" + PlayerLoop.Show());
				PlayerLoop.RunFrame();
				System.Threading.Thread.Sleep(33);
			}
		}

		/// <summary>
		/// The result's exit back to the lobby, where the league's popup plays: the new league's icon
		/// and its bonus gold and CP; a tap closes it once it has played.
		/// </summary>
		static void ExitToTheLeaguePopup(string popupName, int league)
		{
			RunUntil(() => Active(Result + "08_Exit"));
			PlayerLoop.Click(Result + "08_Exit");
			RunUntil(() => UnityEngine.Object.FindObjectOfType<CloseWithCheckNextDirection>() != null);
			Transform popup = UnityEngine.Object.FindObjectOfType<CloseWithCheckNextDirection>().transform;
			Assert.StartsWith(popupName, popup.name);
			RunUntil(() => popup.GetComponent<UIButton>().isEnabled);
			Assert.Equal(TableLeague.GetIconName(league), popup.Find("00_Ani/00_LeagueIcon").GetComponent<UISprite>().spriteName);
			Assert.Equal("+" + TableLeague.GetBonusRewardGold(league), popup.Find("00_Ani/03_RewardBg/00_Gold").GetComponent<UILabel>().text);
			Assert.Equal("+" + TableLeague.GetBonusRewardCp(league), popup.Find("00_Ani/03_RewardBg/01_Cp").GetComponent<UILabel>().text);
			popup.gameObject.SendMessage("OnClick");
			RunUntil(() => UnityEngine.Object.FindObjectOfType<CloseWithCheckNextDirection>() == null);
		}

		static Transform Row(int row)
		{
			return PlayerLoop.FindPath(Records).transform.GetChild(row);
		}

		[Fact]
		public void ADuelEndsInItsResultPopupReturnsToTheLobbyAndItsRecordReplaysWithSpeedPauseRewindAndLeave()
		{
			PlayDuelToItsResult();

			// The win: first the gold without the league's bonus, then the bonus, then the total;
			// the exit shows last.
			Assert.True(Active(Result + "Background/WinBg"));
			Assert.False(Active(Result + "Background/DefeatBg"));
			Assert.Equal("15", Text(Result + "03_GainLadder"));
			Assert.Equal("50", Text(Result + "04_GainGold"));
			Assert.False(Active(Result + "08_Exit"));
			RunUntil(() => Active(Result + "08_Exit"));
			Assert.Equal("+100", Text(Result + "06_BonusGold"));
			Assert.Equal("150", Text(Result + "04_GainGold"));
			Assert.Equal("20", Text(Result + "05_GainCP"));

			// Exit: back to the PvP home; the duel's record row has its replay.
			PlayerLoop.Click(Result + "08_Exit");
			RunUntil(() => PlayerLoop.SceneName == "04_ContentUI" && Active(View + "41_PvPMainView"));
			PlayerLoop.Click(Lobby + "07_ContentsFrame/03_TopTab/04_Tab");
			RunUntil(() => PlayerLoop.FindPath(Records).transform.childCount == 2);
			Assert.True(Row(0).Find("08_Replay").GetComponent<UIButton>().isEnabled);
			Assert.False(Row(1).Find("08_Replay").GetComponent<UIButton>().isEnabled);
			PlayerLoop.Click(Records + Row(0).name + "/08_Replay");
			RunUntil(() => PlayerLoop.SceneName == "08_InGameReplay" && GameHandler.gameData != null && GameHandler.gameData.redTeamCreatures.Count == 4);
			InGameData data = GameHandler.gameData;
			Assert.Equal(new[] { 104, 101, 102, 103 }, data.blueTeamCreatures.Select(c => c.tableIndex));
			Assert.Equal(7, data.blueTeamCreatures[0].tileIndexArray[0]);

			// Speed 1x, 2x, 4x; pause and resume at that speed.
			PlayerLoop.Click(Main + "23_Speed");
			Assert.Equal("[eed4b2]x[ffffff]2", Text(Main + "23_Speed/Label"));
			PlayerLoop.Click(Main + "23_Speed");
			Assert.Equal(4f, Time.timeScale);
			PlayerLoop.Click(Main + "24_Pause");
			Assert.Equal(0f, Time.timeScale);
			PlayerLoop.Click(Main + "24_Pause");
			Assert.Equal(4f, Time.timeScale);

			// The recorded move plays, then the replay's result offers it again.
			RunUntil(() => Active(Main + "115_Popup_ReplayResult"));
			Assert.Equal(5, data.blueTeamCreatures[0].tileIndexArray[0]);
			GameObject first = PlayerLoop.FindPath(Main);
			PlayerLoop.Click(Main + "115_Popup_ReplayResult/03_TryAgain");
			RunUntil(() => first == null && GameHandler.gameData != null && GameHandler.gameData.blueTeamCreatures.Count == 4);
			Assert.Equal(7, GameHandler.gameData.blueTeamCreatures[0].tileIndexArray[0]);

			// Leave: back to the records.
			PlayerLoop.Click(Main + "25_Leave");
			RunUntil(() => PlayerLoop.SceneName == "04_ContentUI" && Active(View + "46_BattleRecordListViewer"));
			Assert.Equal(1f, Time.timeScale);

			// A second match after the duel and the replay: its deck select shows the opponent.
			PlayerLoop.Click(Lobby + "07_ContentsFrame/03_TopTab/01_Tab");
			BattleToTheDeckSelect();
			Assert.Equal("Rival", Text(Deck + "12_EnemyLadder/04_UserName"));
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void AWinIntoTheNextLeagueShowsTheLeagueUpPopupAndALossOutOfItTheLeagueDownPopup()
		{
			// Silver before the duel, Gold after the win.
			string myInfo = System.IO.Path.Combine(_answers, "GET_MY_INFO.json");
			string info = File.ReadAllText(myInfo);
			File.WriteAllText(myInfo, info.Replace("\"league\": 1,", "\"league\": 2,"));
			string gameOver = System.IO.Path.Combine(_answers, "DUEL_COMMAND.then.NOTIFY_GAME_OVER.json");
			string win = File.ReadAllText(gameOver);
			File.WriteAllText(gameOver, win.Replace("\"league\": 1,", "\"league\": 3,"));
			PlayDuelToItsResult();
			// The profile that the lobby asks for after the duel.
			File.WriteAllText(myInfo, info.Replace("\"league\": 1,", "\"league\": 3,"));
			ExitToTheLeaguePopup("LeagueUpPopup", 3);

			// The next duel is lost, back to Silver.
			File.WriteAllText(gameOver, win.Replace("VICTORY", "DEFEAT").Replace("\"league\": 1,", "\"league\": 2,"));
			DuelToItsResult();
			ExitToTheLeaguePopup("LeagueDownPopup", 2);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void AGuildMemberSharesTheDuelsReplayAndItsChatRowDownloadsItAndPlaysIt()
		{
			string myInfo = System.IO.Path.Combine(_answers, "GET_MY_INFO.json");
			File.WriteAllText(myInfo, File.ReadAllText(myInfo).Replace("\"guild_id\": 0,", "\"guild_id\": 1,"));
			PlayDuelToItsResult();
			RunUntil(() => Active(Result + "08_Exit"));
			PlayerLoop.Click(Result + "08_Exit");
			RunUntil(() => PlayerLoop.SceneName == "04_ContentUI" && Active(View + "41_PvPMainView"));
			PlayerLoop.Click(Lobby + "07_ContentsFrame/03_TopTab/04_Tab");
			RunUntil(() => PlayerLoop.FindPath(Records).transform.childCount == 2);

			// Share, with a message: the replay file goes with it, and the guild chat gets its row.
			const string Input = "UI Root/PopupRoot/31_InputMiddlePopup/";
			PlayerLoop.Click(Records + Row(0).name + "/09_Share");
			Assert.Equal(Localization.Get("Tilte_ShareReplay"), Text(Input + "01_Title"));
			PlayerLoop.TypeInto(Input + "02_InputGroup/01_Input", "Watch my win!");
			PlayerLoop.Click(Input + "03_DoneButton");
			RunUntil(() => StorageUser.instance.guildChatList.ContainsKey(8));
			string share = _serverLog.ToString().Split('\n').Single(l => l.Contains(": SHARE_REPLAY "));
			Assert.Contains("\"duel_id\":5001,\"ment\":\"Watch my win!\"", share);
			Assert.Contains("\"snapshot\":\"" + Convert.ToBase64String(File.ReadAllBytes(Directory.GetFiles(PlayerLoop.DataFolder, "*.replay").Single())) + "\"", share);
			Assert.False(Active(Input));

			// A second share within the guild's cooldown stays on this device (one SHARE_REPLAY
			// in the server's log at the end).
			PlayerLoop.Click(Records + Row(0).name + "/09_Share");
			PlayerLoop.TypeInto(Input + "02_InputGroup/01_Input", "Again");
			PlayerLoop.Click(Input + "03_DoneButton");
			Assert.Equal(Localization.Get("Title_CoolTime"), Text(Popup + "/01_Title"));
			PlayerLoop.Click(Popup + "/03_DoneButton");

			// The row in the guild chat: the message, the opponent and the ladder points; its
			// replay button downloads the replay and plays it.
			const string Chat = Lobby + "04_ChatView/01_ChattingPage/03_GuildChatList/ChatItem(Clone)/";
			PlayerLoop.Click(Lobby + "04_ChatView/OpenChat");
			Assert.Equal("Watch my win!", Text(Chat + "02_Contents"));
			Assert.Equal("[ef5e5f]Rival", Text(Chat + "05_Replay/02_EnemyInfo"));
			Assert.Equal("15", Text(Chat + "05_Replay/03_AddLadder"));
			PlayerLoop.Click(Chat + "05_Replay/01_Replay");
			RunUntil(() => PlayerLoop.SceneName == "08_InGameReplay" && GameHandler.gameData != null && GameHandler.gameData.redTeamCreatures.Count == 4);
			Assert.Contains(": DOWNLOAD_REPLAY {\"duel_id\":5001}", _serverLog.ToString());
			Assert.Single(_serverLog.ToString().Split('\n'), l => l.Contains(": SHARE_REPLAY "));
			Assert.Equal(new[] { 103, 102, 101, 104 }, GameHandler.gameData.redTeamCreatures.Select(c => c.tableIndex));
			RunUntil(() => Active(Main + "115_Popup_ReplayResult"));
			Assert.Empty(PlayerLoop.Errors);
		}
	}
}
