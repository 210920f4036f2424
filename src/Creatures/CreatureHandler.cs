/*
 * Builds creature GameObjects from prefabs and adds them to the shared team lists and tile map in
 * GameHandler.gameData, for several cases: dungeon stages, test mode, tutorials, arena (PvP)
 * battles, saved-game reloads and the friend commander who joins mid-battle. Creation goes through
 * CreateCreaturePrefab, CreatePvPCreaturePrefab or one of the friend builders. Each one adds the
 * same set of components in order, registers the tile, hangs effect roots under the jump transform
 * and appends the creature to the blue or red list. The second half reads those same shared lists
 * to decide death, revival, victory, movement and cleanup, so list membership is what every check
 * depends on.
 */
using UnityEngine;
using System.Collections.Generic;
using creatures;

namespace Creatures {
/// <summary>
/// 아군/적을 생성하는 역할을 하는 클래스
/// </summary>
public class CreatureHandler : MonoBehaviour {
	//-------------------------------------------------------------------------
	// methods
	//-------------------------------------------------------------------------
	/// <summary>
	/// 테스트/일반 던전 스테이지에서 적을 생성합니다.
	/// </summary>
	public void CreateNpcCreaturesInGame()
	{
		// Test mode uses the fixed test enemy list only when it has entries; otherwise the normal
		// area table path below runs even in test mode.
		if (GameHandler.gameRule.isTestMode == true && 0 < GameHandler.gameData.testEnemyCreatureIds.Count) {
			CreateTestEnemyCreatrueInGame();
			return;
		}

        // One table id per enemy slot; an id of 0 marks an empty slot and is skipped below without
        // using up a spawn tile.
        List<int> creatureTableIdList = TableArea.GetEnemyCreatureListInArea(GameHandler.gameData.currentAreaNo);
		List<int> tileIndexList       = new List<int>();
		// First and last areas use the B-team spawn points from the table, so they always get the
		// same layout; other areas draw four random tiles from the dungeon.
		if (GameHandler.gameData.isFirstArea == true || GameHandler.gameData.isLastArea == true) {
			int spawnPointNum = TableArea.GetSpawnPointNo(GameHandler.gameData.currentAreaNo);
			tileIndexList     = TableCreatureSpawnPoint.GetBTeamSpawnPointList(spawnPointNum);
		} else {
			GameHandler.dungon.GetRandomTileList(4, tileIndexList, true);
		}
		
		// Boss, Raid and Normal areas all produce normal NPCs; only BigBoss and RaidBoss produce
		// the big-boss type, which CreateCreaturePrefab handles differently. Any other area type
		// leaves the type as None.
		CreatureType creatureType = CreatureType.None;
        switch (GameHandler.gameData.GetAreaType()) 
		{
			case AreaType.Boss:
			case AreaType.Raid:
			case AreaType.Normal:
				creatureType = CreatureType.NormalNPC;
				break;
			case AreaType.BigBoss:
			case AreaType.RaidBoss:
				creatureType = CreatureType.BigBossNPC;
				break;
		}
        
        // The red list is cleared here, before creation, because CreateCreaturePrefab appends
        // every non-blue creature to it.
        GameHandler.gameData.redTeamCreatures.Clear();

        int   tileIndex = -1;
        int   index     = 0;
        Formation tempFormation = Formation.Leader;
		// Example: ids [101, 0, 102] with tiles [3, 7, 9] place 101 on tile 3, skip the 0, then
		// place 102 on tile 7; tile 9 stays unused.
		for (int i = 0; i < creatureTableIdList.Count; ++i) {
			if (0 == creatureTableIdList[i]) {
                continue;
            }
            
            tileIndex = tileIndexList[index];
			// A spawn entry equal to 16 is not used as a tile directly; a random empty dungeon
			// tile is drawn in its place.
			if (tileIndexList[index] ==  16 )
			{
				tileIndex = GameHandler.dungon.GetRandomEmptyTile();
			}
            // When no empty tile is available, this creature is skipped without advancing index,
            // so the next creature tries the same spawn entry again.
            if (-1 == tileIndex)
            {
				continue;
            }

			// The running npcCreateOrder counter is passed in the creatureId position, so each NPC
			// created here gets its own increasing number.
			CreateCreaturePrefab( GameHandler.gameData.npcCreateOrder, creatureTableIdList[i], tileIndex, -1, 1,tempFormation, creatureType, GameHandler.gameData.enemyTeam );
            
            // The spawn index, formation and create order move forward only after a creature has
            // actually been created.
            ++index;
            ++tempFormation;
            ++GameHandler.gameData.npcCreateOrder;

            // The loop stops once every spawn tile has been used, so extra table ids beyond the
            // tile count are never created.
            if (index > tileIndexList.Count-1) {
                break;
            }
        }

		// Picks one red creature to show its talk box, using the list that the loop above just
		// filled.
		int redTalkBoxOrder = Util.GetRandomValue(0, GameHandler.gameData.redTeamCreatures.Count);
		GameHandler.gameData.redTeamCreatures[redTalkBoxOrder].AppearTalkBox();
	}

	/// <summary>
	/// 테스트모드일때 생성합니다. ( 테스트 던전의 적팀 )
	/// </summary>
    private void CreateTestEnemyCreatrueInGame()
    {
        // Entry i of the test ids goes to the i-th fixed tile and takes the i-th formation,
        // starting from Leader; the fixed list has four tiles.
        Formation tempFormation = Formation.Leader;
		List<int> tileIndexList = new List<int>();
		tileIndexList.Add(8);
		tileIndexList.Add(4);
		tileIndexList.Add(0);
		tileIndexList.Add(1);

		for (int i = 0; i < GameHandler.gameData.testEnemyCreatureIds.Count; ++i) {
			// Passing -1 as creatureId while giving a real table id means the lookup through
			// StorageUser in CreateCreaturePrefab is skipped.
			CreateCreaturePrefab(-1, GameHandler.gameData.testEnemyCreatureIds[i], tileIndexList[i], -1, 1, tempFormation, CreatureType.TestEnemy, GameHandler.gameData.enemyTeam );
			++tempFormation;
		}
    }

