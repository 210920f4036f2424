/*
 * Plays back a stored duel through the shared combat state machine without the network. Loading
 * places the recorded teams, with _isBlueTeam choosing which side is the player, and StartGame
 * enters ProcessReplayCommand. Each pass advances _commandOrder and dispatches the command to a
 * move, skill or stay state. The move and skill coroutines read the command at that index. After a
 * skill resolves, control returns to ProcessReplayCommand, and Result follows once the commands
 * run out.
 */
using UnityEngine;
using System.Collections;

namespace Creatures
{
	public class InGameProcessorReplay : InGameProcessor
	{
		/// <summary>
		/// Loaded in Awake only when the game rule's test mode is on and this name is non-empty.
		/// </summary>
		public string _testReplayFileName = string.Empty;
		
		/// <summary>
		/// Starts at -1 so the first ProcessReplayCommand moves it to 0. The show coroutines read
		/// the command at this index.
		/// </summary>
		private int _commandOrder = -1;
		
		public InGameProcessorReplay()
		{
		}
		
		private void Awake()
		{
			base.Awake();
			GameHandler.gameData.processorType = ProcessorType.InGameReplay;
			if (GameHandler.gameRule.isTestMode && string.IsNullOrEmpty(_testReplayFileName) == false)
			{
				GSingleton<ReplayHandler>.instance.LoadReplayTest(_testReplayFileName);
			}
		}		
		
		protected override IEnumerator LoadingGameCoroutine()
		{
			// Rewinding reloads the replay scene, which restarts playback from the first command.
			GameHandler.gameMain.SetRewindReplayFunc(ReWind);
			// The side recorded in _isBlueTeam is placed as the player, and the other team as the
			// enemy.
			if (GameHandler.replay.currentReplay._isBlueTeam)
			{
				GameHandler.creature.CreatePlayerInBattleField(GameHandler.replay.currentReplay._blueCreatres);
			}
			else
			{
				GameHandler.creature.CreatePlayerInBattleField(GameHandler.replay.currentReplay._redCreatures);
			}
			yield return new WaitForSeconds(GameHandler.direction.creatureAppearTime);
			if (GameHandler.replay.currentReplay._isBlueTeam)
			{
				GameHandler.creature.CreateEnemyInBattleField(GameHandler.replay.currentReplay._redCreatures);
			}
			else
			{
				GameHandler.creature.CreateEnemyInBattleField(GameHandler.replay.currentReplay._blueCreatres);
			}
			GameHandler.gameMain.SetEnemyCreaturePortrait();
			
			yield return new WaitForSeconds(GameHandler.direction.creatureAppearTime);
			GameHandler.dungon.CreateDungeonObject();
				
			yield return new WaitForSeconds(GameHandler.direction.statGameDelay);
			CreatureSkill.ApplyLeaderSkillAllCreature();
			yield return new WaitForSeconds(GameHandler.dungon.UseFieldSkillByElemental());
			yield return new WaitForSeconds(1);
			GameHandler.gameData.blueTeamCreatures[0].AppearTalkBox();
			yield return new WaitForSeconds(0.5f);
			GameHandler.gameData.redTeamCreatures[0].AppearTalkBox();
			yield return new WaitForSeconds(1.5f); // 싱크가 2초 정도 차이가 난다.
			
			ChangeCombatState(CombatState.StartGame);
		}
		
