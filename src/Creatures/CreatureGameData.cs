/*
 * Holds one creature's battle data: a CreatureData record for identity, level and experience, base
 * stats computed from the creature table, regular and leader buffs, team, type and formation, the
 * tile footprint and the attack-direction counts. Many properties dereference the record, so one
 * of the two Init methods must run before they are read. The PvP initializer copies a serialized
 * Creature and may restore its saved HP. The general initializer chooses a record source by
 * creature type and game processor type (dungeon table, arena troops, replay teams, user storage
 * or friend creature) and builds a new record when none is found. After that, both initializers
 * fill stats and position the same way.
 */
using UnityEngine;
using System.Collections.Generic;
using creatures;

// Creature 데이터 참조를 다이렉트로 하지 않기 위해 별도의 클래스에서 접근하는 형태로 진행
namespace Creatures
{
    [System.Serializable]
    public class CreatureGameData : MonoBehaviour
    {
        #region Attributes
        /// <summary>
        /// Stats live here rather than in CreatureData. _hp is the current battle value and _maxHP
        /// its cap, and the base stats are written only by the Init methods because their
        /// properties have no setters.
        /// </summary>
        private float _hp;
        private float _maxHP;
        private float _baseAttack;
        private float _baseDefense;
        private int   _baseCritical;
        
        /// <summary>
        /// Stays null until an Init method runs; every property that reads it throws before then.
        /// </summary>
        private CreatureData _creatureData;
        /// <summary>
        /// Rebuilt as a new list on each Init and filled from the creature table.
        /// </summary>
        private List<AbilityData> _abilityDataList;
        private bool _isOppositeElemental;
        #endregion
                
        #region Members
        // 버프정보
        private BuffData _leaderBuffData = new BuffData();
        /// <summary>
        /// Both BuffData objects are created once and never replaced, because their properties have
        /// no setters, so any holder of the reference sees later changes.
        /// </summary>
        private BuffData _buffData = new BuffData();

        // 타입 정보
        private TeamEnum _team = TeamEnum.None;
        private CreatureType _creatureType = CreatureType.None;
        
        // 위치 정보
        private int[]   _tileIndexeArray = new int[4];
        /// <summary>
        /// One count per AttackDir value, filled by CreatureBase.UpdateAttackDirection.
        /// </summary>
        private int[]   _attackDirArray = new int[8];
        /// <summary>
        /// -1 until a caller assigns a base tile.
        /// </summary>
        private int     _baseTileId = -1;

        private Formation _formation = Formation.None;
        #endregion Members

        #region properties
        // 만약 로그에서 건들게 허용을 하게 된다면 프로퍼티에서도 허용해줄 필요가 있다.
        public CreatureData creatureData { get { return _creatureData; } set { _creatureData = value; } }

        public BuffData leaderBuffData { get { return _leaderBuffData; } }

        public BuffData buffData { get { return _buffData; } }

        // CreatureData 참조
        public int creatureId { get { return _creatureData.creatureId; } }
        
        /// <summary>
        /// tableIndex, level and the other record-backed properties read _creatureData, so each one
        /// reflects whichever record Init selected.
        /// </summary>
        public int tableIndex { get { return _creatureData.tableIndex; } }
        
        public string creatureName { get { return _creatureData.creatureName; } }

        // 레벨 관련 정보
        public int level { get { return _creatureData.level; } set { _creatureData.level = value; } }

        /// <summary>
        /// Backed by CreatureData.curLevelExp.
        /// </summary>
        public long exp { get { return _creatureData.curLevelExp; } set { _creatureData.curLevelExp = value; } }

        public int skillLevel { get { return _creatureData.skillLevel; } }

        public int reinforceLevel { get { return _creatureData.reinforceLevel; } }

        
        // 스탯 정보(하나를 수정하면 여러곳이 연동될 수 있어 데이터로 세팅)
        public float hp { get { return _hp; } set { _hp = value; } }

        /// <summary>
        /// Computed from the table on each read, so it follows level and reinforce-level changes,
        /// unlike the stored _maxHP.
        /// </summary>
        public float baseHp { get { return TableCreature.GetCreatureHP(tableIndex, level, reinforceLevel); } }

        public float maxHP { get { return _maxHP; } set { _maxHP = value; } }

        public float baseAttack { get { return _baseAttack; } }

        public float baseDefense { get { return _baseDefense; } }

        public int baseCritical { get { return _baseCritical; } }

        /// <summary>
        /// Example: base 100, buff 20 and leader buff -5 give 115.
        /// </summary>
        public float attack
        {
            get { return _baseAttack + _buffData._attack + _leaderBuffData._attack; }
        }