	/// <summary>
	/// 플레이어블 캐릭터 선택한 후 오브젝트 생성
	/// </summary>
	public void CreatePlayerInGame()
	{
		// Only the list of the player's own side is cleared, so an enemy side that was already
		// created keeps its creatures.
		if ( GameHandler.gameData.playerTeam == TeamEnum.BlueTeam ) {
            GameHandler.gameData.blueTeamCreatures.Clear();
        } 
		if ( GameHandler.gameData.playerTeam == TeamEnum.RedTeam ) {
            GameHandler.gameData.redTeamCreatures.Clear();
        }

		List<int> tileIndexList = null;
		int       currentAreaNo = GameHandler.gameData.currentAreaNo;
		int       spawnPointNum = TableArea.GetSpawnPointNo(currentAreaNo);
		// Blue players spawn on the area's A-team points and red players on its B-team points; the
		// formation value is used as the index into this list.
		if ( GameHandler.gameData.playerTeam == TeamEnum.BlueTeam ) {
			tileIndexList = TableCreatureSpawnPoint.GetATeamSpawnPointList(spawnPointNum);
		} else {
			tileIndexList = TableCreatureSpawnPoint.GetBTeamSpawnPointList(spawnPointNum);
        }

		// The red talk box is shown from whatever red creatures already exist before the player's
		// creatures are added.
		if ( 0 < GameHandler.gameData.redTeamCreatures.Count ) {
			GameHandler.gameData.redTeamCreatures[0].AppearTalkBox();
		}

		if ( GameHandler.gameRule.isTestMode == true ) {
            Formation tempFormation = Formation.Leader;
            for (int i = 0; i < GameHandler.gameData.testPlayerCreatureIds.Count; ++i)
            {
                // Test players are placed in order from Leader, so the i-th test id takes the
                // spawn entry at the index of the i-th formation.
                CreateCreaturePrefab( -1, GameHandler.gameData.testPlayerCreatureIds[i], tileIndexList[(int)tempFormation], -1, 1, tempFormation, CreatureType.TestPlayer, GameHandler.gameData.playerTeam);
				++tempFormation; 
            }
 
		} else {
			FormationDeck formationDeck = FormationDeck.current;

			// Walks the four deck slots; an empty slot is skipped but still keeps its own spawn
			// entry, so later slots do not move to fill the gap.
			for (Formation formation = Formation.Leader; (int)formation < 4; ++formation) {
                CreatureData creatureData = formationDeck.GetCreatureData(formation);
                
                //formation 칸에 데이타가 없으면 무시.
                if (creatureData == null) {
                    continue;
                }
				// Deck creatures pass their real creatureId, level and skill level, and the table
				// index is taken from the deck data.
				CreateCreaturePrefab(creatureData.creatureId, creatureData.tableIndex , tileIndexList[(int)formation], creatureData.level, creatureData.skillLevel,formation, CreatureType.Player, GameHandler.gameData.playerTeam);
            }
        }

		// One blue creature, picked at random, shows its talk box after all player creatures are
		// created.
		int blueTalkBoxOrder = Util.GetRandomValue(0, GameHandler.gameData.blueTeamCreatures.Count);
		GameHandler.gameData.blueTeamCreatures[blueTalkBoxOrder].AppearTalkBox();
	}
	/// <summary>
	/// Tutorial placement onto a caller-chosen tile and formation, created as a test player with
	/// level -1 and skill level 1.
	/// </summary>
	public void CreatePlayerByTutorial(int tableId, Formation formation, int tileId)
	{
		CreateCreaturePrefab(-1, tableId, tileId, -1, 1, formation, CreatureType.TestPlayer, GameHandler.gameData.playerTeam);
	}
	/// <summary>
	/// Tutorial placement that mirrors the test-mode branch of CreatePlayerInGame: ids fill the
	/// formations in order starting from Leader, using the team's spawn list, and no list is
	/// cleared first.
	/// </summary>
	public void CreatePlayerByTutorial(List<int> tableIds)
	{
		int       spawnPointNum = TableArea.GetSpawnPointNo(GameHandler.gameData.currentAreaNo);
		List<int> tileIndexList = null;

		if ( GameHandler.gameData.playerTeam == TeamEnum.BlueTeam ) {
			tileIndexList = TableCreatureSpawnPoint.GetATeamSpawnPointList(spawnPointNum);
		} else {
			tileIndexList = TableCreatureSpawnPoint.GetBTeamSpawnPointList(spawnPointNum);
        }
		
		Formation tempFormation = Formation.Leader;
		for (int i = 0; i < tableIds.Count; ++i)
		{
			CreateCreaturePrefab(-1, tableIds[i], tileIndexList[(int)tempFormation], -1, 1, tempFormation, CreatureType.TestPlayer, GameHandler.gameData.playerTeam);
			++tempFormation;
		}
	}

	//----------------------------------------------------------------------------------
	// PVP methods
	//----------------------------------------------------------------------------------
	/// <summary>
	/// 아레나 전투용 플레이어 생성
	/// </summary>
	public void CreatePlayerInBattleField(List<creatures.Creature> creatureTroops)
	{
		// A null troop list creates nothing and leaves the existing team list untouched.
		if ( creatureTroops == null ) {
			return;
		}

		// Only the player's own side list is cleared; creatures of the other side stay registered.
		if ( GameHandler.gameData.playerTeam == TeamEnum.BlueTeam ) {
            GameHandler.gameData.blueTeamCreatures.Clear();
        }  else {
            GameHandler.gameData.redTeamCreatures.Clear();
        }

		int       currentAreaNo = GameHandler.gameData.currentAreaNo;
		int       spawnPointNum = TableArea.GetSpawnPointNo(currentAreaNo);
		List<int> tileIndexList = null;

		if ( GameHandler.gameData.playerTeam == TeamEnum.BlueTeam ) {
			tileIndexList = TableCreatureSpawnPoint.GetATeamSpawnPointList(spawnPointNum);
		} else {
			tileIndexList = TableCreatureSpawnPoint.GetBTeamSpawnPointList(spawnPointNum);
        }
		
		// At most four troop slots are read; slot i always maps to spawn entry i and formation i,
		// so a skipped slot leaves a gap instead of shifting the others forward.
		for (int i = 0; i < 4; ++i) {
			if ( i > creatureTroops.Count - 1 ) {
				break;
			}
			// A creature_data_id of zero or below marks an empty slot.
			if ( creatureTroops[i].creature_data_id <= 0 ) {
				continue;
			}
			CreatePvPCreaturePrefab(creatureTroops[i], tileIndexList[i], (Formation)i, CreatureType.Player, GameHandler.gameData.playerTeam);
		}
	}

	/// <summary>
	/// 아레나 전투용 적 생성
	/// </summary>
	public void CreateEnemyInBattleField(List<creatures.Creature> enemyTroop)
	{
		// Works like CreatePlayerInBattleField but for enemyTeam, choosing the spawn list and the
		// list to clear from the enemy's side.
		if ( enemyTroop == null ) {
			return;
		}
		
		if ( GameHandler.gameData.enemyTeam == TeamEnum.BlueTeam ) {
            GameHandler.gameData.blueTeamCreatures.Clear();
        } else {
            GameHandler.gameData.redTeamCreatures.Clear();
        }

		int       currentAreaNo = GameHandler.gameData.currentAreaNo;
		int       spawnPointNum = TableArea.GetSpawnPointNo(currentAreaNo);
		List<int> tileIndexList = null;

		if ( GameHandler.gameData.enemyTeam == TeamEnum.BlueTeam) {
			tileIndexList = TableCreatureSpawnPoint.GetATeamSpawnPointList(spawnPointNum);
		} else {
			tileIndexList = TableCreatureSpawnPoint.GetBTeamSpawnPointList(spawnPointNum);
        }
		
		for (int i = 0; i < 4; ++i) {
			if ( i > enemyTroop.Count - 1 ) {
				break;
			}
			// Empty slots (id zero or below) are skipped, while i still moves forward so
			// formations keep matching their slot.
			if ( enemyTroop[i].creature_data_id <= 0 ) {
				continue;
			}
			CreatePvPCreaturePrefab(enemyTroop[i], tileIndexList[i], (Formation)i, CreatureType.Enemy, GameHandler.gameData.enemyTeam);
		}
	}

