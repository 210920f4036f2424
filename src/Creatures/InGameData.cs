/*
 * Keeps the state of one battle: the blue and red team lists, the tile grid, progress through the
 * dungeon's areas, turn and combat flags, rewards, and a seeded random generator. Awake creates
 * the generator, and Initialize then sets up the battle. Initialize first reads the region,
 * dungeon and area list from StorageDungeon. If a save file exists, it loads that file and stops
 * there. Otherwise it sets the player, enemy and current team for a PvP, replay or single game,
 * and seeds the generator for PvP and replay. The other methods look up creatures and tiles in
 * these lists. The save methods pass data through GameProcessData and CreatureProcessData, but
 * only for the InGame processor type outside Raid regions.
 */
using UnityEngine;
using System.Collections.Generic;

using System;

using NorreNor;

namespace Creatures
{
    /// <summary>
    /// A MonoBehaviour, so Unity calls its Awake and OnDestroy. Several methods reach shared state
    /// through GameHandler.gameData instead of this instance's own fields.
    /// </summary>
    public class InGameData : MonoBehaviour
    {
        private InGameProcessor _inGameProcessor;
        private ProcessorType _processorType;

        private GameProcessData _gameProcessData = new GameProcessData();
        private CreatureProcessData _creatureProcessData = new CreatureProcessData();

        public int _currentRegionNo = 200000001;
        /// <summary>
        /// Used by areaCount and by the field skill mark colour. InitDefaultData replaces it with
        /// StorageDungeon's current dungeon when no save file is present.
        /// </summary>
        public int _currentDungeonNo = 201000001;

        /// <summary>
        /// Stays -1 until InitDefaultData copies the region number from StorageDungeon.
        /// </summary>
        private int _regionId = -1;
        private RegionType _regionType;

        /// <summary>
        /// Array of area numbers, indexed by _currentAreaOrder. While it is null, currentAreaNo
        /// returns -1 and GetAreaType returns AreaType.None.
        /// </summary>
        private int[] _areaList;
        private int _currentAreaOrder = 0;

        /// <summary>
        /// Set in the Inspector. When the Test processor type runs and InitUserData("Topping")
        /// returns false, this list goes to CreateTestPosessionCreatures. If the list is empty,
        /// that method fills it in place with four default ids.
        /// </summary>
        [SerializeField] private List<int> _testPlayerCreatureIds = new List<int>() { };
        [SerializeField] private List<int> _testEnemyCreatureIds = new List<int>() { };

        int _acquireGold;
        int _acquireExp;

        private int _npcCreateOrder;

        private bool _isPlayerAIMode;
        private bool _isEnemyAIMode;

        private bool _isContinuGameByAllDie;
        private bool _isContinuGameBySaveFile;

        private bool _isFriendJoinCombat;
        private bool _isPvPReconnectGame;

        private bool _isReceiveResult;
        private bool _isHappenCombat;

        private bool _isCastingSkill;

        private bool _isSendGiveUp;

        private float _spacing;

        /// <summary>
        /// Created in Awake, so Awake must run before Initialize, because the PvP and replay setup
        /// seeds it. GetRandomByServer draws from it, and InitPvPDataReconnect fast-forwards it to
        /// the server's draw count.
        /// </summary>
        private NorreNor.Random _serverRandom = null;
        /// <summary>
        /// Taken from StorageArena.syncSerialCount when a PvP battle is resumed.
        /// </summary>
        private int _syncCount = 0;

        private int _acquireCp;
        private int _acquireLadderScore;

        private int _currentLeagueId;

        private int _vipContinueCount;

        private bool _isOriginMultiTouchEnabled;

        protected bool _isReadyToStartGame;

        public bool isReadyToStartGame { get { return _isReadyToStartGame; } set { _isReadyToStartGame = value; } }

        private List<CreatureActivation> _blueTeamCreatures = new List<CreatureActivation>();
        private List<CreatureActivation> _redTeamCreatures = new List<CreatureActivation>();

        private List<CreatureActivation> _deadNpcCreatures = new List<CreatureActivation>();

        private List<CreatureActivation> _dyingCreatures = new List<CreatureActivation>();   // 사망 대기 크리처들

        /// <summary>
        /// Tiles keyed by tile id. ReleaseAllTileInfo assumes the ids run from 0 to
        /// GetTileCount()-1. GetBigBossTilePos treats the ids as rows of _tileXCount tiles each.
        /// </summary>
        private Dictionary<int, Tile> _tileInfos = new Dictionary<int, Tile>();