		protected override IEnumerator StartGameCoroutine()
		{
			yield return new WaitForSeconds(GameHandler.direction.statGameDelay);
			GameHandler.direction.ShowAnimationText(AnimTextType.BattleStart);
			// Unlike PvP, the field-skill range is always shown whatever PrintFieldSkillWarning
			// returns, and a fixed 1.6 s replaces startGameTextTime.
			yield return new WaitForSeconds(1.6f);
			
			GameHandler.direction.PrintFieldSkillWarning();
			yield return new WaitForSeconds(GameHandler.direction.fieldSkillWarningTime);
			GameHandler.dungon.ShowFieldSkillRange();
			yield return new WaitForSeconds(GameHandler.direction.showFieldSkillRangeTime);
			GameHandler.direction.HideAllSkillRangeMark(true);
			if (GameHandler.gameData.playerTeam == GameHandler.gameData.currentTeam)
			{
				GameHandler.direction.ShowAnimationText(AnimTextType.PlayerTurn);
			}
			else
			{
				GameHandler.direction.ShowAnimationText(AnimTextType.EnemyTurn);
			}
			yield return new WaitForSeconds(GameHandler.direction.setTeamturnTextTime);
			
			CreatureAttackArrow.StartTurnArrowAnimationCurrnetTeam();
		
			// No battle timer is started in replay.
			GameHandler.gameData.isReadyToStartGame = true;
			ChangeCombatState(CombatState.ProcessReplayCommand);
		}
		
		public void ReWind()
		{
			SceneChanger.ChangeSceneDirect(SceneList.InGameReplay);
		}
		
		private void ProcessReplayCommand()
		{
			_commandOrder++;
			
			Util.DebugInGame("_commandOrder = " + _commandOrder);
			
			Util.DebugInGame("commandCount = " + GameHandler.replay.currentReplay._commands.Count);
			
			// With 5 commands, orders 0 to 4 play and the sixth call (order 5) goes to Result. A
			// command type other than MOVE, SKILL or STAY leaves the state unchanged.
			if (_commandOrder >= GameHandler.replay.currentReplay._commands.Count)
			{
				ChangeCombatState(CombatState.Result);
				return;
			}
			
			creatures.Command commend = GameHandler.replay.currentReplay._commands[_commandOrder];
			Formation formation = (Formation)commend.target_creature;
			Util.DebugInGame("formation = " + formation);
			switch (commend.type) 
			{
			case creatures.Command.CommandType.MOVE: // - 팀(파랑, 빨강) + 포메이션(리더, 딜러, 탱커)
				ChangeCombatState(CombatState.ShowReplayMove);
				break;
				
			case creatures.Command.CommandType.SKILL: // - 팀(파랑, 빨강) + 포메이션(리더, 딜러, 탱커)
				ChangeCombatState(CombatState.ShowReplaySkill);
				break;
				
			case creatures.Command.CommandType.STAY: // - 팀(파랑, 빨강) + 포메이션(리더, 딜러, 탱커)
				ChangeCombatState(CombatState.Stay);
				break;
			}
		}	
		
		private IEnumerator ShowReplayMoveCoroutine()
		{
			yield return new WaitForSeconds(1.0f);
			
			Util.DebugInGame("########## ShowReplayMoveCoroutine()");
			creatures.Command currentCommand = GameHandler.replay.currentReplay._commands[_commandOrder];
			_pickedCreature = GameHandler.gameData.GetCurrentCreature((Formation)currentCommand.target_creature); // 움직일 크리쳐
			_selectedTile = GameHandler.gameData.GetTileInfo(currentCommand.target_pos); // 선택된 타일 
			
			TileHandler.ShowMovableMark(_pickedCreature, true);
			
			CreatureGameData pickedcreatureGameData = _pickedCreature.GetCreatureGameData();
			// The mark goes on the first entry of the creature's tile index array.
			GameHandler.direction.ShowCurrentTileMark(pickedcreatureGameData.tileIndexeArray[0], true); // 지금 서 있는 위치에 타겟팅 마크
			
			yield return new WaitForSeconds(GameHandler.direction.aiPreDelayTime);
			GameHandler.direction.ProducePreviousTileMarkForAI(_selectedTile.transform.position);
			yield return new WaitForSeconds(GameHandler.direction.aiPostDelayTime); // 움직인 타일이 Active되어 있는 시간만큼 delay
			TileHandler.ShowMovableMark(null, false);
			GameHandler.direction.StopProducePreviousTileMarkForAI();
			GameHandler.direction.ShowCurrentTileMark(_selectedTile, false);
			GameHandler.direction.ShowSelectedTileMark(_selectedTile, true);
			
			ChangeCombatState(CombatState.Move);
		}
		
