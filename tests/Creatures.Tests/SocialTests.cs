using System;
using System.IO;
using Creatures;
using UnityEngine;
using Xunit;

namespace Creatures.Tests
{
	/// <summary>
	/// The guild and chat from the lobby, reached through the guest login of LoginTests
	/// (its server stand-in on a copy of the sample answers): the buttons a player taps, the
	/// requests they send and the answers shown.
	/// </summary>
	[Collection("Engine")]
	public class SocialTests : IDisposable
	{
		const string Lobby = LoginTests.Lobby;
		const string View = Lobby + "03_ContentView/";
		const string Chat = Lobby + "04_ChatView/01_ChattingPage/";
		const string Popups = "UI Root/PopupRoot/";
		const string Global = LoginTests.Popup + "/";

		readonly LoginTests _login = new LoginTests();
		readonly TextWriter _oldOut = Console.Out;
		readonly StringWriter _serverLog = new StringWriter();

		public void Dispose()
		{
			Console.SetOut(_oldOut);
			_login.Dispose();
		}

		static string Text(string path)
		{
			return LoginTests.Text(path);
		}

		static void EnterLobby()
		{
			LoginTests.OpenTitle();
			LoginTests.GuestLogin();
			LoginTests.WaitForLobby();
		}

		/// <summary>Taps the button and runs frames until the answer shows.</summary>
		static void ClickUntil(string path, Func<bool> done)
		{
			PlayerLoop.Click(path);
			LoginTests.RunUntil(done);
		}

