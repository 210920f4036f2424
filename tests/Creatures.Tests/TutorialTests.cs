using System.IO;
using System.Linq;
using Creatures;
using UnityEngine;
using Xunit;

namespace Creatures.Tests
{
	/// <summary>
	/// A new account from the title, through the game's own code against the server stand-in on
	/// the new-account answers: the boss tutorial (won, or lost and started again), the Create
	/// scene with its dialogues, the starter and the nickname, INIT_USER; then the new tamer's lobby
	/// tutorials: the first day's reward and the way to the shop's tutorial summon.
	/// </summary>
	[Collection("Engine")]
	public class TutorialTests : ServerTest
	{
		const string Tiles = "Logic_Game/GameHandler/DungeonHandler/TileColliderRoot/";
		const string Dialog = "DialogPopup/DialogPopup(Clone)/";
		const string Create = "UI Root/CreateUI/";
		const string NickName = Create + "07_InputSmallPopup/";

		public TutorialTests()
		{
			// What the logo scene leaves behind: the language of effects and dialogues.
			CreaturesConfig._language = LocalizingNations.USA;
			PlayerPrefs.SetString("Language", "USA");
			// No tutorial flags left from another test's account.
			StorageScenario.instance.ClearCompleteList();
			Overlay("new-account");
		}

		/// <summary>Title, guest login, terms, "Start tutorial", Prologue: the boss board on the player's turn.</summary>
		static InGameData OpenTheBossBoard()
		{
			LoginTests.OpenTitle();
			LoginTests.GuestLogin();
			LoginTests.RunUntil(() => LoginTests.Active(LoginTests.Popup) && LoginTests.Text(LoginTests.Popup + "/01_Title") == Localization.Get("Title_StartTutorial"));
			PlayerLoop.Click(LoginTests.Popup + "/03_DoneButton");
			LoginTests.RunUntil(() => PlayerLoop.SceneName == "09_Prologue");
			PlayerLoop.Click("Prologue");
			LoginTests.RunUntil(() => PlayerLoop.SceneName == "02_Tutorial" && GameHandler.gameData.combatState == CombatState.SelectTile);
			return GameHandler.gameData;
		}

		/// <summary>Drags the creature on tile 7 to tile 6, beside the boss, to fight it.</summary>
		static void MoveBesideTheBoss()
		{
			PlayerLoop.Touch(Tiles + "7-3x1");
			PlayerLoop.RunFrame();
			PlayerLoop.RunFrame();
			PlayerLoop.Release(Tiles + "6-2x1");
		}

		/// <summary>The Android back key: the dialogue's next line.</summary>
		static void NextLine()
		{
			PlayerLoop.Key("Escape");
			PlayerLoop.RunFrame();
			PlayerLoop.RunFrame();
		}

		static bool DialogSays(string text)
		{
			return LoginTests.Active(Dialog + "01_Contents") && LoginTests.Text(Dialog + "01_Contents/01_Contents").StartsWith(text);
		}

