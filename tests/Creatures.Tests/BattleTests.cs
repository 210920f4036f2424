using System;
using System.Collections.Generic;
using System.Linq;
using Creatures;
using UnityEngine;
using Xunit;

namespace Creatures.Tests
{
	/// <summary>
	/// A story dungeon from the lobby, through the game's own code against the server stand-in
	/// (the login test's server, answers and helpers): the region, dungeon and supporter lists,
	/// ENTER_DUNGEON and the loading scene, the board with the player's deck and the first area's
	/// enemies, then one move by touch and release, its combat and the enemy's turn.
	/// </summary>
	[Collection("Engine")]
	public class BattleTests : IDisposable
	{
		const string Views = LoginTests.Lobby + "03_ContentView/";
		const string Tiles = "Logic_Game/GameHandler/DungeonHandler/TileColliderRoot/";

		readonly LoginTests _login = new LoginTests();

		public BattleTests()
		{
			// What the logo scene leaves behind: the language that effect paths follow.
			CreaturesConfig._language = LocalizingNations.USA;
		}

		public void Dispose()
		{
			_login.Dispose();
		}

		static CreatureActivation On(List<CreatureActivation> team, int tile)
		{
			return team.Single(c => c.tileIndexArray[0] == tile);
		}

		[Fact]
		public void AStoryDungeonBuildsTheBoardAndAMoveFightsAndHandsTheTurnOver()
		{
			LoginTests.OpenTitle();
			LoginTests.GuestLogin();
			LoginTests.WaitForLobby();

			PlayerLoop.Click(Views + "01_MainUIView/03_EnterStory");
			Assert.Equal(TableRegion.GetData(1).regionName, LoginTests.Text(Views + "11_RegionListViewer/999_List/RegionSimpleInfo(Clone)/01_TitleNormal"));
			PlayerLoop.Click(Views + "11_RegionListViewer/999_List/RegionSimpleInfo(Clone)");
			Assert.Equal(2, PlayerLoop.FindPath(Views + "12_DungeonListViewer/999_List").transform.childCount);
			PlayerLoop.Click(Views + "12_DungeonListViewer/999_List/DungeonSimpleInfo(Clone)");
			Assert.Equal(1, StorageDungeon.instance.currentDungeonNo);

			// The friend from GET_FRIENDS comes first, before the bots; pick it and start.
			string supporter = Views + "13_SupporterSelectListViewer/999_List/SupporterSimpleInfo(Clone)";
			LoginTests.RunUntil(() => LoginTests.Active(supporter) && LoginTests.Text(supporter + "/02_UserName") == "Ranger");
			PlayerLoop.Click(supporter + "/04_ButtonBackground");
			PlayerLoop.Click(Views + "13_SupporterSelectListViewer/01_Start");
			LoginTests.RunUntil(() => PlayerLoop.SceneName == "05_InGame" && GameHandler.gameData != null && GameHandler.gameData.combatState == CombatState.SelectTile);

			// The deck (leader 104, then 101, 102, 103) on the player's tiles, area 1's enemies
			// (102, 103) on theirs, and the friend's creature from the ENTER_DUNGEON answer waiting.
			InGameData data = GameHandler.gameData;
			Assert.Equal(new[] { 1, 2, 3 }, data.areaList);
			Assert.Equal(1, data.currentAreaNo);
			Assert.Equal(new[] { 104, 101, 102, 103 }, new[] { 7, 11, 15, 14 }.Select(tile => On(data.blueTeamCreatures, tile).tableIndex));
			Assert.Equal(new[] { 102, 103 }, new[] { 8, 4 }.Select(tile => On(data.redTeamCreatures, tile).tableIndex));
			Assert.Equal(103, StorageDungeon.instance.friendCreature.tableIndex);
			CreatureActivation enemy = On(data.redTeamCreatures, 4);
			float enemyHp = enemy.hp;

			// Drag the leader from tile 7 to tile 5, beside the enemy on tile 4: it moves, fights,
			// and the enemy side plays its turn before the player's next one.
			CreatureActivation leader = On(data.blueTeamCreatures, 7);
			PlayerLoop.Touch(Tiles + "7-3x1");
			PlayerLoop.RunFrame();
			PlayerLoop.RunFrame();
			Assert.Equal(CombatState.MoveMouse, data.combatState);
			PlayerLoop.Release(Tiles + "5-1x1");
			bool enemyTurn = false;
			LoginTests.RunUntil(() =>
			{
				enemyTurn |= data.currentTeam == TeamEnum.RedTeam;
				return enemyTurn && data.currentTeam == TeamEnum.BlueTeam && data.combatState == CombatState.SelectTile;
			});
			Assert.Equal(5, leader.tileIndexArray[0]);
			Assert.True(enemy.hp < enemyHp, "the enemy beside the leader took damage");

			// The one error: no caller registers the shared deck panel that the supporter list
			// borrows (ContentsViewBase.InitializeAttachUI has no caller in src/).
			Assert.All(PlayerLoop.Errors, e => Assert.Contains("GetAttachUI", e.StackTrace));
		}
	}
}
