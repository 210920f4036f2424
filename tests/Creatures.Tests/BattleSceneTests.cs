using System;
using System.IO;
using System.Linq;
using Creatures;
using UnityEngine;
using Xunit;

namespace Creatures.Tests
{
	/// <summary>
	/// The battle scene's own layouts from the start (title, guest login, then a story dungeon or
	/// the guild's raid): the pause menu and its give-up, a skill from a portrait's tooltip and its
	/// buff, a charged skill, a won dungeon's result and its ways back, a lost one continued, the
	/// raid's result after a give-up or a loss and its last attack; and the region lists' banners.
	/// </summary>
	[Collection("Engine")]
	public class BattleSceneTests : ServerTest
	{
		const string Views = LoginTests.Lobby + "03_ContentView/";
		const string Main = "UI Root/InGameMain/";
		const string Raid = Views + "56_RaidView/";
		const string Tiles = "Logic_Game/GameHandler/DungeonHandler/TileColliderRoot/";

		public BattleSceneTests()
		{
			// What the logo scene leaves behind: the language that effect paths follow.
			CreaturesConfig._language = LocalizingNations.USA;
			// A new start: no battle, raid or supporter that another test left behind.
			StorageDungeon.instance.lastViewNo = ViewNo.None;
			StorageDungeon.instance.lastRaidNum = -1;
			StorageDungeon.instance.friendCreature = null;
		}

		/// <summary>The answers' deck: the one creature alone in place of the sample's four.</summary>
		void DeckOfOne(int creatureId)
		{
			string myInfo = System.IO.Path.Combine(_answers, "GET_MY_INFO.json");
			File.WriteAllText(myInfo, System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(myInfo),
				"\"creature1_id\": 4,(\\s*)\"creature2_id\": 1,(\\s*)\"creature3_id\": 2,(\\s*)\"creature4_id\": 3",
				"\"creature1_id\": " + creatureId + ",$1\"creature2_id\": 0,$2\"creature3_id\": 0,$3\"creature4_id\": 0"));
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

		[Fact]
		public void ASkillFromThePortraitsTooltipBuffsTheTeamAndHoldingACreatureShowsTheBuff()
		{
			// The Flame Pup (creature 1) at skill level 2, so War Cry also gives its level bonus.
			string myInfo = System.IO.Path.Combine(_answers, "GET_MY_INFO.json");
			File.WriteAllText(myInfo, System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(myInfo),
				"(\"creature_id\": 1,[^}]*\"skill_level\": )1", "${1}2"));
			EnterStoryDungeon();
			InGameData data = GameHandler.gameData;
			CreatureActivation pup = data.blueTeamCreatures.Single(c => c.formation == Formation.First);
			CreatureSkill skill = pup.GetCreatureskill();

			// The first turn: the Flame Pup's skill has no energy yet, its use button is off.
			PlayerLoop.Click(Main + "07_UserFirst");
			PlayerLoop.Run(0.3f);
			Assert.Equal(TableCreatureSkill.GetName(1004), LoginTests.Text(Main + "20_SkillToolTip/03_SkillName"));
			Assert.False(PlayerLoop.FindPath(Main + "20_SkillToolTip/01_UseSkill").GetComponent<UIButton>().isEnabled);
			PlayerLoop.Click(Main + "20_SkillToolTip");
			PlayerLoop.Run(0.3f);

			// The turn's end charges it: by the next turn the tooltip's button uses it.
			PlayerLoop.Touch(Tiles + "7-3x1");
			PlayerLoop.RunFrame();
			PlayerLoop.RunFrame();
			PlayerLoop.Release(Tiles + "5-1x1");
			bool enemyTurn = false;
			LoginTests.RunUntil(() =>
			{
				enemyTurn |= data.currentTeam == TeamEnum.RedTeam;
				return enemyTurn && data.currentTeam == TeamEnum.BlueTeam && data.combatState == CombatState.SelectTile;
			});
			Assert.True(skill.IsEnableUseSkill());
			CreatureActivation leader = data.blueTeamCreatures.Single(c => c.formation == Formation.Leader);
			float attack = leader.attack;
			PlayerLoop.Click(Main + "07_UserFirst");
			PlayerLoop.Run(0.3f);
			PlayerLoop.Click(Main + "20_SkillToolTip/01_UseSkill");
			LoginTests.RunUntil(() => data.combatState == CombatState.SelectTile);
			PlayerLoop.Run(0.5f);
			Assert.True(leader.attack > attack, "War Cry raises the team's attack");

