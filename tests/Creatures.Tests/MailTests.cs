using System;
using Creatures;
using UnityEngine;
using Xunit;
using static Creatures.Tests.LoginTests;

namespace Creatures.Tests
{
	/// <summary>
	/// The mailbox, from the lobby reached by guest login against the server stand-in (LoginTests'
	/// helpers): GET_MAIL's rows, newest first, and a mail's item taken through RECEIVE_ITEM_OF_MAIL.
	/// </summary>
	[Collection("Engine")]
	public class MailTests : ServerTest
	{
		const string Mail = Lobby + "03_ContentView/81_MailListViewer/999_List/";
		const string MailPopup = "UI Root/PopupRoot/22_PortraitMailPopup/";

		[Fact]
		public void TheMailButtonListsTheMailsAndAMailsItemIsTakenFromTheAnswer()
		{
			OpenTitle();
			GuestLogin();
			WaitForLobby();
			Assert.Equal(2, StorageUser.instance.mailCount);

			PlayerLoop.Click(Lobby + "03_ContentView/01_MainUIView/11_EnterMail");
			RunUntil(() => PlayerLoop.FindPath(Mail + "MailSimpleInfo(Clone)") != null);
			Transform list = PlayerLoop.FindPath(Lobby + "03_ContentView/81_MailListViewer/999_List").transform;
			Assert.Equal(2, list.childCount);
			Assert.Equal("Gem bonus", list.GetChild(0).Find("04_MailTitle").GetComponent<UILabel>().text);
			Assert.Equal("Welcome gift", list.GetChild(1).Find("04_MailTitle").GetComponent<UILabel>().text);

			// The newest mail: its text and its 20 gems, then Done takes them.
			PlayerLoop.Click(Mail + "MailSimpleInfo(Clone)");
			Assert.Equal("A few gems from the team.", Text(MailPopup + "01_Message"));
			Assert.Equal("20", Text(MailPopup + "02_Portrait/00_Slot/SlotSprite(Clone)/02_Value"));
			PlayerLoop.Click(MailPopup + "03_Done");
			RunUntil(() => Active(Popup) && Text(Popup + "/01_Title") == Localization.Get("Title_GetItem"));
			Assert.Equal("360", Text(Lobby + "01_TopUserInfo/09_Gem"));
			Assert.Equal(1, StorageUser.instance.mailCount);
			Assert.Equal(1, list.childCount);
			Assert.Empty(PlayerLoop.Errors);
		}
	}
}