        private List<int> _acquireDropCreatures = new List<int>();

        private List<TileObject> _tileObjects = new List<TileObject>();
        private List<TileObjectData> _dungeonObjectSaveDataList = new List<TileObjectData>();

        BossPattern _bossPattern = new BossPattern();

        /// <summary>
        /// The default grid is 4 by 4, so GetTileCount gives 16 and ReleaseAllTileInfo visits ids 0
        /// to 15.
        /// </summary>
        public int _tileXCount = 4;
        public int _tileYCount = 4;

        private float _tileWidth = 120f;
        private float _tileHeight = 120f;

        private float _speed = 1f;

        /// <summary>
        /// Shared result buffers. GetMoveableCreatureList and GetAliveCreatureList clear and refill
        /// them on every call, so a list returned earlier changes under its caller.
        /// </summary>
        private List<CreatureActivation> _moveableCreatures = new List<CreatureActivation>();
        private List<CreatureActivation> _aliveCreatures = new List<CreatureActivation>();

        /// <summary>
        /// All three teams stay None until Initialize runs the PvP, replay or single-game setup.
        /// </summary>
        private TeamEnum _currentTeam = TeamEnum.None;
        private TeamEnum _playerTeam = TeamEnum.None;
        private TeamEnum _enemyTeam = TeamEnum.None;

        /// <summary>
        /// SaveGameData does nothing while this is CombatState.Result.
        /// </summary>
        private CombatState _combatState = CombatState.None;
        private CombatState _combatStatePrev = CombatState.None;

        private ResultState _resultState = ResultState.None;

        private int _fieldSkillLevel = 1;

        private List<string> _storyDialogList = new List<string>();

        public int npcCreateOrder
        {
            get { return _npcCreateOrder; }

            set { _npcCreateOrder = value; }

        }

        public InGameProcessor inGameProcessor
        {
            get { return _inGameProcessor; }

            set { _inGameProcessor =  value; }
        }

        public ProcessorType processorType
        {
            get { return _processorType; }

            set { _processorType = value; }
        }

        public GameProcessData gameProcessData { get { return _gameProcessData; } }

        public CreatureProcessData creatureProcessData { get { return _creatureProcessData; } }

        public bool isPlayerAIMode { get { return _isPlayerAIMode; } set { _isPlayerAIMode = value; } }
        public bool isEnemyAIMode { get { return _isEnemyAIMode; } set { _isEnemyAIMode = value; } }

        public bool isContinueGameByAllDie { get { return _isContinuGameByAllDie; } set { _isContinuGameByAllDie = value; } }
        public bool isContinuGameBySaveFile { get { return _isContinuGameBySaveFile; } set { _isContinuGameBySaveFile = value; } }

        public bool isFriendJoinCombat { get { return _isFriendJoinCombat; } set { _isFriendJoinCombat = value; } }

        public bool isPvPReconnectGame { get { return _isPvPReconnectGame; } set { _isPvPReconnectGame = value; } }

        public bool isPReceiveResult { get { return _isReceiveResult; } set { _isReceiveResult = value; } }

        public bool isHappenCombat { get { return _isHappenCombat; } set { _isHappenCombat = value; } }

        public bool isCastingSkill { get { return _isCastingSkill; } set { _isCastingSkill = value; } }

        public bool isSendGiveUp { get { return _isSendGiveUp; } set { _isSendGiveUp = value; } }

        public float speed { get { return _speed;} set { _speed = value; } }

        public int regionId { get { return _regionId; } set { _regionId = value; } }
        public RegionType regionType { get { return _regionType; } set { _regionType = value; } }

        /// <summary>
        /// Looked up in TableDungeon on every read, using _currentDungeonNo.
        /// </summary>
        public int areaCount { get { return TableDungeon.GetAreaCount(_currentDungeonNo); } }

        /// <summary>
        /// _currentAreaOrder must be inside _areaList's bounds whenever the array is set. Only null
        /// is checked here.
        /// </summary>
        public int currentAreaNo { get { if (_areaList == null) return -1; else return _areaList[_currentAreaOrder]; } }

        /// <summary>
        /// Returns -1 once _currentAreaOrder reaches the table's area count. With 3 areas, orders 0
        /// to 2 read _areaList and order 3 yields -1.
        /// </summary>
        public int nextAreaNo { get { return (_currentAreaOrder < areaCount) ? _areaList[_currentAreaOrder] : -1; } }     
        /// <summary>
        /// True when the current order equals the area order recorded in the loaded process data.
        /// </summary>
        public bool isLoadedArea { get { return (_currentAreaOrder == _gameProcessData._loadedAreaOrderSave) ? true : false; } }

