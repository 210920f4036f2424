using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Creatures;
using UnityEngine;
using Xunit;

namespace Creatures.Tests
{
	/// <summary>
	/// The way in, through the game's own code against the server stand-in (stubs/GameServer) on a
	/// free port, answering from a copy of its sample folder: the title scene, the guest login,
	/// the loading scene and the lobby; an error answer; and the store, which never pays.
	/// </summary>
	[Collection("Engine")]
	public class LoginTests : IDisposable
	{
		internal const string Popup = "UI Root/GlobalSystemPopup/00_SystemSmallPopup(Clone)";
		internal const string Lobby = "UI Root/LayoutRoot/";

		readonly string _dataFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "core-login-data-" + Guid.NewGuid().ToString("N"));
		internal readonly string _answers = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "core-login-answers-" + Guid.NewGuid().ToString("N"));
		readonly GameServer.Server _server;

		public LoginTests()
		{
			_server = StartServer(_answers, _dataFolder);
		}

		public void Dispose()
		{
			StopServer(_server, _answers, _dataFolder);
		}

		/// <summary>
		/// A fresh player on dataFolder and the server stand-in on a free port answering from
		/// answers, a copy of the sample folder; the login server that connectinfo.txt names.
		/// </summary>
		internal static GameServer.Server StartServer(string answers, string dataFolder)
		{
			Directory.CreateDirectory(answers);
			foreach (string file in Directory.GetFiles(SampleFolder(), "*.json"))
			{
				File.Copy(file, System.IO.Path.Combine(answers, System.IO.Path.GetFileName(file)));
			}
			GameServer.Server server = new GameServer.Server(0, answers);
			Task.Factory.StartNew(server.Run, TaskCreationOptions.LongRunning);

			PlayerLoop.Reset();
			PlayerLoop.SetDataFolder(dataFolder);
			// What the logo scene leaves behind: the tables' language, and the login server that
			// connectinfo.txt names.
			StringTableLoader.instance.ChangeLocalizeNation(LocalizingNations.USA);
			CreaturesConfig._loginServerIP = "127.0.0.1";
			CreaturesConfig._loginServerPort = server.port;
			CreaturesConfig._protocolVersion = "1";
			// The chats and their static order counters start as a new process starts them.
			StorageUser.instance.guildChatList.Clear();
			StorageUser.instance.allChatList.Clear();
			ChatData.guildChatLastOrder = 0;
			ChatData.allChatLastOrder = 0;
			ForgetViews();
			return server;
		}

		internal static void StopServer(GameServer.Server server, string answers, string dataFolder)
		{
			NetSingleton<LoginNetHandlder_Clone>.instance.DisconnectServer();
			NetSingleton<GameNetHandler_Clone>.instance.DisconnectServer();
			PlayerLoop.Reset();
			server.Stop();
			Directory.Delete(answers, true);
			Directory.Delete(dataFolder, true);
		}

		/// <summary>No view or popup that another test registered.</summary>
		internal static void ForgetViews()
		{
			ContentsViewBase.DestroyAllView();
			PopupBase.DestroyAllView();
		}

		internal static string SampleFolder()
		{
			for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
			{
				string sample = System.IO.Path.Combine(dir.FullName, "stubs", "GameServer", "sample");
				if (Directory.Exists(sample))
					return sample;
			}
			throw new DirectoryNotFoundException("stubs/GameServer/sample");
		}

		/// <summary>Runs frames until the condition holds; the servers answer between frames, in real time.</summary>
		internal static void RunUntil(Func<bool> done)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (!done())
			{
				Assert.True(watch.Elapsed.TotalSeconds < 15, "timed out in " + PlayerLoop.SceneName + "\n" + PlayerLoop.Show());
				PlayerLoop.RunFrame();
				Thread.Sleep(2);
			}
		}

		internal static bool Active(string path)
		{
			GameObject go = PlayerLoop.FindPath(path);
			return go != null && go.activeInHierarchy;
		}

		internal static string Text(string path)
		{
			return PlayerLoop.FindPath(path).GetComponent<UILabel>().text;
		}

		internal static void OpenTitle()
		{
			PlayerLoop.LoadScene("01_Title");
			RunUntil(() => Active("UI Root/LoginBox"));
		}

		internal static void WaitForLobby()
		{
			RunUntil(() => PlayerLoop.SceneName == "04_ContentUI" && Active(Lobby + "03_ContentView/01_MainUIView"));
			// The top bar fills in at its Start, in the scene's first frame.
			PlayerLoop.RunFrame();
		}

		/// <summary>The guest button, its confirm popup, then the login and game servers and the loading scene.</summary>
		internal static void GuestLogin()
		{
			PlayerLoop.Click("UI Root/LoginBox/03_GuestLogin");
			PlayerLoop.RunFrame();
			Assert.Equal(Localization.Get("Title_GuestLogin"), Text(Popup + "/01_Title"));
			PlayerLoop.Click(Popup + "/03_DoneButton");
		}

		[Fact]
		public void GuestLoginShowsTheLobbyFromTheAnswersAndTheNextStartLogsInFromTheSavedAccount()
		{
			OpenTitle();
			GuestLogin();
			WaitForLobby();

			Assert.Empty(PlayerLoop.Errors);
			string main = Lobby + "03_ContentView/01_MainUIView/";
			Assert.Equal("Tamer", Text(main + "02_NickName"));
			Assert.Equal("4", Text(main + "01_Rank"));
			Assert.Equal("1", Text(main + "31_VipBenefit/01_VipLevel"));
			Assert.True(Active(main + "22_MailValue"));
			Assert.Equal("12,500", Text(Lobby + "01_TopUserInfo/07_Gold"));
			Assert.Equal("340", Text(Lobby + "01_TopUserInfo/09_Gem"));
			Assert.Equal("65/65", Text(Lobby + "01_TopUserInfo/01_AP"));
			// Deck 0: leader 104 (level 8), then 101, 102, 103.
			string deck = Lobby + "05_CreatureFormationView/";
			Assert.Equal("8", Text(deck + "03_CreatureInfo/01_Level"));
			Assert.Equal(TableCreature.GetName(104), Text(deck + "03_CreatureInfo/03_Name"));
			Assert.True(Active(deck + "02_RotateObject/01_Leader/AnimationPortrait(Clone)/02_Parent/104_creature(Clone)"));
			Assert.True(Active(deck + "02_RotateObject/04_Member/AnimationPortrait(Clone)/02_Parent/103_creature(Clone)"));
			Assert.True(File.Exists(System.IO.Path.Combine(_dataFolder, "account.inf")));
			string snsId = AccountInfo.instance.mySnsID;

			// The next start: no button, the saved account logs in again; now in a guild, the
			// loading scene also asks for the guild.
			string myInfo = System.IO.Path.Combine(_answers, "GET_MY_INFO.json");
			File.WriteAllText(myInfo, File.ReadAllText(myInfo).Replace("\"guild_id\": 0,", "\"guild_id\": 1,"));
			NetSingleton<LoginNetHandlder_Clone>.instance.DisconnectServer();
			NetSingleton<GameNetHandler_Clone>.instance.DisconnectServer();
			PlayerLoop.Reset();
			ForgetViews();
			PlayerLoop.LoadScene("01_Title");
			WaitForLobby();
			Assert.Empty(PlayerLoop.Errors);
			Assert.Equal(snsId, AccountInfo.instance.mySnsID);
			Assert.Equal("Tamer", Text(Lobby + "03_ContentView/01_MainUIView/02_NickName"));
			Assert.Equal("Sample Guild", StorageUser.instance.guildData.name);
		}

		[Fact]
		public void TheLobbyButtonsOpenTheOptionsAndThePvPHome()
		{
			OpenTitle();
			GuestLogin();
			WaitForLobby();
			string view = Lobby + "03_ContentView/";

			// The options show the stored states, and the account entry that LOGIN's option_view allows.
			StorageGameOption.instance.stateSfx = GameOptionState.OFF;
			PlayerLoop.Click(view + "01_MainUIView/33_Option");
			Assert.False(PlayerLoop.FindPath(view + "71_OptionSettingView/01_Sfx").GetComponent<UIToggle>().value);
			Assert.True(Active(view + "71_OptionSettingView/06_AccountLink"));
			PlayerLoop.Click(Lobby + "99_BackButton");
			Assert.True(Active(view + "01_MainUIView"));

			// Rank 4 unlocks PvP: its home shows the league and record from GET_MY_INFO, under its tabs.
			PlayerLoop.Click(view + "01_MainUIView/15_PvP");
			Assert.Equal(TableLeague.GetName(1), Text(view + "41_PvPMainView/02_League"));
			Assert.Equal("3 / 1", Text(view + "41_PvPMainView/03_WinLose"));
			Assert.Equal(Localization.Get("Tab_MyLeague"), Text(Lobby + "07_ContentsFrame/03_TopTab/02_Tab"));
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void AnErrorCodeInTheLoginAnswerOpensTheErrorPopup()
		{
			File.WriteAllText(System.IO.Path.Combine(_answers, "LOGIN.json"), "{\"error_code\": 410}");
			OpenTitle();
			GuestLogin();
			RunUntil(() => Active(Popup) && Text(Popup + "/01_Title") == Localization.Get("Title_ConnectError_Restart"));

			Assert.Equal(Localization.Get("Cont_ConnectError_Restart"), Text(Popup + "/02_Message"));
			Assert.Equal("01_Title", PlayerLoop.SceneName);
			Assert.False(NetSingleton<GameNetHandler_Clone>.instance.isConnecting);
		}

		[Fact]
		public void AStorePurchaseEndsUnpaid()
		{
			// The server would answer a purchase; it is never asked.
			File.WriteAllText(System.IO.Path.Combine(_answers, "BUY_SHOP_ITEM.json"), "{\"rewards\": [{\"type\": 4, \"value\": 100}]}");
			OpenTitle();
			GuestLogin();
			WaitForLobby();
			bool paid = false;
			// Shop item 10 is gem_100 in the store.
			Assert.True(PurchaseManager.instance.Buy(10, msg => paid = true));
			for (int i = 0; i < 60; i++)
			{
				PlayerLoop.RunFrame();
				Thread.Sleep(5);
			}
			Assert.False(paid);
			Assert.False(WaitCollider.instance.gameObject.activeSelf);
			Assert.Equal(12500L, StorageUser.instance.gold);
			Assert.Equal(340, StorageUser.instance.gem);
		}
	}
}
