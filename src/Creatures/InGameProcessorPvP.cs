/*
 * Runs a networked arena duel on the shared InGameProcessor state machine. Loading spawns both
 * troops, reports LOADING_COMPLETE and then waits for server notifications, which arrive through
 * OnNotifyDelegate (registered on enable, reset on destroy). The player's moves go out as
 * DUEL_COMMAND requests and are appended to the stored duel snapshot. The opponent's commands
 * arrive as NOTIFY_DUEL_COMMAND and run once isReadyToStartGame is set. An opponent disconnect
 * switches the enemy to AI, a reconnect triggers a simple snapshot upload, and NOTIFY_GAME_OVER
 * records rewards and the replay before moving to Result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


namespace Creatures
{
	public class InGameProcessorPvP :  InGameProcessor
	{
		/// <summary>
		/// Set only in OnApplicationPause, when the player's turn ran past the battle time limit
		/// while the app was paused. Once true, ChangeCombatState forces combatState to None and
		/// ignores every requested state until the popup's restart is confirmed.
		/// </summary>
		private bool _isHaveToRestart = false;
		
		public InGameProcessorPvP ()
		{
		}
		
		public void OnEnable()
		{
			// Only OnDestroy unregisters the handler, so it stays registered after a disable.
			NetSingleton<ArenaNetHandler_Clone>.instance.SetNotifyDelegate(OnNotifyDelegate);
		}
		
		public void OnDisable()
		{
		}
		
		private void Awake()
		{
			base.Awake();			
			// RequestSyncCheck returns early unless the processor type is InGamePvP, so this
			// assignment is what lets sync checks go out.
			GameHandler.gameData.processorType = ProcessorType.InGamePvP;
		}
		
		private void OnDestroy()
		{
			Util.DebugUI("InGameProcessorPvp.OnDestroy()");
			// Unregistered before base.OnDestroy runs, so notifications can no longer reach this
			// handler while the base tears down.
			NetSingleton<ArenaNetHandler_Clone>.instance.ResetNotifyDelegate();
			base.OnDestroy();
		}
		
		private void OnApplicationPause(bool isPause)
		{
			if (isPause) // 나가기
			{
				// The stopwatch is restarted on every pause, so on resume it measures only this
				// one absence.
				_stopWatch.Reset();
				_stopWatch.Start();
			}
			else // 들어오기
			{
				_stopWatch.Stop();
				// The cast drops the fraction: 6.9 s away counts as 6.
				int unFocusTime = (int)_stopWatch.Elapsed.TotalSeconds;
				_unFocusTime += unFocusTime;
				// _processTime already holds the earlier time away, so only this absence is added.
				// With _processTime 10 and 6 s away, the sum is 10 + 6 = 16.
				if (GameHandler.gameData.currentTeam == GameHandler.gameData.playerTeam &&
					GameHandler.gameData.combatState != CombatState.Result &&
					(_processTime + unFocusTime) >= _limitBattleTime)
				{
					// Triggers only when all three hold: it was the player's turn, the duel had
					// not reached Result, and the limit was crossed. The popup's confirmation
					// calls ReStartGame.
					_isHaveToRestart = true;
					GlobalSystemPopup.OpenPopup();
					GlobalSystemPopup.SetPopup("Title_Error", "Cont_PvpArenaFocusOut", false);
					GlobalSystemPopup.SetConfirmationFunc(NetSingleton<ArenaNetHandler_Clone>.instance.ReStartGame);
				}
			}
		}

		protected override IEnumerator LoadingGameCoroutine()
		{
			// Both sides use the lower of the two leagues' field-skill levels. Levels 3 and 5 give
			// 3, and equal levels give that level.
			int myFieldSkillLevel = TableLeague.GetBattleFieldSkillLevel(GSingleton<StorageArena>.instance.duelPlayerInfo.league);
			int enemyFieldSkillLevel = TableLeague.GetBattleFieldSkillLevel(GSingleton<StorageArena>.instance.duelEnemyInfo.league);
			if (myFieldSkillLevel < enemyFieldSkillLevel)
			{
				GameHandler.gameData.fieldSkillLevel = myFieldSkillLevel;
			}
			else
			{
				GameHandler.gameData.fieldSkillLevel = enemyFieldSkillLevel;
			}
			
			// The troops spawn one after the other, each followed by creatureAppearTime. The enemy
			// portrait is set only after the enemy exists.
			GameHandler.creature.CreatePlayerInBattleField(GSingleton<StorageArena>.instance.playerTroop);
			yield return new WaitForSeconds(GameHandler.direction.creatureAppearTime);
			GameHandler.creature.CreateEnemyInBattleField(GSingleton<StorageArena>.instance.enemyTroop);
			GameHandler.gameMain.SetEnemyCreaturePortrait();
			
			yield return new WaitForSeconds(GameHandler.direction.creatureAppearTime);
			GameHandler.dungon.CreateDungeonObject();
			
			yield return new WaitForSeconds(GameHandler.direction.statGameDelay);
			CreatureSkill.ApplyLeaderSkillAllCreature();
			// The delay is the value UseFieldSkillByElemental returns, so the next step waits for
			// that effect to finish.
			yield return new WaitForSeconds(GameHandler.dungon.UseFieldSkillByElemental());
			yield return new WaitForSeconds(1);
			// Each team list must hold at least one creature here, because index 0 is read
			// directly.
			GameHandler.gameData.blueTeamCreatures[0].AppearTalkBox();
			yield return new WaitForSeconds(0.5f);
			GameHandler.gameData.redTeamCreatures[0].AppearTalkBox();
			
			// Loading completion is reported before the replay data is initialised. The start
			// notification is then awaited by the watchdog coroutine.
			RequestLoadingComplete();
			GameHandler.replay.InitReplayData(GSingleton<StorageArena>.instance.duelSnapshot); // 시뮬레이션 할때는 막아라
			
			StartCoroutine(WaitStartGameNotifyCoroutine());
		}
		
		/// <summary>
		/// Polls isReadyToStartGame every 0.1 s; NOTIFY_START_DUEL sets it. Once the summed waits
		/// exceed 10 s, it shows an error popup whose confirmation restarts the game, and stops
		/// polling.
		/// </summary>
		private IEnumerator WaitStartGameNotifyCoroutine()
		{
			float waitTime = 0.0f;
			
			while (true)
			{
				if (GameHandler.gameData.isReadyToStartGame)
				{
					break;
				}
				yield return new WaitForSeconds(0.1f);
				waitTime += 0.1f;
				if (waitTime > 10.0f)
				{
					GlobalSystemPopup.OpenPopup();
					GlobalSystemPopup.SetPopup("Title_Error", "Cont_PvpArenaUnaccessile", false);
					GlobalSystemPopup.SetConfirmationFunc(NetSingleton<ArenaNetHandler_Clone>.instance.ReStartGame);
					yield break;
				}
			}
		}
		
		/// <summary>
		/// Repeats the fresh load with three differences: dungeon objects come from
		/// CreateDungeonObjectByContinue, no talk boxes are shown, and the next step follows the
		/// stored duel state. FIELD_LOADING reports loading complete, BATTLE goes straight to
		/// StartGame, and any other state leaves combatState unchanged. No start-notification
		/// watchdog is started here.
		/// </summary>
		protected override IEnumerator LoadingGameCoroutineByContinue()
		{
			int myFieldSkillLevel = TableLeague.GetBattleFieldSkillLevel(GSingleton<StorageArena>.instance.duelPlayerInfo.league);
			int enemyFieldSkillLevel = TableLeague.GetBattleFieldSkillLevel(GSingleton<StorageArena>.instance.duelEnemyInfo.league);
			if (myFieldSkillLevel < enemyFieldSkillLevel)
			{
				GameHandler.gameData.fieldSkillLevel = myFieldSkillLevel;
			}
			else
			{
				GameHandler.gameData.fieldSkillLevel = enemyFieldSkillLevel;
			}
			
			GameHandler.creature.CreatePlayerInBattleField(GSingleton<StorageArena>.instance.playerTroop);
			yield return new WaitForSeconds(GameHandler.direction.creatureAppearTime);
			GameHandler.creature.CreateEnemyInBattleField(GSingleton<StorageArena>.instance.enemyTroop);
			GameHandler.gameMain.SetEnemyCreaturePortrait();
			
			yield return new WaitForSeconds(GameHandler.direction.creatureAppearTime);
			GameHandler.dungon.CreateDungeonObjectByContinue();
			
			yield return new WaitForSeconds(GameHandler.direction.statGameDelay);
			CreatureSkill.ApplyLeaderSkillAllCreature();
			yield return new WaitForSeconds(GameHandler.dungon.UseFieldSkillByElemental());
			yield return new WaitForSeconds(1);
			
			GameHandler.replay.InitReplayData(GSingleton<StorageArena>.instance.duelSnapshot); // 시뮬레이션 할때는 막아라
			
			if (GSingleton<StorageArena>.instance.duelState == creatures.Response.DuelSnapshot.State.FIELD_LOADING)
			{
				RequestLoadingComplete();
			}
			else if (GSingleton<StorageArena>.instance.duelState == creatures.Response.DuelSnapshot.State.BATTLE)
			{
				ChangeCombatState(CombatState.StartGame);
			}
		}
		
		/// <summary>
		/// Always gives the first turn to BlueTeam. The field-skill range is shown only when
		/// PrintFieldSkillWarning returns true. The battle timer starts before the turn text
		/// finishes. After that, the player gets SelectTile and the enemy gets AISkill in AI mode,
		/// otherwise SelectTileEnemy to await the opponent's command.
		/// </summary>
		protected override IEnumerator StartGameCoroutine()
		{
			Debug.Log("#################### StartGameCoroutine() : InGameProcessorPvP");
			yield return new WaitForSeconds(GameHandler.direction.statGameDelay);
			GameHandler.gameData.currentTeam = TeamEnum.BlueTeam;
			GameHandler.direction.ShowAnimationText(AnimTextType.BattleStart);
			yield return new WaitForSeconds(GameHandler.direction.startGameTextTime);
			if (GameHandler.direction.PrintFieldSkillWarning())
			{
				yield return new WaitForSeconds(GameHandler.direction.fieldSkillWarningTime);
				GameHandler.dungon.ShowFieldSkillRange();
				yield return new WaitForSeconds(GameHandler.direction.showFieldSkillRangeTime);
				GameHandler.direction.HideAllSkillRangeMark(true);
			}
			if (GameHandler.gameData.playerTeam == GameHandler.gameData.currentTeam)
			{
				GameHandler.direction.ShowAnimationText(AnimTextType.PlayerTurn);
			}
			else
			{
				GameHandler.direction.ShowAnimationText(AnimTextType.EnemyTurn);
			}
			StartBattleTimer();
			yield return new WaitForSeconds(GameHandler.direction.setTeamturnTextTime);
			
			CreatureAttackArrow.StartTurnArrowAnimationCurrnetTeam();
			
			if (GameHandler.gameData.playerTeam == GameHandler.gameData.currentTeam)
			{
				ChangeCombatState(CombatState.SelectTile);
			}
			else
			{
				if (GameHandler.gameData.isEnemyAIMode)
				{
					ChangeCombatState(CombatState.AISkill);
				}
				else
				{
					ChangeCombatState(CombatState.SelectTileEnemy);
				}
			}
		}
		
		/// <summary>
		/// Keeps the existing currentTeam. On the enemy's turn it makes no state change. Setting
		/// isReadyToStartGame at the end releases any ProcessReceiveCommand that is waiting.
		/// </summary>
		protected override IEnumerator StartGameReconnectCoroutine()
		{
			Debug.Log("#################### StartGameCoroutineReconnect()");
			
			
			if (GameHandler.gameData.currentTeam == GameHandler.gameData.playerTeam)
			{
				GameHandler.direction.ShowAnimationText(AnimTextType.PlayerTurn);
			}
			else
			{
				GameHandler.direction.ShowAnimationText(AnimTextType.EnemyTurn);
			}
			
			StartBattleTimer();
			yield return new WaitForSeconds(GameHandler.direction.setTeamturnTextTime);
			
			CreatureAttackArrow.StartTurnArrowAnimationCurrnetTeam();
			
			if (GameHandler.gameData.currentTeam == GameHandler.gameData.playerTeam)
			{
				// When IsCheckMoveableCreatures is true, the player's turn goes to Stay instead of
				// SelectTile, as in PrepareTurnCoroutine.
				if (GameHandler.creature.IsCheckMoveableCreatures())
				{
					ChangeCombatState(CombatState.Stay);
				}
				else
				{
					ChangeCombatState(CombatState.SelectTile);
				}
			}
			
			GameHandler.gameData.InitPvPDataReconnect();
			GameHandler.gameData.isReadyToStartGame = true;
		}
		
		
		protected override IEnumerator PrepareTurnCoroutine()
		{
			Debug.Log("#################### PrepareTurnCoroutine()");
			// A deferred snapshot, set when the opponent reconnected outside tile selection, is
			// sent only at the start of the player's own turn, followed by a 3 s pause. On the
			// enemy's turn the flag stays set for a later turn.
			if (_isNeedRequestSimpleSnapShot)
			{
				if (GameHandler.gameData.currentTeam == GameHandler.gameData.playerTeam)
				{
					StartCoroutine(RequestSimpleSnapShot());
					yield return new WaitForSeconds(3.0f);
				}
			}

			CreatureAttackArrow.StartTurnArrowAnimationCurrnetTeam();
			
			bool isStayMove = false;
			// When IsCheckMoveableCreatures is true, the player or an AI enemy goes to Stay. A
			// human enemy's turn gets no state change, so the client waits for its
			// NOTIFY_DUEL_COMMAND.
			if (GameHandler.creature.IsCheckMoveableCreatures())
			{
				isStayMove = true;
			}
			
			// The timer starts before every branch's state change.
			StartBattleTimer();
			
			if (isStayMove)
			{
				if (GameHandler.gameData.currentTeam == GameHandler.gameData.playerTeam)
				{
					ChangeCombatState(CombatState.Stay);
				}
				else
				{
					if (GameHandler.gameData.isEnemyAIMode)
					{
						ChangeCombatState(CombatState.Stay);
					}
				}
			}
			else
			{
				if (GameHandler.gameData.currentTeam == GameHandler.gameData.playerTeam)
				{
					ChangeCombatState(CombatState.SelectTile);
				}
				else
				{
					if (GameHandler.gameData.isEnemyAIMode)
					{
						ChangeCombatState(CombatState.AISkill);
					}
					else
					{
						ChangeCombatState(CombatState.SelectTileEnemy);
					}
				}
			}
		}
		
		protected override void ChangeCombatState(CombatState state)
		{
			// While the restart flag is set, every request, Result included, leaves combatState at
			// None and the base handler is never called.
			if (_isHaveToRestart)
			{
				GameHandler.gameData.combatState = CombatState.None;
				return;
			}
			base.ChangeCombatState(state);
			switch (state)
			{
			// The command is sent, the timer stopped and the local move started without waiting
			// for a server reply; Response_DUEL_COMMAND does nothing.
			case CombatState.MovePvP:
				RequestMoveCommand(creatures.Command.CommandType.MOVE);
				StopBattleTimer();
				StartCoroutine(CreatureMoveCoroutine());
				break;
			}
		}
		
		protected override void RequestMoveCommand(creatures.Command.CommandType commandType)
		{
			// After the game-over packet, commands are neither sent nor recorded.
			if (_isReceivePvPResultPacket)
			{
				return;
			}
			
			creatures.Request request = new creatures.Request();
			request.command = new creatures.Command();
			request.serial = 1;
			request.command.type = commandType;
			if (commandType == creatures.Command.CommandType.MOVE)
			{
				// This relies on _pickedCreature and _selectedTile being set beforehand. Other
				// command types send only their type.
				request.command.target_creature = (int)_pickedCreature.formation;
				request.command.target_pos = _selectedTile._tileId;
			}
			
			NetSingleton<ArenaNetHandler_Clone>.instance.Send(creatures.C2S_Command.DUEL_COMMAND, request, Response_DUEL_COMMAND);
			// Added after Send, so the snapshot holds this client's commands in send order,
			// interleaved with the received ones that ProcessReceiveCommand adds.
			GSingleton<StorageArena>.instance.duelSnapshot.commands.Add(request.command);
		}
		
		protected override void RequestSyncCheck()
		{
			if (GameHandler.gameData.processorType != ProcessorType.InGamePvP)
			{
				return;
			}
			if (_isReceivePvPResultPacket)
			{
				return;
			}
			creatures.Request request = new creatures.Request();
			request.serial = 1;
			request.sync_check = new creatures.SyncCheck();
			// Incremented before use, so the first sync check carries serial 1.
			// RequestSimpleSnapShot reports the latest value as sync_serial.
			GameHandler.gameData.syncCount++;
			request.sync_check.serial = GameHandler.gameData.syncCount;
			request.sync_check.blue_hp = new List<int>();
			request.sync_check.red_hp = new List<int>();
			
			// Each list always has exactly four entries, taken by list position, with 0 for
			// missing slots. Three blue creatures with hp 120, 80 and 45 give [120, 80, 45, 0].
			for (int index=0; index<4; index++)
			{
				if (index >= GameHandler.gameData.blueTeamCreatures.Count)
				{
					request.sync_check.blue_hp.Add(0);
				}
				else
				{
					request.sync_check.blue_hp.Add((int)GameHandler.gameData.blueTeamCreatures[index].hp);
				}
			}
			for (int index=0; index<4; index++)
			{
				if (index >= GameHandler.gameData.redTeamCreatures.Count)
				{
					request.sync_check.red_hp.Add(0);	
				}
				else
				{
					request.sync_check.red_hp.Add((int)GameHandler.gameData.redTeamCreatures[index].hp);
				}
			}
			
			NetSingleton<ArenaNetHandler_Clone>.instance.Send(creatures.C2S_Command.SYNC_CHECK, request, Response_SYNC_CHECK);
		}
		
		private void RequestLoadingComplete()
		{
			creatures.Request request = new creatures.Request();
			request.serial = 1;
			NetSingleton<ArenaNetHandler_Clone>.instance.Send(creatures.C2S_Command.LOADING_COMPLETE, request, Response_LOADING_COMPLETE);
		}
		
		/// <summary>
		/// Holds combat at None and turns AI mode off because the opponent is back. It sends the
		/// random sync count, field-skill order index, sync serial, field-skill tiles, dungeon
		/// objects and both troops. After 1 s it restores the previous state and clears the pending
		/// flag, while the popup stays for 3 s.
		/// </summary>
		private IEnumerator RequestSimpleSnapShot()
		{
			Debug.Log("#################### RequestSimpleSnapShot()");
			CombatState prevCombatState = GameHandler.gameData.combatState;
			GameHandler.gameData.combatState = CombatState.None;
			_isNeedRequestSimpleSnapShot = true;
			GameHandler.gameData.isEnemyAIMode = false;
			creatures.Request request = new creatures.Request();
			request.serial = 1;
			request.simple_snapshot = new creatures.Request.SimpleSnapshot();
			request.simple_snapshot.random_count = GameHandler.gameData.serverRandom.sync_count_;
			request.simple_snapshot.skill_table_index = GameHandler.gameData.gameProcessData.fieldSkillSet.orderIndex;
			request.simple_snapshot.sync_serial = GameHandler.gameData.syncCount;
			request.simple_snapshot.field_skill_position = new List<int>();
			request.simple_snapshot.field_skill_position.AddRange(GameHandler.dungon.GetFieldSkillRanges()); 
			
			// Reads five field-skill entries, so fieldSkillList must hold at least five.
			for (int i=0; i<5; ++i)
			{
				Debug.Log("msg.duel_snapshot.skill_table[i] = " + GameHandler.gameData.gameProcessData.fieldSkillSet.fieldSkillList[i].skillId);
			}
			
			if (request.simple_snapshot.objects == null)
			{
				request.simple_snapshot.objects = new List<creatures.Object>();
			}
			foreach (TileObject dungeonObject in GameHandler.gameData.dungeonObjectList)
			{
				creatures.Object sdata_object = new creatures.Object();
				sdata_object.data_id = dungeonObject.objectId;
				sdata_object.position = dungeonObject.tileId; 
				request.simple_snapshot.objects.Add(sdata_object);
			}
			
			bool isAdd = false;
			request.simple_snapshot.blue_troop = new List<creatures.Creature>();
			// Walks formation values from Leader while they are below 4, so each troop list is in
			// formation order. An empty Creature fills a missing formation, keeping each slot's
			// position fixed.
			for (Formation formation = Formation.Leader; (int)formation < 4; ++formation)
			{
				isAdd = false;
				foreach (CreatureActivation creature in GameHandler.gameData.blueTeamCreatures)
				{
					if (creature.formation == formation)
					{
						isAdd = true;
						request.simple_snapshot.blue_troop.Add(creature.SwapCreatureGameData());
					}
				}
				if (isAdd == false)
				{
					creatures.Creature emptyCreature = new creatures.Creature();
					request.simple_snapshot.blue_troop.Add(emptyCreature);
				}
			}
			
			request.simple_snapshot.red_troop = new List<creatures.Creature>();
			for (Formation formation = Formation.Leader; (int)formation < 4; ++formation)
			{
				isAdd = false;
				foreach (CreatureActivation creature in GameHandler.gameData.redTeamCreatures)
				{
					if (creature.formation == formation)
					{
						isAdd = true;
						request.simple_snapshot.red_troop.Add(creature.SwapCreatureGameData());
					}
				}
				if (isAdd == false)
				{
					creatures.Creature emptyCreature = new creatures.Creature();
					request.simple_snapshot.red_troop.Add(emptyCreature);
				}
			}
			
			NetSingleton<ArenaNetHandler_Clone>.instance.Send(creatures.C2S_Command.SNAPSHOT, request, Response_SNAPSHOT);
			
			InstancePopup.OpenAndSetPopup("ReconnectArena_02", 3.0f);
			yield return new WaitForSeconds(1.0f);
			GameHandler.gameData.combatState = prevCombatState;
			_isNeedRequestSimpleSnapShot = false;
		}
		
		/// <summary>
		/// This and the three response callbacks below do nothing; the flow continues only through
		/// notifications handled in OnNotifyDelegate.
		/// </summary>
		private void Response_SYNC_CHECK(creatures.Response msg)
		{
		}
		
		private void Response_DUEL_COMMAND(creatures.Response msg)
		{
		}
		
		private void Response_SNAPSHOT(creatures.Response msg)
		{
		}
		
		private void Response_LOADING_COMPLETE(creatures.Response msg)
		{
		}
		
		
		
		/// <summary>
		/// Drops the command once the result has arrived, then waits with no timeout until
		/// isReadyToStartGame is set. The target is resolved as a formation on the enemy team. MOVE
		/// sets the tile and creature and enters PvPEnemyMove, SKILL fires the skill directly, and
		/// any other type enters Stay. A null command only stops the timer.
		/// </summary>
		private IEnumerator ProcessReceiveCommand(creatures.Command receiveCommand)
		{
			Debug.Log("#################### ProcessReceiveCommand()");
			
			if (_isReceivePvPResultPacket)
			{
				yield break;
			}
			
			while (true)
			{
				if (GameHandler.gameData.isReadyToStartGame)
				{
					break;
				}
				yield return new WaitForSeconds(0.1f);
			}
			
			
			StopBattleTimer();
			if (receiveCommand != null)
			{
				GSingleton<StorageArena>.instance.duelSnapshot.commands.Add(receiveCommand);
				Formation formation = (Formation)receiveCommand.target_creature;
				CreatureActivation commandTargetCreature = GameHandler.gameData.GetCreature(formation, GameHandler.gameData.enemyTeam);
				
				Debug.Log("----- ProcessReceiveCommand : type = " + receiveCommand.type);
				Debug.Log("----- ProcessReceiveCommand : formation = " + formation);
				
				if (receiveCommand.type == creatures.Command.CommandType.MOVE)
				{
					_selectedTile = GameHandler.gameData.GetTileInfo(receiveCommand.target_pos);
					_pickedCreature = commandTargetCreature;
					ChangeCombatState(CombatState.PvPEnemyMove);
				}
				else if (receiveCommand.type == creatures.Command.CommandType.SKILL)
				{
					commandTargetCreature.GetCreatureskill().UseSkill(SkillUserType.EnemyPvP);
				}
				else
				{
					ChangeCombatState(CombatState.Stay);
				}
			}
		}
		
		/// <summary>
		/// Returns true for handled ids and false for unknown ones. The wait collider is closed for
		/// every notification, including unknown ones.
		/// </summary>
		public bool OnNotifyDelegate(int rmiId, creatures.Response msg)
		{
			WaitCollider.Close();
		    switch (rmiId)
		    {
		    case creatures.S2C_Notify.NOTIFY_PING:
		    	break;
				
			case creatures.S2C_Notify.NOTIFY_START_DUEL:
			{
				Util.DebugUI("====================>>> NOTIFY_START_DUEL");
				GameHandler.gameData.isReadyToStartGame = true;
				// The enemy plays as AI from the start when the opponent is not connected.
				GameHandler.gameData.isEnemyAIMode = !msg.connected_opponent;
				ChangeCombatState(CombatState.StartGame);
				break;
			}
			case creatures.S2C_Notify.NOTIFY_DUEL_COMMAND:
			{
				Util.DebugUI("====================>>> NOTIFY_DUEL_COMMAND");
				StartCoroutine(ProcessReceiveCommand(msg.command));
				break;
			}
			case creatures.S2C_Notify.NOTIFY_DISCONNECTED_OPPONENT:
			{
				Util.DebugUI("====================>>>  NOTIFY_DISCONNECTED_OPPONENT");
				// AI takeover happens once. It acts immediately only on the enemy's turn while
				// waiting in SelectTileEnemy or None, restarting the timer and choosing Stay or
				// AISkill as PrepareTurnCoroutine does. In any other state the AI flag takes
				// effect from the next turn.
				if (GameHandler.gameData.isEnemyAIMode)
				{
					break;
				}
				GameHandler.gameData.isEnemyAIMode = true;
				if (GameHandler.gameData.combatState == CombatState.SelectTileEnemy ||
					GameHandler.gameData.combatState == CombatState.None)
				{
					if (GameHandler.gameData.currentTeam == GameHandler.gameData.enemyTeam)
					{
						StartBattleTimer();
						if (GameHandler.creature.IsCheckMoveableCreatures())
						{
							ChangeCombatState(CombatState.Stay);
						}
						else 
						{
							ChangeCombatState(CombatState.AISkill);
						}
					}
				}
				break;
			}
			case creatures.S2C_Notify.NOTIFY_RECONNECTED_OPPONENT:
			{
				Debug.Log("@@@@@@@@@@@@@@@@@@@@ NOTIFY_RECONNECTED_OPPONENT");
				// The snapshot is sent at once only while the player is choosing a tile; otherwise
				// PrepareTurnCoroutine sends it later.
				if (GameHandler.gameData.combatState == CombatState.SelectTile ||
					GameHandler.gameData.combatState == CombatState.MoveMouse)
				{
					StartCoroutine(RequestSimpleSnapShot());
				}
				else
				{
					_isNeedRequestSimpleSnapShot = true;
			
				}
				break;
			}
			case creatures.S2C_Notify.NOTIFY_GAME_OVER:
			{
				Debug.Log("@@@@@@@@@@@@@@@@@@@@ NOTIFY_GAME_OVER");
				
				Util.DebugInGame("NOTIFY_GAME_OVER : " + msg.duel_result.victory_of_defeat);
				creatures.Response.DuelResult.Result  result = msg.duel_result.victory_of_defeat;
				// Any result other than VICTORY or DEFEAT counts as a draw.
				if (result == creatures.Response.DuelResult.Result.VICTORY)
				{
					GameHandler.gameData.resultState = ResultState.Victory;
				}
				else if (result == creatures.Response.DuelResult.Result.DEFEAT)
				{
					GameHandler.gameData.resultState = ResultState.Defeat;
				}
				else
				{
					// draw
					GameHandler.gameData.resultState = ResultState.Draw;
				}
				
				GameHandler.gameData.acquireGold = msg.duel_result.reward_gold;
				GameHandler.gameData.acquireCp =  msg.duel_result.reward_cp;
				// ladderScore is the change: the new score minus the stored ladderPoint, read
				// before SetDuelResultData is called. For example, 1520 - 1500 gives +20.
				GameHandler.gameData.ladderScore = msg.duel_result.ladder_score - GSingleton<StorageUser>.instance.ladderPoint;
				
				// Also uses the stored leagueTableNo as it was before SetDuelResultData.
				GSingleton<DirectionFlags>.instance.ChangeLeagueDirectionInfo(GSingleton<StorageUser>.instance.leagueTableNo, msg.duel_result.league);
				
				GSingleton<StorageUser>.instance.SetDuelResultData(msg.duel_result);
				
				GameHandler.replay.duelId = msg.duel_result.duel_id;
				GameHandler.replay.SaveReplay(GSingleton<StorageArena>.instance.commands, GameHandler.gameData.resultState); 
				
				// Set after the replay is saved. From here on, RequestMoveCommand,
				// RequestSyncCheck and ProcessReceiveCommand return without acting.
				_isReceivePvPResultPacket = true;
				Util.DebugInGame("Replay command count = " + GSingleton<StorageArena>.instance.commands.Count);
				GameHandler.gameData.isPReceiveResult = true;
				
				Util.DebugInGame("GAME_OVER : combat state = " + GameHandler.gameData.combatState);
				ChangeCombatState(CombatState.Result);
				break;
			}

		    default:
		    	return false;
		    }
			return true;
		}
	}
}