			// Holding a buffed creature (the leader) shows its buff icon.
			GameObject buffs = leader.GetCreatureHealthGauge().creatureStateViewer.transform.FindChild("BuffStack").gameObject;
			Assert.False(buffs.activeSelf);
			PlayerLoop.Touch(Tiles + "5-1x1");
			PlayerLoop.RunFrame();
			PlayerLoop.RunFrame();
			Assert.True(buffs.activeSelf);
			Assert.Equal("icon_skill_1004", buffs.transform.FindChild("Buff1").GetComponent<UISprite>().spriteName);

			// When War Cry runs out, the leader's attack is back where it was, level bonus and all.
			PlayerLoop.Release(Tiles + "5-1x1");
			PlayerLoop.Click(Main + "21_Auto");
			Play(() => leader.GetCreatureskill().buffSkills.Count == 0);
			Assert.Equal(attack, leader.attack);
			Assert.All(PlayerLoop.Errors, e => Assert.Contains("GetAttachUI", e.StackTrace));
		}

		/// <summary>Runs frames, unslept, until the condition holds: the board needs no server (at most ten minutes of game time).</summary>
		static void Play(Func<bool> done)
		{
			for (int i = 0; i < 18000 && !done(); i++)
			{
				PlayerLoop.RunFrame();
			}
			Assert.True(done(), "not reached in ten minutes of game time: " + GameHandler.gameData.combatState + "\n" + PlayerLoop.Show());
		}

		/// <summary>On auto, the player's side wins dungeon 1's three areas, up to the result popup's buttons.</summary>
		static void WinOnAuto()
		{
			EnterStoryDungeon();
			PlayerLoop.Click(Main + "21_Auto");
			Play(() => GameHandler.gameData.resultState == ResultState.Victory);
			LoginTests.RunUntil(() => LoginTests.Active(Main + "111_Popup_Result") && PlayerLoop.FindPath(Main + "111_Popup_Result/07_Exit").GetComponent<UIButton>().isEnabled);
		}

		[Theory]
		[InlineData("07_Exit", "01_MainUIView")]
		[InlineData("08_Retry", "13_SupporterSelectListViewer")]
		[InlineData("09_Next", "12_DungeonListViewer")]
		public void AWonDungeonShowsTheRewardsAndItsButtonsReturnToTheLastView(string button, string view)
		{
			WinOnAuto();
			InGameData data = GameHandler.gameData;
			Assert.Equal(ResultState.Victory, data.resultState);
			Assert.Equal(3, data.currentAreaNo);
			// The kills' gold and the VIP level's bonus, the kills' exp.
			Assert.True(data.acquireGold > 0 && data.acquireExp > 0);
			int gold = data.acquireGold + (int)(data.acquireGold * TableVipBenefit.GetVipDungeonGoldBonus(StorageUser.instance.vipLevel));
			Assert.Equal(gold.ToString(), LoginTests.Text(Main + "111_Popup_Result/05_AcquireGold"));
			Assert.Equal(data.acquireExp.ToString(), LoginTests.Text(Main + "111_Popup_Result/04_AcquireExp"));
			// The buttons wait for the leader's exp count, which ends on all it gained.
			Assert.Equal("+11 [79ceff]EXP", LoginTests.Text(Main + "111_Popup_Result/11_Portrait/AcquireExp"));

			PlayerLoop.Click(Main + "111_Popup_Result/" + button);
			// Exit stays in the lobby, Retry picks a supporter again, Next the region's dungeons.
			LoginTests.RunUntil(() => PlayerLoop.SceneName == "04_ContentUI" && LoginTests.Active(Views + view));
			Assert.Equal(ViewNo.None, StorageDungeon.instance.lastViewNo);
			Assert.Equal(button == "09_Next", LoginTests.Active(Views + "12_DungeonListViewer"));
			Assert.All(PlayerLoop.Errors, e => Assert.Contains("GetAttachUI", e.StackTrace));
		}

		[Fact]
		public void OnAutoTheLeafPupArmsItsChargedSkillAndItHitsAfterTheMoveBeforeTheFight()
		{
			EnterStoryDungeon();
			InGameData data = GameHandler.gameData;
			CreatureSkill thorn = data.blueTeamCreatures.Single(c => c.formation == Formation.Third).GetCreatureskill();
			Assert.Equal(1005, thorn.skillId);
			PlayerLoop.Click(Main + "21_Auto");

			Play(() => thorn.isCharged);
			float enemyHp = data.redTeamCreatures.Sum(c => c.hp);
			Play(() => data.combatState == CombatState.Combat);
			Assert.False(thorn.isCharged);
			Assert.True(data.redTeamCreatures.Sum(c => c.hp) < enemyHp, "Thorn Charge hit the enemies around");
			Assert.All(PlayerLoop.Errors, e => Assert.Contains("GetAttachUI", e.StackTrace));
		}

