using System;
using Creatures;
using UnityEngine;
using Xunit;
using static Creatures.Tests.LoginTests;

namespace Creatures.Tests
{
	/// <summary>
	/// Daily quests, achievements and event quests, from the lobby reached by guest login against
	/// the server stand-in (LoginTests' helpers): each tab's progress from its answer, and a reward
	/// claimed through the server; the clear notices it pushes.
	/// </summary>
	[Collection("Engine")]
	public class QuestTests : ServerTest
	{
		const string Views = Lobby + "03_ContentView/";
		const string Tabs = Lobby + "07_ContentsFrame/03_TopTab/";

		/// <summary>Claims the first row's reward and waits for the reward popup with that title.</summary>
		static void ClaimFirst(string row, string title)
		{
			PlayerLoop.Click(row + "/03_Reward");
			RunUntil(() => Active(Popup) && Text(Popup + "/01_Title") == Localization.Get(title));
			PlayerLoop.Click(Popup + "/03_DoneButton");
		}

		[Fact]
		public void TheQuestTabsShowTheirProgressAndRewardsAreClaimedThroughTheServer()
		{
			OpenTitle();
			GuestLogin();
			WaitForLobby();

			// Daily quests: the finished one first; its 500 gold.
			PlayerLoop.Click(Views + "01_MainUIView/12_EnterAchievement");
			string quest = Views + "91_QuestListViewer/999_List/QuestSimpleInfo(Clone)";
			RunUntil(() => PlayerLoop.FindPath(quest) != null);
			Assert.Equal(TableDailyQuest.GetData(1).name, Text(quest + "/01_Title"));
			Assert.Equal("1/1", Text(quest + "/04_Progress/02_Count"));
			// The server pushes an achievement's and a quest's clear notices after the answer; they
			// wait while the reward popup is open.
			PlayerLoop.Click(quest + "/03_Reward");
			RunUntil(() => DirectionFlags.instance.isActivateQuest);
			Assert.Equal(Localization.Get("Title_DailyQuestReward"), Text(Popup + "/01_Title"));
			PlayerLoop.Click(Popup + "/03_DoneButton");
			Assert.Equal(13000L, StorageUser.instance.gold);

			// Achievements: the reward popup tells the gems gained from server_gem.
			PlayerLoop.Click(Tabs + "02_Tab");
			string achievement = Views + "92_AchievementsListViewer/999_List/AchievementsSimpleInfo(Clone)";
			RunUntil(() => PlayerLoop.FindPath(achievement) != null);
			Assert.Equal(TableAchievement.GetName(1), Text(achievement + "/01_Title"));
			PlayerLoop.Click(achievement + "/03_Reward");
			RunUntil(() => Active(Popup) && Text(Popup + "/01_Title") == Localization.Get("Title_AchieveReward"));
			Assert.Equal(Util.GetLocalizeText("Cont_AchieveReward", 10), Text(Popup + "/02_Message"));
			PlayerLoop.Click(Popup + "/03_DoneButton");
			Assert.Equal(350, StorageUser.instance.gem);

			// Event quests: time left, and 10 gems.
			PlayerLoop.Click(Tabs + "03_Tab");
			string eventQuest = Views + "93_EventQuestListViewer/999_List/EventQuestSimpleInfo(Clone)";
			RunUntil(() => PlayerLoop.FindPath(eventQuest) != null);
			Assert.True(Active(eventQuest + "/07_RemainTime"));
			ClaimFirst(eventQuest, "Title_EventQuestReward");
			Assert.Equal(360, StorageUser.instance.gem);

			// Back in the lobby the notices play: the achievement's popup, then the quest's toast.
			PlayerLoop.Click(Lobby + "02_TabView/01_Main");
			string notice = Lobby + "UIPopupDirectionHandler/AchievementPopup(Clone)/00_Ani/01_Text/00_Name";
			RunUntil(() => PlayerLoop.FindPath(notice) != null);
			Assert.Equal(TableAchievement.GetName(1), Text(notice));
			string toast = "UI Root/InstancePopup/InstancePopup(Clone)/02_Message";
			RunUntil(() => PlayerLoop.FindPath(toast) != null);
			Assert.Equal(TableDailyQuest.GetDescription(2), Text(toast));
			Assert.Empty(PlayerLoop.Errors);
		}
	}
}