        public float defense
        {
            get { return _baseDefense + _buffData._defense + _leaderBuffData._defense; }
        }

        public int critical { get { return _baseCritical + _buffData._critical + _leaderBuffData._critical; } }


        // 타입 정보
        public ElementalType elemental { get { return TableCreature.GetElemental(tableIndex); } }

        public RaceType raceType { get { return TableCreature.GetRace(tableIndex); } }

        public Formation formation { get { return _formation; } }

        public TeamEnum teamSide { get { return _team; } }

        public CreatureType creatureType { get { return _creatureType; } }

        
        // 위치 정보
        public int[] tileIndexeArray { get { return _tileIndexeArray; } set { _tileIndexeArray = value; } }

        public int[] attackDirArray { get { return _attackDirArray; } }

        public int baseTileId { get { return _baseTileId; } set { _baseTileId = value; } }
        
        // 기타
        public bool isOppositeElemental { get { return _isOppositeElemental; } set { _isOppositeElemental = value; } }
        #endregion
        
        #region Structures
        public class AbilityData
        {
            public int _abilityIndex;
            public SkillSecondaryType _abilityType;
            public AbilityState       _abilityState;
            public int                _value;
            public float              _ratio;
        }
        #endregion

        public void InitPvPCreatureGameData(Creature creatureData, int tileId, CreatureType creatureType, Formation formation, TeamEnum teamSide)
        {
            _creatureData = new CreatureData(creatureData);
            
            // Both values start at the table HP, and a positive saved HP then replaces the current
            // one. With a table value of 1000, a saved 350 gives hp 350 and max 1000, while a
            // saved 0 starts at full 1000.
            _hp = _maxHP = TableCreature.GetCreatureHP(creatureData.creature_data_id, creatureData.level, creatureData.plus_level);
            if(creatureData.hp > 0) { _hp = creatureData.hp; }
            
            // These reads go through properties backed by the record created just above, so that
            // assignment must come first. The int cast truncates table values, e.g. 123.9 becomes
            // 123.
            _baseAttack = (int)TableCreature.GetCreatureAttack(tableIndex, level, reinforceLevel);
            _baseDefense = (int)TableCreature.GetCreatureDef(tableIndex, level, reinforceLevel);
            _baseCritical = TableCreature.GetCreatureCritical(tableIndex, level, reinforceLevel);
            
            _abilityDataList = new List<AbilityData>();
            TableCreature.SetAbilityList(tableIndex, _abilityDataList);

            _team = teamSide;
            _creatureType = creatureType;

            _formation = formation;
            
            // PvP creatures always occupy a single tile, repeated in all four slots.
            _tileIndexeArray[0] = tileId;
            _tileIndexeArray[1] = tileId;
            _tileIndexeArray[2] = tileId;
            _tileIndexeArray[3] = tileId;
        }
        
