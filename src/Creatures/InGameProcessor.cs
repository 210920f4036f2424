/*
 * Runs one in-game battle scene: each frame it polls the mouse so a creature can be picked,
 * dragged across tiles and dropped, and ChangeCombatState acts as a state machine whose cases
 * start the coroutine for each CombatState. Each coroutine ends by calling ChangeCombatState, so a
 * turn flows from selection or AI skill use through move or jump, charged skill, area-clear check,
 * field skills, turn change and turn preparation, and back again. _pickedCreature and
 * _selectedTile are the shared hand-off: mouse input or AILogic fills them, and the move, jump and
 * combat steps read them. Once the state is Result, ChangeCombatState refuses every change, and
 * only GoNextArea, by writing the state field directly, leaves it. Game data and options are saved
 * on quit, on pause and on destroy, and PvP games also run a turn timer and an opponent timeout
 * timer.
 */
using UnityEngine;
using System.Collections;
using creatures;
using System.Collections.Generic;

namespace Creatures {

	//=== 인 게임의 Process를 담당 하는 클래스
	public class InGameProcessor : MonoBehaviour {

		//=== 멤버변수 ===
		protected CreatureActivation _pickedCreature; //어택 이전에 마우스 다운되어서 잡은 크리쳐 정보
		/// <summary>
		/// Takes the value of _pickedCreature just before a new pick is stored; it is read only in
		/// UpdateCreatureSelect, to stop that creature's portrait animation.
		/// </summary>
		protected CreatureActivation _pickedCreatureOld;
		protected CreatureActivation _chargedSkillCreature;
		/// <summary>
		/// Set in AISkillCoroutine to the first creature whose charge-type skill the AI used this
		/// turn; AILogic then makes it the mover toward the charged-skill target tile and clears
		/// it.
		/// </summary>
		protected CreatureActivation _chargedCreature;

		protected Tile _pickedTile; //마우스 업 했을때 들어온 타일 번호
		/// <summary>
		/// Destination of the move: the mouse-up raycast writes it for a human player and AILogic
		/// writes it for AI turns, and the move, jump and AI-move coroutines read it.
		/// </summary>
		protected Tile _selectedTile;
		/// <summary>
		/// Tile that was under the cursor on the last frame that drag handling processed; comparing
		/// against it lets UpdateMouseMove skip frames where the cursor has stayed on the same
		/// tile.
		/// </summary>
		protected Tile _mousePickedTileOld;
		/// <summary>
		/// Tile currently under the cursor while a creature is being dragged.
		/// </summary>
		protected Tile _mousePickedTile;
		protected Tile _pickedTileForBuff; //버프 아이콘 표시 위한 타일
		protected CreatureActivation _buffCreature; //버프 아이콘 표시 위한 크리쳐
		protected bool _isMouseDown; //마우스 다운 상태

		protected int _battleTime = 30; //기본 배틀 시간 30초
		protected System.Diagnostics.Stopwatch _stopWatch = new System.Diagnostics.Stopwatch();
		protected DialogPopup _dialogPopup;

		/// <summary>
		/// Background music source, found under the scene object named "BGM" in Initialize and
		/// given the dungeon's music clip there.
		/// </summary>
		private SoundSource _dungeonGgmSoundSource;


		/// <summary>
		/// PvP turn-timer state: _startTime holds Time.time at the start, _processTime holds the
		/// elapsed seconds plus _unFocusTime, and the turn ends when _processTime reaches
		/// _limitBattleTime.
		/// </summary>
		protected bool _isStartBattleTimer;
		protected float _startTime;
		protected float _processTime;
		protected float _unFocusTime; //pause 기간 보정용 시간
		protected int _limitBattleTime; //최대 배틀 시간

		/// <summary>
		/// Timer for a human opponent's turn; it ends ten seconds after the normal turn limit.
		/// </summary>
		protected bool _isStartOpponentTimer;
		protected float _startTimeOpponent;
		protected float _processTimeOpponent;
		/// <summary>
		/// While this is true, UpdateBattleTimer returns early, so the countdown display and the
		/// timeout both stand still.
		/// </summary>
		protected bool _isNeedRequestSimpleSnapShot;
		protected bool _isReceivePvPResultPacket;

		protected CreatureActivation _freindCreature;
        bool _isInitPauseToggle = false;
        /// <summary>
        /// Toggled by PauseInGameProcessor; true means Time.timeScale has been set to zero.
        /// </summary>
        bool _isPause = false;

		//==================
		bool _isSpeechWait = false;
		float _startSpeechWaitTime;
		float _speechWaitTime;
		//==================


		//=== 멤버함수 ===

        //app을 나가는 시점에 현재 상태를 저장
        void OnApplicationQuit()
        {
            // Game data is saved every time; game options are saved only for a normal InGame
            // processor outside Raid regions, and the same rule is used in OnApplicationPause and
            // OnDestroy.
            GameHandler.gameData.SaveGameData();

            if (GameHandler.gameData.processorType == ProcessorType.InGame && GameHandler.gameData.regionType != RegionType.Raid)
            {
                 GSingleton<StorageGameOption>.instance.Save();
            }
        }

        void OnApplicationPause(bool isPause)
        {
            // Saving happens only when the app goes into the background, not when it resumes.
            if (isPause)
            {
                GameHandler.gameData.SaveGameData();
                if (GameHandler.gameData.processorType == ProcessorType.InGame && GameHandler.gameData.regionType != RegionType.Raid)
                {
                    GSingleton<StorageGameOption>.instance.Save();
                }
            }
        }

		//app이 최종적으로 종료 되면서 전역으로 있는 게임 데이터들을 초기화 해 주고 메모리를 정리 해준다.
		protected void OnDestroy() 
		{
			// Saves first and then destroys the shared process data, so the save is written before
			// that data is torn down.
			GameHandler.gameData.SaveGameData();

			if (GameHandler.gameData.processorType == ProcessorType.InGame && GameHandler.gameData.regionType != RegionType.Raid)
			{
				GSingleton<StorageGameOption>.instance.Save();
			}

			// Writes out the log that Awake cleared when the scene started.
			Util.SaveLogFile();
			GameHandler.gameData.gameProcessData.Destroy();
			GameHandler.gameData.creatureProcessData.Destroy();

			// Drops references held by this processor so they are not kept past the scene.
			_pickedCreature = null;
			_pickedCreatureOld = null;
			_pickedTile = null;
			_selectedTile = null;
			_mousePickedTileOld = null;
			_mousePickedTile = null;
			_dialogPopup = null;
			_dungeonGgmSoundSource = null;
		}

        protected void Awake()
        {
            // Clears the log file at scene start; OnDestroy writes it out again at scene end.
            Util.ClearLogFile();

            // The original multi-touch flag is stored in game data before multi-touch is switched
            // off.
            GameHandler.gameData.isOriginMultiTouchEnabled = Input.multiTouchEnabled;
            Input.multiTouchEnabled = false;

            GameHandler.gameRule.Initialize();

            //-- 테스트 모드 일 경우 GameData 초기화
            if (GameHandler.gameRule.isTestMode)
            {
                GameHandler.gameData.processorType = ProcessorType.Test;
                SceneChanger.curScene = SceneList.InGame;
                GSingleton<StorageDungeon>.instance.currentRegionNo = GameHandler.gameData._currentRegionNo;
                GSingleton<StorageDungeon>.instance.currentDungeonNo = GameHandler.gameData._currentDungeonNo;
                GSingleton<StorageDungeon>.instance.currentAreaList = TableDungeon.ComposeRandomArea(GameHandler.gameData._currentDungeonNo);
            }
            else
            {
                GameHandler.gameData.processorType = ProcessorType.InGame;
            }

            // Registers this instance in the shared game data so other handlers can reach the
            // running processor.
            GameHandler.gameData.inGameProcessor = this;
            GameHandler.preLoad.PreLoadBaseEffect();

			GameHandler.preLoad.PreLoadDungeonResource();
        }

		void Start()
		{
			// Initialize has to run first: it sets _dialogPopup, which LoadingGame uses through
			// PreDungeonDialogue and OpenDialog.
			Initialize();
			LoadingGame();
		}
		
		void Update() 
		{
			// The flag is set on the frame the button goes down and cleared on the frame it comes
			// up, so between those frames it reports that the button is held.
			if (Input.GetMouseButtonDown(0))
			{
				_isMouseDown = true;
			}

			if (Input.GetMouseButtonUp(0))
			{
				_isMouseDown = false;
			}

			// Order matters: on the mouse-up frame _isMouseDown is already false, so selection and
			// drag return early and only UpdateTileSelect acts; a pick and a drop can therefore
			// never happen on the same frame.
			UpdateCreatureSelect();
			UpdateMouseMove();
			UpdateTileSelect();
			UpdateShowBuffIcon();
			UpdateBattleTimer();
			UpdateOpponentTimer();
			UpdateSpeechWaitTimer();
		}

		void FixedUpdate()
		{
		}

		//=== 게임 시작 및 진행 연관, 외부에서 호출
		void Initialize()
		{	
			_dialogPopup = MonoSingleton<DialogPopup>.instance;
			_dungeonGgmSoundSource = GameObject.Find("BGM").GetComponent<SoundSource>();

			// The dungeon is built only when the game data's Initialize reports true.
			if (GameHandler.gameData.Initialize() == true)
			{
				GameHandler.dungon.CreateDungeon();
			}

			// The music clip is chosen by the current dungeon number and loaded from the
			// DungeonBGM resource folder before the sound source is checked and registered under
			// the dungeon BGM category.
			string dungeonBgmFileName = TableDungeon.GetDungeonBgmName(GameHandler.gameData._currentDungeonNo);
			AudioClip audio = ResourceLoader.LoadResource("DungeonBGM/", dungeonBgmFileName, typeof(AudioClip)) as AudioClip;
			_dungeonGgmSoundSource._audioSource.clip = audio;
			GSingleton<SoundManager>.instance.CheckSoundState(_dungeonGgmSoundSource, false);

			GSingleton<SoundManager>.instance.AddSoundSource(_dungeonGgmSoundSource, SoundCategory.BgmDungeon);

			// Reset here; ResultCoroutine sets it again on a victory when the dungeon has a
			// post-dungeon dialogue.
			GSingleton<StorageDungeon>.instance.isOpenPostDungeonDialog = false;
		}