        public int[] areaList { get { return _areaList; } set { _areaList = value; } }
        public NorreNor.Random serverRandom { get { return _serverRandom; } }
        public int syncCount { get { return _syncCount; } set { _syncCount = value; } }

        public List<int> testPlayerCreatureIds { get { return _testPlayerCreatureIds; } set { _testPlayerCreatureIds = value; } }
        public List<int> testEnemyCreatureIds { get { return _testEnemyCreatureIds; } set { _testEnemyCreatureIds = value; } }

        public List<CreatureActivation> blueTeamCreatures { get { return _blueTeamCreatures; } }
        public List<CreatureActivation> redTeamCreatures { get { return _redTeamCreatures; } }

        public List<CreatureActivation> deadNpcCreatures { get { return _deadNpcCreatures; } }

        public List<CreatureActivation> dyingCreatures { get { return _dyingCreatures; } }

        public Dictionary<int, Tile> tileInfos { get { return _tileInfos; } }

        public List<TileObject> dungeonObjectList { get { return _tileObjects; } }
        /// <summary>
        /// Returns the list owned by _gameProcessData, so it holds whatever that object's Load or
        /// Update last put there.
        /// </summary>
        public List<TileObjectData> dungeonObjectSaveDataList { get { return _gameProcessData._dungeonObjectSaveDataList; } }

        public int tileXCount { get { return _tileXCount; } set { _tileXCount = value; } }
        public int tileYCount { get { return _tileYCount; } set { _tileYCount = value; } }

        public float tileWidth { get { return _tileWidth; } set { _tileWidth = value; } }
        public float tileHeight { get { return _tileHeight; } set { _tileHeight = value; } }

        public float spacing { get { return _spacing; } set { _spacing = value; } }

        public TeamEnum currentTeam { get { return _currentTeam; } set { _currentTeam = value; } }
        public TeamEnum playerTeam { get { return _playerTeam; } set { _playerTeam = value; } }
        public TeamEnum enemyTeam { get { return _enemyTeam; } set { _enemyTeam = value; } }

        public CombatState combatState { get { return _combatState; } set { _combatState = value; } }
        public CombatState combatStatePrev { get { return _combatStatePrev; } set { _combatStatePrev = value; } }
        
        public ResultState resultState { get { return _resultState; } set { _resultState = value; } }

        public BossPattern bossPattern { get { return _bossPattern; } }

        public int currentAreaOrder { get { return _currentAreaOrder; } set { _currentAreaOrder = value; } }
        public int acquireGold { get { return _acquireGold; } set { _acquireGold = value; } }
        public int acquireExp { get { return _acquireExp; } set { _acquireExp = value; } }

        public int acquireCp { get { return _acquireCp; } set { _acquireCp = value; } }
        public int ladderScore { get { return _acquireLadderScore; } set { _acquireLadderScore = value; } }


        public int currentLeagueId { get { return _currentLeagueId; } set { _currentLeagueId = value; } }

        public int vipContinueCount { get { return _vipContinueCount; } set { _vipContinueCount = value; } }
        public int fieldSkillLevel { get { return _fieldSkillLevel; } set { _fieldSkillLevel = value; } }

        public List<int> acquireDropCreatures { get { return _acquireDropCreatures; } }

        public List<CreatureSaveData> continueEnemyDataList { get { return _creatureProcessData._saveEnemyDataList; } }
        public List<CreatureSaveData> continuePlayerDataList { get { return _creatureProcessData._savePlayerDataList; } }

        public bool isFirstArea { get { return (_currentAreaOrder == 0) ? true : false; } }

        /// <summary>
        /// With 3 areas, order 2 counts as the last area. With 0 areas, order 0 also counts as
        /// last, because 0 &gt;= -1.
        /// </summary>
        public bool isLastArea { get { return (_currentAreaOrder >= areaCount-1) ? true : false; } }

        public bool isOriginMultiTouchEnabled { get { return _isOriginMultiTouchEnabled; } 
            set { _isOriginMultiTouchEnabled = value; } }

        public List<string> storyDialogList { get { return _storyDialogList; } }

        public bool isNeedToSaveScenario { get { return _isNeedToSaveScenario; } set { _isNeedToSaveScenario = value; } }
        private bool _isNeedToSaveScenario;