	/// <summary>
	/// 저장 정보로 아군과 적을 생성합니다.
	/// </summary>
	public void CreateSaveCreaturesInGame()
	{
		// index is reset for each creature, so each creature's ability state is read from the
		// start of its own _abilityStateList.
		int index = 0;
		CreatureActivation tempCreatureActivation = null;
		// Enemies are rebuilt before players, each from its saved tile, formation, type and team.
		for ( int i = 0; i < GameHandler.gameData.continueEnemyDataList.Count; ++i ) {
			CreatureSaveData creatureSaveData = GameHandler.gameData.continueEnemyDataList[i];
			//aa. 소환사 정보 셋팅
			if ( creatureSaveData._creatureType == CreatureType.Friend ) {
				GSingleton<StorageDungeon>.instance.friendCreature = new CreatureData(creatureSaveData._creatureId
																					  ,creatureSaveData._tableIndex
																					  ,creatureSaveData._level
																					  ,creatureSaveData._skillLevel
																					  ,0
																					  ,0
																					  ,0
																					  ,false);
			}
			//a. 크리쳐 생성
			tempCreatureActivation = CreateCreaturePrefab(creatureSaveData._creatureId, creatureSaveData._tableIndex, creatureSaveData._tileIndex, creatureSaveData._level, creatureSaveData._skillLevel, creatureSaveData._formation , creatureSaveData._creatureType, creatureSaveData._team);
			//b. 스킬 정보 셋팅
			CreatureSkill creatureSkill  = tempCreatureActivation.GetCreatureskill();
			// The saved skill energy and stack count overwrite what Initialize set, and
			// UpdateSkillEnergy then refreshes the display.
			creatureSkill.skillEnergy     = creatureSaveData._skillEnergy;
			creatureSkill.skillStackCount = creatureSaveData._skillStackCount;
			creatureSkill.UpdateSkillEnergy();
			for (int j = 0; j < creatureSaveData._buffSkillSaveDataList.Count; ++j) {
				// Each saved buff is added again through SkillHandler, and its remaining duration
				// is then restored from the save.
				BuffSkill buffSkill = SkillHandler.AddBuffSkillValue(tempCreatureActivation, creatureSaveData._buffSkillSaveDataList[j]._skillId, creatureSaveData._buffSkillSaveDataList[j]._skillLevel);
				buffSkill.durationCount = creatureSaveData._buffSkillSaveDataList[j]._durationCount;
			}
			creatureSkill.RenewBuffUI();
			index = 0;
			//c. 능력 정보 셋팅
			CreatureAbility creatureAbility = tempCreatureActivation.GetCreatureAbility();
			// Saved ability states are matched by position; abilities past the end of the saved
			// list keep their initialized state.
			for (int j = 0; j < creatureAbility.abilityDataList.Count; ++j) {
				if (index < creatureSaveData._abilityStateList.Count) {
					creatureAbility.abilityDataList[j]._abilityState = creatureSaveData._abilityStateList[index];
					// A disabled Revive ability also has its icon turned off, so the UI matches
					// the restored state.
					if (creatureAbility.abilityDataList[j]._abilityState == AbilityState.Disable) {
						if (creatureAbility.abilityDataList[j]._abilityType == SkillSecondaryType.Revive) {
							creatureAbility.DisableReviveIcon();
						}
					}
				}
				index++;
			}
			//d. 보스인 경우 체력바 셋팅
			if ( creatureSaveData._creatureType == CreatureType.BigBossNPC ) {
				// A big boss gets its health gauge built from the current hp and maxHP.
				CreatureHealthGauge creatureHealthGauge = tempCreatureActivation.GetCreatureHealthGauge();
				creatureHealthGauge.CreateHealthGauge(tempCreatureActivation.hp, tempCreatureActivation.maxHP);
				// Searches the children of the jump-position node for the first whose name
				// contains Global_CTRL, then scales only its x and y by the direction's
				// bigBossScale.
				Transform jumpPosTransform = tempCreatureActivation.transform.FindChild("creature_jump_position");
				Transform globalCTRL = null;
				for ( int j = 0; j < jumpPosTransform.childCount; ++j )
				{
					Transform notationCTRL = jumpPosTransform.transform.GetChild(j);
					if ( notationCTRL.name.Contains("Global_CTRL") == true )
					{
						globalCTRL = notationCTRL;
						break;
					}
				}
				Vector3 tempVector = globalCTRL.localScale;
				tempVector.x      *= GameHandler.direction.bigBossScale.x;
				tempVector.y      *= GameHandler.direction.bigBossScale.y;
    			globalCTRL.localScale = tempVector;
			}
			// Current hp is reduced by the gap to the saved value; for example, hp 100 with a
			// saved hp of 40 decreases by 60, leaving 40.
			tempCreatureActivation.DecreaseHP((tempCreatureActivation.hp - creatureSaveData._hp));
			// A creature restored with zero hp goes straight into the reconnect death state rather
			// than staying on the field.
			if (tempCreatureActivation.hp == 0.0f) {
				//이미 죽은 상태에서 다시 입장하는 경우 사망 상태로 전환
				tempCreatureActivation.DieForReconnect();
			}
		}

        // The player loop repeats the enemy steps without the Friend and big-boss handling.
        index = 0;
        for (int i = 0; i < GameHandler.gameData.continuePlayerDataList.Count; ++i) {
            CreatureSaveData creatureSaveData = GameHandler.gameData.continuePlayerDataList[i];
			//a. 크리쳐 생성
			tempCreatureActivation = CreateCreaturePrefab(creatureSaveData._creatureId, creatureSaveData._tableIndex, creatureSaveData._tileIndex,
				                                          creatureSaveData._level, creatureSaveData._skillLevel,creatureSaveData._formation,
			                                              creatureSaveData._creatureType, creatureSaveData._team );
			//b. 스킬 정보 셋팅
			CreatureSkill creatureSkill  = tempCreatureActivation.GetCreatureskill();
			creatureSkill.skillEnergy     = creatureSaveData._skillEnergy;
			creatureSkill.skillStackCount = creatureSaveData._skillStackCount;
			creatureSkill.UpdateSkillEnergy();
			for (int j = 0; j < creatureSaveData._buffSkillSaveDataList.Count; ++j) {
				BuffSkill buffSkill = SkillHandler.AddBuffSkillValue(tempCreatureActivation, 
				                                                     creatureSaveData._buffSkillSaveDataList[j]._skillId,
				                                                     creatureSaveData._buffSkillSaveDataList[j]._skillLevel);
				buffSkill.durationCount = creatureSaveData._buffSkillSaveDataList[j]._durationCount;
			}
			creatureSkill.RenewBuffUI();
			index = 0;
			//c. 능력 정보 셋팅
			CreatureAbility creatureAbility = tempCreatureActivation.GetCreatureAbility();
			for (int j = 0; j < creatureAbility.abilityDataList.Count; ++j) {
				if (index < creatureSaveData._abilityStateList.Count) {
					creatureAbility.abilityDataList[j]._abilityState = creatureSaveData._abilityStateList[index];
					if (creatureAbility.abilityDataList[j]._abilityState == AbilityState.Disable) {
						if (creatureAbility.abilityDataList[j]._abilityType == SkillSecondaryType.Revive) {
							creatureAbility.DisableReviveIcon();
						}
					}
				}
				index++;
			}
			// Same hp trick as for enemies: lower the current value by the difference so it ends
			// at the saved hp.
			tempCreatureActivation.DecreaseHP((tempCreatureActivation.hp - creatureSaveData._hp));
			if ( tempCreatureActivation.hp == 0.0f ) {
				// A dead player is marked dead, has its gauge and portrait set to dead, is hidden,
				// and frees its tile so other creatures can use it.
				tempCreatureActivation.isDie             = true;
				tempCreatureActivation.dieState          = DieState.Die;
				tempCreatureActivation.situation         = Situation.None;
				tempCreatureActivation.GetCreatureHealthGauge().SetHealthGaugeForDead();
				creatureSkill.SetPortraitState(true);
				tempCreatureActivation.gameObject.SetActive(false);
                // Freeing the tile here undoes the registration that CreateCreaturePrefab made for
                // this tile.
                GameHandler.gameData.SetTileInfo(creatureSaveData._tileIndex, TileAttr.Empty, null);
			}
			//e. 이미 죽었는지 체크 
			if (tempCreatureActivation.hp == 0.0f) {
				// The reconnect death routine still runs after the manual dead-state setup above.
				tempCreatureActivation.DieForReconnect();
			}
		}
	}