		void LoadingGame()
		{
			GameHandler.gameMain.OpenView();

			// Only these three processor types reset the top layout for the area count and
			// register ContinueGame as the continue callback.
			if (GameHandler.gameData.processorType == ProcessorType.InGame
				|| GameHandler.gameData.processorType == ProcessorType.Test
				|| GameHandler.gameData.processorType == ProcessorType.InGameTutorial)
			{
                GameHandler.gameMain.ResetTopLayoutInfomation(GameHandler.gameData.areaCount);
				GameHandler.gameMain.SetContinueDungeonFunc(ContinueGame);
			}

			// Hands this processor's methods to the combat, main and direction handlers, so their
			// callbacks re-enter this state machine.
			GameHandler.combat._changeCombatStateFunc = ChangeCombatState;
			GameHandler.gameMain._directRunPlayerAI = DirectRunPlayerAI;
			GameHandler.direction._onCompleteMoveAreaFunc = OnCompleteMoveArea;
			GameHandler.direction._onCompleteBigBossApeear = OnCompleteBigBossApeear;
			GameHandler.direction._aiProcessDelegate = AIProcessDelegate;

			// The turn limit is read from table row 1 and stored both as the live countdown and as
			// the limit that StopBattleTimer restores.
			_battleTime = _limitBattleTime = TableInitData.GetTurnLimitTime(1);

			// A PvP reconnect takes the continue coroutine, which in this class only yields once
			// and does nothing more.
			if (GameHandler.gameData.isPvPReconnectGame)
			{
				StartCoroutine(LoadingGameCoroutineByContinue());
			}
			else
			{
                // PreDungeonDialogue returns true only when it opened a dialogue that has
                // RunLoadingGameCoroutine as its callback; in that case loading starts when the
                // dialogue closes, and otherwise it starts here, so it starts only once.
                if (!PreDungeonDialogue(new EventDelegate.Callback(RunLoadingGameCoroutine)))
                {
                    RunLoadingGameCoroutine();
                }
			}
		}

		void RunLoadingGameCoroutine()
		{
			StartCoroutine(LoadingGameCoroutine());
		}

		protected virtual IEnumerator LoadingGameCoroutine()
		{
			// When save data exists, creatures and tile objects are rebuilt from it and the
			// acquire effect plays, instead of the staged entrance of a new game.
			if (GSingleton<StorageDungeon>.instance.IsHaveSaveData())
			{
				GameHandler.gameData.isContinuGameBySaveFile = true;

				GameHandler.creature.CreateSaveCreaturesInGame();
				GameHandler.dungon.CreateTileObjectFromSaveFile();

				GameHandler.gameMain.RunAcquireDirection(ResDirectionType.All);

				yield return new WaitForSeconds(1);
			}
			else
			{
				// A fresh start brings creatures in one group at a time, waiting
				// creatureAppearTime after each; the extra wait for the friend creature happens
				// only when one was actually created.
				GameHandler.creature.CreatePlayerInGame();
				yield return new WaitForSeconds(GameHandler.direction.creatureAppearTime);
				GameHandler.creature.CreateNpcCreaturesInGame();
				yield return new WaitForSeconds(GameHandler.direction.creatureAppearTime);

				_freindCreature = GameHandler.creature.CreateFreindCreature();

				if (_freindCreature != null)
				{
					yield return new WaitForSeconds(GameHandler.direction.creatureAppearTime);
				}

				if (GameHandler.gameData.GetAreaType() != AreaType.BigBoss || GameHandler.gameData.GetAreaType() != AreaType.RaidBoss)
				{
					GameHandler.dungon.CreateDungeonObject();
					yield return new WaitForSeconds(GameHandler.direction.statGameDelay);
				}

				// Boss areas wait frame by frame until OnCompleteBigBossApeear sets
				// isCompleteBossApeear.
				if (GameHandler.gameData.GetAreaType() == AreaType.BigBoss ||
					GameHandler.gameData.GetAreaType() == AreaType.RaidBoss)
				{
					while (GameHandler.direction.isCompleteBossApeear == false)
					{
						yield return null;
					}
				}
			}
			// Leader skills are applied on both paths, after the creatures exist.
			CreatureSkill.ApplyLeaderSkillAllCreature();

			if (GSingleton<StorageDungeon>.instance.IsHaveSaveData() == false)
			{
				// On a fresh start the coroutine waits for the duration returned by
				// UseFieldSkillByElemental, called with -1 here, and then waits one more second.
				yield return new WaitForSeconds(GameHandler.dungon.UseFieldSkillByElemental(-1));
				yield return new WaitForSeconds(1);

				if (GameHandler.gameData.processorType == ProcessorType.InGame)
				{
					// In a normal InGame run this tutorial dialogue is shown only once: the
					// coroutine checks every half second until the popup closes and then marks the
					// tutorial complete.
					if (!GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.FirstMoveRestriction))
					{
						MonoSingleton<DialogPopup>.instance.LoadDialogData("FirstMoveRestriction_001");
						MonoSingleton<DialogPopup>.instance.OpenDialogBox();

						while (MonoSingleton<DialogPopup>.instance.isOpen)
						{
							yield return new WaitForSeconds(0.5f);
						}

						GSingleton<StorageScenario>.instance.CompleteTutorial(TutorialNo.FirstMoveRestriction);
					}
				}
			}

			// A restored save can already have one side wiped out, so the outcome is decided here
			// and the coroutine ends without reaching StartGame; a cleared enemy side gives
			// Victory in the last area and GoNextArea otherwise.
			if (GSingleton<StorageDungeon>.instance.IsHaveSaveData())
			{
				if (GameHandler.creature.CheckDeadPlayerCreatures())
				{
					GameHandler.gameData.resultState = ResultState.Defeat;
					ChangeCombatState(CombatState.Result);
					yield break;
				}

				if (GameHandler.creature.CheckDeadEnemyCreatures())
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

			ChangeCombatState(CombatState.StartGame);
		}

		void StartGame()
		{
			// The top UI tween runs as its own coroutine, alongside the start sequence and the
			// tile-grid fade-in below.
			StartCoroutine(GameHandler.gameMain.StartGameShowUICoroutine(GameHandler.direction.setTopUITweenTime, GameHandler.direction.showTopUIWaitTime));

			if (GameHandler.gameData.isPvPReconnectGame)
			{
				StartCoroutine(StartGameReconnectCoroutine());
			}
            else
			{
				StartCoroutine(StartGameCoroutine());
			}

			GameHandler.dungon.FadeInTileGrid();
			GameHandler.preLoad.PreLoadSkillEffect();
		}

		virtual protected IEnumerator LoadingGameCoroutineByContinue()
		{
			yield return null;
		}

		virtual protected IEnumerator StartGameCoroutine()
		{		
			// Only on a fresh start is the save cache initialized and written, before any opening
			// text is shown.
			if (GSingleton<StorageDungeon>.instance.IsHaveSaveData() == false)
			{
				GameHandler.gameData.InitializeSaveCashingData();
				GameHandler.gameData.SaveGameData();
			}

			yield return new WaitForSeconds(GameHandler.direction.statGameDelay);

			// On a continue after all player creatures died, they are revived and the game is
			// marked ready without the opening texts and without any state change here.
			if (GameHandler.gameData.isContinueGameByAllDie == true)
			{
				GameHandler.direction.AliveAllPlayerCreature();
				GameHandler.gameData.isReadyToStartGame = true;
				yield break;
			}

			GameHandler.direction.ShowAnimationText(AnimTextType.StartGame);
			yield return new WaitForSeconds(GameHandler.direction.startGameTextTime);
			GameHandler.direction.DestroyDungeonTextRoot();

			// When PrintFieldSkillWarning returns true, the field-skill range is shown for its
			// display time and then hidden again.
			if (GameHandler.direction.PrintFieldSkillWarning() == true)
			{
				yield return new WaitForSeconds(GameHandler.direction.fieldSkillWarningTime);
				GameHandler.dungon.ShowFieldSkillRange();
				yield return new WaitForSeconds(GameHandler.direction.showFieldSkillRangeTime);
				GameHandler.direction.HideAllSkillRangeMark();
			}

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
			GameHandler.gameData.isReadyToStartGame = true;

			// The side that moves first decides the entry state: the player's team waits for input
			// in SelectTile, and the other team starts with AI skills.
			if (GameHandler.gameData.playerTeam == GameHandler.gameData.currentTeam)
			{
				ChangeCombatState(CombatState.SelectTile);
			}
			else
			{
				ChangeCombatState(CombatState.AISkill);
			}

            // For a normal InGame run outside Raid, auto mode is switched on again when the saved
            // option says the auto button was on.
            if (GameHandler.gameData.processorType == ProcessorType.InGame && GameHandler.gameData.regionType != RegionType.Raid)
            {
                if (GSingleton<StorageGameOption>.instance.isAutoButtonOn)
                {
                    GameHandler.gameMain.OnAutoToggle();
                }
			}
		}

		virtual protected IEnumerator StartGameReconnectCoroutine()
		{
			yield return null;
		}

        // 마우스 다운시 타일과 연관된 크리쳐 정보 획득
		void UpdateCreatureSelect()
		{
			//마우스 안눌렀으면 패스
			if (_isMouseDown == false)
			{
				return;
			}

			//이미 잡은 경우는 패스
			if (null != _pickedCreature)
			{
				return;
			}

			//현재 스타트 스테이트가 아니면 패스 
			if (GameHandler.gameData.combatState != CombatState.SelectTile)
			{
				return;
			}

			//크리쳐 시전중이면 패스
			if (GameHandler.gameData.isCastingSkill == true)
			{
				return;
			}

            // On the red team's turn, input is ignored whenever the game is not PvP and the enemy
            // is in AI mode.
            if (GameHandler.gameData.currentTeam == TeamEnum.RedTeam)
            {
                if ((GameHandler.gameData.processorType == ProcessorType.InGamePvP) == false && GameHandler.gameData.isEnemyAIMode == true)
                {
                    return;
                }
            }

			if (GameHandler.gameData.processorType == ProcessorType.InGameTutorial)
			{
				if (GameHandler.tutorial.tutorialState == TutorialState.PreprareUseSkill ||
					GameHandler.tutorial.tutorialState == TutorialState.AfterUseSkill)
				{
					return;
				}
			}

			if (GameHandler.gameMain.inGameMenuPopup != null && GameHandler.gameMain.inGameMenuPopup.isOpen == true)
			{
				return;
			}

			// Casts against objects tagged "Tile" up to 1000 units away and writes the hit tile
			// into _pickedTile.
			bool isTagObject = Util.RayCastTagObject("Tile", 1000f, ref _pickedTile);

			if (isTagObject == true)
			{
				// A pick needs a creature or big-boss tile whose linked creature exists, can move
				// and belongs to the team whose turn it is; failing any of these leaves nothing
				// picked.
				if (_pickedTile._attribute == TileAttr.Creature || _pickedTile._attribute == TileAttr.BigBoss)
				{
					if (null == _pickedTile._linkedCreature)
					{
						//picked 된 위치에 크리쳐가 없다.	
						return;
					}

					if (_pickedTile._linkedCreature.IsMoveableSituation() != true)
					{
						//처치된 크리쳐 또는 이동 불가능한 크리쳐
						return;
					}

					if (GameHandler.gameData.currentTeam != _pickedTile._linkedCreature.teamSide)
					{
						//현재 선택진영과 다른 진영이면
						return;
					}

					_pickedCreatureOld = _pickedCreature;

					_pickedCreature = _pickedTile._linkedCreature; //마우스로 선택한 크리쳐로 바뀜			

                    StopSpeechWaitTimer();

					if (null != _pickedCreatureOld)
					{
						_pickedCreatureOld.GetCreatureskill().StopPortraitAnimation();
					}

					// In the tutorial, only the tutorial's target creature may be picked; any
					// other pick is undone before its highlights or state change happen.
					if (GameHandler.gameData.processorType == ProcessorType.InGameTutorial && GameHandler.tutorial.tutorialTargetCreature != null)
					{
						if (_pickedCreature != GameHandler.tutorial.tutorialTargetCreature)
						{
							_pickedCreature = null;
							return;
						}
					}

					_pickedCreature.GetCreatureskill().RunPortraitAnimation();

					TileHandler.ShowMovableMark(_pickedCreature, true);

					GameHandler.direction.ShowCurrentTileMark(_pickedTile, true);

					// Moves the creature's attack arrow to the "CreatureSelected" sorting layer;
					// UpdateSortingLayer on drop or cancel restores it.
					_pickedCreature.GetAttackArrow().GetChildSortingLayer().UpdateSortingLayer("CreatureSelected");

					// MoveMouse has no case in ChangeCombatState, so this only stores the state
					// that UpdateMouseMove and UpdateTileSelect wait for.
					ChangeCombatState(CombatState.MoveMouse);
				}
			}
		}