		[Fact]
		public void WorldChatSendsFreeThenGemMessagesShowsThePushedLineAndVisitsItsWriter()
		{
			EnterLobby();
			PlayerLoop.Click(Lobby + "04_ChatView/OpenChat");
			Assert.Equal("(5)", Text(Chat + "06_FreeEnterChat/01_Count"));
			PlayerLoop.TypeInto(Chat + "01_Input", "Hello everyone");
			ClickUntil(Chat + "06_FreeEnterChat", () => LoginTests.Active(Chat + "02_AllChatList/ChatItem(Clone)"));
			string line = Chat + "02_AllChatList/ChatItem(Clone)/";
			Assert.Equal("(4)", Text(Chat + "06_FreeEnterChat/01_Count"));
			Assert.Equal("Rival", Text(line + "01_NickName"));
			Assert.Equal("Anyone up for a duel?", Text(line + "02_Contents"));

			// With no free messages left the gem button sends, and the answer sets the gems.
			StorageUser.instance.freeChatCount = 0;
			PlayerLoop.Click(Chat + "11_AllChat");
			Assert.False(LoginTests.Active(Chat + "06_FreeEnterChat"));
			PlayerLoop.TypeInto(Chat + "01_Input", "Paid hello");
			ClickUntil(Chat + "07_GemEnterChat", () => Text(Lobby + "01_TopUserInfo/09_Gem") == "339");

			// The writer's profile: nickname, rank and the deck from GET_USER_INFO.
			ClickUntil(line + "08_Visit", () => LoginTests.Active(View + "22_VisitUIView"));
			Assert.Equal("Rival", Text(View + "22_VisitUIView/02_NickName"));
			Assert.Equal("5", Text(View + "22_VisitUIView/01_Rank"));
			Assert.False(LoginTests.Active(View + "22_VisitUIView/21_GuildManage"));
			Assert.Equal("9", Text(Lobby + "05_CreatureFormationView/03_CreatureInfo/01_Level"));
			Assert.Equal(TableCreature.GetName(103), Text(Lobby + "05_CreatureFormationView/03_CreatureInfo/03_Name"));
			ClickUntil(View + "22_VisitUIView/03_Back", () => LoginTests.Active(View + "01_MainUIView"));

			// Without a guild the guild tab offers the guild screen instead.
			PlayerLoop.Click(Lobby + "04_ChatView/OpenChat");
			PlayerLoop.Click(Chat + "12_GuildChat");
			Assert.Equal(Localization.Get("Title_NotGuildMember"), Text(Global + "01_Title"));
			PlayerLoop.Click(Global + "03_DoneButton");
			Assert.True(LoginTests.Active(View + "54_GuildInfoListViewer"));
			Assert.False(ContentsViewBase._chatView.isOpen);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void WithoutAGuildTheGuildTabListsGuildsAppliesToOneCreatesOneAndRunsItUntilItIsDisbanded()
		{
			EnterLobby();
			ClickUntil(View + "01_MainUIView/14_Guild", () => LoginTests.Active(View + "54_GuildInfoListViewer/999_List/GuildSimpleInfo(Clone)"));
			string row = View + "54_GuildInfoListViewer/999_List/GuildSimpleInfo(Clone)/";
			Assert.Equal("Iron Fangs", Text(row + "02_GuildName"));
			Assert.Equal(Localization.Get("PRIVATE"), Text(row + "06_Public"));

			// A private guild asks for a message, then the request is sent with it (the requests
			// that the server stand-in prints).
			Console.SetOut(TextWriter.Synchronized(_serverLog));
			PlayerLoop.Click(row + "07_Join");
			PlayerLoop.TypeInto(Popups + "30_InputSmallPopup/02_InputGroup/01_Input", "Let me in");
			ClickUntil(Popups + "30_InputSmallPopup/03_DoneButton", () => LoginTests.Active(LoginTests.Popup));
			Assert.Contains("\"chat_ment\":\"Let me in\"", Array.Find(_serverLog.ToString().Split('\n'), l => l.Contains(": APPLY_TO_JOINING_GUILD ")));
			Assert.Equal(Localization.Get("Title_JoinRequest"), Text(Global + "01_Title"));
			PlayerLoop.Click(Global + "03_DoneButton");

			// Creating costs the table's gold; the guild main then shows GET_MY_GUILD_INFO.
			PlayerLoop.Click(View + "54_GuildInfoListViewer/08_CreateGuild");
			Assert.Equal("10000", Text(Popups + "30_InputSmallPopup/03_DoneButton/CostValue"));
			PlayerLoop.TypeInto(Popups + "30_InputSmallPopup/02_InputGroup/01_Input", "Owls");
			ClickUntil(Popups + "30_InputSmallPopup/03_DoneButton", () => LoginTests.Active(View + "51_GuildMainView"));
			string main = View + "51_GuildMainView/";
			Assert.Equal("Sample Guild", Text(main + "01_GuildName"));
			Assert.Equal("Tamer", Text(main + "02_GuildMasterName"));
			Assert.Equal("Welcome", Text(main + "10_GuildNotice"));
			Assert.Equal("2,500", Text(Lobby + "01_TopUserInfo/07_Gold"));
			// The master sets up the guild but cannot leave it.
			Assert.True(LoginTests.Active(main + "07_Setting"));
			Assert.False(LoginTests.Active(main + "08_Leave"));

			ClickUntil(main + "13_Check", () => LoginTests.Active(LoginTests.Popup));
			Assert.Equal(Localization.Get("Title_GuildAttendance"), Text(Global + "01_Title"));
			Assert.Equal("1/20", Text(main + "11_TodayCheckCount"));
			PlayerLoop.Click(Global + "03_DoneButton");

			PlayerLoop.Click(main + "09_EnterNotice");
			PlayerLoop.TypeInto(Popups + "30_InputSmallPopup/02_InputGroup/01_Input", "Raid at nine");
			ClickUntil(Popups + "30_InputSmallPopup/03_DoneButton", () => Text(main + "10_GuildNotice") == "Raid at nine");

			// The master's settings: private, rank 20 and up; saved once the server accepts them.
			string setup = Popups + "51_GuildSetupPopup/";
			PlayerLoop.Click(main + "07_Setting");
			Assert.Equal("Sample Guild", Text(setup + "00_GuildName"));
			PlayerLoop.Click(setup + "21_StateRight");
			Assert.Equal(Localization.Get("PRIVATE"), Text(setup + "20_GuildState"));
			PlayerLoop.Click(setup + "32_RankUp");
			Assert.Equal("20", Text(setup + "30_RankLimit"));
			ClickUntil(setup + "60_Save", () => LoginTests.Active(LoginTests.Popup));
			Assert.Equal(Localization.Get("Title_GuildSetupDone"), Text(Global + "01_Title"));
			Assert.False(StorageUser.instance.guildData.isPublic);
			Assert.Equal(20, StorageUser.instance.guildData.rankLimit);
			PlayerLoop.Click(Global + "03_DoneButton");

			// A rename is bought with gems; the server's answer gives the gems left.
			File.WriteAllText(System.IO.Path.Combine(_login._answers, "BUY_SHOP_ITEM.json"), "{\"server_gem\": 290}");
			PlayerLoop.Click(main + "07_Setting");
			PlayerLoop.Click(setup + "01_ChangeGuildName");
			Assert.Equal("50", Text(Popups + "30_InputSmallPopup/03_DoneButton/CostValue"));
			PlayerLoop.TypeInto(Popups + "30_InputSmallPopup/02_InputGroup/01_Input", "Riders");
			ClickUntil(Popups + "30_InputSmallPopup/03_DoneButton", () => LoginTests.Active(LoginTests.Popup));
			Assert.Equal(Localization.Get("Title_GuildNameChangeDone"), Text(Global + "01_Title"));
			Assert.Equal("Riders", Text(setup + "00_GuildName"));
			Assert.Equal("290", Text(Lobby + "01_TopUserInfo/09_Gem"));
			PlayerLoop.Click(Global + "03_DoneButton");

			// Alone in it, the master disbands the guild and is back at the guild list.
			PlayerLoop.Click(setup + "50_Breakup");
			Assert.Equal(Localization.Get("Title_GuildBreakup"), Text(Global + "01_Title"));
			ClickUntil(Global + "03_DoneButton", () => LoginTests.Active(View + "54_GuildInfoListViewer"));
			Assert.False(LoginTests.Active(setup));
			Assert.True(StorageUser.instance.guildId <= 0);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void AGuildMasterSeesTheMembersExpelsOneFromItsProfileAcceptsAJoinRequestAndWritesInGuildChat()
		{
			string myInfo = System.IO.Path.Combine(_login._answers, "GET_MY_INFO.json");
			File.WriteAllText(myInfo, File.ReadAllText(myInfo).Replace("\"guild_id\": 0,", "\"guild_id\": 1,"));
			EnterLobby();
			PlayerLoop.Click(Lobby + "02_TabView/51_Guild");
			Assert.Equal("Sample Guild", Text(View + "51_GuildMainView/01_GuildName"));

			ClickUntil(Lobby + "07_ContentsFrame/03_TopTab/03_Tab", () => LoginTests.Active(View + "53_GuildMemberListViewer/999_List/GuildMemberSimpleInfo(Clone)"));
			string row = View + "53_GuildMemberListViewer/999_List/GuildMemberSimpleInfo(Clone)/";
			Assert.Equal("Rival", Text(row + "03_UserName"));
			Assert.Equal("Rank. 5", Text(row + "04_Rank"));
			// The two join requests that the server pushes after the member list reach the chat.
			LoginTests.RunUntil(() => PlayerLoop.FindPath(Chat + "03_GuildChatList/ChatItem(Clone)#2") != null);

			// The master visiting a member gets the management buttons; expelling reloads the guild.
			ClickUntil(View + "53_GuildMemberListViewer/999_List/GuildMemberSimpleInfo(Clone)", () => LoginTests.Active(View + "22_VisitUIView"));
			Assert.Equal("Rival", Text(View + "22_VisitUIView/02_NickName"));
			Assert.True(LoginTests.Active(View + "22_VisitUIView/21_GuildManage/03_Promote"));
			PlayerLoop.Click(View + "22_VisitUIView/21_GuildManage/01_Remove");
			Assert.Equal(Localization.Get("Title_MemberExile"), Text(Global + "01_Title"));
			ClickUntil(Global + "03_DoneButton", () => LoginTests.Active(View + "51_GuildMainView"));

			// In a guild the chat opens on the guild tab, where the join requests wait for the
			// master's answer.
			PlayerLoop.Click(Lobby + "04_ChatView/OpenChat");
			Assert.True(LoginTests.Active(Chat + "05_GuildEnterChat"));
			Assert.False(LoginTests.Active(Chat + "06_FreeEnterChat"));
			string request = Chat + "03_GuildChatList/ChatItem(Clone)/";
			Assert.Contains(Text(request + "01_NickName"), new[] { "Newbie", "Rookie" });
			ClickUntil(request + "06_JoinRequest/01_Accept", () => LoginTests.Active(request + "06_JoinRequest/03_Result"));
			Assert.Equal(Util.GetLocalizeText("Chat_AcceptJoin", "Tamer"), Text(request + "06_JoinRequest/03_Result"));
			Assert.False(LoginTests.Active(request + "06_JoinRequest/02_Denied"));

			PlayerLoop.TypeInto(Chat + "01_Input", "Hi guild");
			PlayerLoop.Click(Chat + "05_GuildEnterChat");
			Assert.Equal(string.Empty, PlayerLoop.FindPath(Chat + "01_Input").GetComponent<UIInput>().value);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void AMemberVisitsTheMasterThenLeavesTheGuildForTheGuildList()
		{
			string myInfo = System.IO.Path.Combine(_login._answers, "GET_MY_INFO.json");
			File.WriteAllText(myInfo, File.ReadAllText(myInfo).Replace("\"guild_id\": 0,", "\"guild_id\": 1,"));
			string guild = System.IO.Path.Combine(_login._answers, "GET_MY_GUILD_INFO.json");
			File.WriteAllText(guild, File.ReadAllText(guild).Replace("\"master_id\": 1001,", "\"master_id\": 1002,")
				.Replace("\"Tamer\"", "\"Rival\"").Replace("\"my_member_level\": 1,", "\"my_member_level\": 3,"));
			EnterLobby();
			PlayerLoop.Click(Lobby + "02_TabView/51_Guild");
			string main = View + "51_GuildMainView/";
			Assert.Equal("Rival", Text(main + "02_GuildMasterName"));
			// A plain member neither sets up the guild nor writes its notice, but may leave.
			Assert.False(LoginTests.Active(main + "07_Setting"));
			Assert.False(LoginTests.Active(main + "09_EnterNotice"));

			ClickUntil(main + "03_GuildMasterInfo", () => LoginTests.Active(View + "22_VisitUIView"));
			Assert.Equal("Rival", Text(View + "22_VisitUIView/02_NickName"));
			ClickUntil(View + "22_VisitUIView/03_Back", () => LoginTests.Active(main));

			PlayerLoop.Click(main + "08_Leave");
			Assert.Equal(Localization.Get("Title_GuildLeave"), Text(Global + "01_Title"));
			ClickUntil(Global + "03_DoneButton", () => LoginTests.Active(View + "54_GuildInfoListViewer/999_List/GuildSimpleInfo(Clone)"));
			Assert.True(StorageUser.instance.guildId <= 0);
			Assert.Empty(PlayerLoop.Errors);
		}
	}
}