	//-------------------------------------------------------------------------
	// create creature methods
	//-------------------------------------------------------------------------
	//캐릭터 생성 후 기본 공격 범위 연출용 이펙트 붙이는것.
	private void CreateEffectRoot(Transform jumpPosTramsform)
	{
		//이펙트 생성시 효율을 높이기 위해 부모트랜스폼을 생성 부모에게 로컬포지션을 0으로 생성
		// 이펙트 계속 나타난다면 로컬포지션으로 판단하여 나타남.
		GameObject effctRootObject = new GameObject( "EffectRoot" );
		// Parenting with a local position of zero keeps each effect root at the jump transform's
		// origin, so it follows the creature as it moves.
		effctRootObject.transform.parent = jumpPosTramsform;
		effctRootObject.transform.localPosition = new Vector3(0, 0, 0);
		
		//부활 이펙트도 나타날 수있기에 미리 부모노드 하나 더 생성
		GameObject reviveRootObject = new GameObject( "EffectRootRevive" );
		// A separate root for revive effects, placed at the same origin.
		reviveRootObject.transform.parent = jumpPosTramsform;
		reviveRootObject.transform.localPosition = new Vector3(0, 0, 0);
		//버프 이펙트도 나타날 수있기에 미리 부모노드 하나 더 생성
		GameObject effectRootObject = new GameObject( "EffectRootBuff" );
		// A separate root for buff effects, again at the origin of the jump transform.
		effectRootObject.transform.parent = jumpPosTramsform;
		effectRootObject.transform.localPosition = Vector3.zero;
		effectRootObject.transform.localPosition = new Vector3(0, 0, 0);
	}