        /// <summary>
        /// Destroy gets the CreatureActivation components, so Unity removes those components and
        /// leaves their GameObjects in place. Dead NPCs and tiles are only removed from their
        /// collections.
        /// </summary>
        void OnDestroy()
        {
            _testPlayerCreatureIds.Clear();

            for (int i = 0; i < _redTeamCreatures.Count; i++)
            {
                Destroy(_redTeamCreatures[i]);
            }
            _redTeamCreatures.Clear();

            for (int i = 0; i < _blueTeamCreatures.Count; i++)
            {
                Destroy(_blueTeamCreatures[i]);
            }
            _blueTeamCreatures.Clear();

            _deadNpcCreatures.Clear();
            _tileInfos.Clear();
        }

        void Awake()
        {
            _serverRandom = new NorreNor.Random();
        }

        /// <summary>
        /// Returns false when a save file exists: InitDefaultData has then loaded it, and the team
        /// setup and seeding below are skipped. Otherwise it sets up by processor type. PvP and
        /// replay have their own setup, and every other type, Test included, goes to the
        /// single-game path.
        /// </summary>
        public bool Initialize()
        {
            if (InitDefaultData() == false)
                return false;

            if (_processorType == ProcessorType.InGamePvP)
            {
                InitPvPData();
            }
            else if (_processorType == ProcessorType.InGameReplay)
            {
                InitReplayData();
            }
            else
            {
                InitSingleGameData();
            }

            return true;
        }

        private bool InitDefaultData()
        {
            // Set before the save-file check, so the VIP continue count is filled on both paths.
            _vipContinueCount = TableVipBenefit.GetVipContinueCount(GSingleton<StorageUser>.instance.vipLevel);

            // 저장된 파일이 있으면 로딩.
            if (GSingleton<StorageDungeon>.instance.IsHaveSaveData() == true)
            {
                // Loading the save takes the place of the default setup. The false return tells
                // Initialize to skip the team setup and seeding.
                LoadGameData();
                return false;
            }

            _regionId = GSingleton<StorageDungeon>.instance.currentRegionNo;
            _regionType = TableRegion.GetType(GSingleton<StorageDungeon>.instance.currentRegionNo);
            _currentDungeonNo = GSingleton<StorageDungeon>.instance.currentDungeonNo;
            _areaList = GSingleton<StorageDungeon>.instance.currentAreaList.ToArray();

            // The field skill mark colour follows the elemental type of the current dungeon in
            // TableDungeon.
            GameHandler.direction.fieldSkillMarkColor = UIColor.GetUIColor(TableDungeon.GetElemental(_currentDungeonNo));

            return true;
        }

        /// <summary>
        /// The player and enemy team come from StorageArena.isBlueTeam. The generator is seeded
        /// with the arena's seed, so GetRandomByServer then follows that seed. When the duel is
        /// already in BATTLE state, the reconnect flag is set and the current team is taken from
        /// the snapshot. Otherwise _currentTeam keeps its value, which is None on a new instance.
        /// </summary>
        private void InitPvPData()
        {
            StorageArena arenaStorage = GSingleton<StorageArena>.instance;
            if (arenaStorage.isBlueTeam == true)
            {
                _playerTeam = TeamEnum.BlueTeam;
                _enemyTeam = TeamEnum.RedTeam;
            }
            else
            {
                _playerTeam = TeamEnum.RedTeam;
                _enemyTeam = TeamEnum.BlueTeam;
            }

            _serverRandom.SetSeed(arenaStorage.randomSeed);

            _currentLeagueId = GSingleton<StorageUser>.instance.leagueTableNo;

            StorageArena storageArena = GSingleton<StorageArena>.instance;
            if (storageArena.duelState == creatures.Response.DuelSnapshot.State.BATTLE)
            {
                _isPvPReconnectGame = true;
                _currentTeam = (arenaStorage.duelSnapshot.current_team == creatures.Response.DuelSnapshot.Team.BLUE) ? TeamEnum.BlueTeam : TeamEnum.RedTeam;
            }
        }

        /// <summary>
        /// The player team comes from the recorded replay. The current team always starts as Blue.
        /// The stored result state is cast straight to ResultState, and the generator is reseeded
        /// with the replay's seed.
        /// </summary>
        private void InitReplayData()
        {
            if (GameHandler.replay.currentReplay._isBlueTeam == true)
            {
                _playerTeam = TeamEnum.BlueTeam;
                _enemyTeam = TeamEnum.RedTeam;
            }
            else
            {
                _playerTeam = TeamEnum.RedTeam;
                _enemyTeam = TeamEnum.BlueTeam;
            }
            _currentTeam = TeamEnum.BlueTeam;

            _resultState = (ResultState)GameHandler.replay.currentReplay._resultState;
            _serverRandom.SetSeed(GameHandler.replay.currentReplay._randomSeed);
        }

