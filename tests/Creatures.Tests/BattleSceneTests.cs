using System;
using System.Linq;
using Creatures;
using UnityEngine;
using Xunit;

namespace Creatures.Tests
{
	/// <summary>
	/// The battle scene's own layouts from the start (title, guest login, story, region, dungeon,
	/// supporter, Start): the pause menu and its give-up, a skill from the portrait's tooltip.
	/// </summary>
	[Collection("Engine")]
	public class BattleSceneTests : ServerTest
	{
		const string Views = LoginTests.Lobby + "03_ContentView/";
		const string Main = "UI Root/InGameMain/";

		public BattleSceneTests()
		{
			// What the logo scene leaves behind: the language that effect paths follow.
			CreaturesConfig._language = LocalizingNations.USA;
			// A new start: no battle that another test left to return to.
			StorageDungeon.instance.lastViewNo = ViewNo.None;
		}

		/// <summary>Story dungeon 1 with the friend's supporter, up to the player's first turn.</summary>
		static void EnterStoryDungeon()
		{
			LoginTests.OpenTitle();
			LoginTests.GuestLogin();
			LoginTests.WaitForLobby();
			PlayerLoop.Click(Views + "01_MainUIView/03_EnterStory");
			PlayerLoop.Click(Views + "11_RegionListViewer/999_List/RegionSimpleInfo(Clone)");
			PlayerLoop.Click(Views + "12_DungeonListViewer/999_List/DungeonSimpleInfo(Clone)");
			string supporter = Views + "13_SupporterSelectListViewer/999_List/SupporterSimpleInfo(Clone)";
			LoginTests.RunUntil(() => LoginTests.Active(supporter));
			PlayerLoop.Click(supporter + "/04_ButtonBackground");
			PlayerLoop.Click(Views + "13_SupporterSelectListViewer/01_Start");
			LoginTests.RunUntil(() => PlayerLoop.SceneName == "05_InGame" && GameHandler.gameData != null && GameHandler.gameData.combatState == CombatState.SelectTile);
		}

		[Fact]
		public void TheMenuPausesFlipsTheSoundAndItsGiveUpAbandonsTheDungeon()
		{
			EnterStoryDungeon();
			StorageGameOption option = StorageGameOption.instance;
			GameOptionState sfx = option.stateSfx;

			PlayerLoop.Click(Main + "04_Menu");
			PlayerLoop.RunFrame();
			Assert.True(LoginTests.Active(Main + "110_Popup_Menu"));
			Assert.Equal(CombatState.OpenPopup, GameHandler.gameData.combatState);
			PlayerLoop.Click(Main + "110_Popup_Menu/0" + (sfx == GameOptionState.ON ? "2_SfxOff" : "1_SfxOn"));
			Assert.NotEqual(sfx, option.stateSfx);
			PlayerLoop.Click(Main + "110_Popup_Menu/06_Return");
			Assert.False(LoginTests.Active(Main + "110_Popup_Menu"));
			Assert.Equal(CombatState.SelectTile, GameHandler.gameData.combatState);

			// Give-up asks first, then ABANDON_DUNGEON; back in the lobby, the region list again.
			PlayerLoop.Click(Main + "04_Menu");
			PlayerLoop.Click(Main + "110_Popup_Menu/05_GiveUp");
			Assert.Equal(Localization.Get("Title_GiveupDungeon"), LoginTests.Text(LoginTests.Popup + "/01_Title"));
			PlayerLoop.Click(LoginTests.Popup + "/03_DoneButton");
			LoginTests.RunUntil(() => PlayerLoop.SceneName == "04_ContentUI" && LoginTests.Active(Views + "11_RegionListViewer"));
			Assert.False(LoginTests.Active(Views + "12_DungeonListViewer"));
			Assert.All(PlayerLoop.Errors, e => Assert.Contains("GetAttachUI", e.StackTrace));
		}
	}
}
