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
	/// popup, the guild list's sort and refresh buttons, the test-ID login and the popups' cancel
	/// button.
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

		/// <summary>Lays the answers of a sample folder over the copy of the sample answers.</summary>
		void LayOver(string folder)
		{
			foreach (string file in Directory.GetFiles(System.IO.Path.Combine(LoginTests.SampleFolder(), folder), "*.json"))
			{
				File.Copy(file, System.IO.Path.Combine(_answers, System.IO.Path.GetFileName(file)), true);
			}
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
			LayOver("guild-help");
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
	}
}
