using System;
using System.IO;
using Creatures;
using UnityEngine;
using Xunit;

namespace Creatures.Tests
{
	/// <summary>
	/// The guild's level-up help from the lobby (the guild-help answers laid over the sample): asking
	/// for help, a mate's request fed, the help applied or the request cancelled; then the rank-up
	/// popup, the guild list's sort and refresh buttons, the test-ID login, the popups' cancel
	/// button and the starter present's days left.
	/// </summary>
	[Collection("Engine")]
	public class GuildHelpTests : ServerTest
	{
		const string Lobby = LoginTests.Lobby;
		const string View = Lobby + "03_ContentView/";
		const string Request = View + "58_RequestUpgradeView/";
		const string Chat = Lobby + "04_ChatView/01_ChattingPage/";
		const string Popups = "UI Root/PopupRoot/";
		const string Global = LoginTests.Popup + "/";

		static string Text(string path)
		{
			return LoginTests.Text(path);
		}

		static void ClickUntil(string path, Func<bool> done)
		{
			PlayerLoop.Click(path);
			LoginTests.RunUntil(done);
		}

		/// <summary>The guild chat row of the chat id.</summary>
		static Transform ChatRow(long chatId)
		{
			foreach (ChatSimpleInfo row in PlayerLoop.FindPath(Chat + "03_GuildChatList").GetComponentsInChildren<ChatSimpleInfo>())
			{
				if (row.chatData.chatId == chatId)
					return row.transform;
			}
			return null;
		}

		static string Label(Transform row, string path)
		{
			return row.Find(path).GetComponent<UILabel>().text;
		}

		static void EnterLobby()
		{
			LoginTests.OpenTitle();
			LoginTests.GuestLogin();
			LoginTests.WaitForLobby();
		}

		/// <summary>The guild's Request tab, then a tap on the spare creature 5 and the request message.</summary>
		static void AskForHelp()
		{
			PlayerLoop.Click(Lobby + "02_TabView/51_Guild");
			PlayerLoop.Click(Lobby + "07_ContentsFrame/03_TopTab/04_Tab");
			Assert.True(LoginTests.Active(Request + "01_InventoryPos/02_CreatureInventory"));
			Assert.Equal(Localization.Get("RequestInfo"), Text(Request + "25_Description"));
			((CreatureInventory)ContentsViewBase.GetAttachUI(AttachUINo.CreatureInventory)).GetPortraitByCreatureId(5).gameObject.SendMessage("OnClick");
			PlayerLoop.RunFrame();
			Assert.Equal(Localization.Get("Title_RequestCreature"), Text(Popups + "31_InputMiddlePopup/01_Title"));
			PlayerLoop.TypeInto(Popups + "31_InputMiddlePopup/02_InputGroup/01_Input", "Help me level up!");
			PlayerLoop.Click(Popups + "31_InputMiddlePopup/03_DoneButton");
		}