		//크리쳐 잡은 상태에서 마우스 드래그 처리
		void UpdateMouseMove()
		{
			//마우스 다운이 아니거나 크리쳐를 잡은 상태가 아니면 패스
			if (_isMouseDown == false || null == _pickedCreature)
			{
				return;
			}

			//마우스로 크리쳐를 잡은 상태가 아니면 패스 
			if (GameHandler.gameData.combatState != CombatState.MoveMouse)
			{
				return;
			}

			//선택된 타일에 잡고 있는 몬스터 이미지 출력
			Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			pos.y += GameHandler.direction.creatureSelectHeight;
			_pickedCreature.transform.position = pos;

			//피킹이 되면 정보 획득
			bool isTagObject = Util.RayCastTagObject("Tile", 1000f, ref _mousePickedTile);

			if (isTagObject == true)
			{
				//전 프레임과 동일한 picking이면 패스
				if (_mousePickedTileOld == _mousePickedTile)
				{
					return;
				}

				// Records whether a move preview was drawn this frame; the charged-skill range
				// below is drawn only in that case.
				bool isMoveableTile = false;

				if (TileHandler.IsMoveableTile(_pickedCreature, _mousePickedTile) == true)
				{					
					// Creatures with isOppositeElemental must also land on one of their
					// moveableTileIds; IsReachableTile checks this on top of IsMoveableTile.
					if (_pickedCreature.isOppositeElemental == true)
					{
						if (TileHandler.IsReachableTile(_mousePickedTile._tileId, _pickedCreature.moveableTileIds) == true)
						{							
							//- picking될 타일 정보로 유효 여부 검사 처리(능력치의 counter 여부, floor 상태, 이동 가능 타일 ...
							if (null != _mousePickedTileOld)
							{
								//이동 실패하면 다시 원래 자리에 이동 가능 타일 마크 표시
								if (_pickedCreature.tileIndexArray[0] != _mousePickedTileOld._tileId)
								{
									_mousePickedTileOld.EnableMoveableMark(true);
								}

								//이동될 타일 위치 이미지로 기존 타일 이미지 덮어쓰기
								GameHandler.direction.ShowSelectedTileMark(_mousePickedTile, true);

								//_mousePickedTile위치에 공격할 타겟 검색 및 가능한 타일 마크 표시
								ShowExpectCombat(_pickedCreature, _mousePickedTile);

								isMoveableTile = true;
							}
						}
					}
					else
					{
						if (null != _mousePickedTileOld)
						{
							//이동 실패하면 다시 원래 자리에 이동 가능 타일 마크 표시
							if (_pickedCreature.tileIndexArray[0] != _mousePickedTileOld._tileId)
							{
								_mousePickedTileOld.EnableMoveableMark(true);
							}

							//이동될 타일 위치 이미지로 기존 타일 이미지 덮어쓰기
							GameHandler.direction.ShowSelectedTileMark(_mousePickedTile, true);

							//_mousePickedTile위치에 공격할 타겟 검색 및 가능한 타일 마크 표시
							ShowExpectCombat(_pickedCreature, _mousePickedTile);

							isMoveableTile = true;
						}
					}
				}
				else
				{
					//이동될 타일 위치 이미지 표시 안함
					GameHandler.direction.ShowSelectedTileMark(_mousePickedTile, false);

					//_mousePickedTile위치에 공격할 타겟 마크 숨김 처리
					GameHandler.direction.HideAllTargetMark();
					GameHandler.direction.DestroyAllFontText();
					CreatureAttackArrow.StopArrowAnimationCurrentTeam();
				}

				//Old picking정보 저장
				_mousePickedTileOld = _mousePickedTile;

				// A charged skill's range is hidden and drawn again from the new tile only when
				// that tile is a valid move.
				if (_pickedCreature.GetCreatureskill().isCharged == true)
				{
					_pickedCreature.GetCreatureskill().HideChargingSkillRange();

					if (isMoveableTile == true)
					{
						GameHandler.direction.ShowAttackerSkillRangeDirectionCharged(_pickedCreature, _mousePickedTile._tileId);
					}
				}

				// All moveable marks are redrawn and then switched off on the hovered tile, so
				// that tile shows only the selected mark.
				TileHandler.ShowMovableMark(_pickedCreature, true);

				_mousePickedTile.EnableMoveableMark(false);
			}
			else
			{
				// When the raycast misses, cleanup runs only on the first missing frame; clearing
				// _mousePickedTileOld makes later misses return here.
				if (null == _mousePickedTileOld)
				{
					return;
				}

				_mousePickedTileOld = null;

				if (_pickedCreature.GetCreatureskill().isCharged == true)
				{
					_pickedCreature.GetCreatureskill().HideChargingSkillRange();
				}

				GameHandler.direction.ShowSelectedTileMark(_mousePickedTile, false);

				if (_pickedCreature.tileIndexArray[0] != _mousePickedTile._tileId)
				{
					_mousePickedTile.EnableMoveableMark(true);
				}

				GameHandler.direction.HideAllTargetMark();
				GameHandler.direction.DestroyAllFontText();
				CreatureAttackArrow.StopArrowAnimationCurrentTeam();
			}
		}

		//크리쳐 잡은 상태에서 마우스 업 처리
		void UpdateTileSelect()
		{
			//마우스 업이거나 크리쳐를 잡은 상태가 아니면 패스
			if (_isMouseDown == true || null == _pickedCreature)
			{
				return;
			}
				
			//마우스로 크리쳐를 잡은 상태가 아니면 패스 
			if (GameHandler.gameData.combatState != CombatState.MoveMouse)
			{
				return;
			}

			//마우스가 뗀 시점의 타일 이미지 획득 
			//레이캐스팅 검사 해서 획득
			bool isTagObject = Util.RayCastTagObject("Tile", 1000f, ref _selectedTile);

			//움직일수 있는 타일 인지 확인 
			if (isTagObject == true)
			{
                // A creature with isOppositeElemental dropped outside its moveableTileIds cancels
                // right away, before the ordinary move check.
                if (_pickedCreature.isOppositeElemental == true)
                {
                    if (TileHandler.IsReachableTile(_selectedTile._tileId, _pickedCreature.moveableTileIds) == false)
                    {
                        CancelTileSelect();
                        return;
                    }
                }

				if (TileHandler.IsMoveableTile(_pickedCreature, _selectedTile) == true)
				{
					bool isTargetTile = true;

					// A tutorialTargetTile of -1 means no tutorial restriction; any other value
					// accepts only a drop on that exact tile.
					if (GameHandler.tutorial.tutorialTargetTile != -1)
					{
						if (_selectedTile._tileId != GameHandler.tutorial.tutorialTargetTile)
						{
							isTargetTile = false;
						}
					}

					if (isTargetTile == true)
					{
						// A drop that satisfies the tutorial clears its help text, arrow, finger
						// and targets, so the next pick is unrestricted.
						if (GameHandler.tutorial.tutorialTargetTile != -1)
						{
							GameHandler.tutorial.CloseTutorialHelpText();
							GameHandler.tutorial.HideTutorialArrow();
							GameHandler.tutorial.HideTutorialFinger();
							GameHandler.tutorial.tutorialTargetCreature = null;
							GameHandler.tutorial.tutorialTargetTile = -1;
						}

						//이동 가능한 타일들 이미지 숨김처리 하고 
						TileHandler.ShowMovableMark(null, false);

						//공격할 타겟 이미지 숨김처리 하고
						GameHandler.direction.HideAllTargetMark();
						GameHandler.direction.DestroyAllFontText();

						//이동 시작 위치 타일 위치 이미지 숨김처리 하고
						GameHandler.direction.ShowCurrentTileMark(_pickedTile, false);

						//이동될 타일 위치 이미지 숨김처리 하고
						GameHandler.direction.ShowSelectedTileMark(_mousePickedTile, false);

						//잡힌 크리쳐 원상 복귀
						_pickedCreature.UpdateSortingLayer();
						_pickedCreature.GetCreatureskill().StopPortraitAnimation();

						//화살표 도형 표시 처리 종료
						CreatureAttackArrow.StopArrowAnimationCurrentTeam();

						//Combat 상태 진입
						//CombatState로 변경 하면 combat Fsm으로 진입

						if (GameHandler.gameData.regionType == RegionType.BattleField)
						{
							ChangeCombatState(CombatState.MovePvP);
						}
						else
						{
							ChangeCombatState(CombatState.Move);
						}
						return;
					}
				}
			}

			//유효하지 않은 타일은 다시 SelectTile 상태로 돌아감(원래 상태로 복귀)
			CancelTileSelect();
		}

		void CancelTileSelect()
		{
			if (_pickedCreature.GetCreatureskill().isCharged == true)
			{
				_pickedCreature.GetCreatureskill().HideChargingSkillRange();
			}

			// During the tutorial, cancelling redraws the marks that guide the player to the
			// target creature and tile.
			if (GameHandler.tutorial.tutorialTargetTile != -1)
			{
				GameHandler.direction.ShowCurrentTileMark(GameHandler.tutorial.tutorialTargetCreature.tileIndexArray[0], true);
				GameHandler.direction.ShowSelectedTileMark(GameHandler.tutorial.tutorialTargetTile, true);

				if (GameHandler.tutorial.isShowMoveableMark == true)
				{
					TileHandler.ShowMovableMark(GameHandler.tutorial.tutorialTargetCreature, true);
				}
			}

			if(_pickedCreature != null){
				_pickedCreature.GetCreatureskill().ShowBuffIcon(false);
			}

			//이동 가능한 타일들 이미지 숨김처리 하고 
			TileHandler.ShowMovableMark(null, false);

			//공격할 타겟 이미지 숨김처리 하고
			GameHandler.direction.HideAllTargetMark();
			GameHandler.direction.DestroyAllFontText();



			//잡힌 크리쳐 원상 복귀
			_pickedCreature.ResetPosForCancelTileSelect();
			_pickedCreature.UpdateSortingLayer();
			_pickedCreature.GetCreatureskill().StopPortraitAnimation();

			//화살표 도형 표시 처리 시작
			CreatureAttackArrow.StartTurnArrowAnimationCurrnetTeam();

			// The state is set before ResetPickingData clears the pick; entering SelectTile
			// restarts the idle speech timer and, in player auto mode, goes straight on to
			// AISkill.
			ChangeCombatState(CombatState.SelectTile);
			ResetPickingData();
		}