        /// <summary>
        /// The player is always the blue team and moves first, and the enemy runs on AI. The Test
        /// type may create test creatures, and it takes its enemy AI setting from the game rule's
        /// _isNpcAIMode.
        /// </summary>
        private void InitSingleGameData()
        {
            _isEnemyAIMode = true;
            _playerTeam = TeamEnum.BlueTeam;
            _enemyTeam = TeamEnum.RedTeam;
            _currentTeam = TeamEnum.BlueTeam;

            if (_processorType == ProcessorType.Test)
            {
                // QA 테스트팀에서 오픈 전에 확인해야 할 데이터를 지정해서 줄 수 있게 개선
                if (GSingleton<StorageUser>.instance.InitUserData("Topping") == false)
                {
                    CreateTestPosessionCreatures(_testPlayerCreatureIds);
                }

                _isEnemyAIMode = GameHandler.gameRule._isNpcAIMode;
            }
        }

        /// <summary>
        /// Used when rejoining a PvP battle in progress. It burns NextRand(1u) draws until the
        /// local generator's sync_count_ catches up with the snapshot's random_count. For example,
        /// a snapshot count of 25 and a local count of 10 gives 15 discarded draws. A difference of
        /// zero or less draws nothing. The sync count is then taken from StorageArena.
        /// </summary>
        public void InitPvPDataReconnect()
        {
            StorageArena storageArena = GSingleton<StorageArena>.instance;
            if (storageArena.duelState == creatures.Response.DuelSnapshot.State.BATTLE)
            {
                _isPvPReconnectGame = true;
                _currentTeam = (storageArena.duelSnapshot.current_team == creatures.Response.DuelSnapshot.Team.BLUE) ? TeamEnum.BlueTeam : TeamEnum.RedTeam;

                int simulateCount = storageArena.duelSnapshot.random_count - _serverRandom.sync_count_;
                for (int i = 0; i < simulateCount; ++i)
                    _serverRandom.NextRand(1u);

                _syncCount = GSingleton<StorageArena>.instance.syncSerialCount;
            }
            
        }
        /// <summary>
        /// Does nothing if the user already owns any creatures. A null or empty list is replaced by
        /// four consecutive ids starting at 110000001. A non-null empty list is filled in place, so
        /// the caller's list changes. Each id is added as a TestPlayer creature and given the next
        /// formation, starting at Leader.
        /// </summary>
        public void CreateTestPosessionCreatures(List<int> testCreatureIndexes)
        {
            if (GSingleton<StorageUser>.instance.invenCreatures.Count > 0) return;

            Formation formation = Formation.Leader;

            if (testCreatureIndexes == null || testCreatureIndexes.Count == 0)
            {
                if (testCreatureIndexes == null)
                    testCreatureIndexes = new List<int>();

                for (int i = 0; i < 4; i++)
                    testCreatureIndexes.Add(110000001 + i);
            }

            formation = Formation.Leader;
            foreach (int id in testCreatureIndexes)
            {
                CreatureData creatureData = GSingleton<StorageUser>.instance.AddCreature(-1, id, 1, CreatureType.TestPlayer, 0);
                FormationDeck.current.SetFormationDeck(creatureData, formation);
                formation++;
            }
        }

        /// <summary>
        /// The result depends on how NorreNor.Random.NextRand treats its bounds. Negative arguments
        /// wrap around when cast to uint.
        /// </summary>
        public int GetRandomByServer(int min, int max)
        {
            // Draws from the same _serverRandom that InitPvPDataReconnect fast-forwards with
            // NextRand(1u). The result is cast back to int.
            int random = (int)_serverRandom.NextRand((uint)min, (uint)max);
            return random;
        }

        /// <summary>
        /// Only the gold total goes to gameMain here. Exp, CP and ladder score stay in this object.
        /// </summary>
        public void UpdateGainData()
        {
            // 고정값 Player측에 누적하는 구조 
            GameHandler.gameMain.AcquireGold(_acquireGold);
        }

        public AreaType GetAreaType()
        {
            if (currentAreaNo == -1) return AreaType.None;
            return TableArea.GetType(currentAreaNo);
        }