	/// <summary>
	/// 크리쳐를 생성 합니다.
	/// </summary>
	/// <param name="creatureId">Creature identifier.</param>
	/// <param name="tableIndex">Table index. - 설정 * gamedata.maketablemap()</param>
	/// <param name="tileId">Tile identifier.</param>
	/// <param name="level">Level.</param>
	/// <param name="skillLevel">Skill level.</param>
	/// <param name="teamSide">Team side.</param>
	private CreatureActivation CreateCreaturePrefab( int creatureId, int tableIndex, int tileId, int level, int skillLevel, Formation formation, CreatureType creatureType, TeamEnum teamSide) 
	{
		//클라이언트에서 초기화 중 만들때 우리팀 캐릭터 생성시 -1로 넘어옴.
		if ( tableIndex == -1 ) {
			// Resolves the table index from the user's stored creature with this creatureId when
			// the caller passes -1.
			tableIndex = GSingleton<StorageUser>.instance.GetCreatureDataAsNo(creatureId).tableIndex;
		}
		//프리팹 저항 가져옴.
		string resourceName = TableCreature.GetResource(tableIndex);
		//각 팀에게 크리쳐를 만들어 줌. 저장소에서 크리쳐폴더에서 crt라는 크리쳐 이름의 파일을 가져온뒤 해당 부모오브젝트에 생성.
		GameObject creatureObject = ResourceLoader.CreatePrefab(Path.GetCreatureFolder(resourceName), resourceName);
		// If the prefab cannot be loaded, nothing is registered and null is returned.
		if (null == creatureObject) {
			return null;
		}
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		//기본 공격 범위 이펙트 반대 여부 플레그
		bool isFilpYValue = false;
		//팀 타입(파랑|레드)에 따라 팀 지정 및 1P/AI로 팀 타입 구분.                                         테이블 인덱스에서 Name
		if (TeamEnum.BlueTeam == teamSide) {
			// Blue creatures are parented under BlueTeam and start at x 800; red ones go under
			// RedTeam at x -800. The ProduceCreatureAppear or Move calls below then bring them
			// onto their tile.
			stringBuilder.Append("Blue_");
			stringBuilder.Append(TableCreature.GetName(tableIndex));
			creatureObject.name = stringBuilder.ToString();
			creatureObject.transform.parent   = gameObject.transform.FindChild("BlueTeam");
			creatureObject.transform.position = new Vector3( 800, 0, 0 );
			// The flip flag also stands for red membership: it mirrors the attack direction and
			// arrow, and later decides which team list gets the creature.
			isFilpYValue = false;
		} else {
			stringBuilder.Append("Red_");
			stringBuilder.Append(TableCreature.GetName(tableIndex));
			creatureObject.name = stringBuilder.ToString();
			creatureObject.transform.parent   = gameObject.transform.FindChild("RedTeam");
			creatureObject.transform.position = new Vector3( -800, 0, 0 );
			isFilpYValue = true;
		}

		//만들어준 오브젝트의 태그가 플레이어인지 적인지 판단하는 부분.
		if ( GameHandler.gameData.playerTeam == teamSide ) {
			// The tag depends on whether the side matches gameData.playerTeam, not on blue or red,
			// so a player on the red team is still tagged as player.
			creatureObject.tag = "Creature Player";
		} else {
			creatureObject.tag = "Creature Enemy";
		}
		// The components are added in a fixed order: game data is initialized before Ability and
		// Skill call their Initialize.
		CreatureActivation creatureActivation     = creatureObject.AddComponent<CreatureActivation>();
		CreatureGameData   creatureInformation    = creatureObject.AddComponent<CreatureGameData>();
		creatureInformation   .InitCreatureGameData( creatureId, tableIndex, tileId, level, skillLevel, creatureType, formation, teamSide );
		// baseTileId stores the tile the creature was created on.
		creatureInformation   .baseTileId = tileId;

		CreatureAbility   creatureAbility         = creatureObject.AddComponent<CreatureAbility>();
		creatureAbility       .Initialize();
		CreatureSkill      creatureSkill          = creatureObject.AddComponent<CreatureSkill>();
		creatureSkill         .Initialize();
		// A big boss restores its pattern from save data when both the dungeon save and the boss
		// pattern save exist; otherwise it builds a new pattern for its table index.
		if ( creatureType  == CreatureType.BigBossNPC )
		{
			if ( GSingleton<StorageDungeon>.instance.IsHaveSaveData() == true &&
				 GameHandler.gameData.gameProcessData._bossPatternSaveData != null ) {
				GameHandler.gameData.bossPattern.SyncSaveData();
			} else {
				GameHandler.gameData.bossPattern.InitBigBosPatternData(tableIndex);
			}
			GameHandler.gameData.bossPattern.SetPatternToCreature(creatureActivation);
            // A big boss marks its tile as BigBoss and skips the attack-direction setup that
            // normal creatures get.
            GameHandler.gameData.SetTileInfo(tileId, TileAttr.BigBoss, creatureActivation);
		}
        else
        {
            GameHandler.gameData.SetTileInfo(tileId, TileAttr.Creature, creatureActivation);
            creatureActivation.UpdateAttackDirection(TableCreature.GetAttackDirection(tableIndex), isFilpYValue);
        }
		// Health gauge and attack arrow are added after the tile and attack direction are set.
		creatureObject.AddComponent< CreatureHealthGauge >();
		//기본 공격 범위 관련 
		CreatureAttackArrow attackArrow = creatureObject.AddComponent<CreatureAttackArrow>();
		attackArrow.Flip(isFilpYValue);
		// Without a jump transform the effect roots cannot be attached, and null is returned at
		// this point, after the object has already been named, tagged and registered on its tile.
		Transform jumpPosTransform = creatureActivation.GetJumpTransform();
		if ( null == jumpPosTransform )
		{
			return null;
		}
		// The effect roots must exist under the jump transform before any effect is played on this
		// creature.
		CreateEffectRoot(jumpPosTransform);
		//페이드 인 이펙트 쓰기 위해 알파 컬 더함.
		CreatureAlphaControl alphaControl = jumpPosTransform.gameObject.AddComponent<CreatureAlphaControl>();
		//팀의 리스트에 저장 및 전투씬에서 강제 연출 부분.
		if ( isFilpYValue == true ) {
			// Red creatures (flip true) go into the red list and blue ones into the blue list;
			// every team check below reads these lists.
			GameHandler.gameData.redTeamCreatures .Add(creatureActivation);
		} else {
			GameHandler.gameData.blueTeamCreatures.Add(creatureActivation);
		}

		// A PvP reconnect restores state from the arena storage troop at this formation's slot,
		// using the player or enemy troop as the side requires.
		if ( GameHandler.gameData   .isPvPReconnectGame == true )
		{
			Creature creature = null;
			if ( teamSide == GameHandler.gameData.playerTeam) {
				creature = GSingleton<StorageArena>.instance.playerTroop[(int)formation];
			} else {
				creature = GSingleton<StorageArena>.instance.enemyTroop[(int)formation];
			}

			// Restored hp, skill energy and stack count overwrite the values set during
			// initialization.
			creatureInformation.hp             = creature.hp;
			creatureSkill      .skillEnergy    = creature.skill_energy;
			creatureSkill      .skillStackCount= creature.skill_stack_count;
			creatureSkill      .UpdateSkillEnergy();

			List<Creature.Buff> buffList = creature.buff_list;
			foreach (Creature.Buff buff in buffList) {
				// Buffs of the Pierce, RecoveryIncrease and HotValue secondary types are not
				// restored.
				if ( TableCreatureSkill.GetSecondaryType(buff.skill_data_id) == SkillSecondaryType.Pierce ||
				     TableCreatureSkill.GetSecondaryType(buff.skill_data_id) == SkillSecondaryType.RecoveryIncrease ||
				     TableCreatureSkill.GetSecondaryType(buff.skill_data_id) == SkillSecondaryType.HotValue ) {
					continue;
				}

				// A buff whose id matches the creature's Revive ability turns that ability back on
				// instead of being added as a buff.
				if ( buff.skill_data_id == creatureAbility.GetAbilityIndex(SkillSecondaryType.Revive) ) {
					creatureAbility.SetEnableAbility( SkillSecondaryType.Revive );
				} else {
					BuffSkill buffSkill = SkillHandler.AddBuffSkillValue(creatureActivation, buff.skill_data_id, buff.skill_level);
					buffSkill.durationCount = buff.duration;
				}
			}

			// A living reconnected creature appears at its saved position; one at zero hp or below
			// enters the reconnect death state.
			if ( 0 < creatureInformation.hp ) {
				StartCoroutine(GameHandler.direction.ProduceCreatureAppear(creatureActivation, creature.position));
			} else {
				creatureActivation.DieForReconnect();
			}
		} else {
			// When a dungeon save is being reloaded into an area already loaded, the creature is
			// moved onto its tile at once, with no appear animation.
			if ( GSingleton<StorageDungeon>.instance.IsHaveSaveData() == true &&
			     GameHandler.gameData.isLoadedArea == true ) {
				//리로드 던전상태일때는 강제로 자리이동.
				creatureActivation.Move(tileId, false);
			} else {
				// A big boss shows its attack arrow and uses its own boss entrance; other
				// creatures play the normal appear coroutine toward their tile.
				if ( creatureType == CreatureType.BigBossNPC ) {
					attackArrow.CreateAttackArrow();
					BossRepresentation.AppearStart(creatureActivation, tileId);
				} else {
					StartCoroutine(GameHandler.direction.ProduceCreatureAppear(creatureActivation, tileId));
				}
			}
		}
		return creatureActivation;
	}