		//버프 정보 아이콘 표시
		void UpdateShowBuffIcon()
		{
			// Buff icons do not react while the dialogue popup or the in-game menu is open.
			if (_dialogPopup.isOpen)
			{
				return;
			}

			if (GameHandler.gameMain.inGameMenuPopup != null && GameHandler.gameMain.inGameMenuPopup.isOpen == true)
			{
				return;
			}

			// Icons show only while the mouse is held; releasing the button hides the icon of the
			// last creature shown.
			if (_isMouseDown == false)
			{
				HideBuffIconSelectedCreature();
				return;
			}

			//피킹이 되면 default 값이 이동 가능 타일 마크 표시 되어 있으니 이동 가능 마크만 숨김
			bool isTagObject = Util.RayCastTagObject("Tile", 1000f, ref _pickedTileForBuff);

			// When the cursor moves to another creature, the old icon is hidden before the new one
			// is shown; a raycast miss leaves the current icon as it is.
			if (isTagObject == true)
			{
				if (_pickedTileForBuff._linkedCreature != null)
				{
					if (_buffCreature != _pickedTileForBuff._linkedCreature)
					{
						HideBuffIconSelectedCreature();
					}

					_buffCreature = _pickedTileForBuff._linkedCreature;
					_buffCreature.GetCreatureskill().ShowBuffIcon(true);
				}
				else
				{
					HideBuffIconSelectedCreature();
				}
			}
		}

		//버프 정보 아이콘 숨김
		void HideBuffIconSelectedCreature()
		{
			// Clearing _buffCreature lets the next press show an icon again, even on the same
			// creature.
			if (_buffCreature != null)
			{
				_buffCreature.GetCreatureskill().ShowBuffIcon(false);
				_buffCreature = null;
			}
		}

		//=== 적 AI
		void AILogic()
		{
			// The outcome is checked first; on the BattleField region no resultState is set here
			// before Result is entered.
			if (GameHandler.creature.CheckDeadPlayerCreatures())
			{
				GameHandler.gameData.resultState = ResultState.Defeat;
				ChangeCombatState(CombatState.Result);
				return;
			}

			if (GameHandler.creature.CheckDeadEnemyCreatures())
			{
				if (GameHandler.gameData.regionType != RegionType.BattleField)
				{
					if (GameHandler.gameData.isLastArea)
					{
						GameHandler.gameData.resultState = ResultState.Victory;
					}
					else
					{
						GameHandler.gameData.resultState = ResultState.GoNextArea;
					}
				}
				ChangeCombatState(CombatState.Result);
				return;
			}

			//타일 마크 숨김
			GameHandler.direction.HideAllTargetMark();

			// The default result has no creature and tile ID -1, which is overwritten below or not
			// used on the charged path.
			AIResult aiResult = new AIResult(null, -1);

			// A creature that used a charge skill in AISkillCoroutine moves toward the best tile
			// for that skill instead of asking ProcessAI.
			if (_chargedCreature != null)
			{
				if (GameHandler.aiHandler.chargedCreatureTargetTileId == -1)
				{
					// The creature's own tile is saved before GetMaxDamagePosForChargedSkill runs
					// and applied again afterwards.
					int representTile = _chargedCreature.tileIndexArray[0];

					GameHandler.aiHandler.GetMaxDamagePosForChargedSkill(_chargedCreature);					

					_chargedCreature.SetCurrentTile(representTile);
				}

				// A mover is set only when a target tile was found; _chargedCreature is cleared
				// either way, so the charged path is taken for one move only.
				if (GameHandler.aiHandler.chargedCreatureTargetTileId != -1)
				{
					_pickedCreature = _chargedCreature;
					_selectedTile = GameHandler.gameData.GetTileInfo(GameHandler.aiHandler.chargedCreatureTargetTileId);
				}

				_chargedCreature = null;
				return;
			}

			//AI로 움직일 크리쳐 정보 받음
            List<CreatureActivation> moveableCreatureList = GameHandler.gameData.GetMoveableCreatureList(GameHandler.gameData.currentTeam);

			// ProcessAI picks both the moving creature and the tile ID; GetTileInfo turns that ID
			// into the Tile that AIMoveCoroutine reads.
			aiResult = GameHandler.aiHandler.ProcessAI(moveableCreatureList);

			_pickedCreature = aiResult._creature;
			_selectedTile = GameHandler.gameData.GetTileInfo(aiResult._tileID);
		}