		private IEnumerator ShowReplaySkillCoroutine()
		{
			yield return new WaitForSeconds(1.0f);
			
			Util.DebugInGame("########## ShowReplaySkillCoroutine()");
			creatures.Command currentCommand = GameHandler.replay.currentReplay._commands[_commandOrder];
			_pickedCreature = GameHandler.gameData.GetCurrentCreature((Formation)currentCommand.target_creature);
			_selectedTile = GameHandler.gameData.GetTileInfo(currentCommand.target_pos); // 선택된 타일
			
			// UseSkill returns the skill's run time, which is waited out before deaths are
			// checked. Both sides' skills use SkillUserType.EnemyAI.
			float skillRunTime = _pickedCreature.GetCreatureskill().UseSkill(SkillUserType.EnemyAI);
			yield return new WaitForSeconds(skillRunTime);
			
			// Waits until each dyingCreatures entry is in Die or Revive. After about 10 s of
			// summed frame time it clears the list and continues.
			if (GameHandler.creature.CheckCreatureHp() > 0)
			{
				int dieStateCount = 0; 
				float waitTime = 0.0f;
				while (true)
				{
					dieStateCount = 0;
					for (int i=0; i<GameHandler.gameData.dyingCreatures.Count; i++)
					{
						if (GameHandler.gameData.dyingCreatures[i].dieState == DieState.Die)
						{
							dieStateCount++;
						}
						if (GameHandler.gameData.dyingCreatures[i].dieState == DieState.Revive)
						{
							dieStateCount++;
						}
					}
					if (dieStateCount == GameHandler.gameData.dyingCreatures.Count)
					{
						break;
					}
					else
					{
						if (waitTime >= 10.0f)
						{
							GameHandler.gameData.dyingCreatures.Clear();
							break;
						}
					}
					yield return new WaitForSeconds(Time.smoothDeltaTime);
					waitTime += Time.deltaTime;
				}
			}
			
			if (GameHandler.creature.CheckDeadPlayerCreatures())
			{
				GameHandler.gameData.resultState = ResultState.Defeat;
				ChangeCombatState(CombatState.Result);
				yield break;
			}
			
			// The player's losses are checked first and give Defeat. When all enemies are dead, a
			// BattleField region goes to Result without setting resultState here; other regions
			// set Victory on the last area, otherwise GoNextArea.
			if (GameHandler.creature.CheckDeadEnemyCreatures()) // 다음 area로 이동해야한다.
			{
				if (GameHandler.gameData.regionType == RegionType.BattleField)
				{
					ChangeCombatState(CombatState.Result);
					yield break;
				}
				else
				{
					if (GameHandler.gameData.isLastArea)
					{
						GameHandler.gameData.resultState = ResultState.Victory;
						ChangeCombatState(CombatState.Result);
					}
					else
					{
						GameHandler.gameData.resultState = ResultState.GoNextArea;
						ChangeCombatState(CombatState.Result);
					}
					yield break;
				}
			}
			
			ChangeCombatState(CombatState.ProcessReplayCommand);
		}
		
		
		
		/// <summary>
		/// Every turn simply continues with the next recorded command.
		/// </summary>
		protected override IEnumerator PrepareTurnCoroutine()
		{
			CreatureAttackArrow.StartTurnArrowAnimationCurrnetTeam();
			
			ChangeCombatState(CombatState.ProcessReplayCommand);
			yield break;
		}
		
		/// <summary>
		/// The base handler runs first. The battle timer is stopped while a recorded move or skill
		/// is shown.
		/// </summary>
		protected override void ChangeCombatState(CombatState state)
		{
			base.ChangeCombatState(state);
			switch (state)
			{
			case CombatState.ProcessReplayCommand:
				ProcessReplayCommand();
				break;
				
			case CombatState.ShowReplayMove:
				StopBattleTimer();
				StartCoroutine(ShowReplayMoveCoroutine());
				break;

			case CombatState.ShowReplaySkill:
				StopBattleTimer();
				StartCoroutine(ShowReplaySkillCoroutine());
				break;
			}
		}
	}
}