	/// <summary>
	/// PVP용 크리쳐 생성
	/// </summary>
	private CreatureActivation CreatePvPCreaturePrefab(Creature creatureData, int tileId, Formation formation, CreatureType creatureType, TeamEnum teamSide)
	{
		// In PvP the creature_data_id is used directly as the table index for resource, name and
		// attack direction.
		string resourceName = TableCreature.GetResource(creatureData.creature_data_id);
		GameObject creatureObject = ResourceLoader.CreatePrefab(Path.GetCreatureFolder(resourceName), resourceName);
		if (null == creatureObject) {
			return null;
		}
		
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		bool isFilpYValue = false;
		// Team side sets the parent, start position, name prefix and flip flag, just as in
		// CreateCreaturePrefab.
		if (TeamEnum.BlueTeam == teamSide) {
			stringBuilder.Append("Blue_");
			stringBuilder.Append(TableCreature.GetName(creatureData.creature_data_id));
			creatureObject.name = stringBuilder.ToString();
			creatureObject.transform.parent   = gameObject.transform.FindChild("BlueTeam");
			creatureObject.transform.position = new Vector3(800, 0, 0);
			isFilpYValue = false;
		} else {
			stringBuilder.Append("Red_");
			stringBuilder.Append(TableCreature.GetName(creatureData.creature_data_id));
			creatureObject.name = stringBuilder.ToString();
			creatureObject.transform.parent   = gameObject.transform.FindChild("RedTeam");
			creatureObject.transform.position = new Vector3(-800, 0, 0);
			isFilpYValue = true;
		}
		
		if (GameHandler.gameData.playerTeam == teamSide) {
			creatureObject.tag = "Creature Player";
		} else {
			creatureObject.tag = "Creature Enemy";
		}
		
		CreatureActivation creatureActivation     = creatureObject.AddComponent<CreatureActivation>();
		CreatureGameData   creatureGameData    = creatureObject.AddComponent<CreatureGameData>();
		// Game data is initialized from the whole arena creature record instead of separate id and
		// level values.
		creatureGameData   .InitPvPCreatureGameData( creatureData, tileId, creatureType, formation, teamSide );
		creatureGameData   .baseTileId = tileId;
		
		CreatureAbility   creatureAbility         = creatureObject.AddComponent<CreatureAbility>();
		creatureAbility       .Initialize();
		CreatureSkill      creatureSkill          = creatureObject.AddComponent<CreatureSkill>();
		creatureSkill         .Initialize();
		// There is no big-boss branch here; every PvP creature registers as a normal Creature
		// tile.
		GameHandler.gameData  .SetTileInfo(tileId, TileAttr.Creature, creatureActivation);
		creatureActivation.UpdateAttackDirection(TableCreature.GetAttackDirection(creatureData.creature_data_id), isFilpYValue);
		
		creatureObject.AddComponent< CreatureHealthGauge >();
		//기본 공격 범위 관련 
		CreatureAttackArrow attackArrow = creatureObject.AddComponent<CreatureAttackArrow>();
		attackArrow.Flip(isFilpYValue);
		Transform jumpPosTransform = creatureActivation.GetJumpTransform();
		// As in CreateCreaturePrefab, a missing jump transform returns null after the tile has
		// already been registered.
		if (null == jumpPosTransform) {
			return null;
		}
		CreateEffectRoot(jumpPosTransform);
		//페이드 인 이펙트 쓰기 위해 알파 컬 더함.
		CreatureAlphaControl alphaControl = jumpPosTransform.gameObject.AddComponent<CreatureAlphaControl>();
		//팀의 리스트에 저장 및 전투씬에서 강제 연출 부분.
		if ( isFilpYValue == true ) {
			GameHandler.gameData.redTeamCreatures .Add(creatureActivation);
		} else {
			GameHandler.gameData.blueTeamCreatures.Add(creatureActivation);
		}
		
		// On reconnect, the state comes from the passed arena record itself instead of from
		// StorageArena.
		if ( GameHandler.gameData.isPvPReconnectGame == true )
		{
			creatureGameData.hp             = creatureData.hp;
			creatureSkill   .skillEnergy    = creatureData.skill_energy;
			creatureSkill   .skillStackCount= creatureData.skill_stack_count;
			creatureSkill   .UpdateSkillEnergy();
			
			List<Creature.Buff> buffList = creatureData.buff_list;
			foreach (Creature.Buff buff in buffList) {
				// These three buff types are skipped, and a Revive buff re-enables the ability,
				// the same way as in CreateCreaturePrefab.
				if ( TableCreatureSkill.GetSecondaryType(buff.skill_data_id) == SkillSecondaryType.Pierce ||
				    TableCreatureSkill.GetSecondaryType(buff.skill_data_id) == SkillSecondaryType.RecoveryIncrease ||
				    TableCreatureSkill.GetSecondaryType(buff.skill_data_id) == SkillSecondaryType.HotValue ) {
					continue;
				}
				
				if ( buff.skill_data_id == creatureAbility.GetAbilityIndex(SkillSecondaryType.Revive) ) {
					creatureAbility.SetEnableAbility( SkillSecondaryType.Revive );
				} else {
					BuffSkill buffSkill = SkillHandler.AddBuffSkillValue(creatureActivation, buff.skill_data_id, buff.skill_level);
					buffSkill.durationCount = buff.duration;
				}
			}
			
			// Saved position for the living; reconnect death state otherwise.
			if ( 0 < creatureGameData.hp ) {
				StartCoroutine(GameHandler.direction.ProduceCreatureAppear(creatureActivation, creatureData.position));
			} else {
				creatureActivation.DieForReconnect();
			}
		} else {
			// A fresh PvP battle always plays the appear coroutine toward the spawn tile.
			StartCoroutine( GameHandler.direction.ProduceCreatureAppear(creatureActivation, tileId) );
		}
		return creatureActivation;
	}

	//-------------------------------------------------------------------------
	// check methods
	//-------------------------------------------------------------------------
	/// <summary>
	/// 팀원들이 부활 가능여부 판단
	/// </summary>
	public bool ReviveCheckAllCreature()
	{
		// Every creature in the current team is asked to use Revive; the loop does not stop at the
		// first success, so each creature that can revive does so in the same pass.
		bool result = false;

		List<CreatureActivation> someCreatureList = GameHandler.gameData.GetCurrentTeamList();
		foreach (CreatureActivation someCreature in someCreatureList) {
			if ( true == someCreature.GetCreatureAbility().UseAbility(null, SkillSecondaryType.Revive) ) {
				result = true;
			}
		}
		return result;
	}

	/// <summary>
	/// 팀원들의 HP체크 및 죽은 리스트에 추가
	/// </summary>
	public int CheckCreatureHp()
	{
		// dyingCreatures is rebuilt from scratch on each call, so it only holds creatures found in
		// this pass.
		GameHandler.gameData.dyingCreatures.Clear();
		
		// Both teams are scanned; a creature at exactly zero hp that is not yet in the Die state
		// is collected, and the return value is the count collected.
		int index = 0;
		CreatureActivation tileRed;
		for (index = 0; index < GameHandler.gameData.blueTeamCreatures.Count; ++index) {
			tileRed = GameHandler.gameData.blueTeamCreatures[index];
			if ( tileRed.hp == 0.0f ) {
				if ( tileRed.dieState != DieState.Die ) {
					//HP 0이면 죽은 상태로 만듬 활성화 비활성화를 빠르게 하기 위해.
					GameHandler.gameData.dyingCreatures.Add(tileRed);
				}
			}
		}
		
		for (index = 0; index < GameHandler.gameData.redTeamCreatures.Count; ++index) {
			tileRed = GameHandler.gameData.redTeamCreatures[index];
			if ( tileRed.hp == 0.0f ) {
				if ( tileRed.dieState != DieState.Die ) {
					//HP 0이면 죽은 상태로 만듬 활성화 비활성화를 빠르게 하기 위해.
					GameHandler.gameData.dyingCreatures.Add(tileRed);
				}
			}
		}
		// Callers get how many creatures have just reached zero hp; creatures already in the Die
		// state are not counted again.
		return GameHandler.gameData.dyingCreatures.Count;
	}
	
	/// <summary>
	/// 몬스터를 모두 디스트로이 화 하여 메모리에서 사라지게 한다.
	/// </summary>
	public void DestroyAllCreatures()
	{
		// Each creature is released before its GameObject is destroyed; the lists are cleared only
		// after both loops, since removing items while iterating with foreach would throw.
		foreach(var tempCreature in GameHandler.gameData.blueTeamCreatures)
		{
			tempCreature.Release();
			Destroy(tempCreature.gameObject);
		}
		foreach(var tempCreature in GameHandler.gameData.redTeamCreatures)
		{
			tempCreature.Release();
			Destroy(tempCreature.gameObject);
		}

		GameHandler.gameData.blueTeamCreatures.Clear();
		GameHandler.gameData.redTeamCreatures.Clear();
	}
	
	/// <summary>
	/// 죽은 적군을 적 팀 리스트에서 빼고 디스트로이 한다.
	/// </summary>
	public void DestroyDeadEnemyCreatures()
	{
		// Dead NPCs collected by CheckDeadEnemyCreatures are removed from the enemy team list and
		// destroyed, and then the dead list is emptied so they are not handled twice.
		List<CreatureActivation> tempCreatureList = GameHandler.gameData.GetEnemyTeamList();
		for (int i = 0; i < GameHandler.gameData.deadNpcCreatures.Count; ++i) {
			CreatureActivation tempCreature = GameHandler.gameData.deadNpcCreatures[i];
			tempCreatureList.Remove(tempCreature);
			Destroy(tempCreature.gameObject);
		}
		GameHandler.gameData.deadNpcCreatures.Clear();
	}

