/*
 * Preloads the creature models, combat effects and dungeon backgrounds a battle scene needs, and
 * records, saves and reloads PvP replays. PreLoadResourceHandler decides what to load from
 * SceneChanger.nextScene and from shared singletons: StorageArena troops for PvP, the replay held
 * by ReplayHandler for replays, and StorageDungeon plus a per-account save file or table data for
 * dungeon and tutorial play. ReplayHandler keeps one ReplayData that is filled from a server duel
 * snapshot, given its command list and written to a per-user .replay file, or is reset and
 * refilled from such a file or from bytes. Loading a replay also rewrites StorageDungeon's region,
 * dungeon and area so later dungeon preloads match the replayed duel. ReplayData's LoadData and
 * SaveData define one binary layout and must stay in step field for field.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.IO;
using creatures;
using System.Security.Cryptography;

namespace Creatures
{
	/// <summary>
	/// A MonoBehaviour whose public methods each push a group of assets through ResourceLoader
	/// ahead of use; none of them returns what was loaded, and each reads its inputs from
	/// singletons or tables at the moment it is called.
	/// </summary>
	public class PreLoadResourceHandler : MonoBehaviour
	{
        /// <summary>
        /// Picks the creature resources to load from the scene about to open; a scene other than
        /// PvP, replay, in-game or tutorial loads nothing. Each creature id is turned into a
        /// resource name by TableCreature and loaded from that name's creature folder.
        /// </summary>
        public void PreLoadCreature()
        {
            if (SceneChanger.nextScene == SceneList.InGamePvP)
            {
                // At most four slots per side are scanned, and the break ends the scan early for
                // shorter troops. For example, a troop with ids 105, 0 and 210 loads 105 and 210,
                // skips the zero slot and stops at index 3.
                for (int i = 0; i < 4; i++)
                {
                    // 필드에 설치되어있는 크리쳐만 로드
                    if (i > GSingleton<StorageArena>.instance.playerTroop.Count - 1)
                        break;

                    // 수련이면 리턴
                    if (GSingleton<StorageArena>.instance.playerTroop[i].creature_data_id <= 0)
                        continue;

                    string resourceName = TableCreature.GetResource(GSingleton<StorageArena>.instance.playerTroop[i].creature_data_id);
                    ResourceLoader.LoadResource(Path.GetCreatureFolder(resourceName), resourceName);
                }

                // Same scan for the opposing troop, so both sides of a PvP match are preloaded
                // before the scene opens.
                for (int i = 0; i < 4; i++)
                {
                    // 필드에 설치되어있는 크리쳐만 로드
                    if (i > GSingleton<StorageArena>.instance.enemyTroop.Count - 1)
                        break;
                    
                    // 수련이면 리턴
                    if (GSingleton<StorageArena>.instance.enemyTroop[i].creature_data_id <= 0)
                        continue;

                    string resourceName = TableCreature.GetResource(GSingleton<StorageArena>.instance.enemyTroop[i].creature_data_id);
                    ResourceLoader.LoadResource(Path.GetCreatureFolder(resourceName), resourceName);
                }
            }
            else if (SceneChanger.nextScene == SceneList.InGameReplay)
            {
                // Replay scenes take their creatures from the ReplayData held by ReplayHandler, so
                // a replay must be loaded or initialized before this runs.
                for (int i = 0; i < 4; i++)
                {
                    // 필드에 설치되어있는 크리쳐만 로드
                    if (i > GSingleton<ReplayHandler>.instance.currentReplay._blueCreatres.Count - 1)
                        break;

                    // 수련이면 리턴
                    if (GSingleton<ReplayHandler>.instance.currentReplay._blueCreatres[i].creature_data_id <= 0)
                        continue;

                    string resourceName = TableCreature.GetResource(GSingleton<ReplayHandler>.instance.currentReplay._blueCreatres[i].creature_data_id);
                    ResourceLoader.LoadResource(Path.GetCreatureFolder(resourceName), resourceName);
                }

                // Red side of the replay, scanned with the same four-slot cap and id check as the
                // blue side.
                for (int i = 0; i < 4; i++)
                {
                    // 필드에 설치되어있는 크리쳐만 로드
                    if (i > GSingleton<ReplayHandler>.instance.currentReplay._redCreatures.Count - 1)
                        break;

                    // 수련이면 리턴
                    if (GSingleton<ReplayHandler>.instance.currentReplay._redCreatures[i].creature_data_id <= 0)
                        continue;

                    string resourceName = TableCreature.GetResource(GSingleton<ReplayHandler>.instance.currentReplay._redCreatures[i].creature_data_id);
                    ResourceLoader.LoadResource(Path.GetCreatureFolder(resourceName), resourceName);
                }
            }
            else if (SceneChanger.nextScene == SceneList.InGame || SceneChanger.nextScene == SceneList.Tutorial)
            {
                // With a saved dungeon run, creature ids come from the per-account save file
                // rather than from tables, so a resumed run loads the creatures it actually had.
                if (GSingleton<StorageDungeon>.instance.IsHaveSaveData())
                {
                    // The file name joins the persistent data path with the account email; the
                    // reads below must match the writer of this file exactly, because every field
                    // is consumed in turn.
                    string fileName = string.Format("{0}/{1}_creature.single", Application.persistentDataPath, GSingleton<AccountInfo>.instance.email);
                    FileStream _fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                    if( _fileStream == null )
                        return;
                    BinaryReader _binReader = new BinaryReader(_fileStream);

                    // Every int is read even when its value is unused, only to keep the reader
                    // aligned with the next record. For one creature with 2 enchant entries and 1
                    // entry in the second list, the loop body consumes 11 + 1 + 6 + 1 + 1 = 20
                    // ints, which is 80 bytes.
                    int teamCount = _binReader.ReadInt32();
                    for (int i = 0; i < teamCount; i++)
                    {
                        //plus_bonus_index
                        _binReader.ReadInt32();
                        // Only a positive data id has a model to load; zero or less is skipped,
                        // but its remaining fields are still read so the position stays correct.
                        int creature_data_id = _binReader.ReadInt32();
                        if (creature_data_id > 0)
                        {
                            string resourceName = TableCreature.GetResource(creature_data_id);
                            ResourceLoader.LoadResource(Path.GetCreatureFolder(resourceName), resourceName);
                        }
                        //creature_id
                        _binReader.ReadInt32();
                        //age
                        _binReader.ReadInt32();
                        //current_hp
                        _binReader.ReadInt32();
                        //exp_amount
                        _binReader.ReadInt32();
                        //level
                        _binReader.ReadInt32();
                        //max_hp
                        _binReader.ReadInt32();
                        //position
                        _binReader.ReadInt32();
                        //current_skill_level
                        _binReader.ReadInt32();
                        int plus_level = _binReader.ReadInt32();

                        // Enchant
                        int tempCount = _binReader.ReadInt32();
                        // Each enchant record is three ints, skipped as a group.
                        for (int j = 0; j < tempCount; j++)
                        {
                            _binReader.ReadInt32();
                            _binReader.ReadInt32();
                            _binReader.ReadInt32();

                        }
                        // A second counted list of single ints follows the enchant triples.
                        tempCount = _binReader.ReadInt32();
                        for (int j = 0; j < tempCount; j++)
                        {
                            _binReader.ReadInt32();
                        }
                    }

                    // A second team block follows with the same per-creature layout as the first.
                    teamCount = _binReader.ReadInt32();
                    for (int i = 0; i < teamCount; i++)
                    {
                        //plus_bonus_index
                        _binReader.ReadInt32();
                        int creature_data_id = _binReader.ReadInt32();
                        if (creature_data_id > 0)
                        {
                            string resourceName = TableCreature.GetResource(creature_data_id);
                            ResourceLoader.LoadResource(Path.GetCreatureFolder(resourceName), resourceName);
                        }
                        //creature_id
                        _binReader.ReadInt32();
                        //age
                        _binReader.ReadInt32();
                        //current_hp
                        _binReader.ReadInt32();
                        //exp_amount
                        _binReader.ReadInt32();
                        //level
                        _binReader.ReadInt32();
                        //max_hp
                        _binReader.ReadInt32();
                        //position
                        _binReader.ReadInt32();
                        //current_skill_level
                        _binReader.ReadInt32();
                        int plus_level = _binReader.ReadInt32();

                        // Enchant
                        int tempCount = _binReader.ReadInt32();
                        for (int j = 0; j < tempCount; j++)
                        {
                            _binReader.ReadInt32();
                            _binReader.ReadInt32();
                            _binReader.ReadInt32();
                        }
                        tempCount = _binReader.ReadInt32();
                        for (int j = 0; j < tempCount; j++)
                        {
                            _binReader.ReadInt32();
                        }
                    }

                    // Duo
                    int value = _binReader.ReadInt32();
                    // A flag of 1 means one shorter extra record follows: a bonus index, the data
                    // id, two more ints and an 8-byte skill message code. Any other value means
                    // nothing more is read.
                    if (value == 1)
                    {
                        //plus_bonus_index
                        _binReader.ReadInt32();
                        int creature_data_id = _binReader.ReadInt32();
                        if (creature_data_id > 0)
                        {
                            string resourceName = TableCreature.GetResource(creature_data_id);
                            ResourceLoader.LoadResource(Path.GetCreatureFolder(resourceName), resourceName);
                        }
                        _binReader.ReadInt32();
                        _binReader.ReadInt32();

                        //skill_message_code
                        long skill_message_code = _binReader.ReadInt64();
                    }

                    _binReader.Close();
                    _fileStream.Close();
                }
                else
                {
                    int regionNo = GSingleton<StorageDungeon>.instance.currentRegionNo;
                    RegionType regionType = TableRegion.GetType(GSingleton<StorageDungeon>.instance.currentRegionNo);

                    // The big-boss combat tutorial returns before any creature load, so no enemy,
                    // deck or friend creature is loaded for it.
                    TutorialNo tutorialNo = TableDungeon.GetGameTutorialNo(GSingleton<StorageDungeon>.instance.currentDungeonNo);
                    if (tutorialNo == TutorialNo.CombatBigboss)
                        return;

                    string resourceName = string.Empty;
                    // Only the first area in currentAreaList is used; the list must hold at least
                    // one entry, since indexing an empty array throws.
                    int nAreaNo = GSingleton<StorageDungeon>.instance.currentAreaList.ToArray()[0];

                    // Enemy ids of 0 mark empty entries and are skipped.
                    List<int> creatureList = TableArea.GetEnemyCreatureListInArea(nAreaNo);
                    for (int i = 0; i < creatureList.Count; i++)
                    {
                        if (creatureList[i] == 0)
                            continue;

                        resourceName = TableCreature.GetResource(creatureList[i]);
                        ResourceLoader.LoadResource(Path.GetCreatureFolder(resourceName), resourceName);
                    }

                    FormationDeck formDeck = FormationDeck.current;
                    // Walks Formation values from Leader up to, but not including, 4, asking the
                    // current deck for each slot; empty slots return null and are skipped.
                    for (Formation _formIndex = Formation.Leader; (int)_formIndex < 4; _formIndex++)
                    {
                        CreatureData data = formDeck.GetCreatureData(_formIndex);
                        if (data == null)
                            continue;

                        // Deck and friend creatures carry their table id in tableIndex, the same
                        // kind of id TableCreature.GetResource takes above.
                        resourceName = TableCreature.GetResource(data.tableIndex);
                        ResourceLoader.LoadResource(Path.GetCreatureFolder(resourceName), resourceName);
                    }

                    // 프렌드 크리쳐는 선택되어 들어오므로 로딩
                    if (GSingleton<StorageDungeon>.instance.friendCreature != null)
                    {
                        // A null friendCreature means no friend was chosen for this run, and
                        // nothing extra is loaded.
                        resourceName = TableCreature.GetResource(GSingleton<StorageDungeon>.instance.friendCreature.tableIndex);
                        ResourceLoader.LoadResource(Path.GetCreatureFolder(resourceName), resourceName);
                    }
                }
            }
        }

		/// <summary>
		/// Loads effects shared by every battle: the appear effect, a start banner chosen by region
		/// type, turn banners, eight ability icons, field pickups, damage fonts, skill action
		/// banners and the talk box prefab.
		/// </summary>
		public void PreLoadBaseEffect()
		{
			ResourceLoader.LoadResource("EffectCombat/", "eff_creature_appear_01");

            // Region 0 means no region is set and falls back to ui_game_start_01, the same banner
            // used for region types without one of their own. For example, a Raid region loads
            // ui_raid_start, while an unmatched type loads ui_game_start_01.
            if (GSingleton<StorageDungeon>.instance.currentRegionNo != 0)
            {
                RegionType regionType = TableRegion.GetType(GSingleton<StorageDungeon>.instance.currentRegionNo);
                if (regionType == RegionType.BattleField)
                {
                    ResourceLoader.LoadResource(Path.GetEffectNGUIPath("ui_battle_start"));
                }
                else if (regionType == RegionType.Advent)
                {
                    ResourceLoader.LoadResource(Path.GetEffectNGUIPath("ui_game_start_03"));
                }
                else if (regionType == RegionType.Ruins)
                {
                    ResourceLoader.LoadResource(Path.GetEffectNGUIPath("ui_game_start_02"));
                }
                else if (regionType == RegionType.Raid)
                {
                    ResourceLoader.LoadResource(Path.GetEffectNGUIPath("ui_raid_start"));
                }
                else
                    ResourceLoader.LoadResource(Path.GetEffectNGUIPath("ui_game_start_01"));

            }
            else
                ResourceLoader.LoadResource(Path.GetEffectNGUIPath("ui_game_start_01"));

			// Enemy turn banner; the player turn banner follows.
			ResourceLoader.LoadResource(Path.GetEffectNGUIPath("ui_enemy_turn"));

			// Player Turn Effect
			ResourceLoader.LoadResource(Path.GetEffectNGUIPath("ui_player_turn"));

			// Skill Attribute
			ResourceLoader.LoadResource(Path.GetEffectNGUIPath("ui_icon_ability_01"));
			ResourceLoader.LoadResource(Path.GetEffectNGUIPath("ui_icon_ability_02"));
			ResourceLoader.LoadResource(Path.GetEffectNGUIPath("ui_icon_ability_03"));
			ResourceLoader.LoadResource(Path.GetEffectNGUIPath("ui_icon_ability_04"));
			ResourceLoader.LoadResource(Path.GetEffectNGUIPath("ui_icon_ability_05"));
			ResourceLoader.LoadResource(Path.GetEffectNGUIPath("ui_icon_ability_06"));
			ResourceLoader.LoadResource(Path.GetEffectNGUIPath("ui_icon_ability_07"));
			ResourceLoader.LoadResource(Path.GetEffectNGUIPath("ui_icon_ability_08"));

			// Field pickup objects are loaded by folder plus name, unlike the NGUI effects, which
			// go through Path.GetEffectNGUIPath.
			ResourceLoader.LoadResource("DungeonCommon/", "obj_item_creature_01");
			ResourceLoader.LoadResource("DungeonCommon/", "obj_item_creature_02");
			ResourceLoader.LoadResource("DungeonCommon/", "obj_item_creature_03");
			ResourceLoader.LoadResource("DungeonCommon/", "obj_item_creature_04");
			ResourceLoader.LoadResource("DungeonCommon/", "obj_item_heart_01");

			// Damage Font
			ResourceLoader.LoadResource(Path.GetEffectNGUIPath("ui_damage_font_anim"));
			ResourceLoader.LoadResource(Path.GetEffectNGUIPath("ui_damage_font_anim_test"));
			ResourceLoader.LoadResource(Path.GetEffectNGUIPath("ui_damage_font_combo"));
			ResourceLoader.LoadResource(Path.GetEffectNGUIPath("ui_damage_font_basic"));

			// These two skill action banners are requested again by PreLoadSkillEffect, so calling
			// both methods asks for them twice.
			ResourceLoader.LoadResource(Path.GetEffectNGUIPath("ui_player_skillaction_01"));
			ResourceLoader.LoadResource(Path.GetEffectNGUIPath("ui_enemy_skillaction_01"));

			ResourceLoader.LoadResource("SystemPrefab/", "TalkBox");
		}

		// 스킬 발동시 화면에 나오는 스킬 이름 이펙트, 크리쳐 머리위에 나오는 스킬 이펙트는 리소스의 크기에 따라서 필요할 시점에 Load해야 할 필요가 있음.
		public void PreLoadSkillEffect()
		{			
			// Loads only the three skill action banners, the field one included; per-skill effects
			// are handled by PreLoadFieldSkillEffect.
			ResourceLoader.LoadResource(Path.GetEffectNGUIPath("ui_field_skillaction_01"));
			ResourceLoader.LoadResource(Path.GetEffectNGUIPath("ui_player_skillaction_01"));
			ResourceLoader.LoadResource(Path.GetEffectNGUIPath("ui_enemy_skillaction_01"));
		}

        /// <summary>
        /// For each skill id, loads three effects named by TableCreatureSkill, the cast effect, the
        /// triggered effect and the duration effect, all from EffectCombat/. An empty list loads
        /// nothing and a null list throws on Count. For example, ids 12, -1 and 30 make six load
        /// calls, three for 12 and three for 30.
        /// </summary>
        public void PreLoadFieldSkillEffect(List<int> SkillList)
		{
			// Skill Effect
			string resourceName = string.Empty;
			for (int i = 0; i < SkillList.Count; i++)
			{
				// 액티브 조사 - 몬스터 일반 skill값은 -1이 id됨
				if (SkillList[i] == -1)
					continue;

				// local effectName - 시전시점 이펙트
				resourceName = TableCreatureSkill.GetActiveEffect(SkillList[i]);
				ResourceLoader.LoadResource("EffectCombat/", resourceName);

				// global effectName - 발동시점 이펙트
				resourceName = TableCreatureSkill.GetAfterEffect(SkillList[i]);
				ResourceLoader.LoadResource("EffectCombat/", resourceName);

                //duration effect
                resourceName = TableCreatureSkill.GetDurationEffect(SkillList[i]);
                ResourceLoader.LoadResource("EffectCombat/", resourceName);
			}
		}

        /// <summary>
        /// Loads the background for the current dungeon from the dungeon map folder; -1 means no
        /// dungeon is selected and nothing is loaded. Loading a replay sets this dungeon number
        /// from the replay first.
        /// </summary>
        public void PreLoadDungeonResource()
        {
            if (GSingleton<StorageDungeon>.instance.currentDungeonNo == -1)
                return;

            string resourceName = TableDungeon.GetDungeonBg(GSingleton<StorageDungeon>.instance.currentDungeonNo);
            ResourceLoader.LoadResource(Path.GetDungeonMapFolder(), resourceName);
        }

        /// <summary>
        /// Loads five boss appear effects through single-argument paths that already include the
        /// EffectCombat folder.
        /// </summary>
        public void PreLoadBossAppearEffect()
        {
            ResourceLoader.LoadResource("EffectCombat/eff_boss_fire_01");
            ResourceLoader.LoadResource("EffectCombat/eff_boss_water_01");
            ResourceLoader.LoadResource("EffectCombat/eff_boss_forest_01");
            ResourceLoader.LoadResource("EffectCombat/eff_boss_dark_01");
            ResourceLoader.LoadResource("EffectCombat/eff_boss_action_01");
        }
	}

	/// <summary>
	/// 리플레이 핸들러
	/// </summary>
	public class ReplayHandler : GSingleton<ReplayHandler>
	{
		/// <summary>
		/// Duel id used to name the file SaveReplay writes, so it has to be set through duelId
		/// before saving.
		/// </summary>
		private long _duelId;
		/// <summary>
		/// The single ReplayData this handler reuses; every load resets and refills this same
		/// instance, so a reference returned earlier sees the new contents.
		/// </summary>
		private ReplayData _currentReplay;
		private bool _isReplaying;

		/// <summary>
		/// Creates the replay container up front; later null checks recreate it if it is ever
		/// missing.
		/// </summary>
		public ReplayHandler()
		{
			_currentReplay = new ReplayData(GameDataType.Replay);
		}

		public long duelId
		{
			get { return _duelId; }
			set { _duelId = value; }
		}

		public ReplayData currentReplay
		{
			get { return _currentReplay; }
		}

		public bool isReplaying
		{
			get { return _isReplaying; }
		}

		/// <summary>
		/// Fills the replay from a server duel snapshot, replacing any earlier skills, creatures
		/// and commands; unlike the file loads, it does not touch StorageDungeon.
		/// </summary>
		public void InitReplayData(creatures.Response.DuelSnapshot duelSnapShot)
		{
			if (_currentReplay == null)
				_currentReplay = new ReplayData(GameDataType.Replay);

			_currentReplay.Initialize(duelSnapShot);
		}

		/// <summary>
		/// 리플레이 저장용
		/// </summary>
		public void SaveReplay(List<creatures.Command> commands, ResultState result)
		{
			// SetCommandList appends, so the command list should be empty before this; Initialize
			// and Reset both clear it.
			_currentReplay.SetCommandList(commands);
			// The result enum is stored as its int value, which SaveData writes right after the
			// area index.
			_currentReplay._resultState = (int)result;

			// The name is persistent path, SNS id and duel id formatted with n0, which inserts
			// group separators by the current culture, so 1234567 becomes 1,234,567 where the
			// separator is a comma. The load, existence and raw-read paths build the same string
			// and must stay identical to find this file.
			string path = string.Format("{0}/{1}_{2:n0}.replay", Application.persistentDataPath, GSingleton<AccountInfo>.instance.mySnsID, _duelId);
			_currentReplay.SaveFile(path);
		}

		/// <summary>
		/// 리플레이 불러오기용
		/// </summary>
		public ReplayData LoadReplay(long duelId)
		{
			if( _currentReplay == null )
				_currentReplay = new ReplayData( GameDataType.Replay );

			// Same name pattern as SaveReplay, but with the given duel id rather than _duelId.
			string path = string.Format( "{0}/{1}_{2:n0}.replay", Application.persistentDataPath, GSingleton<AccountInfo>.instance.mySnsID, duelId );
			// Reset clears the lists before loading, because LoadData only appends to them.
			_currentReplay.Reset();

			// On a failed load null is returned and StorageDungeon is left unchanged.
			if( !_currentReplay.LoadFile( path ) )
				return null;

			// Only after a successful load does the dungeon state follow the replay.
			InitReplayData();

			return _currentReplay;
		}

		public ReplayData LoadReplayTest(string replayName)
		{
			if (_currentReplay == null)
				_currentReplay = new ReplayData(GameDataType.Replay);

			// Opens a replay by a bare file name in the persistent data folder, outside the SNS id
			// and duel id naming pattern.
			string path = string.Format("{0}/{1}", Application.persistentDataPath, replayName);
			_currentReplay.Reset();
			_currentReplay.LoadFile(path);

			InitReplayData();	

			return _currentReplay;
		}

		/// <summary>
		/// Parses a replay from a byte array and returns the GameDataError from LoadFile; dungeon
		/// state is updated only when that result is LoadSuccess.
		/// </summary>
		public GameDataError LoadReplay(byte[] replayData)
		{
			GameDataError result = GameDataError.None;

			// The using blocks dispose the reader and stream even when loading throws.
			using( MemoryStream stream = new MemoryStream( replayData ) )
			{
				using (BinaryReader binReader = new BinaryReader(stream))
				{
					_currentReplay.Reset();
					result = _currentReplay.LoadFile( binReader );
					if( result == GameDataError.LoadSuccess )
						InitReplayData();
				}
			}

			return result;
		}

		/// <summary>
		/// Returns true only when the file exists and FileVersion.CheckVersion accepts it, so a
		/// file of another version counts as absent. lastWriteTime is set before the existence
		/// test, so it is assigned even when false is returned.
		/// </summary>
		public bool IsExistReplayFile(long duelId, out DateTime lastWriteTime)
		{
			// 저장되어 있는 스테이지 리플레이 유무 판단
			string path = string.Format("{0}/{1}_{2:n0}.replay", Application.persistentDataPath, GSingleton<AccountInfo>.instance.mySnsID, duelId);

			lastWriteTime = System.IO.File.GetLastWriteTime(path);

			FileInfo fileInfo = new FileInfo(path);
			if (fileInfo.Exists)
			{
				// 저장되어 있는 파일의 버전이 일치하는지 유무 판단
				return FileVersion.CheckVersion(path);
			}
			return false;
		}

		/// <summary>
		/// Returns the whole replay file named by the duel id as bytes, or null when the file is
		/// missing.
		/// </summary>
		public byte[] GetReplayData(long duelId)
		{
			string path = string.Format("{0}/{1}_{2:n0}.replay", Application.persistentDataPath, GSingleton<AccountInfo>.instance.mySnsID, duelId);

			FileInfo fileInfo = new FileInfo(path);
			if (fileInfo.Exists == false)
				return null;


			using (FileStream stream = new FileStream( path, FileMode.Open, FileAccess.Read ))
			{
				if (stream == null)
					return null;

				BinaryReader binReader = new BinaryReader(stream);
				// Reads exactly the length FileInfo reported for the file.
				return binReader.ReadBytes((int)fileInfo.Length);
			}
		}

		/// <summary>
		/// Points StorageDungeon at the replayed duel: the PvP default region from TableInitData
		/// with argument 1, the replay's dungeon and a one-entry area list, so
		/// PreLoadDungeonResource and other readers of StorageDungeon see the replayed map.
		/// </summary>
		private void InitReplayData()
		{
			// 던전 초기화
			GSingleton<StorageDungeon>.instance.currentRegionNo = TableInitData.GetPvpDefaultRegionNo(1);
			GSingleton<StorageDungeon>.instance.currentDungeonNo = _currentReplay._dungeonIndex;
			// Clearing before adding leaves exactly one area, the replay's.
			GSingleton<StorageDungeon>.instance.currentAreaList.Clear();
			GSingleton<StorageDungeon>.instance.currentAreaList.Add(_currentReplay._areaIndex);
		}

		// 리플레이 파일 전체 삭제
		public static void DeleteAllReplay()
		{
			// Deletes every .replay file directly in the persistent data folder; subfolders are
			// not searched.
			DirectoryInfo di = new DirectoryInfo(Application.persistentDataPath);
			FileInfo[] files = di.GetFiles("*.replay", SearchOption.TopDirectoryOnly);

			for (int i = 0; i < files.Length; i++)
			{
				// A file whose attributes equal ReadOnly is set to Normal first, because deleting
				// a read-only file throws.
				if (files[i].Attributes == FileAttributes.ReadOnly)
				{
					files[i].Attributes = FileAttributes.Normal;
				}

				files[i].Delete();
			}
		}

	}

	/// <summary>
	/// 리플레이 세이브 파일
	/// </summary>
    [Serializable]
	public class ReplayData : GAMEDATA_FILE
	{
		/// <summary>
		/// True when the local user is the dueler at the BlueTeam index; set by Initialize or read
		/// from file.
		/// </summary>
		public bool _isBlueTeam;
		/// <summary>
		/// Seed taken from the duel snapshot and kept through save and load.
		/// </summary>
		public ulong _randomSeed;
		/// <summary>
		/// -1 until a snapshot or file sets it; Reset returns it to -1, and the same holds for
		/// _areaIndex.
		/// </summary>
		public int _dungeonIndex = -1;
		public int _areaIndex = -1;
		public List<int> _fieldSkills;
		public List<creatures.Creature> _blueCreatres;
		public List<creatures.Creature> _redCreatures;
		public List<creatures.Command> _commands;
		
		/// <summary>
		/// Stays -1 until SaveReplay stores the result or a file is loaded; Reset does not change
		/// it.
		/// </summary>
		public int _resultState = -1;

		/// <summary>
		/// Creates the four lists once; Reset and Initialize clear them instead of replacing them.
		/// </summary>
		public ReplayData(GameDataType dataType)
			: base(dataType)
		{
			_fieldSkills = new List<int>();
			_blueCreatres = new List<creatures.Creature>();
			_redCreatures = new List<creatures.Creature>();
			_commands = new List<creatures.Command>();
		}

		/// <summary>
		/// Clears state before a load, since LoadData appends to the lists instead of replacing
		/// them.
		/// </summary>
		public void Reset()
		{
			_isBlueTeam = false;
			_randomSeed = 0;
			_dungeonIndex = -1;
			_areaIndex = -1;
			_fieldSkills.Clear();
			_blueCreatres.Clear();
			_redCreatures.Clear();
			_commands.Clear();
		}

		/// <summary>
		/// Replaces skills and creatures from the snapshot and empties the command list, which
		/// SaveReplay later fills.
		/// </summary>
		public void Initialize(creatures.Response.DuelSnapshot duelSnapShot)
		{
			_fieldSkills.Clear();
			_blueCreatres.Clear();
			_redCreatures.Clear();
			_commands.Clear();

			_randomSeed = duelSnapShot.random_seed;
			_dungeonIndex = duelSnapShot.dungeon_data_id;
			_areaIndex = duelSnapShot.area_data_id;

			// The dueler list is indexed by TeamEnum cast to int, so the BlueTeam and RedTeam
			// values double as positions in it.
			if (GSingleton<StorageUser>.instance.userId == duelSnapShot.dueler[(int)TeamEnum.BlueTeam].user_id)
				_isBlueTeam = true;
			else
				_isBlueTeam = false;

			foreach (var skill in duelSnapShot.skill_table)
			{
				_fieldSkills.Add(skill);
			}

			SetCreatureData(TeamEnum.BlueTeam, duelSnapShot.dueler[(int)TeamEnum.BlueTeam].troop);
			SetCreatureData(TeamEnum.RedTeam, duelSnapShot.dueler[(int)TeamEnum.RedTeam].troop);
		}

		public void SetCommandList(List<creatures.Command> commands)
		{
			foreach (var command in commands)
			{
				_commands.Add(command);				
			}
		}

		/// <summary>
		/// Copies each snapshot creature into a new Creature field by field, with a new buff list
		/// holding the snapshot's buff entries; any side other than BlueTeam goes into the red
		/// list.
		/// </summary>
		private void SetCreatureData(TeamEnum teamSide, List<creatures.Creature> creatures)
		{
			List<creatures.Creature> monsterList = null;
			switch (teamSide)
			{
				case TeamEnum.BlueTeam:	monsterList = _blueCreatres;	break;
				default:	monsterList = _redCreatures;	break;
			}

			foreach (var monster in creatures)
			{
				creatures.Creature worldCreature = new creatures.Creature();
				// The new list is created only when the constructor left buff_list null.
				if (worldCreature.buff_list == null)
					worldCreature.buff_list = new List<creatures.Creature.Buff>();
				foreach (var buff in monster.buff_list)
				{
					worldCreature.buff_list.Add(buff);
				}

				worldCreature.creature_id = monster.creature_id;
				worldCreature.creature_data_id = monster.creature_data_id;
				worldCreature.exp = monster.exp;
				worldCreature.hp = monster.hp;
				worldCreature.level = monster.level;
				worldCreature.position = monster.position;
				worldCreature.skill_energy = monster.skill_energy;
				worldCreature.skill_stack_count = monster.skill_stack_count;
				worldCreature.skill_level = monster.skill_level;

                worldCreature.plus_bonus_rate = monster.plus_bonus_rate;
                worldCreature.plus_level = monster.plus_level;

                monsterList.Add(worldCreature);
			}
		}

		/// <summary>
		/// Reads the layout SaveData writes, in the same order: a 21-byte header of a 1-byte bool,
		/// an 8-byte seed and three 4-byte ints, then counted lists of field skills, blue
		/// creatures, red creatures and commands. It returns true once everything is read; a stream
		/// that ends early makes BinaryReader throw rather than return false.
		/// </summary>
		protected override bool LoadData(BinaryReader binReader)
		{
			_isBlueTeam = binReader.ReadBoolean();
			_randomSeed = binReader.ReadUInt64();
			_dungeonIndex = binReader.ReadInt32();
			_areaIndex = binReader.ReadInt32();
			_resultState = binReader.ReadInt32();

			// Skill
			{
				int nSkillCount = 0;
				nSkillCount = binReader.ReadInt32();
				for (int i = 0; i < nSkillCount; i++)
				{
					int nSkill = binReader.ReadInt32();
					_fieldSkills.Add(nSkill);
				}
			}

			// Blue Creatures
			{
				int buffListCount = 0;
				int nCreatureCount = 0;
                nCreatureCount = binReader.ReadInt32();
				for (int i = 0; i < nCreatureCount; i++)
				{
					creatures.Creature worldCreature = new creatures.Creature();
					if (worldCreature.buff_list == null)
						worldCreature.buff_list = new List<creatures.Creature.Buff>();
					// Each creature record starts with its buff count and duration plus skill id
					// pairs, then eleven ints from creature_id to plus_level.
					buffListCount = binReader.ReadInt32();
					for (int j = 0; j < buffListCount; j++)
					{
						creatures.Creature.Buff buffData = new creatures.Creature.Buff();
						buffData.duration = binReader.ReadInt32();
						buffData.skill_data_id = binReader.ReadInt32();
						worldCreature.buff_list.Add(buffData);
					}
					worldCreature.creature_id = binReader.ReadInt32();
					worldCreature.creature_data_id = binReader.ReadInt32();
					worldCreature.exp = binReader.ReadInt32();
					worldCreature.hp = binReader.ReadInt32();
					worldCreature.level = binReader.ReadInt32();
					worldCreature.position = binReader.ReadInt32();
					worldCreature.skill_energy = binReader.ReadInt32();
					worldCreature.skill_stack_count = binReader.ReadInt32();
					worldCreature.skill_level = binReader.ReadInt32();
                    worldCreature.plus_bonus_rate = binReader.ReadInt32();
                    worldCreature.plus_level = binReader.ReadInt32();

					_blueCreatres.Add(worldCreature);
				}
			}

			// Red Creatures
			{
				int buffListCount = 0;
				int nCreatureCount = 0;
                nCreatureCount = binReader.ReadInt32();
				// Red creatures use the same record layout as blue.
				for (int i = 0; i < nCreatureCount; i++)
				{
					creatures.Creature worldCreature = new creatures.Creature();
					if (worldCreature.buff_list == null)
						worldCreature.buff_list = new List<creatures.Creature.Buff>();

					buffListCount = binReader.ReadInt32();
					for (int j = 0; j < buffListCount; j++)
					{
						creatures.Creature.Buff buffData = new creatures.Creature.Buff();
						buffData.duration = binReader.ReadInt32();
						buffData.skill_data_id = binReader.ReadInt32();
						worldCreature.buff_list.Add(buffData);
					}
					worldCreature.creature_id = binReader.ReadInt32();
					worldCreature.creature_data_id = binReader.ReadInt32();
					worldCreature.exp = binReader.ReadInt32();
					worldCreature.hp = binReader.ReadInt32();
					worldCreature.level = binReader.ReadInt32();
					worldCreature.position = binReader.ReadInt32();
					worldCreature.skill_energy = binReader.ReadInt32();
					worldCreature.skill_stack_count = binReader.ReadInt32();
					worldCreature.skill_level = binReader.ReadInt32();
                    worldCreature.plus_bonus_rate = binReader.ReadInt32();
                    worldCreature.plus_level = binReader.ReadInt32();

					_redCreatures.Add(worldCreature);
				}
			}

			// Command
			{	
				int nCommandCount = 0;
                nCommandCount = binReader.ReadInt32();
				for (int i = 0; i < nCommandCount; i++)
				{
					// Each command is three ints: target creature, target position and the command
					// type stored as its int value.
					creatures.Command command = new Command();
					command.target_creature = binReader.ReadInt32();
					command.target_pos = binReader.ReadInt32();
					command.type = (creatures.Command.CommandType)binReader.ReadInt32();
					_commands.Add(command);
				}
			}

			return true;
		}

		/// <summary>
		/// Writes the header, then each list as a count followed by its entries; any field added
		/// here needs a read at the same place in LoadData, or every later value is misread.
		/// </summary>
		protected override void SaveData(BinaryWriter binWriter)
		{
			int nCount0 = 0;
			int nCount1 = 0;

			binWriter.Write(_isBlueTeam);
			binWriter.Write(_randomSeed);
			binWriter.Write(_dungeonIndex);
			binWriter.Write(_areaIndex);
			binWriter.Write(_resultState);

			binWriter.Write(_fieldSkills.Count);
			for (nCount0 = 0; nCount0 < _fieldSkills.Count; nCount0++)
			{
				binWriter.Write(_fieldSkills[nCount0]);
			}

			binWriter.Write(_blueCreatres.Count);
			for (nCount0 = 0; nCount0 < _blueCreatres.Count; nCount0++)
			{
				// Buff entries come first in each creature record, matching the order LoadData
				// expects.
				binWriter.Write(_blueCreatres[nCount0].buff_list.Count);
				for (nCount1 = 0; nCount1 < _blueCreatres[nCount0].buff_list.Count; nCount1++)
				{
					binWriter.Write(_blueCreatres[nCount0].buff_list[nCount1].duration);
					binWriter.Write(_blueCreatres[nCount0].buff_list[nCount1].skill_data_id);
				}
				binWriter.Write(_blueCreatres[nCount0].creature_id);
				binWriter.Write(_blueCreatres[nCount0].creature_data_id);
				binWriter.Write(_blueCreatres[nCount0].exp);
				binWriter.Write(_blueCreatres[nCount0].hp);
				binWriter.Write(_blueCreatres[nCount0].level);
				binWriter.Write(_blueCreatres[nCount0].position);
				binWriter.Write(_blueCreatres[nCount0].skill_energy);
				binWriter.Write(_blueCreatres[nCount0].skill_stack_count);
				binWriter.Write(_blueCreatres[nCount0].skill_level);
                binWriter.Write(_blueCreatres[nCount0].plus_bonus_rate);
                binWriter.Write(_blueCreatres[nCount0].plus_level);
			}

			binWriter.Write(_redCreatures.Count);
			for (nCount0 = 0; nCount0 < _redCreatures.Count; nCount0++)
			{
				binWriter.Write(_redCreatures[nCount0].buff_list.Count);
				for (nCount1 = 0; nCount1 < _redCreatures[nCount0].buff_list.Count; nCount1++)
				{
					binWriter.Write(_redCreatures[nCount0].buff_list[nCount1].duration);
					binWriter.Write(_redCreatures[nCount0].buff_list[nCount1].skill_data_id);
				}
				binWriter.Write(_redCreatures[nCount0].creature_id);
				binWriter.Write(_redCreatures[nCount0].creature_data_id);
				binWriter.Write(_redCreatures[nCount0].exp);
				binWriter.Write(_redCreatures[nCount0].hp);
				binWriter.Write(_redCreatures[nCount0].level);
				binWriter.Write(_redCreatures[nCount0].position);
				binWriter.Write(_redCreatures[nCount0].skill_energy);
				binWriter.Write(_redCreatures[nCount0].skill_stack_count);
				binWriter.Write(_redCreatures[nCount0].skill_level);
                binWriter.Write(_redCreatures[nCount0].plus_bonus_rate);
                binWriter.Write(_redCreatures[nCount0].plus_level);
			}

			binWriter.Write(_commands.Count);
			for (nCount0 = 0; nCount0 < _commands.Count; nCount0++)
			{
				binWriter.Write(_commands[nCount0].target_creature);
				binWriter.Write(_commands[nCount0].target_pos);
				// The command type enum is written as an int, which LoadData casts back to the
				// enum.
				binWriter.Write((int)_commands[nCount0].type);
			}
		}
	}

}