		/// <summary>
		/// With the sample's raid/ answers (a guild member, its raids) over the copied ones: the
		/// guild's raid tab, the limited raid under way, its battle.
		/// </summary>
		void EnterRaid()
		{
			LoginTests.OpenTitle();
			LoginTests.GuestLogin();
			LoginTests.WaitForLobby();
			PlayerLoop.Click(Views + "01_MainUIView/14_Guild");
			PlayerLoop.Click(LoginTests.Lobby + "07_ContentsFrame/03_TopTab/02_Tab");
			LoginTests.RunUntil(() => LoginTests.Active(Raid + "05_ReadyLayout/03_Key/00_ActiveKey"));
			PlayerLoop.Click(Raid + "12_Next");
			LoginTests.RunUntil(() => LoginTests.Active(Raid + "06_BattleLayout/03_Battle"));
			PlayerLoop.Click(Raid + "06_BattleLayout/03_Battle");
			LoginTests.RunUntil(() => PlayerLoop.SceneName == "05_InGame" && GameHandler.gameData != null && GameHandler.gameData.combatState == CombatState.SelectTile);
		}

		[Fact]
		public void ARaidGivenUpFromTheMenuShowsTheRaidResultAndGoesBackToTheRaid()
		{
			Overlay("raid");
			EnterRaid();
			Assert.Equal(RegionType.Raid, GameHandler.gameData.regionType);
			CreatureActivation boss = GameHandler.gameData.redTeamCreatures[0];

			// Give-up sends END_TRYING_RAID: the total damage from its answer, this fight's, the grade.
			PlayerLoop.Click(Main + "04_Menu");
			PlayerLoop.Click(Main + "110_Popup_Menu/05_GiveUp");
			PlayerLoop.Click(LoginTests.Popup + "/03_DoneButton");
			string result = Main + "113_Popup_RaidResult/";
			LoginTests.RunUntil(() => LoginTests.Active(result + "11_Exit"));
			Assert.Equal("100", LoginTests.Text(result + "04_TotalDamage"));
			// This fight's: what the boss lost of the 300 it had left (the dungeon's skill on arrival).
			Assert.Equal((300 - (int)boss.hp).ToString(), LoginTests.Text(result + "05_CurrentDamage"));
			Assert.False(LoginTests.Active(result + "01_Eliminate"));
			PlayerLoop.Run(1.1f);
			// 100 of the boss's 300 reaches grade A (30 %), not S (50 %).
			Assert.True(LoginTests.Active(result + "03_Rank/03_A"));
			Assert.False(LoginTests.Active(result + "03_Rank/04_S"));

			PlayerLoop.Click(result + "11_Exit");
			// Back to the raid that was fought.
			LoginTests.RunUntil(() => PlayerLoop.SceneName == "04_ContentUI" && LoginTests.Active(Raid + "06_BattleLayout"));
			Assert.Equal(ViewNo.None, StorageDungeon.instance.lastViewNo);
			Assert.All(PlayerLoop.Errors, e => Assert.Contains("GetAttachUI", e.StackTrace));
		}