        /// <summary>
        /// The tableIndex and level parameters share names with properties; for dungeon-type
        /// creatures the level argument is replaced before use.
        /// </summary>
        public void InitCreatureGameData(int creatureId, int tableIndex, int tileId, int level, int skillLevel, CreatureType creatureType, Formation formation, TeamEnum teamSide)
        {
            // Cleared first so the fallback below can tell that no branch supplied a record.
            _creatureData = null;
            // 던전 계열
            if (creatureType == CreatureType.NormalNPC ||
                creatureType == CreatureType.BigBossNPC ||
                creatureType == CreatureType.TestPlayer ||
                creatureType == CreatureType.TestEnemy)
            {
                // NPC 나 AI의 데이터를 공유해야 한다면, 이 곳에서 어느정도 세팅 해준 형태로 가져가는 것이 좋을 것 같음
                {
                    // 던전 레이드 일 때 공격대상 보스의 레벨
                    level = TableDungeon.GetDungeonLevel(GameHandler.gameData._currentDungeonNo);
                }
                // For dungeon and test types, the passed level has been replaced by the current
                // dungeon's level, and the remaining record values are built as zero or false.
                _creatureData = new CreatureData(creatureId, tableIndex, level, skillLevel, 0, 0, 0, false);
            }
            // 플레이어 팀
            else if (creatureType == CreatureType.Player)
            {
                // 아레나 특수처리
                if (GameHandler.gameData.processorType == ProcessorType.InGamePvP)
                {
                    // An empty arena troop leaves the record null so the fallback builds one.
                    // Otherwise the formation value, cast to int, indexes the troop list.
                    if(GSingleton<StorageArena>.instance.playerTroop.Count == 0) { _creatureData = null; }
                    else
                    {
                        _creatureData = new CreatureData(GSingleton<StorageArena>.instance.playerTroop[(int)formation]);
                    }
                }
                else if(GameHandler.gameData.processorType == ProcessorType.InGameReplay)
                {
                    // In a replay, the player side takes the blue list when the replay is marked
                    // blue and the red list otherwise; the Enemy branch below takes the opposite
                    // list.
                    if(GameHandler.replay.currentReplay._isBlueTeam)
                    {
                        _creatureData = new CreatureData(GameHandler.replay.currentReplay._blueCreatres[(int)formation]);
                    }
                    else
                    {
                        _creatureData = new CreatureData(GameHandler.replay.currentReplay._redCreatures[(int)formation]);
                    }
                }
                else
                {
                    // The player's own creature is fetched by id from user storage; if that yields
                    // null, the fallback below builds a record.
                    _creatureData = GSingleton<StorageUser>.instance.GetCreatureDataAsNo(creatureId);
                }
            }
            // pvp 아레나 AI 특수 처리
            else if (creatureType == CreatureType.Enemy)
            {
                // An Enemy outside PvP and replay sets no record here, so it always reaches the
                // fallback.
                if (GameHandler.gameData.processorType == ProcessorType.InGamePvP)
                {
                    if(GSingleton<StorageArena>.instance.enemyTroop.Count == 0) { _creatureData = null; }
                    else
                    {
                        _creatureData = new CreatureData(GSingleton<StorageArena>.instance.enemyTroop[(int)formation]);
                    }
                }
                else if(GameHandler.gameData.processorType == ProcessorType.InGameReplay)
                {
                    if(GameHandler.replay.currentReplay._isBlueTeam)
                    {
                        _creatureData = new CreatureData(GameHandler.replay.currentReplay._redCreatures[(int)formation]);
                    }
                    else
                    {
                        _creatureData = new CreatureData(GameHandler.replay.currentReplay._blueCreatres[(int)formation]);
                    }
                }
            }
            // 친구 소환수 제작
            else if (creatureType == CreatureType.Friend)
            {
                // The friend creature's record is taken from dungeon storage as is.
                _creatureData = GSingleton<StorageDungeon>.instance.friendCreature;
            }

            // 예외 caseData가 없다면 임의로 제작하여 사용(이전 버전과 호환되는 룰셋 사용중이나 좋지 못한 구조일 것 같음)
            if (_creatureData == null)
            {
                // Built from the arguments, including the already replaced dungeon level where
                // that applied.
                _creatureData = new CreatureData(creatureId, tableIndex, level, skillLevel, 0, 0, 0, false);
            }
            
            // this.tableIndex and this.level read the selected record, not the parameters, so
            // stats match the record even when it came from a troop, a replay or storage. Current
            // HP starts full.
            _hp = _maxHP = TableCreature.GetCreatureHP(this.tableIndex, this.level, reinforceLevel);
            _baseAttack = (int)TableCreature.GetCreatureAttack(this.tableIndex, this.level, reinforceLevel);
            _baseDefense = (int)TableCreature.GetCreatureDef(this.tableIndex, this.level, reinforceLevel);
            _baseCritical = TableCreature.GetCreatureCritical(this.tableIndex, this.level, reinforceLevel);
            
            _abilityDataList = new List<AbilityData>();
            TableCreature.SetAbilityList(tableIndex, _abilityDataList);

            _team = teamSide;
            _creatureType = creatureType;

            _formation = formation;
            
            
            // 보스전 정보(기본 턴 위치 기준 좌상단에서 시작)
            if (_creatureType == CreatureType.BigBossNPC)
            {
                // A big boss fills a 2x2 block starting at the top-left tile. For tileId 10 and a
                // row width of 7, the slots become 10, 11, 17 and 18.
                _tileIndexeArray[0] = tileId;
                _tileIndexeArray[1] = tileId + 1;
                _tileIndexeArray[2] = _tileIndexeArray[0] + GameHandler.gameData.tileXCount;
                _tileIndexeArray[3] = _tileIndexeArray[1] + GameHandler.gameData.tileXCount;
            }
            else
            {
                // Every other type occupies one tile, repeated in all four slots.
                _tileIndexeArray[0] = tileId;
                _tileIndexeArray[1] = tileId;
                _tileIndexeArray[2] = tileId;
                _tileIndexeArray[3] = tileId;
            }
        }

        /// <summary>
        /// Same bounds guard as in CreatureBase: out-of-range directions give 0 instead of an index
        /// error.
        /// </summary>
        public int GetAttackDirCount(AttackDir attackDir)
        {
            if (attackDir <= AttackDir.None || attackDir >= AttackDir.Max) { return 0; }
            return _attackDirArray[(int)attackDir];
        }
    }
}