		//AI Move (실제로 움직임을 갖는 싸이클).
		IEnumerator AISkillCoroutine()
		{
			// Skills used in the previous step may already have ended the battle, so the outcome
			// is checked before any AI action.
			if (GameHandler.creature.CheckDeadPlayerCreatures())
			{
				GameHandler.gameData.resultState = ResultState.Defeat;
				ChangeCombatState(CombatState.Result);
				yield break;
			}

			if (GameHandler.creature.CheckDeadEnemyCreatures())
			{
				if (GameHandler.gameData.regionType == RegionType.BattleField)
				{
					ChangeCombatState(CombatState.Result);
					yield break;
				}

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

			//대기시간
			//AI 추격 루틴			
			int index = 0;
			float directionTime = 0f;
			bool isSkillUsed = false;
			bool isChargeSkillUsed = false;

			// On the red team's turn in a boss area, the boss (redTeamCreatures[0]) uses the skill
			// from its current pattern entry, followed by its chain skill.
			if ((GameHandler.gameData.GetAreaType() == AreaType.BigBoss ||
				GameHandler.gameData.GetAreaType() == AreaType.RaidBoss) &&
				GameHandler.gameData.currentTeam == TeamEnum.RedTeam)
			{
				CreatureActivation bigBoss = GameHandler.gameData.redTeamCreatures[0];

				// A defeated boss ends the coroutine without a state change.
				if(bigBoss.hp == 0)
				{
					yield break;
				}

				int bigBossSkillIndex = GameHandler.gameData.bossPattern.currentBigBossPatternData._skillIndex;

				// A skill index of -1 means this pattern step has no skill, so the turn goes
				// straight to AIMove.
				if (bigBossSkillIndex == -1)
				{
					ChangeCombatState(CombatState.AIMove);
					yield break;
				}

				CreatureSkill bigBossSkill = bigBoss.GetCreatureskill();

				// Skill and chain durations are waited on only when they are positive.
				directionTime = bigBoss.GetCreatureskill().UseSkillBySkillId(bigBossSkillIndex, SkillUserType.EnemyAI);

				if (directionTime > 0f)
				{
					yield return new WaitForSeconds(directionTime);
				}

				directionTime = bigBoss.GetCreatureskill().UseChainSkill(SkillUserType.EnemyAI);

				if (directionTime > 0f)
				{
					yield return new WaitForSeconds(directionTime);
				}

				isSkillUsed = true;
			}
			else
			{
				bool isRunAISkill = false;

				// AI skills always run on the BattleField region and on the player's own team
				// (auto mode); for the enemy elsewhere, the game rule's single-play skill flag
				// decides.
				if(GameHandler.gameData.regionType == RegionType.BattleField)
				{
					isRunAISkill = true;
				}
				else if(GameHandler.gameData.currentTeam == GameHandler.gameData.playerTeam)
				{
					isRunAISkill = true;
				}
				else
				{
					isRunAISkill = GameHandler.gameRule._isEnableSkillAIForSingle;
				}

				if (isRunAISkill)
                {
                    List<CreatureActivation> moveableCreatures = GameHandler.gameData.GetMoveableCreatureList(GameHandler.gameData.currentTeam);

                    // Cleared so that AILogic searches for a fresh charged-skill target this turn.
                    GameHandler.aiHandler.chargedCreatureTargetTileId = -1;

					for (index = 0; index < moveableCreatures.Count; index++)
					{
						if (GameHandler.aiHandler.IsUseableSkillForAI(moveableCreatures[index]))
						{
							if (moveableCreatures[index].GetCreatureskill().skillActiveType == ActiveType.Charge)
							{
								// Only one charge-type skill is used per turn; the first creature
								// that uses one is kept in _chargedCreature for AILogic.
								if(isChargeSkillUsed)
								{
									continue;
								}
								isChargeSkillUsed = true;
                                _chargedCreature = moveableCreatures[index];
                            }

							// Each skill shows its range, waits one second, runs, and then waits
							// out the skill and chain durations in turn.
							moveableCreatures[index].GetCreatureskill().ShowSkillRange();

							yield return new WaitForSeconds(1);

							directionTime = moveableCreatures[index].GetCreatureskill().UseSkill(SkillUserType.EnemyAI);

							yield return new WaitForSeconds(directionTime);

							directionTime = moveableCreatures[index].GetCreatureskill().UseChainSkill(SkillUserType.EnemyAI);

							yield return new WaitForSeconds(directionTime);

							// The serial delay is added only when the next creature in the list
							// can also use a skill; for example, with three creatures where only
							// the first two qualify, it is added after the first one only.
							if ((index + 1) < moveableCreatures.Count && GameHandler.aiHandler.IsUseableSkillForAI(moveableCreatures[index + 1]))
							{
								yield return new WaitForSeconds(GameHandler.direction.skillSerialDelay);
							}

							isSkillUsed = true;
						}
					}
                }
                else
                {
                    ChangeCombatState(CombatState.AIMove);
                    yield break;
                }
			}
			
			if (isSkillUsed)
			{
				yield return new WaitForSeconds(1);

				// Waits until every creature in dyingCreatures has reached Die or Revive; for
				// example, with three dying and two in Die, 2 is not 3, so it keeps waiting. After
				// about 10 seconds the list is cleared and the wait ends.
				if (GameHandler.creature.CheckCreatureHp() > 0)
				{
					int dieStateCount = 0;
					float waitTime = 0f;

					while (true)
					{
						dieStateCount = 0;

						for (int i = 0; i < GameHandler.gameData.dyingCreatures.Count; i++)
						{
							if (GameHandler.gameData.dyingCreatures[i].dieState == DieState.Die)
							{
								dieStateCount++;
							}

							//body 물리 애니 재생 기간 동안 공격되면 코루틴이 갇히는 버그 처리
							if (GameHandler.gameData.dyingCreatures[i].dieState == DieState.Revive)
							{
								dieStateCount++;
							}
						}

						if (dieStateCount == GameHandler.gameData.dyingCreatures.Count)
						{
							break;
						}

						if (waitTime >= 10f)
						{
							GameHandler.gameData.dyingCreatures.Clear();
							break;
						}

						// Each pass waits about one smoothed frame and adds that frame's deltaTime
						// to the 10-second limit.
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

				if (GameHandler.creature.CheckDeadEnemyCreatures())
				{
					if (GameHandler.gameData.regionType == RegionType.BattleField)
					{
						ChangeCombatState(CombatState.Result);
						yield break;
					}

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

			ChangeCombatState(CombatState.AIMove);
		}

		//AI Move (실제로 움직임을 갖는 싸이클).
		IEnumerator AIMoveCoroutine()
		{
			// When no mover or tile was chosen, the turn goes to Stay.
			if (null == _pickedCreature || null == _selectedTile)
            {
				ChangeCombatState(CombatState.Stay);
				yield break;
			}

			TileHandler.ShowMovableMark(_pickedCreature, true);
			GameHandler.direction.ShowCurrentTileMark(_pickedCreature.tileIndexArray[0], true);

			yield return new WaitForSeconds(GameHandler.direction.aiPreDelayTime);

			// A big boss previews at the position that GetBigBossTilePos returns for the target
			// tile ID, while other creatures use the tile's own position.
			if (_pickedCreature.IsBigBoss())
			{
				GameHandler.direction.ProducePreviousTileMarkForAI(GameHandler.gameData.GetBigBossTilePos(_selectedTile._tileId));
			}
			else
			{
				GameHandler.direction.ProducePreviousTileMarkForAI(_selectedTile.transform.position);
			}

			yield return new WaitForSeconds(GameHandler.direction.aiPostDelayTime);

			TileHandler.ShowMovableMark(null, false);
			GameHandler.direction.StopProducePreviousTileMarkForAI();
			GameHandler.direction.ShowCurrentTileMark(_selectedTile, false);
			GameHandler.direction.ShowSelectedTileMark(_selectedTile, true);

			//화살표 도형 표시 처리 종료
			CreatureAttackArrow.StopArrowAnimationCurrentTeam();

			// In PvP the move goes to MovePvP; a big-boss NPC that changes tile jumps; everything
			// else, including a boss staying on its tile, uses the normal move.
			if (GameHandler.gameData.processorType == ProcessorType.InGamePvP)
			{
				ChangeCombatState(CombatState.MovePvP);
			}
			else if(_pickedCreature.creatureType == CreatureType.BigBossNPC && _pickedCreature.tileIndexArray[0] != _selectedTile._tileId)
			{
				ChangeCombatState(CombatState.Jump);
			}
			else
			{
				ChangeCombatState(CombatState.Move);
			}
		}

		//Stay move
		IEnumerator StayMoveCoroutine()
		{
			GameHandler.damage.PrintWarningText(Vector3.zero, "BattleError_Nomove", "[99ff00]", 3f, 26);

			// In PvP, a STAY command is sent on the player's turn or when the enemy runs in AI
			// mode; RequestMoveCommand does nothing in this class.
			if(GameHandler.gameData.processorType == ProcessorType.InGamePvP){
				if(GameHandler.gameData.currentTeam == GameHandler.gameData.playerTeam){
					RequestMoveCommand(Command.CommandType.STAY);
				}else{
					if(GameHandler.gameData.isEnemyAIMode){
						RequestMoveCommand(Command.CommandType.STAY);
					}
				}
			}
			
			// After three seconds the turn goes on to the charged-skill step as if a move had
			// ended.
			yield return new WaitForSeconds(3f);
			ChangeCombatState(CombatState.RunChargedSkill);
		}

		//pvp 공격 턴 enemy의 움직임을 받았을 경우
		IEnumerator PvPEnemyMoveCoroutine()
		{
			TileHandler.ShowMovableMark(_pickedCreature, true);

			// The start tile comes from the creature's game data tile array instead of
			// tileIndexArray.
			CreatureGameData pickedcreatureGameData = _pickedCreature.GetCreatureGameData();
			GameHandler.direction.ShowCurrentTileMark(pickedcreatureGameData.tileIndexeArray[0], true);

			yield return new WaitForSeconds(GameHandler.direction.aiPreDelayTime);

			GameHandler.direction.ProducePreviousTileMarkForAI(_selectedTile.transform.position);

			yield return new WaitForSeconds(GameHandler.direction.aiPostDelayTime);

			TileHandler.ShowMovableMark(null, false);
			GameHandler.direction.StopProducePreviousTileMarkForAI();
			GameHandler.direction.ShowCurrentTileMark(_selectedTile, false);
			GameHandler.direction.ShowSelectedTileMark(_selectedTile, true);

			ChangeCombatState(CombatState.Move);
		}
		
		//=== 공격 싸이클
		//움직임 루틴 제어
		protected IEnumerator CreatureMoveCoroutine()
		{
			// After the move, the consumable-object skill is run with false and then with true,
			// and each returned duration is waited out before the charged-skill step.
			_pickedCreature.Move(_selectedTile, false);
			yield return new WaitForSeconds(_pickedCreature.UpdateConsumableObjectSkill(_selectedTile, false));
			yield return new WaitForSeconds(_pickedCreature.UpdateConsumableObjectSkill(_selectedTile, true));
			
			GameHandler.direction.ShowSelectedTileMark(null, false);
			yield return new WaitForSeconds(GameHandler.direction.fingerDelay);

			ChangeCombatState(CombatState.RunChargedSkill);
		}

		protected IEnumerator CreatureJumpCoroutine()
		{
			List<CreatureActivation> knockBackTargets = new List<CreatureActivation>();

			// Knockback targets are collected before the jump, while the landing tiles are still
			// occupied by them.
			TileHandler.GetKnockbackTargetByJump(_pickedCreature, _selectedTile._tileId, ref knockBackTargets);
			
			float jumpUpDownTime = _pickedCreature.Jump(_selectedTile._tileId, true);

			yield return new WaitForSeconds(jumpUpDownTime);
			
			// Every target is knocked to a random empty tile, and then, after knockbackTime,
			// knocked again and damaged by half the jumper's attack; for example, an attack of 120
			// deals 60 to each.
			for (int i = 0; i < knockBackTargets.Count; i++)
			{
				knockBackTargets[i].Knockback(GameHandler.dungon.GetRandomEmptyTile(), AttackDir.Start, -1);
			}

			//넉백 후 잠시 대기
			yield return new WaitForSeconds(GameHandler.direction.knockbackTime);

			for (int i = 0; i < knockBackTargets.Count; i++)
			{
				knockBackTargets[i].Knockback(GameHandler.dungon.GetRandomEmptyTile(), AttackDir.Start, -1);
				
				//=== 데미지 처리
				float resultDamage = _pickedCreature.attack * 0.5f;
				knockBackTargets[i].DecreaseHP(resultDamage);
				GameHandler.damage.PrintBigbossJumpDamage(_pickedCreature, knockBackTargets[i], resultDamage);
			}
						
			yield return new WaitForSeconds(_pickedCreature.UpdateConsumableObjectSkill(_selectedTile, false));
			yield return new WaitForSeconds(_pickedCreature.UpdateConsumableObjectSkill(_selectedTile, true));

			GameHandler.direction.ShowSelectedTileMark(null, false);
			yield return new WaitForSeconds(GameHandler.direction.fingerDelay);

			ChangeCombatState(CombatState.RunChargedSkill);
		}

		//관련 상태 없이 체크만..
		IEnumerator CheckAreaClearCoroutine()
		{
			// Waits for dying creatures in the same way as AISkillCoroutine, with the same
			// 10-second limit.
			if (GameHandler.creature.CheckCreatureHp() > 0)
			{
				int dieStateCount = 0;
				float waitTime = 0f;

				while (true)
				{
					dieStateCount = 0;

					for (int i = 0; i < GameHandler.gameData.dyingCreatures.Count; i++)
					{
						if (GameHandler.gameData.dyingCreatures[i].dieState == DieState.Die)
						{
							dieStateCount++;
						}

						//body 물리 애니 재생 기간 동안 공격되면 코루틴이 갇히는 버그 처리
						if (GameHandler.gameData.dyingCreatures[i].dieState == DieState.Revive)
						{
							dieStateCount++;
						}
					}

					if (dieStateCount == GameHandler.gameData.dyingCreatures.Count)
					{
						break;
					}

					if (waitTime >= 10f)
					{
						GameHandler.gameData.dyingCreatures.Clear();
						break;
					}

					yield return new WaitForSeconds(Time.smoothDeltaTime);
					waitTime += Time.deltaTime;
				}
			}

			// During the tutorial the move counter advances after each move and is pinned at
			// ThirdMove once it would reach Count. Before the skill step the coroutine stops here
			// and sets no new state, so the tutorial drives what happens next.
			if (GameHandler.gameData.processorType == ProcessorType.InGameTutorial)
			{
				if (GameHandler.tutorial.tutorialState == TutorialState.Move)
				{
					GameHandler.tutorial.tutorialMoveState++;
					if (GameHandler.tutorial.tutorialMoveState >= TutorialMoveState.Count)
					{
						GameHandler.tutorial.tutorialMoveState = TutorialMoveState.ThirdMove;
					}
				}				

				if (GameHandler.tutorial.tutorialState < TutorialState.PreprareUseSkill)
				{
					yield break;
				}
			}

			// A wiped-out player side gives Defeat; a cleared enemy side gives Victory in the last
			// area and GoNextArea otherwise, and on the BattleField region the state goes to
			// Result without a resultState.
			if (GameHandler.creature.CheckDeadPlayerCreatures())
			{
				GameHandler.gameData.resultState = ResultState.Defeat;
				ChangeCombatState(CombatState.Result);
				yield break;
			}

			if (GameHandler.creature.CheckDeadEnemyCreatures())
			{
				if (GameHandler.gameData.regionType == RegionType.BattleField)
				{
					ChangeCombatState(CombatState.Result);
					yield break;
				}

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

			ChangeCombatState(CombatState.UpdateFieldSkill);
		}

		//지형 스킬 발동 처리
		IEnumerator UpdateFieldSkillCoroutine()
		{
			float directionTime = 0f;

			// Object skills for the turn and then field skills each run with false and then with
			// true, and each positive duration is waited out before the next.
			directionTime = GameHandler.dungon.UpdateConstructObjcectSkillByTurn(false);

			if (directionTime > 0f)
			{
				yield return new WaitForSeconds(directionTime);
			}

			directionTime = GameHandler.dungon.UpdateConstructObjcectSkillByTurn(true);

			if (directionTime > 0f)
			{
				yield return new WaitForSeconds(directionTime);
			}
			    

			directionTime = GameHandler.dungon.UseFieldSkill(false);

			if (directionTime > 0f)
			{
				yield return new WaitForSeconds(directionTime);
			}

			directionTime = GameHandler.dungon.UseFieldSkill(true);

			if (directionTime > 0f)
			{
				yield return new WaitForSeconds(directionTime);
			}
            

				//시전 지연시간
				yield return new WaitForSeconds(GameHandler.direction.fieldSkillDamageDealy);

				if (GameHandler.creature.CheckCreatureHp() > 0)
				{
					int dieStateCount = 0;
					float waitTime = 0f;

					while (true)
					{
						dieStateCount = 0;

						for (int i = 0; i < GameHandler.gameData.dyingCreatures.Count; i++)
						{
							if (GameHandler.gameData.dyingCreatures[i].dieState == DieState.Die)
							{
								dieStateCount++;
							}

							//body 물리 애니 재생 기간 동안 공격되면 코루틴이 갇히는 버그 처리
							if (GameHandler.gameData.dyingCreatures[i].dieState == DieState.Revive)
							{
								dieStateCount++;
							}
						}

						if (dieStateCount == GameHandler.gameData.dyingCreatures.Count)
						{
							break;
						}

						if (waitTime >= 10f)
						{
							GameHandler.gameData.dyingCreatures.Clear();
							break;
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

				if (GameHandler.creature.CheckDeadEnemyCreatures())
				{
					if (GameHandler.gameData.regionType == RegionType.BattleField)
					{
						ChangeCombatState(CombatState.Result);
						yield break;
					}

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

			ChangeCombatState(CombatState.ChangeTurn);
		}

		//상대 진영으로 턴 변경
		IEnumerator ChangeTurnCoroutine()
		{
			//=== 턴 종료
			ResetPickingData();
			GameHandler.damage.DestroyAllDamageFont();
			GameHandler.direction.DestroyEffectByCreatureTurn();
			GameHandler.direction.DestroyDungeonTextRoot();

			// If either side is wiped out, control goes back to CheckAreaClear, which sets the
			// result.
			if (GameHandler.creature.CheckDeadPlayerCreatures() || GameHandler.creature.CheckDeadEnemyCreatures())
			{
				ChangeCombatState(CombatState.CheckAreaClear);
				yield break;
			}

			// Checked before the team swap, so the boss pattern advances at the end of the enemy's
			// turn.
			if (GameHandler.gameData.currentTeam != GameHandler.gameData.playerTeam)
			{
				switch (GameHandler.gameData.GetAreaType())
				{
					case AreaType.BigBoss:
					case AreaType.RaidBoss:
						{
							UpdateBigBossPattern();
							break;
						}
				}
			}

			// Skill charging and buff durations are applied to the team whose turn is ending,
			// before currentTeam changes.
			CreatureSkill.ChargingSkillEnergyCurrentTeam();
			CreatureSkill.UpdateAllBuffDuration();
			CreatureAttackArrow.StopArrowAnimationCurrentTeam();

			TeamEnum prevTeam = GameHandler.gameData.currentTeam;
			GameHandler.gameData.currentTeam = GameHandler.gameData.GetCurrentOppositeTeam();
			//=== 턴 변경

			//턴시작 오브젝트 생성, ex)철벽
			if (GameHandler.dungon.CreateConsumableObject())
			{
				yield return new WaitForSeconds(GameHandler.direction.statGameDelay);
			}

			GameHandler.dungon.UpdateFieldSkillTurn();

			//크리쳐 어빌리티 실행(ex..리제네이션)
			if (CreatureAbility.UpdateRegenerationAbilityCurrentTeam())
			{
				yield return new WaitForSeconds(GameHandler.direction.abilityCastingTime);
			}

            // Does nothing in this class.
            RequestSyncCheck();
			
			if (GameHandler.direction.PrintFieldSkillWarning() == true)
			{
				yield return new WaitForSeconds(GameHandler.direction.fieldSkillWarningTime);
				GameHandler.dungon.ShowFieldSkillRange();
				yield return new WaitForSeconds(GameHandler.direction.showFieldSkillRangeTime);
				GameHandler.direction.HideAllSkillRangeMark();
			}

			//턴 방향 출력
			if (GameHandler.gameData.currentTeam == GameHandler.gameData.playerTeam)
			{
				GameHandler.direction.ShowAnimationText(AnimTextType.PlayerTurn);
			}
			else
			{
				GameHandler.direction.ShowAnimationText(AnimTextType.EnemyTurn);
			}

            // The turn text is waited out only when the new team runs in AI mode (isPlayerAIMode
            // for blue, isEnemyAIMode otherwise); a human turn starts without waiting.
            if (GameHandler.gameData.currentTeam == TeamEnum.BlueTeam)
            {
                if (GameHandler.gameData.isPlayerAIMode == true)
                {
                    yield return new WaitForSeconds(GameHandler.direction.setTeamturnTextTime);
                }
            }
            else
            {
                if (GameHandler.gameData.isEnemyAIMode == true)
                {
                    yield return new WaitForSeconds(GameHandler.direction.setTeamturnTextTime);
                }
            }

			ChangeCombatState(CombatState.PrepareTurn);
		}

		//적 AI이동을 처리 하고 유저의 이동 또는 적의 이동에 대응하는 싸이클을 돈다.
		protected virtual IEnumerator PrepareTurnCoroutine()
		{
			//버프/디버프 상태 이상 처리
			if (CreatureSkill.UpdateAllBuffValue())
			{
				yield return new WaitForSeconds(GameHandler.direction.activeSkillRunTime);
			}

			//=== 상태 이상으로 인한 HP 손실로 적어도 한쪽의 진영이라도 전멸하면 결과로 보낸다(상태이상 키 눌린 이후의 처리).
			if (GameHandler.creature.CheckDeadPlayerCreatures())
			{
				GameHandler.gameData.resultState = ResultState.Defeat;
				ChangeCombatState(CombatState.Result);
				yield break;
			}

			if (GameHandler.creature.CheckDeadEnemyCreatures())
			{
				if (GameHandler.gameData.regionType == RegionType.BattleField)
				{
					ChangeCombatState(CombatState.Result);
					yield break;
				}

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

			// A friend creature may join at the start of a turn; its elemental field skill is
			// applied from its own tile.
			_freindCreature = GameHandler.creature.CreateFreindCreature();

			if (_freindCreature != null)
			{
				yield return new WaitForSeconds(GameHandler.direction.creatureAppearTime);
				yield return new WaitForSeconds(GameHandler.dungon.UseFieldSkillByElemental(_freindCreature.tileIndexArray[0]));
				yield return new WaitForSeconds(1);
			}

			// 저장 캐싱 데이터 업데이트
			GameHandler.gameData.UpdateSaveCashingData();

			CreatureAttackArrow.StartTurnArrowAnimationCurrnetTeam();

			// 1. 이동한 캐릭터가 없는 경우 - AI가 아에 움직일 것이 없는 경우
			if (GameHandler.creature.IsCheckMoveableCreatures() == true)
			{
				ChangeCombatState(CombatState.Stay);
				yield break;
			}
			else
			{
				// 2. 이동한 캐릭터가 있으면.. - NPC인 경우입니다.
				if (GameHandler.gameData.currentTeam == GameHandler.gameData.playerTeam)
				{
					ChangeCombatState(CombatState.SelectTile);
				}
				else
				{
					if (GameHandler.gameData.isEnemyAIMode == true)
					{
						ChangeCombatState(CombatState.AISkill);
					}
					else
					{
						ChangeCombatState(CombatState.SelectTile);
					}
				}
			}
		}

		protected void ShowExpectCombat(CreatureActivation pickedCreature, Tile moveableTile)
		{
			// Old previews are removed and the current team's target lists are built before the
			// expected combat is computed.
			GameHandler.direction.DestroyAllFontText();
			GameHandler.direction.HideAllTargetMark();
			CreatureAttackArrow.StopArrowAnimationCurrentTeam();
			CreatureActivation.GetAllCreatureTargetListCurrentTeam();

			// Boss areas use the boss-specific expectation; other area types use the standard one.
			switch (GameHandler.gameData.GetAreaType())
			{
				case AreaType.BigBoss:
				case AreaType.RaidBoss:
					{
						GameHandler.combat.ExpectCombatForBigBoss(pickedCreature, moveableTile);
						break;
					}
				default:
					{
						GameHandler.combat.ExpectCombat(pickedCreature, moveableTile);
						break;
					}
			}

			// Clears the combat data that the expectation filled, so a preview leaves nothing
			// behind for the real combat.
			CreatureActivation.ClearAllCreatureCombatData();
		}

		//=== 영역 이동 관련 
		virtual protected IEnumerator CompleteMoveAreaCoroutine()
		{
			// Before the last area, the boss-appear flag is reset and each player creature moves
			// to its base position in turn, each one waiting for its returned duration.
			if (GameHandler.gameData.isLastArea)
			{
				GameHandler.direction.isCompleteBossApeear = false;

				while (true)
				{
					foreach (CreatureActivation playerCreature in GameHandler.gameData.blueTeamCreatures)
					{
						yield return new WaitForSeconds(playerCreature.MoveToBasePosByBigBossAppear());						
					}
					break;
				}							
			}
			
			//fade 이펙트 처리가 완료 된 시점에 몬스터 처리
			yield return new WaitForSeconds(GameHandler.direction.nextAreaEnemyAppearDelay);
			GameHandler.creature.CreateNpcCreaturesInGame();
			GameHandler.preLoad.PreLoadSkillEffect();

			yield return new WaitForSeconds(GameHandler.direction.creatureAppearTime);

			// The extra jumpUpDownTime wait is skipped only for BigBoss areas.
			if (GameHandler.gameData.GetAreaType() != AreaType.BigBoss)
			{
				yield return new WaitForSeconds(GameHandler.direction.jumpUpDownTime);
			}			

			// Dungeon objects are created only for areas that are not the last one.
			if (!GameHandler.gameData.isLastArea)
			{
				//=== 던전 오브젝트 잠시 대기.
				yield return new WaitForSeconds(GameHandler.direction.dungeonObjectCreatePrepareTime);
				GameHandler.dungon.CreateDungeonObject();
				yield return new WaitForSeconds(1);
			}

			// Boss areas wait until OnCompleteBigBossApeear reports that the appearance has
			// finished.
			if (GameHandler.gameData.GetAreaType() == AreaType.BigBoss ||
					GameHandler.gameData.GetAreaType() == AreaType.RaidBoss)
			{
				while (GameHandler.direction.isCompleteBossApeear == false)
				{
					yield return null;
				}
			}

			//=== 다음 영역에서 등장 하는 적들의 대사.
			GameHandler.gameData.redTeamCreatures[0].AppearTalkBox();
			yield return new WaitForSeconds(0.5f);

            // PrepareNextArea runs either as the pre-boss dialogue's callback or directly when no
            // dialogue opened, so it runs only once.
            if (!PreBossDialogue(PrepareNextArea))
            {
                PrepareNextArea();
            }

			// -- 저장 데이터 초기화
			GameHandler.gameData.InitializeSaveCashingData();
		}

		void PrepareNextArea() {
			StartCoroutine(PrepareNextAreaCoroutine());
		}

		IEnumerator PrepareNextAreaCoroutine()
		{
			// Every new area starts on the blue team's turn.
			GameHandler.gameData.currentTeam = TeamEnum.BlueTeam;

			if (GameHandler.direction.PrintFieldSkillWarning() == true)
			{
				yield return new WaitForSeconds(GameHandler.direction.fieldSkillWarningTime);
				GameHandler.dungon.ShowFieldSkillRange();
				yield return new WaitForSeconds(GameHandler.direction.showFieldSkillRangeTime);
				GameHandler.direction.HideAllSkillRangeMark();
			}

			if (CreatureSkill.UpdateAllBuffValue())
			{
				yield return new WaitForSeconds(GameHandler.direction.activeSkillRunTime);
			}

			// Leader skills are applied again for the new area, after the buff update.
			if (CreatureSkill.UpdateAllLeaderSkill())
			{
				yield return new WaitForSeconds(GameHandler.direction.buffSkillRunTime);
			}

			_freindCreature = GameHandler.creature.CreateFreindCreature();

			if (_freindCreature != null)
			{
				yield return new WaitForSeconds(GameHandler.direction.creatureAppearTime);
				yield return new WaitForSeconds(GameHandler.dungon.UseFieldSkillByElemental(_freindCreature.tileIndexArray[0]));
				yield return new WaitForSeconds(1);
			}

			CreatureAttackArrow.StartTurnArrowAnimationCurrnetTeam();

			//=== 탑 UI, 튜토리얼 정보등 보이기
			GameHandler.gameMain.ShowTopUI(true, GameHandler.direction.setTopUITweenTime);
			GameHandler.gameMain.ShowPortraits(true, GameHandler.direction.setTopUITweenTime);

			GameHandler.direction.ShowAnimationText(AnimTextType.PlayerTurn);
			yield return new WaitForSeconds(GameHandler.direction.setTeamturnTextTime);
			ChangeCombatState(CombatState.SelectTile);
		}

		//=== 결과 페이지로 이동
		IEnumerator ResultCoroutine()
		{
			// The result handling begins only after areaClearDelay and after the leftover effects
			// are cleared.
			yield return new WaitForSeconds(GameHandler.direction.areaClearDelay);

			GameHandler.damage.DestroyAllDamageFont();
			GameHandler.direction.DestroyEffectByCreatureTurn();
			GameHandler.direction.DestroyDungeonTextRoot();

			// A tutorial waiting for its own result ends here, and no result is produced.
			if(GameHandler.gameData.processorType == ProcessorType.InGameTutorial && GameHandler.tutorial.isWaitTutorialResult == true)
			{
				yield break;
			}

			if (GameHandler.gameData.processorType == ProcessorType.InGamePvP)
			{
				// In PvP it waits, checking every fixedDeltaTime, until the result packet arrives;
				// after 5 seconds a network error popup opens whose confirmation returns to the
				// contents scene.
				float waitTime = 0f;

				while (GameHandler.gameData.isPReceiveResult == false)
				{
					yield return new WaitForSeconds(Time.fixedDeltaTime);
					waitTime += Time.fixedDeltaTime;

					if (waitTime >= 5)
					{
						GlobalSystemPopup.OpenPopup();
						GlobalSystemPopup.SetPopup("Title_PvpNetworkError", "Cont_PvpNetworkError", false);
						GlobalSystemPopup.SetConfirmationFunc(GameHandler.gameMain.GotoContentsScene);
					}
				}
			}

			//비정상 배속 복구
			if (GameHandler.gameData.resultState != ResultState.GoNextArea)
			{
				if (Time.timeScale != 1f)
				{
					Time.timeScale = 1f;
				}
			}

			switch (GameHandler.gameData.resultState)
			{
				case ResultState.GoNextArea:	//다음 영역으로 이동

					GoNextArea(false);

					break;

				case ResultState.Victory:   //전투 승리

					// The post-dungeon dialog flag is set only when the table gives a name that is
					// neither empty nor "none".
					string dialogName = TableDungeon.GetPostDungeonDialogue(GameHandler.gameData._currentDungeonNo);
					if (!string.IsNullOrEmpty(dialogName) && !dialogName.Equals("none"))
						GSingleton<StorageDungeon>.instance.isOpenPostDungeonDialog = true;

                    // ProduceWin runs as the post-boss dialogue's callback, or directly when no
                    // dialogue opened.
                    if (!PostBossDialogue(GameHandler.direction.ProduceWin))
                    {
                        GameHandler.direction.ProduceWin();
                    }

					break;

				case ResultState.Defeat:    //전투 패배
					StartCoroutine(GameHandler.direction.ProduceDefeatCoroutine());

					break;

				case ResultState.Draw:  //무승부

					StartCoroutine(GameHandler.direction.ProduceDrawCoroutine());

					break;

				case ResultState.Giveup:    //포기
					StartCoroutine(GameHandler.direction.ProduceGiveupCoroutine());

					break;

				case ResultState.Continue:  //계속(유료 & 10분 지난 경우)
					GameHandler.direction.ContinueGame();

					break;

			}
		}

		public void GoNextArea(bool isLastArea)
		{
			// Writing the field directly is what takes the state out of Result, since
			// ChangeCombatState refuses any change while Result is current; MoveArea also starts
			// no coroutine.
			GameHandler.gameData.combatState = CombatState.MoveArea;
			//다시 이동해온 영역에 착지 하는 경우를 위한 추가
			ResetPickingData();

			//내부정보 갱신 하기 전에 먼저 호출 해야 함- 적만 destroy 하고 게임 룰에서 survive 는 안건드림
			GameHandler.creature.DestroyDeadEnemyCreatures();
			GameHandler.direction.DestroyEffectByCreatureTurn();
			GameHandler.direction.DestroyAllEffect();
			GameHandler.damage.DestroyAllDamageFont();
			GameHandler.dungon.DestroyDungeonObjects();
			GameHandler.direction.DestroyDropObjects();
			CreatureSkill.ChargingSkillEnergyCurrentTeam();
			CreatureSkill.UpdateAllBuffDuration();

			#region NextArea Info Update

			// isLastArea jumps to the last area; otherwise the order goes up by one and is
			// clamped. For example, with areaCount 3 and order 2, the new value 3 is above 2, so
			// it is set back to 2 and play resumes in SelectTile.
			if (isLastArea)
			{
				GameHandler.gameData.currentAreaOrder = GameHandler.gameData.areaCount - 1;
			}
			else
			{
				GameHandler.gameData.currentAreaOrder++;

				if (GameHandler.gameData.currentAreaOrder > GameHandler.gameData.areaCount - 1)
				{
					GameHandler.gameData.currentAreaOrder = GameHandler.gameData.areaCount - 1;
					ChangeCombatState(CombatState.SelectTile);
					return;
				}
			}

			if (GameHandler.gameData.GetAreaType() == AreaType.BigBoss)
			{
				GameHandler.preLoad.PreLoadBossAppearEffect();
			}

			// When a next area exists, any remaining enemies have their tile set to Empty, their
			// buffs released and their objects destroyed, and the red team and dead NPC lists are
			// cleared.
			if (GameHandler.gameData.nextAreaNo > 0)
			{
				if (GameHandler.gameData.redTeamCreatures.Count > 0)
				{
					List<CreatureActivation> destroyTargetCreatures = GameHandler.gameData.GetEnemyTeamList();

					for (int i = 0; i < destroyTargetCreatures.Count; i++)
					{
						CreatureActivation destroyTargetCreature = destroyTargetCreatures[i];
						int representTile = destroyTargetCreature.tileIndexArray[0];
						GameHandler.gameData.SetTileInfo(representTile, TileAttr.Empty, null);
						destroyTargetCreature.GetCreatureskill().ReleaseAllBuffSkills();
						Destroy(destroyTargetCreature.gameObject);
					}

					GameHandler.gameData.redTeamCreatures.Clear();
					GameHandler.gameData.deadNpcCreatures.Clear();
				}

				//=== 다음 영역으로 이동한 후 몬스터 처리.
				StartCoroutine(GameHandler.direction.ProduceJumpArea());
				StartCoroutine(GameHandler.direction.ProduceMoveArea());

				GameHandler.gameData.resultState = ResultState.None;

				CreatureSkill.ChargingSkillEnergyCurrentTeam();
			}
			else
			{
				GameHandler.gameData.resultState = ResultState.Victory;
				ChangeCombatState(CombatState.Result);
			}

			#endregion
		}

        /// <summary>
        /// Registered in LoadingGame as the direction handler's move-complete callback.
        /// </summary>
        void OnCompleteMoveArea()
        {           
            StartCoroutine(CompleteMoveAreaCoroutine());
        }

		void OnCompleteBigBossApeear()
		{
			// Sets the flag that the boss-wait loops poll, then gives the boss,
			// redTeamCreatures[0], its health gauge.
			GameHandler.direction.isCompleteBossApeear = true;

			CreatureActivation creature = GameHandler.gameData.redTeamCreatures[0];
			creature.GetCreatureHealthGauge().CreateHealthGauge(creature.hp, creature.maxHP);
		}

		/// <summary>
		/// Registered in LoadingGame as the direction handler's AI callback.
		/// </summary>
		void AIProcessDelegate()
		{
			ChangeCombatState(CombatState.AISkill);
		}

		protected void UpdateBigBossPattern()
		{
			switch (GameHandler.gameData.GetAreaType())
			{
				case AreaType.BigBoss:
				case AreaType.RaidBoss:
					{
						// The pattern is updated only after bossPattern is initialized, using the
						// boss's current HP against its table HP, and the boss's attack arrows are
						// then refreshed.
						if (GameHandler.gameData.bossPattern.isInitialize)
						{
							CreatureGameData bossData = GameHandler.gameData.redTeamCreatures[0].GetCreatureGameData();
							GameHandler.gameData.bossPattern.UpdateBigBossPatternData(bossData.hp, TableCreature.GetCreatureHP(bossData.tableIndex, bossData.level, 0));
							GameHandler.gameData.bossPattern.SetPatternToCreature(GameHandler.gameData.redTeamCreatures[0]);

							CreatureActivation creature = GameHandler.gameData.redTeamCreatures[0];
							CreatureAttackArrow attackArrow = creature.GetAttackArrow();
							attackArrow.UpdateAttackArrowCount();
							attackArrow.UpdateAttackArrowColor();
						}
						break;
					}
			}
		}

		protected void ContinueGame()
		{
			// The VIP continue count goes down by one but never below zero.
			if (GameHandler.gameData.vipContinueCount > 0)
			{
				GameHandler.gameData.vipContinueCount--;
			}

            //이어가기시 턴 배속 초기화
			if (GameHandler.gameData.isPlayerAIMode == true)
            {
                Time.timeScale = GameHandler.gameData.speed;
            }

			ResetPickingData();
			GameHandler.direction.ContinueGame();
		}

		protected void StartBattleTimer()
		{
			// Battle timers run only in PvP; all timer methods return early otherwise.
			if (GameHandler.gameData.processorType != ProcessorType.InGamePvP)
			{
				return;
			}

			// Shows the full turn time and records Time.time; the opponent timer starts too, but
			// only when it is a human enemy's turn.
			GameHandler.gameMain.SetTimer(_battleTime);
			_startTime = Time.time;
			_isStartBattleTimer = true;

			StartOpponentTimer();
		}

		protected void StopBattleTimer()
		{
			if (GameHandler.gameData.processorType != ProcessorType.InGamePvP)
			{
				return;
			}

			_isStartBattleTimer = false;
			_processTime = 0;
			_unFocusTime = 0f;
			// Resets the countdown to the full limit for the next turn.
			_battleTime = _limitBattleTime;

			StopOpponentTimer();
		}

		protected void UpdateBattleTimer()
		{
			if (_isStartBattleTimer == false)
			{
				return;
			}

			if (_isNeedRequestSimpleSnapShot == true)
			{
				return;
			}

			// The displayed time is _battleTime minus the whole elapsed seconds; for example, 30 -
			// (int)12.7 shows 18.
			_processTime = Time.time - _startTime;
			_processTime += _unFocusTime;
			GameHandler.gameMain.SetTimer(_battleTime - (int)_processTime);

			if (_processTime >= _limitBattleTime)
			{
				_isStartBattleTimer = false;
				_processTime = 0;
				_unFocusTime = 0f;
				_battleTime = _limitBattleTime;

				// When time runs out on the player's turn, any held creature is put back, the pick
				// is cleared and the turn goes to AISkill, so the AI moves for the player.
				if (GameHandler.gameData.currentTeam == GameHandler.gameData.playerTeam)
				{
					//이동 가능한 타일들 이미지 숨김처리 하고 
					TileHandler.ShowMovableMark(null, false);

					//공격할 타겟 이미지 숨김처리 하고
					GameHandler.direction.HideAllTargetMark();
					GameHandler.direction.DestroyAllFontText();

					//잡힌 크리쳐 원상 복귀
					if (_pickedCreature != null)
					{
						_pickedCreature.ResetPosForCancelTileSelect();
						_pickedCreature.UpdateSortingLayer();
						_pickedCreature.GetCreatureskill().StopPortraitAnimation();
					}
					ResetPickingData();

					GameHandler.gameMain.OnCancelClickUserPortrait();
					ChangeCombatState(CombatState.AISkill);
				}
			}
		}

		protected void StartOpponentTimer()
		{
			// Runs only on the enemy team's turn while the enemy is a human player.
			if (GameHandler.gameData.currentTeam == GameHandler.gameData.enemyTeam
				&& GameHandler.gameData.isEnemyAIMode == false)
			{
				_startTimeOpponent = Time.time;
				_isStartOpponentTimer = true;
			}
		}

		protected void StopOpponentTimer()
		{
			_isStartOpponentTimer = false;
			_processTimeOpponent = 0;
		}

		private void UpdateOpponentTimer()
		{
			if (_isStartOpponentTimer == false)
			{
				return;
			}

			if (GameHandler.gameData.isEnemyAIMode == true)
			{
				StopOpponentTimer();
				return;
			}

			_processTimeOpponent = Time.time - _startTimeOpponent;

			// Fires ten seconds after the normal limit; for example, with a 30-second limit it
			// fires at 40 seconds and sends a TIMEOUT_OPPONENT request with serial 1.
			if (_processTimeOpponent >= _limitBattleTime + 10)
			{
				_isStartOpponentTimer = false;
				_processTimeOpponent = 0;

				if (GameHandler.gameData.isEnemyAIMode == false)
				{
                    creatures.Request request = new creatures.Request();
                    request.serial = 1;
                    NetSingleton<ArenaNetHandler_Clone>.instance.Send(creatures.C2S_Command.TIMEOUT_OPPONENT, request);
				}
			}
		}
		
		//=== 개별적인 일정시간 발화 간격 두기
		void StartSpeechWaitTimer()
		{
			_startSpeechWaitTime = Time.time;
			_speechWaitTime = 0f;
			_isSpeechWait = true;
		}

		protected void StopSpeechWaitTimer()
		{
			_isSpeechWait = false;
			_startSpeechWaitTime = 0f;
			_speechWaitTime = 0f;
		}

		void UpdateSpeechWaitTimer()
		{
			if(_isSpeechWait == false)
			{
				return;
			}

			// Counts whole seconds since the timer last started.
			int gameTime = (int)(Time.time - _startSpeechWaitTime);

			if(_speechWaitTime != gameTime)
			{
				_speechWaitTime = gameTime;
			}

			// After more than 10 whole seconds (that is, from second 11), a random living creature
			// of the current team shows its wait talk box and the count starts again.
			if (_speechWaitTime > 10f)
			{
				List<CreatureActivation> moveableCreatures = GameHandler.gameData.GetAliveCreatureList(GameHandler.gameData.currentTeam);

				if(moveableCreatures.Count == 0)
				{
					return;
				}

                // If the random helper returns an index equal to Count, the index is clamped to
                // the last creature.
                int index = Util.GetRandomValue(0, moveableCreatures.Count);

                if(index >= moveableCreatures.Count)
                {
                    index = moveableCreatures.Count - 1;
                }

				moveableCreatures[index].CommandWaitTalkBox();
				_startSpeechWaitTime = Time.time;
				_speechWaitTime = 0;
			}
		}

		protected void PauseInGameProcessor()
		{
			// Pause does nothing before combat has a state.
			if (GameHandler.gameData.combatState == CombatState.None)
            {
                return;
            }

            // Each call switches the pause: time scale 0 when paused, and the game speed when
            // resumed.
            _isPause = !_isPause;

			if (_isPause == true)
			{
				Time.timeScale = 0;
			}
			else
			{
				Time.timeScale = GameHandler.gameData.speed;
			}
		}

		public void DirectRunPlayerAI()
		{
            // The game speed is restored before the AI takes over the player's turn.
            Time.timeScale = GameHandler.gameData.speed;
			ChangeCombatState(CombatState.AISkill);
		}

		//=== Virtual
		virtual protected void RequestSyncCheck()
		{
		}

        virtual protected void RequestMoveCommand(Command.CommandType type)
        {
        }

		virtual protected void ChangeCombatState(CombatState state)
		{
			// Result is final: once it is set, no later call can change the state from here.
			if(GameHandler.gameData.combatState == CombatState.Result)
			{
				return;
			}

			// Asking for the current state again does nothing, so a running coroutine is not
			// started a second time.
			if (state == GameHandler.gameData.combatState)
			{
				return;
			}

            // The state is stored before the switch, so nested calls such as SelectTile going on
            // to AISkill see the updated value; states without a case (MoveMouse, MovePvP,
            // MoveArea) only store the value.
            GameHandler.gameData.combatState = state;

			switch (GameHandler.gameData.combatState)
			{
				case CombatState.StartGame:

					StartGame();

					break;

				case CombatState.SelectTile:	//움직일 캐릭을 마우스로 선택하는 시간							

					StartSpeechWaitTimer();

					//Auto 모드면 선택 시간을 지정하지 않고 자동 진행한다.
					if (GameHandler.gameData.isPlayerAIMode == true)
					{
						ChangeCombatState(CombatState.AISkill);
					}

					break;

                case CombatState.SelectTileEnemy:

					// Only the enemy-selection state starts the battle timer; the move, jump, stay
					// and enemy-move states stop it.
					StartBattleTimer();

					StartSpeechWaitTimer();

                    break;

				case CombatState.Move:

					StopBattleTimer();

					StartCoroutine(CreatureMoveCoroutine());

					break;

                case CombatState.PvPEnemyMove:
                    
					StopBattleTimer();

					StartCoroutine(PvPEnemyMoveCoroutine());
                    break;

				case CombatState.Jump:

					StopBattleTimer();

					StartCoroutine(CreatureJumpCoroutine());

                    break;

				case CombatState.Stay:	//AI가 움직이지 않을 경우 처리 super force .커맨드 전송.

					StopBattleTimer();

					StartCoroutine(StayMoveCoroutine());
					
					break;

				case CombatState.AISkill:

					StartCoroutine(AISkillCoroutine());

					break;

				case CombatState.AIMove:

					// AILogic runs synchronously and fills _pickedCreature and _selectedTile
					// before AIMoveCoroutine reads them.
					AILogic();
					StartCoroutine(AIMoveCoroutine());

					break;

				case CombatState.RunChargedSkill:
                   
					StartCoroutine(GameHandler.combat.RunChargedSkillCoroutine(_pickedCreature));

					break;

				case CombatState.Combat:   //타겟과의 Combat	

					// Combat is run directly by the combat handler, with no coroutine started
					// here.
					GameHandler.combat.RunCombat(_pickedCreature);

					break;

				case CombatState.CheckAreaClear: //Area destroy 체크(코루틴만 사용 하며 특수한 상태는 불필요 (관련 상태 없이 체크만..))

					StartCoroutine(CheckAreaClearCoroutine());

					break;

				case CombatState.UpdateFieldSkill:

					StartCoroutine(UpdateFieldSkillCoroutine());
					
					break;

                case CombatState.ChangeTurn:   //Enemy Team으로 턴 변경

                    StartCoroutine(ChangeTurnCoroutine());

                    break;

				case CombatState.PrepareTurn:	//appear Float text, Enemy Team 반복 또는 Player Team으로 턴 변경					

					StartCoroutine(PrepareTurnCoroutine());

					break;

				case CombatState.Result:        //battle result screen

					StopBattleTimer();
					StopSpeechWaitTimer();
					RequestSyncCheck();

					// StopAllCoroutines stops every coroutine on this component, including the one
					// that asked for Result, before the result coroutine starts.
					StopAllCoroutines();
					StartCoroutine(ResultCoroutine());

					break;
			}
		}

		//=== 데이터 초기화
		protected void ResetPickingData()
		{
			//이동 시작 위치 이미지 숨김처리
			GameHandler.direction.ShowCurrentTileMark(_pickedTile, false);

			//이동될 타일 위치 이미지 숨김처리
			GameHandler.direction.ShowSelectedTileMark(_mousePickedTile, false);

			//이동 가능한 타일들 이미지 숨김처리
			TileHandler.ShowMovableMark(null, false);

			// Replay keeps the picked creature and the selected tile; every other processor type
			// clears them.
			if (GameHandler.gameData.processorType != ProcessorType.InGameReplay)
			{
				_pickedCreature = null;
				_selectedTile = null;
			}
			_mousePickedTile = null;
			_isMouseDown = false;
		}
        
		private bool OpenDialog(string dialogName, bool isPause, params EventDelegate.Callback[] func)
        {
            //--저장 해둔 여부를 조사 해서 
			if (!GSingleton<StorageScenario>.instance.IsCompleteScenario(dialogName))
            {
				_dialogPopup.LoadDialogData(dialogName, func);
				_dialogPopup.OpenDialogBox(isPause);
				GameHandler.gameData.storyDialogList.Add(dialogName);
                return true;
            }
            return false;
        }

        //이어하기로 들어간 경우 스토리 이벤트가 시작되지 않도록 한다.
        private bool PreDungeonDialogue(params EventDelegate.Callback[] funcs)
        {
            // With save data present, the pre-dungeon story is skipped; the name "none" from the
            // table also means no dialogue.
            if (GSingleton<StorageDungeon>.instance.IsHaveSaveData())
            {
                return false;
            }

            string dialogName = TableDungeon.GetPreDungeonDialogue(GameHandler.gameData._currentDungeonNo);

            if (dialogName.Equals("none"))
            {
                return false;
            }

            return OpenDialog(dialogName, false, funcs);
        }

        private bool PreBossDialogue(params EventDelegate.Callback[] funcs)
        {
            // The pre-boss dialogue is used only when moving into the last area.
            if (!GameHandler.gameData.isLastArea)
            {
                return false;
            }
            
            string dialogName = TableDungeon.GetPreBossDialogue(GameHandler.gameData._currentDungeonNo);

            if (dialogName.Equals("none"))
            {
                return false;
            }

            return OpenDialog(dialogName, false, funcs);
        }

        private bool PostBossDialogue(params EventDelegate.Callback[] funcs)
        {
            // The post-boss dialogue is looked up for the current dungeon, and "none" means there
            // is none.
            string dialogName = TableDungeon.GetPostBossDialogue(GameHandler.gameData._currentDungeonNo);

            if (dialogName.Equals("none"))
            {
                return false;
            }

            return OpenDialog(dialogName, false, funcs);
        }
	}
}