		[Fact]
		public void AskingTheGuildForHelpPostsTheRequestAndTheReceivedCreaturesLevelItUp()
		{
			Overlay("guild-help");
			EnterLobby();
			AskForHelp();
			// REQUEST_CREATURE_UPGRADE, then the creatures received so far: the mate's two.
			LoginTests.RunUntil(() => Text(Request + "21_OwnerButton/00_Label") == Localization.Get("Request_Levelup"));
			Assert.Equal(5, StorageUser.instance.requestedCreatureId);
			Assert.False(LoginTests.Active(Request + "01_InventoryPos/02_CreatureInventory"));
			Assert.Equal("3", Text(Request + "26_ReceivedList/02_Slot/Portrait(Clone)/02_Level"));
			Assert.Equal("Rival sent you 2 creatures for your level-up.", InstancePopup._message.text);

			// The request row in guild chat, with the creature and its help count.
			PlayerLoop.Click(Lobby + "04_ChatView/OpenChat");
			Transform row = ChatRow(8);
			Assert.Equal("Help me level up!", Label(row, "02_Contents"));
			Assert.Equal("0/12", Label(row, "04_RequestUpgrade/02_ChargeLabel"));
			Assert.False(row.Find("04_RequestUpgrade/01_Support").gameObject.activeSelf);
			PlayerLoop.Click(Chat + "04_Close");

			// Level up with the help: the direction plays and the creature takes the answer's level.
			ClickUntil(Request + "21_OwnerButton", () => LoginTests.Active(Popups + "103_UpgradeDirectionPopup"));
			Assert.Equal(4, StorageUser.instance.GetCreatureDataAsNo(5).level);
			Assert.Equal(-1, StorageUser.instance.requestedCreatureId);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void ARequestIsCancelledOnlyWhileNothingHasBeenReceived()
		{
			Overlay("guild-help");
			string received = System.IO.Path.Combine(_answers, "GET_RECEIVED_SUPPORT_CREATURES.json");
			string helped = File.ReadAllText(received);
			File.WriteAllText(received, "{}");
			EnterLobby();
			AskForHelp();
			LoginTests.RunUntil(() => Text(Request + "21_OwnerButton/00_Label") == Localization.Get("Request_Cancel"));

			// Help arrived meanwhile: the request stays and its list is shown again.
			File.WriteAllText(received, helped);
			PlayerLoop.Click(Request + "21_OwnerButton");
			Assert.Equal(Localization.Get("Title_CancelRespondToLevelUP"), Text(Global + "01_Title"));
			ClickUntil(Global + "03_DoneButton", () => LoginTests.Active(LoginTests.Popup) && Text(Global + "01_Title") == Localization.Get("Title_UnableRequestCancel"));
			File.WriteAllText(received, "{}");
			ClickUntil(Global + "03_DoneButton", () => Text(Request + "21_OwnerButton/00_Label") == Localization.Get("Request_Cancel"));
			Assert.Equal(5, StorageUser.instance.requestedCreatureId);

			// Nothing received: CANCEL_REQUESTED_CREATURE_UPGRADE, and the inventory is back to pick from.
			PlayerLoop.Click(Request + "21_OwnerButton");
			ClickUntil(Global + "03_DoneButton", () => LoginTests.Active(Request + "01_InventoryPos/02_CreatureInventory"));
			Assert.Equal(-1, StorageUser.instance.requestedCreatureId);
			Assert.False(LoginTests.Active(Request + "26_ReceivedList"));
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void AMatesRequestInGuildChatIsFedAndABattleMessageShowsAToast()
		{
			Overlay("guild-help");
			EnterLobby();
			PlayerLoop.Click(Lobby + "04_ChatView/OpenChat");
			Transform row = ChatRow(5);
			Assert.Equal("Rival asks the guild for creatures to level up.", Label(row, "02_Contents"));
			Assert.Equal("[ffd776]Lv.5 [ffffff]" + TableCreature.GetName(103), Label(row, "04_RequestUpgrade/04_CreatureName"));

			// Support: the chat closes on the Request view, where the spare creature 5 is picked and sent.
			row.Find("04_RequestUpgrade/01_Support").gameObject.SendMessage("OnClick");
			Assert.True(LoginTests.Active(Request));
			Assert.Equal(Localization.Get("DonationInfo"), Text(Request + "25_Description"));
			((CreatureInventory)ContentsViewBase.GetAttachUI(AttachUINo.CreatureInventory)).GetPortraitByCreatureId(5).gameObject.SendMessage("OnClick");
			PlayerLoop.RunFrame();
			ClickUntil(Request + "21_OwnerButton", () => StorageUser.instance.GetCreatureDataAsNo(5) == null);
			// The server's change to the row: one more creature received.
			PlayerLoop.Click(Lobby + "04_ChatView/OpenChat");
			LoginTests.RunUntil(() => Label(row, "04_RequestUpgrade/02_ChargeLabel") == "3/5");

			// A battle message pushed into guild chat is a row and a toast.
			PlayerLoop.TypeInto(Chat + "01_Input", "Good luck");
			ClickUntil(Chat + "05_GuildEnterChat", () => ChatRow(6) != null);
			Assert.Equal("Rival fought a battle against Fang.", Label(ChatRow(6), "02_Contents"));
			Assert.Equal("Rival fought a battle against Fang.", InstancePopup._message.text);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void RankExpFromAMailRaisesTheRankAndTheRankUpPopupShowsTheNewLimits()
		{
			Overlay("rank-up");
			EnterLobby();
			PlayerLoop.Click(View + "01_MainUIView/11_EnterMail");
			LoginTests.RunUntil(() => PlayerLoop.FindPath(View + "81_MailListViewer/999_List/MailSimpleInfo(Clone)") != null);
			PlayerLoop.Click(View + "81_MailListViewer/999_List/MailSimpleInfo(Clone)");
			ClickUntil(Popups + "22_PortraitMailPopup/03_Done", () => LoginTests.Active(LoginTests.Popup));
			// 150 + 700 exp passes rank 4's 800: rank 5 with 50 left.
			Assert.Equal(5, StorageUser.instance.rank);
			Assert.Equal(50, StorageUser.instance.exp);
			PlayerLoop.Click(Global + "03_DoneButton");

			// Back on the main view the rank-up popup plays: rank 5's AP, BP and cost beside rank 4's.
			PlayerLoop.Click(Lobby + "99_BackButton");
			LoginTests.RunUntil(() => UnityEngine.Object.FindObjectOfType<CloseWithCheckNextDirection>() != null);
			Transform ani = UnityEngine.Object.FindObjectOfType<CloseWithCheckNextDirection>().transform.Find("00_Ani");
			Assert.Equal("5", Label(ani, "00_TopRank"));
			Assert.Equal(TableUserRank.GetMaxAp(5).ToString(), Label(ani, "02_NewAp"));
			Assert.Equal(TableUserRank.GetMaxBp(5).ToString(), Label(ani, "03_NewBp"));
			Assert.Equal(TableUserRank.GetMaxCost(5).ToString(), Label(ani, "04_NewCost"));
			Assert.Equal(TableUserRank.GetMaxAp(4).ToString(), Label(ani, "06_OldAp"));

			// A tap closes it once its animation has played.
			Transform popup = ani.parent;
			string path = popup.name;
			for (Transform parent = popup.parent; parent != null; parent = parent.parent)
				path = parent.name + "/" + path;
			LoginTests.RunUntil(() => popup.GetComponent<UIButton>().isEnabled);
			PlayerLoop.Click(path);
			PlayerLoop.RunFrame();
			Assert.Null(UnityEngine.Object.FindObjectOfType<CloseWithCheckNextDirection>());
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void TheGuildListsSortAndRefreshButtonsAskForTheListAgain()
		{
			EnterLobby();
			string list = View + "54_GuildInfoListViewer/";
			ClickUntil(View + "01_MainUIView/14_Guild", () => LoginTests.Active(list + "999_List/GuildSimpleInfo(Clone)"));
			Assert.Equal("Iron Fangs", Text(list + "999_List/GuildSimpleInfo(Clone)/02_GuildName"));

			// The next order (ranking): the server's list, best first.
			string answer = System.IO.Path.Combine(_answers, "GET_GUILD_LIST.json");
			string guilds = File.ReadAllText(answer);
			var ranked = System.Text.Json.Nodes.JsonNode.Parse(guilds);
			var rows = ranked["guild_list"].AsArray();
			var first = rows[0];
			rows.RemoveAt(0);
			rows.Add(first);
			File.WriteAllText(answer, ranked.ToJsonString());
			ClickUntil(list + "Sort", () => Text(list + "999_List/GuildSimpleInfo(Clone)/02_GuildName") == "Night Owls");

			// Refresh asks for the same order again and shows the new answer.
			File.WriteAllText(answer, guilds);
			ClickUntil(list + "Refresh", () => Text(list + "999_List/GuildSimpleInfo(Clone)/02_GuildName") == "Iron Fangs");
			Assert.Equal(2, PlayerLoop.FindPath(list + "999_List").transform.childCount);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void ATestIDLogsInAndItsPopupsCancelBringsTheLoginBoxBack()
		{
			LoginTests.OpenTitle();
			const string Popup = "UI Root/TestIDInputPopup/";
			PlayerLoop.Click("UI Root/LoginBox/TestIDLogin");
			Assert.False(LoginTests.Active("UI Root/LoginBox"));
			PlayerLoop.Click(Popup + "99_Cancel");
			Assert.False(LoginTests.Active(Popup));
			Assert.True(LoginTests.Active("UI Root/LoginBox"));

			PlayerLoop.Click("UI Root/LoginBox/TestIDLogin");
			PlayerLoop.TypeInto(Popup + "02_InputGroup/01_Input", "tester01");
			PlayerLoop.Click(Popup + "03_DoneButton");
			LoginTests.WaitForLobby();
			Assert.Equal("tester01", AccountInfo.instance.mySnsID);
			Assert.True(File.Exists(System.IO.Path.Combine(_dataFolder, "editor_testid.save")));
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void ThePopupsCancelButtonClosesTheQuitNoGuildAndNoGemPopups()
		{
			EnterLobby();
			// The back key on the main view asks to quit; Cancel stays in the game.
			PlayerLoop.Key("Escape");
			PlayerLoop.RunFrame();
			Assert.Equal(Localization.Get("Title_CloseGame"), Text(Global + "01_Title"));
			PlayerLoop.Click(Global + "99_Cancel");
			Assert.False(LoginTests.Active(LoginTests.Popup));
			Assert.False(PlayerLoop.QuitRequested);

			// Guild chat without a guild: Cancel leaves the chat open on the world tab.
			PlayerLoop.Click(Lobby + "04_ChatView/OpenChat");
			PlayerLoop.Click(Chat + "12_GuildChat");
			Assert.Equal(Localization.Get("Title_NotGuildMember"), Text(Global + "01_Title"));
			PlayerLoop.Click(Global + "99_Cancel");
			Assert.False(LoginTests.Active(LoginTests.Popup));
			Assert.True(ContentsViewBase._chatView.isOpen);

			// A paid message without gems: Cancel does not go to the shop.
			StorageUser.instance.gem = 0;
			StorageUser.instance.freeChatCount = 0;
			PlayerLoop.Click(Chat + "11_AllChat");
			PlayerLoop.TypeInto(Chat + "01_Input", "Paid hello");
			PlayerLoop.Click(Chat + "07_GemEnterChat");
			Assert.Equal(Localization.Get("Cont_NotEnoughGem"), Text(Global + "02_Message"));
			PlayerLoop.Click(Global + "99_Cancel");
			Assert.False(LoginTests.Active(LoginTests.Popup));
			Assert.True(ContentsViewBase._chatView.isOpen);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void TheDaysFirstLoginShowsTheStarterPresentWithItsDaysLeft()
		{
			string myInfo = System.IO.Path.Combine(_answers, "GET_MY_INFO.json");
			File.WriteAllText(myInfo, File.ReadAllText(myInfo).Replace("\"today_first_login\": false", "\"today_first_login\": true")
				.Replace("\"start_item_days\": -1", "\"start_item_days\": 2, \"received_start_item_reward\": {\"type\": 4, \"value\": 50}"));
			EnterLobby();
			string present = Popups + "20_PortraitSmallPopup/";
			LoginTests.RunUntil(() => LoginTests.Active(present));
			Assert.Equal(Localization.Get("Title_StartRewardBox"), Text(present + "00_Title"));
			Assert.Equal(Localization.Get("Cont_StartRewardBox01"), Text(present + "01_Message"));
			int left = TableRetentionItem.GetRetentionDay(TableInitData.GetStartUserRewardNo(1)) - 2;
			Assert.Equal(Util.GetLocalizeText("Cont_StartRewardBox02", left), Text(present + "04_From"));
			Assert.Empty(PlayerLoop.Errors);
		}
	}
}