        public int GetTileCount()
        {
            return _tileXCount * _tileYCount;
        }

        /// <summary>
        /// An unknown tile id gives the origin, which looks the same as a real tile placed at the
        /// origin.
        /// </summary>
        public Vector3 GetTilePos(int tileId)
        {
            Tile tile = GetTileInfo(tileId);
            if (tile != null)
            {
                return tile.transform.position;
            }
            return new Vector3(0f, 0f, 0f);
        }

        public Tile GetTileInfo(int tileId)
        {
            Tile tile = null;
            tileInfos.TryGetValue(tileId, out tile);
            return tile;
        }

        /// <summary>
        /// Finds the centre of a 2 by 2 block that starts at the given tile. x is the midpoint
        /// between that tile and the next id, and y is the midpoint between that tile and the tile
        /// _tileXCount ids later. On a 4-wide grid, tile 5 uses tiles 6 and 9. If any of the three
        /// tiles is missing, it returns Vector3.zero.
        /// </summary>
        public Vector3 GetBigBossTilePos(int iFirstTileIndex)
        {
            Tile tileFirst = GetTileInfo(iFirstTileIndex);
            Tile tileSecond = GetTileInfo(iFirstTileIndex + 1);
            Tile tileThird = GetTileInfo(iFirstTileIndex + _tileXCount);

            if (null == tileFirst || null == tileSecond || null == tileThird) return Vector3.zero;

            Vector3 pos = new Vector3(0f, 0f, 0f);
            pos.x = tileFirst.transform.position.x + (tileSecond.transform.position.x - tileFirst.transform.position.x) * 0.5f;
            pos.y = tileFirst.transform.position.y + (tileThird.transform.position.y - tileFirst.transform.position.y) * 0.5f;
            pos.z = tileFirst.transform.position.z;
            return pos;
        }