		[Fact]
		public void ANewAccountWinsTheBossTutorialCreatesItsTamerAndReachesTheLobby()
		{
			InGameData data = OpenTheBossBoard();
			// The script's board: the four creatures and the boss, the player to move.
			Assert.Equal(new[] { 101, 102, 103, 104 }, data.blueTeamCreatures.Select(c => c.tableIndex));
			Assert.Equal(201, data.redTeamCreatures.Single().tableIndex);
			Assert.Equal(TeamEnum.BlueTeam, data.currentTeam);

			// The boss is one hit from defeat: the first fight wins, the tutorial is kept on the
			// phone and the loader (GET_MY_INFO answers an empty profile) opens the Create scene.
			CreatureActivation boss = data.redTeamCreatures[0];
			boss.DecreaseHP(boss.hp - 1);
			// A portrait's tap shows its skill's tooltip, a tap on it closes it, and the drag after it
			// still moves.
			PlayerLoop.Click("UI Root/InGameMain/07_UserFirst");
			PlayerLoop.Run(0.3f);
			Assert.Equal(TableCreatureSkill.GetName(data.blueTeamCreatures.Single(c => c.formation == Formation.First).GetCreatureskill().skillId), LoginTests.Text("UI Root/InGameMain/20_SkillToolTip/03_SkillName"));
			PlayerLoop.Click("UI Root/InGameMain/20_SkillToolTip");
			PlayerLoop.Run(0.3f);
			MoveBesideTheBoss();
			LoginTests.RunUntil(() => PlayerLoop.SceneName == "03_Create");
			Assert.True(StorageScenario.instance.IsCompletedTutorial(TutorialNo.CombatBigboss));
			Assert.True(File.Exists(System.IO.Path.Combine(_dataFolder, AccountInfo.instance.email + "_tutorFlag.save")));

			// Dialogue 001, two lines: a tap, then the back key; the second starter is picked.
			PlayerLoop.RunFrame();
			Assert.True(DialogSays("Well fought!"));
			PlayerLoop.Click(Dialog + "00_Background");
			Assert.True(DialogSays("Three young creatures"));
			NextLine();
			Assert.False(LoginTests.Active(Dialog + "01_Contents"));
			PlayerLoop.Click(Create + "01_SelectCreature2");
			Assert.Equal(TableCreature.GetName(102), LoginTests.Text(Create + "04_CreatureName"));

			// Select: dialogue 002 and the nickname box, whose Done waits for a name; a forbidden
			// name is refused with a toast and no INIT_USER.
			PlayerLoop.Click(Create + "06_SelectButton");
			Assert.True(DialogSays("A fine choice."));
			NextLine();
			PlayerLoop.RunFrame();
			Assert.False(PlayerLoop.FindPath(NickName + "03_DoneButton").GetComponent<UIButton>().isEnabled);
			PlayerLoop.TypeInto(NickName + "02_InputGroup/01_Input", "admin");
			PlayerLoop.RunFrame();
			PlayerLoop.Click(NickName + "03_DoneButton");
			Assert.Equal(Localization.Get("Cont_ForbiddenWord"), LoginTests.Text("UI Root/InstancePopup/InstancePopup(Clone)/02_Message"));
			Assert.False(LoginTests.Active(NickName));

			// A good name: INIT_USER, then dialogue 003 with the name, and CLEAR_TUTORIAL for the
			// creation. The server now has the new tamer's profile.
			PlayerLoop.Click(Create + "06_SelectButton");
			PlayerLoop.TypeInto(NickName + "02_InputGroup/01_Input", "Rookie");
			PlayerLoop.RunFrame();
			PlayerLoop.Click(NickName + "03_DoneButton");
			LoginTests.RunUntil(() => StorageScenario.instance.IsCompletedTutorial(TutorialNo.CreatureCreate));
			Assert.True(DialogSays("Welcome, Rookie!"));
			File.Copy(System.IO.Path.Combine(LoginTests.SampleFolder(), "new-account", "created", "GET_MY_INFO.json"), System.IO.Path.Combine(_answers, "GET_MY_INFO.json"), true);
			NextLine();

			// The lobby with the new tamer's profile and starter.
			LoginTests.WaitForLobby();
			Assert.Equal("Rookie", LoginTests.Text(LoginTests.Lobby + "03_ContentView/01_MainUIView/02_NickName"));
			Assert.Equal(TableCreature.GetName(102), LoginTests.Text(LoginTests.Lobby + "05_CreatureFormationView/03_CreatureInfo/03_Name"));
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void ALostBossTutorialStartsAgainAndCanStillBeWon()
		{
			InGameData data = OpenTheBossBoard();

			// Every creature at 1 HP: the boss's turn after the move wipes them out; the defeat
			// starts the script again on a new board, the player to move, all at full health.
			foreach (CreatureActivation creature in data.blueTeamCreatures)
			{
				creature.DecreaseHP(creature.hp - 1);
			}
			MoveBesideTheBoss();
			LoginTests.RunUntil(() => data.resultState == ResultState.Defeat);
			LoginTests.RunUntil(() => data.combatState == CombatState.SelectTile);
			Assert.Equal(TeamEnum.BlueTeam, data.currentTeam);
			Assert.All(data.blueTeamCreatures, c => Assert.Equal(c.maxHP, c.hp));
			Assert.Equal(7, data.blueTeamCreatures[0].tileIndexArray[0]);
			Assert.False(StorageScenario.instance.IsCompletedTutorial(TutorialNo.CombatBigboss));

			// The rerun script still completes the tutorial on a win.
			CreatureActivation boss = data.redTeamCreatures.Single();
			boss.DecreaseHP(boss.hp - 1);
			MoveBesideTheBoss();
			LoginTests.RunUntil(() => PlayerLoop.SceneName == "03_Create");
			Assert.True(StorageScenario.instance.IsCompletedTutorial(TutorialNo.CombatBigboss));
		}

		[Fact]
		public void TheNewTamersLobbyTutorialsRewardTheFirstDayAndLeadToTheShopsTutorialSummon()
		{
			// The new tamer's profile (new-account/created) on the usual login.
			Overlay(System.IO.Path.Combine("new-account", "created"));
			File.Copy(System.IO.Path.Combine(LoginTests.SampleFolder(), "LOGIN.json"), System.IO.Path.Combine(_answers, "LOGIN.json"), true);
			LoginTests.OpenTitle();
			LoginTests.GuestLogin();
			LoginTests.WaitForLobby();

			// The first day (TutorialContentsBegin) is completed with CLEAR_TUTORIAL, whose reward
			// from the answer (10 gems) shows in its popup; the back key closes it.
			string reward = LoginTests.Lobby + "UIPopupDirectionHandler/TutorialPopup(Clone)";
			LoginTests.RunUntil(() => LoginTests.Active(reward) && PlayerLoop.FindPath(reward).GetComponent<UIButton>().enabled);
			Assert.True(StorageScenario.instance.IsCompletedTutorial(TutorialNo.FirstContents));
			Assert.Equal("10", LoginTests.Text(reward + "/01_Slot/00_Slot/SlotSprite(Clone)/02_Value"));
			Assert.Equal("60", LoginTests.Text(LoginTests.Lobby + "01_TopUserInfo/09_Gem"));
			PlayerLoop.Key("Escape");

			// Then TutorialContinue: the arrow and the tutorial's button over the shop tab, which
			// passes the touch on to the tab.
			string button = "UI Root/TutorialUI(Clone)/Button";
			LoginTests.RunUntil(() => LoginTests.Active(button));
			Assert.False(LoginTests.Active(reward));
			Assert.True(LoginTests.Active("UI Root/TutorialUI(Clone)/Arrow"));
			PlayerLoop.Click(button);

			// The shop shows only the tutorial summons, each with its creature; buying one (free)
			// completes the first summon with CLEAR_TUTORIAL.
			string shop = LoginTests.Lobby + "03_ContentView/31_ShopItemListViewer/";
			Assert.Equal(TableShopMain.GetShopDescription((int)ShopCategory.TutorialGamble), LoginTests.Text(shop + "10_Tip"));
			Assert.True(LoginTests.Active(shop + "999_List/16/05_ItemIcon/Portrait(Clone)"));
			PlayerLoop.Click(shop + "999_List/17");
			PlayerLoop.Click(LoginTests.Popup + "/03_DoneButton");
			LoginTests.RunUntil(() => StorageScenario.instance.IsCompletedTutorial(TutorialNo.FirstCpGamble));
			Assert.False(LoginTests.Active(button));
			Assert.Empty(PlayerLoop.Errors);
		}
	}
}