	/// <summary>
	/// Returns true when no creature in the opposite team has hp of at least 1 after truncation to
	/// int; for example, hp 0.5 counts as dead. An empty list also gives true.
	/// </summary>
	public bool CheckOppositeTeamsHP()
	{
		bool result = true;
		List<CreatureActivation> oppositeCreatureList = GameHandler.gameData.GetCurrentOppositeTeamList();
		for (int i = 0; i < oppositeCreatureList.Count; ++i) {
			if ( 0 < (int)oppositeCreatureList[i].hp ) {
				result = false;
				break;
			}
		}
		return result;
	}
	
	/// <summary>
	/// 아군 생존 체크(반대, 적군을 죽여야 한다)
	/// </summary>
	public bool CheckDeadPlayerCreatures()
	{
		bool result = true;

		// All players count as dead only if each one has truncated hp of 0 and none still holds a
		// revive ability; an empty list gives true.
		List<CreatureActivation> playerCreatureList = GameHandler.gameData.GetPlayerTeamList();
		for (int i = 0; i < playerCreatureList.Count; ++i) {
			if ( 0 < (int)playerCreatureList[i].hp ) {
				result = false;
				break;
			}
			if ( true == playerCreatureList[i].IsReviveAbility() ) {
				result = false;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// 적군 생존 체크(반대, 아군을 살려야 한다)
	/// </summary>
	public bool CheckDeadEnemyCreatures()
	{
		// An empty enemy list gives true.
		List<CreatureActivation> enemyCreatureList = GameHandler.gameData.GetEnemyTeamList();
		//적 팀이만들어 지지 않았으면 true리턴
		if ( enemyCreatureList.Count == 0 ) {
			return true;
		}

		bool result = true;
		// In the arena both sides are judged the same way as the player: stop at the first living
		// creature or the first one that can revive.
		if ( GameHandler.gameData.regionType == RegionType.BattleField ) {
			for (int i = 0; i < enemyCreatureList.Count; ++i) {
				if ( 0 < (int)enemyCreatureList[i].hp ) {
					result = false;
					break;
				}
				if ( true == enemyCreatureList[i].IsReviveAbility() ) {
					result = false;
					break;
				}
			}
		} else {
			// In dungeons the loop does not stop early, because it also records each dead enemy
			// without revive in deadNpcCreatures for DestroyDeadEnemyCreatures to remove later.
			for (int i = 0; i < enemyCreatureList.Count; ++i) {
				if ( 0 < (int)enemyCreatureList[i].hp ) {
					result = false;
				} else {
					// Enemies already recorded as dead are skipped, so repeated calls never add
					// the same creature twice.
					if ( GameHandler.gameData.deadNpcCreatures.Exists(x => x == enemyCreatureList[i]) == true ) {
						continue;
					}
					//살아나는 캐릭터 체크
					if ( enemyCreatureList[i].IsReviveAbility() == true ) {
						result = false;
					} else {
						GameHandler.gameData.deadNpcCreatures.Add(enemyCreatureList[i]);
					}
				}
			}
		}
		return result;
	}
	
	/// <summary>
	/// 움직일수 있는지 체크
	/// </summary>
	public bool IsCheckMoveableCreatures()
	{
		// Returns true only when no creature in the current team is both in a moveable situation
		// and has at least one moveable tile.
		List<CreatureActivation> currentPlayer = GameHandler.gameData.GetCurrentTeamList();
		//무한루프 방지
		if (currentPlayer.Count == 0) {
			return false;
		}
		
		for (int i = 0; i < currentPlayer.Count; ++i) {
			// The result is true only when no creature is both in a moveable situation and has
			// moveable tiles.
			if (currentPlayer[i].IsMoveableSituation() && currentPlayer[i].FindMoveableTiles() > 0) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// 전 플레이어 강제 사망
	/// </summary>
	public void KillAllPlayer()
	{
		// Only the blue team list is used here, whichever side the player is on.
		foreach ( var tempCreatureActivation in GameHandler.gameData.blueTeamCreatures ) {
			tempCreatureActivation.DecreaseHPForDie();
		}
	}
	
	/// <summary>
	/// Adds the friend commander to the blue team at most once per combat, and only on the player's
	/// turn, when friend data exists and the player side is not already wiped out.
	/// </summary>
	public CreatureActivation CreateFreindCreature()
	{
		if ( GameHandler.gameData.currentTeam != GameHandler.gameData.playerTeam ) {
			return null;
		}
		if ( GSingleton<StorageDungeon>.instance.friendCreature == null ) {
			return null;
		}
		if ( GameHandler.gameData.isFriendJoinCombat == true ) {
			return null;
		}
		if ( CheckDeadPlayerCreatures() == true )  {
			return null;
		}
		int spwanIndex = -1;
		Formation tempFormation = Formation.None;
		// If a blue formation is empty, the friend takes the A-team spawn entry at that
		// formation's index.
		Formation emptyFormation = GameHandler.gameData.GetEmptyFormation(TeamEnum.BlueTeam);
		//영입사령관 채워져 있지 않은 자리가 있다.
		if ( emptyFormation != Formation.None ) {
			int       currentAreaNo = GameHandler.gameData.currentAreaNo;
			int       spawnPointNum = TableArea.GetSpawnPointNo(currentAreaNo);
			List<int> tileIndexList = null;
			// The spawn list is filled only when the player team is blue.
			if ( GameHandler.gameData.playerTeam == TeamEnum.BlueTeam) {
				tileIndexList = TableCreatureSpawnPoint.GetATeamSpawnPointList(spawnPointNum);
			}
			tempFormation = emptyFormation;
			//빈 포지션 지정 해줌 자리 넣어줌.
			for ( int i = 0; i < tileIndexList.Count; ++i ) {
				if ( i == (int)tempFormation ) {
					spwanIndex = tileIndexList[i];
					break;
				}
			}
		} else {
			//채워져 있다. 생성 준비된 팀원중 죽은 사람이 있다면 그사람을 제거 하고 영입 사령관을 넣는다.
			foreach( var tempCreature in GameHandler.gameData.blueTeamCreatures ) {
				if ( tempCreature.isDie == true ) {
					spwanIndex    = tempCreature.tileIndexArray[0];
					tempFormation = tempCreature.formation;
					Destroy( tempCreature.gameObject );
					GameHandler.gameData.blueTeamCreatures.Remove( tempCreature );
					break;
				}
			}
		}
		// No empty formation and no dead creature to replace means there is no slot, so no friend
		// is created.
		if ( spwanIndex == -1 ) {
			return null;
		}
		//생성할 인덱스 자리를 체크 차넨있다면 새로운 자리를 뽑아서 넣어준다.
		if ( GameHandler.dungon.IsEmptyTile(spwanIndex) == false ) {
			spwanIndex = GameHandler.dungon.GetRandomEmptyTile();
			if ( spwanIndex == -1 ) {
				return null;
			}
		}

		CreatureData creatureData = GSingleton<StorageDungeon>.instance.friendCreature;
        if ( creatureData == null ) {
            return null;
        }
		//프리팹 저항 가져옴.
		string resourceName = TableCreature.GetResource(creatureData.tableIndex);
		//각 팀에게 크리쳐를 만들어 줌. 저장소에서 크리쳐폴더에서 crt라는 크리쳐 이름의 파일을 가져온뒤 해당 부모오브젝트에 생성.
		GameObject creatureObject = ResourceLoader.CreatePrefab(Path.GetCreatureFolder(resourceName), resourceName);
		if ( null == creatureObject ) {
			return null;
		}
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		//팀 타입(파랑|레드)에 따라 팀 지정 및 1P/AI로 팀 타입 구분.                                         테이블 인덱스에서 Name
		stringBuilder.Append("Blue_");
		stringBuilder.Append(TableCreature.GetName(creatureData.tableIndex));
		creatureObject.name = stringBuilder.ToString();
		
		//만들어준 오브젝트의 태그가 플레이어인지 적인지 판단하는 부분.
		creatureObject.tag = "Creature Player";
		
		creatureObject.transform.parent   = gameObject.transform.FindChild("BlueTeam");
		//화면밖으로 내보냄. 등장 연출을 위해
		creatureObject.transform.position = new Vector3( 400, 0, 0 );

		CreatureActivation creatureActivation     = creatureObject.AddComponent<CreatureActivation>();
		CreatureGameData   creatureInformation    = creatureObject.AddComponent<CreatureGameData>();
		// The friend is always created as a blue Friend-type creature with its stored level and
		// skill level.
		creatureInformation   .InitCreatureGameData( creatureData.creatureId, creatureData.tableIndex, spwanIndex, creatureData.level,
		                       						 creatureData.skillLevel, CreatureType.Friend, tempFormation, TeamEnum.BlueTeam );
		creatureInformation   .baseTileId = spwanIndex;

		CreatureAbility   creatureAbility         = creatureObject.AddComponent<CreatureAbility>();
		creatureAbility       .Initialize();
		CreatureSkill      creatureSkill          = creatureObject.AddComponent<CreatureSkill>();
		creatureSkill         .Initialize();
		creatureObject.AddComponent< CreatureHealthGauge >();
		//기본 공격 범위 관련 
		CreatureAttackArrow attackArrow = creatureObject.AddComponent<CreatureAttackArrow>();
		Transform jumpPosTransform = creatureActivation.GetJumpTransform();
		if ( null == jumpPosTransform )
		{
			return null;
		}
		CreateEffectRoot(jumpPosTransform);
		//페이드 인 이펙트 쓰기 위해 알파 컬 더함.
		CreatureAlphaControl alphaControl = jumpPosTransform.gameObject.AddComponent<CreatureAlphaControl>();
		// Attack direction and arrow are never flipped here, to match the blue side.
		creatureActivation.UpdateAttackDirection(TableCreature.GetAttackDirection(creatureData.tableIndex), false);
		attackArrow.Flip(false);
		GameHandler.gameData.SetTileInfo(spwanIndex, TileAttr.Creature, creatureActivation);
		//팀의 리스트에 저장 및 전투씬에서 강제 연출 부분.
		GameHandler.gameData.blueTeamCreatures .Add(creatureActivation);
		//블루팀들은 포지션에 따라 정렬해줌.
		GameHandler.gameData.blueTeamCreatures.Sort(
			(creature01, creature02 )=>
			{
				return creature01.formation.CompareTo( creature02.formation );
			}
		);

		// Setting this flag blocks any further friend creation in this combat.
		GameHandler.gameData.isFriendJoinCombat = true;

		StartCoroutine( GameHandler.direction.ProduceCreatureAppear(creatureActivation, spwanIndex) );
		
		//화면에 아이콘 등장
		UI.GetUIChildList<GameObject>(GameHandler.gameMain.friendMarkObject)[4].SetActive(true);
		return creatureActivation;
	}

	/// <summary>
	/// 리로드시 영입사령관 생성
	/// </summary>
	public CreatureActivation CreatePrevCreatureForFreind(CreatureData creatureData, int tileId, Formation formation, TeamEnum teamSide)
	{
		string resourceName = TableCreature.GetResource(creatureData.tableIndex);
		//각 팀에게 크리쳐를 만들어 줌. 저장소에서 크리쳐폴더에서 crt라는 크리쳐 이름의 파일을 가져온뒤 해당 부모오브젝트에 생성.
		GameObject creatureObject = ResourceLoader.CreatePrefab(Path.GetCreatureFolder(resourceName), resourceName);
		if (null == creatureObject) {
			return null;
		}
		
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

		//팀 타입(파랑|레드)에 따라 팀 지정 및 1P/AI로 팀 타입 구분.                                         테이블 인덱스에서 Name
		stringBuilder.Append("Blue_");
		stringBuilder.Append(TableCreature.GetName(creatureData.tableIndex));
		creatureObject.name = stringBuilder.ToString();
		
		//만들어준 오브젝트의 태그가 플레이어인지 적인지 판단하는 부분.
		creatureObject.tag = "Creature Player";

		creatureObject.transform.parent   = gameObject.transform.FindChild("BlueTeam");
		//화면밖으로 내보냄. 등장 연출을 위해
		creatureObject.transform.position = new Vector3( 400, 0, 0 );

		CreatureActivation creatureActivation     = creatureObject.AddComponent<CreatureActivation>();
        CreatureGameData creatureInformation = creatureObject.AddComponent<CreatureGameData>();
        CreatureType creatureType = CreatureType.None;
        if (GameHandler.gameData.processorType == ProcessorType.Test)
        {
            creatureType = CreatureType.TestPlayer;
        }
        else
        {
            creatureType = CreatureType.Player;
        }
        creatureInformation.InitCreatureGameData(creatureData.creatureId, creatureData.tableIndex, tileId, creatureData.level,
                                                 creatureData.skillLevel, creatureType, formation, teamSide);
		creatureInformation   .baseTileId = tileId;
		CreatureAbility   creatureAbility         = creatureObject.AddComponent<CreatureAbility>();
		creatureAbility       .Initialize();
		CreatureSkill      creatureSkill          = creatureObject.AddComponent<CreatureSkill>();
		creatureSkill         .Initialize();
		creatureObject.AddComponent< CreatureHealthGauge >();
		//기본 공격 범위 관련 
		CreatureAttackArrow attackArrow = creatureObject.AddComponent<CreatureAttackArrow>();
		Transform jumpPosTransform = creatureActivation.GetJumpTransform();
		if ( null == jumpPosTransform )
		{
			return null;
		}
		CreateEffectRoot(jumpPosTransform);
		//페이드 인 이펙트 쓰기 위해 알파 컬 더함.
		CreatureAlphaControl alphaControl = jumpPosTransform.gameObject.AddComponent<CreatureAlphaControl>();
		creatureActivation.UpdateAttackDirection(TableCreature.GetAttackDirection(creatureData.tableIndex), false);
		attackArrow.Flip(false);
		// The tile is registered before the creature is moved onto it directly, with no appear
		// coroutine.
		GameHandler.gameData.SetTileInfo(tileId, TileAttr.Creature, creatureActivation);
		//팀의 리스트에 저장 및 전투씬에서 강제 연출 부분.
		GameHandler.gameData.blueTeamCreatures.Add(creatureActivation);
		creatureActivation.Move(tileId, false);
		// All renderers start at alpha 0, so the restored friend is invisible until its alpha is
		// raised again.
		alphaControl.SetAllRenderAlpha(0);

        return creatureActivation;
	}
}

}