        /// <summary>
        /// Any team other than BlueTeam, None included, searches the red list. The first creature
        /// holding the formation is returned.
        /// </summary>
        public CreatureActivation GetCreature(Formation formation, TeamEnum teamSide)
        {
            if (teamSide == TeamEnum.BlueTeam)
            {
                foreach (CreatureActivation creatureAction in _blueTeamCreatures)
                {
                    if (formation == creatureAction.formation)
                    {
                        return creatureAction;
                    }
                }
            }
            else
            {
                foreach (CreatureActivation creatureAction in _redTeamCreatures)
                {
                    if (formation == creatureAction.formation)
                    {
                        return creatureAction;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Picks the list from _playerTeam in the same way: anything other than BlueTeam means red.
        /// Returns null when no player creature holds that formation.
        /// </summary>
        public CreatureSkill GetPlayerCreatureSkill(Formation formation)
        {
            List<CreatureActivation> teamCreatures = null;
            if (_playerTeam == TeamEnum.BlueTeam)
                teamCreatures = _blueTeamCreatures;
            else
                teamCreatures = _redTeamCreatures;

            foreach (CreatureActivation creatureAction in teamCreatures)
            {
                if (formation == creatureAction.formation)
                {
                    return creatureAction.GetCreatureskill();
                }
            }
            return null;
            
        }

        /// <summary>
        /// Any value other than RedTeam, None included, returns the blue list. GetTeamList returns
        /// an empty list for None instead.
        /// </summary>
        public List<CreatureActivation> GetCurrentTeamList()
        {
            if (_currentTeam == TeamEnum.RedTeam)
            {
                return _redTeamCreatures;
            }
            else
            {
                return _blueTeamCreatures;
            }
        }

        public CreatureActivation GetCurrentCreature(Formation formation)
        {
            List<CreatureActivation> CreatureLists = GetCurrentTeamList();
            foreach (CreatureActivation creatureAction in CreatureLists)
            {
                if (creatureAction.formation == formation)
                {
                    return creatureAction;
                }
            }
            return null;
        }

        /// <summary>
        /// For None, it returns a new empty list each call, so anything added to it never reaches
        /// the battle state.
        /// </summary>
        public List<CreatureActivation> GetTeamList(TeamEnum teamSide)
        {
            if (teamSide == TeamEnum.RedTeam)
            {
                return _redTeamCreatures;
            }
            else if (teamSide == TeamEnum.BlueTeam)
            {
                return _blueTeamCreatures;
            }
            else
            {
                return new List<CreatureActivation>();
            }
        }

        public List<CreatureActivation> GetPlayerTeamList()
        {
            if (_playerTeam == TeamEnum.RedTeam)
            {
                return _redTeamCreatures;
            }
            else if (_playerTeam == TeamEnum.BlueTeam)
            {
                return _blueTeamCreatures;
            }
            else
            {
                return new List<CreatureActivation>();
            }
        }

        /// <summary>
        /// Worked out from _playerTeam rather than read from _enemyTeam.
        /// </summary>
        public List<CreatureActivation> GetEnemyTeamList()
        {
            if (_playerTeam == TeamEnum.BlueTeam)
            {
                return _redTeamCreatures;
            }
            else if (_playerTeam == TeamEnum.RedTeam)
            {
                return _blueTeamCreatures;
            }
            else
            {
                return new List<CreatureActivation>();
            }
        }

        public List<CreatureActivation> GetCurrentOppositeTeamList()
        {
            if (_currentTeam == TeamEnum.BlueTeam)
            {
                return _redTeamCreatures;
            }
            else if (_currentTeam == TeamEnum.RedTeam)
            {
                return _blueTeamCreatures;
            }
            else
            {
                return new List<CreatureActivation>();
            }
        }

        public TeamEnum GetCurrentOppositeTeam()
        {
            if (_currentTeam == TeamEnum.BlueTeam)
            {
                return TeamEnum.RedTeam;
            }
            else if (_currentTeam == TeamEnum.RedTeam)
            {
                return TeamEnum.BlueTeam;
            }
            return TeamEnum.None;
        }

        /// <summary>
        /// The same mapping as GetCurrentOppositeTeam, applied to a given team. None maps to None.
        /// </summary>
        public TeamEnum GetOppositeTeam(TeamEnum teamSide)
        {
            if (teamSide == TeamEnum.BlueTeam)
            {
                return TeamEnum.RedTeam;
            }
            else if (teamSide == TeamEnum.RedTeam)
            {
                return TeamEnum.BlueTeam;
            }
            return TeamEnum.None;
        }

        /// <summary>
        /// Reads the creature's teamSide and maps it the same way. Any other value returns None.
        /// </summary>
        public TeamEnum GetOppositeTeam(CreatureActivation creatureAction)
        {
            if (creatureAction.teamSide == TeamEnum.BlueTeam)
            {
                return TeamEnum.RedTeam;
            }
            else if (creatureAction.teamSide == TeamEnum.RedTeam)
            {
                return TeamEnum.BlueTeam;
            }
            return TeamEnum.None;
        }

        /// <summary>
        /// Refills the shared _aliveCreatures buffer. Only hp equal to 0 is skipped, so a creature
        /// marked isDie with hp left still counts as alive. Any team other than BlueTeam reads the
        /// red list.
        /// </summary>
        public List<CreatureActivation> GetAliveCreatureList(TeamEnum teamSide)
        {
            _aliveCreatures.Clear();

            List<CreatureActivation> creatureList = null;
            if (teamSide == TeamEnum.BlueTeam)
                creatureList = _blueTeamCreatures;
            else
                creatureList = _redTeamCreatures;

            for (int i = 0; i < creatureList.Count; ++i)
            {
                if (creatureList[i].hp == 0)
                {
                    continue;
                }
                _aliveCreatures.Add(creatureList[i]);
            }
            return _aliveCreatures;
        }

        /// <summary>
        /// Refills the shared _moveableCreatures buffer. A creature must pass three checks: hp not
        /// zero, not marked isDie, and IsMoveableSituation true.
        /// </summary>
        public List<CreatureActivation> GetMoveableCreatureList(TeamEnum teamSide)
        {
            _moveableCreatures.Clear();
            if (teamSide == TeamEnum.BlueTeam)
            {
                foreach (CreatureActivation creatureAction in _blueTeamCreatures)
                {
                    if ((int)creatureAction.hp == 0) continue;
                    if (creatureAction.isDie) continue;
                    if (creatureAction.IsMoveableSituation() == false) continue;
                    _moveableCreatures.Add(creatureAction);
                }
            }
            else
            {
                foreach (CreatureActivation creatureAction in _redTeamCreatures)
                {
                    if ((int)creatureAction.hp == 0) continue;
                    if (creatureAction.isDie) continue;
                    if (creatureAction.IsMoveableSituation() == false) continue;
                    _moveableCreatures.Add(creatureAction);
                }
            }
            return _moveableCreatures;
        }

        /// <summary>
        /// Searches only the blue team, through GameHandler.gameData. Returns the GameObject of the
        /// first creature whose id matches, or null.
        /// </summary>
        public GameObject GetCreatureObject(int creatureId)
        {
            foreach (CreatureActivation creature in GameHandler.gameData.blueTeamCreatures)
            {
                if (creature.creatureId == creatureId)
                {
                    return creature.gameObject;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns None when the team already has 4 members or every formation is taken. Otherwise
        /// it returns the lowest free formation from Leader upward. If Leader and the next
        /// formation are taken, the third one is returned.
        /// </summary>
        public Formation GetEmptyFormation(TeamEnum teamSide)
        {
            List<CreatureActivation> Creatures = GetTeamList(teamSide);
            if (Creatures.Count == 4)
            {
                return Formation.None;
            }

            bool isEmpty = true;
            Formation emptyFormation = Formation.None;
            for (Formation i = Formation.Leader; i < Formation.Count; i++)
            {
                isEmpty = true;
                for (int j = 0; j < Creatures.Count; j++)
                {
                    if (Creatures[j].formation == i)
                    {
                        isEmpty = false;
                    }
                }
                if (isEmpty)
                {
                    emptyFormation = i;
                    break;
                }
            }
            return emptyFormation;
        }

        /// <summary>
        /// Writes through GameHandler.gameData. An unknown tile id is ignored.
        /// </summary>
        public void SetTileInfo(int tileId, TileAttr tileAttr, CreatureActivation creature)
        {
            Tile tile = GameHandler.gameData.GetTileInfo(tileId);
            if (null == tile) return;

            tile._attribute = tileAttr;
            tile._linkedCreature = creature;
        }

        /// <summary>
        /// Resets ids 0 to GetTileCount()-1 to Empty with no linked creature. Tiles with ids
        /// outside that range keep their state.
        /// </summary>
        public void ReleaseAllTileInfo()
        {
            for (int i = 0; i < GameHandler.gameData.GetTileCount(); i++)
            {
                SetTileInfo(i, TileAttr.Empty, null);
            }
        }

        /// <summary>
        /// Uses the same two guards as UpdateSaveCashingData and SaveGameData. PvP, replay, test
        /// and Raid battles never touch the process data.
        /// </summary>
        public void InitializeSaveCashingData()
        {
            if (_processorType != ProcessorType.InGame) return;                // InGame 타입만 허용
            if (_regionType == RegionType.Raid) return;         // Raid 타입이면 무시

            _gameProcessData.InitializeGameProcessData();
            _creatureProcessData.InitializeCreatureSaveData();
        }

        public void UpdateSaveCashingData()
        {
            if (_processorType != ProcessorType.InGame) return;                // InGame 타입만 허용
            if (_regionType == RegionType.Raid) return;         // Raid 타입이면 무시

            _gameProcessData.UpdateGameProcessData();
            _creatureProcessData.UpdateCreatureSaveData();
        }

        /// <summary>
        /// Saves the game data before the creature data. DeleteSaveData removes the same pair of
        /// save files.
        /// </summary>
        public void SaveGameData()
        {
            if (_processorType != ProcessorType.InGame) return;                // InGame 타입만 허용
            if (_regionType == RegionType.Raid) return;         // Raid 타입이면 무시
            if (_combatState == CombatState.Result) return;     // 결과 단계이면 무시
            if (_isSendGiveUp == true) return;              // 투항후 이전 프로세스로 재진입 하는 형상 방지
            if (_isReceiveResult == true) return;           // 결과 받은 후 StageClear를 포기하고 MainTown으로 갈예정이면 무시

            _gameProcessData.Save();
            _creatureProcessData.Save();
        }

        /// <summary>
        /// Turns enemy AI on, then loads both saved parts. It always returns true, and
        /// InitDefaultData calls it when a save file exists.
        /// </summary>
        public bool LoadGameData()
        {
            _isEnemyAIMode = true;

            _gameProcessData.Load();
            _creatureProcessData.Load();
            return true;
        }

        /// <summary>
        /// Calls the static delete on both classes. No processor type or region guard applies here,
        /// unlike the save methods.
        /// </summary>
        public void DeleteSaveData()
        {
            GameProcessData.DeleteSaveFile();
            CreatureProcessData.DeleteSaveFile();
        }

        public int GetStartDungeonNo(int regionNo)
        {
            return TableRegion.GetStartDungeonNo(regionNo);
        }

        public int GetDungeonCount(int regionNo)
        {
            return TableRegion.GetDungeonCount(regionNo);
        }
    }
}