		[Fact]
		public void TheAdventAndRuinsRegionListsShowTheirRegionsBanners()
		{
			// Rank 5 opens the Advent regions (Ruins open at rank 2).
			string myInfo = System.IO.Path.Combine(_answers, "GET_MY_INFO.json");
			File.WriteAllText(myInfo, File.ReadAllText(myInfo).Replace("\"rank\": 4,", "\"rank\": 5,"));
			LoginTests.OpenTitle();
			LoginTests.GuestLogin();
			LoginTests.WaitForLobby();
			string row = Views + "11_RegionListViewer/999_List/RegionSimpleInfo(Clone)";

			// The Advent regions come from GET_EVENT_DUNGEON_LIST, the Ruins from the region table.
			PlayerLoop.Click(Views + "01_MainUIView/04_EnterAdvent");
			LoginTests.RunUntil(() => LoginTests.Active(row));
			Assert.True(LoginTests.Active(row + "/02_Banner/banner_07(Clone)"));
			PlayerLoop.Click(LoginTests.Lobby + "99_BackButton");

			PlayerLoop.Click(Views + "01_MainUIView/05_EnterEvent");
			LoginTests.RunUntil(() => LoginTests.Active(row));
			Assert.Contains(PlayerLoop.FindPath(Views + "11_RegionListViewer/999_List").GetComponentsInChildren<UISprite>(), sprite => sprite.name == "banner_03(Clone)" && sprite.gameObject.activeInHierarchy);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void ARaidLostOffersTheLastAttackForGemsThenTheResult()
		{
			// A deck of the level-1 Tide Pup alone against the limited raid's boss with 9000 HP left:
			// the player's side loses.
			string tryRaid = System.IO.Path.Combine(_answers, "TRY_RAID.json");
			File.WriteAllText(tryRaid, File.ReadAllText(tryRaid).Replace("\"remain_boss_hp\": 300,", "\"remain_boss_hp\": 9000,"));
			Overlay("raid");
			DeckOfOne(5);
			EnterRaid();
			// A raid does not switch auto on by itself, so the toggle's first change (its start-up)
			// is still to be swallowed: the second tap turns it on.
			PlayerLoop.Click(Main + "21_Auto");
			PlayerLoop.Click(Main + "21_Auto");
			Assert.True(GameHandler.gameData.isPlayerAIMode);
			string lastAttack = Main + "114_Popup_LastAttack/";
			Play(() => LoginTests.Active(lastAttack + "05_DoneButton"));
			Assert.Equal(ResultState.Defeat, GameHandler.gameData.resultState);
			Assert.Equal(Localization.Get("Title_LastAttack"), LoginTests.Text(lastAttack + "01_Title"));
			Assert.Equal(TableShop.GetBuyCostAmount(TableInitCost.GetRaidLastAttackGem(1)).ToString(), LoginTests.Text(lastAttack + "05_DoneButton/CostValue"));

			// Bought with gems (BUY_SHOP_ITEM): the attack, then END_TRYING_RAID and the result.
			PlayerLoop.Click(lastAttack + "05_DoneButton");
			LoginTests.RunUntil(() => LoginTests.Active(Main + "113_Popup_RaidResult/11_Exit"));
			Assert.False(LoginTests.Active(lastAttack + "05_DoneButton"));
			Assert.Equal(335, StorageUser.instance.gem);
			Assert.Equal("100", LoginTests.Text(Main + "113_Popup_RaidResult/04_TotalDamage"));
			Assert.All(PlayerLoop.Errors, e => Assert.Contains("GetAttachUI", e.StackTrace));
		}

		[Fact]
		public void ALostDungeonOffersTheContinueForGemsAndTheTeamFightsOnRevived()
		{
			// A deck of the level-3 Leaf Pup alone: dungeon 1's enemies beat it.
			DeckOfOne(3);
			EnterStoryDungeon();
			PlayerLoop.Click(Main + "21_Auto");
			string popup = Main + "116_Popup_Continue/";
			Play(() => LoginTests.Active(popup + "05_DoneButton"));
			Assert.Equal(ResultState.Defeat, GameHandler.gameData.resultState);
			Assert.Equal(Localization.Get("Title_ContinueGame"), LoginTests.Text(popup + "01_Title"));
			Assert.Equal(Localization.Get("Cont_ContinueGame_02"), LoginTests.Text(popup + "02_DescTitle"));
			Assert.Equal(Localization.Get("Cont_ContinueGame_01"), LoginTests.Text(popup + "04_IconDesc"));
			Assert.Equal(TableShop.GetBuyCostAmount(TableInitCost.GetContinuePlayGem(1)).ToString(), LoginTests.Text(popup + "05_DoneButton/CostValue"));

			// Bought with gems (BUY_SHOP_ITEM): every creature is back and the battle goes on.
			PlayerLoop.Click(popup + "05_DoneButton");
			LoginTests.RunUntil(() => StorageUser.instance.gem == 335);
			Assert.False(LoginTests.Active(popup + "05_DoneButton"));
			Play(() => GameHandler.gameData.combatState == CombatState.SelectTile || GameHandler.gameData.combatState == CombatState.AIMove);
			Assert.All(GameHandler.gameData.blueTeamCreatures, c => Assert.True(c.hp > 0));
			Assert.All(PlayerLoop.Errors, e => Assert.Contains("GetAttachUI", e.StackTrace));
		}
	}
}
