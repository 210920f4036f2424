/*
 * Holds the current dungeon or raid selection, the drop list, raid boss stats, several view and
 * result markers, and the active event regions with their bonuses. SetCurrentDungeonData is the
 * single entry point for region, dungeon, areas and drops. SetRaidDataWithSetDungeonData works out
 * those values from the raid, region and dungeon tables and then calls it. Other code can also set
 * region, dungeon and area list directly through the properties. The event lists are exposed as
 * mutable lists and only read here, by IsActiveEventRegion and GetTotalBonusByType.
 */
using UnityEngine;
using System.Collections.Generic;
using creatures;

namespace Creatures
{
    public class StorageDungeon : GSingleton<StorageDungeon>
    {
        CreatureData _friendCreature = null;

        int _currentRegionNo = 0;
        /// <summary>
        /// -1 means no dungeon selected; the raid id and raid table number below use -1 the same
        /// way.
        /// </summary>
        int _currentDungeonNo = -1;
        List<int> _currentAreaList = new List<int>();
        List<int> _dropCreatureList = new List<int>();

        long _currentRaidId = -1;
        int _currentRaidTableNo = -1;

        /// <summary>
        /// Recomputed on every IsHaveSaveData call; nothing reads the cached value between calls.
        /// </summary>
        bool _isHaveSaveData = false;
        bool _isInitialize = false;

        int _raidBossLevel;
        float _raidBossHp;

        int _lastAttackTableNo;

        int _fileVersion_gamedata = 0;

        bool _isOpenPostDungeonDialog = false;

        DungeonResultState _dungeonResultState = DungeonResultState.None;
        ViewNo _lastViewNo = ViewNo.None;

        RegionType _lastRegion;
        RegionSimpleInfo _lastRegionSimpleInfo = null;

        int _lastRaidNum = -1;

        List<EventRegion> _hotTimeEventList = new List<EventRegion>();
        List<EventRegion> _activeEventRegionList = new List<EventRegion>();
        public List<EventRegion> hotTimeEventList { get { return _hotTimeEventList; } }
        public List<EventRegion> activeEventRegionList { get { return _activeEventRegionList; } }

        public CreatureData friendCreature
        {
            get { return _friendCreature; }
            set { _friendCreature = value; }
        }

        public int currentRegionNo
        {
            get { return _currentRegionNo; }
            set { _currentRegionNo = value; }
        }

        public bool isInitialize
        {
            get { return _isInitialize; }
        }

        public int currentDungeonNo
        {
            get { return _currentDungeonNo; }
            set { _currentDungeonNo = value; }
        }
        /// <summary>
        /// The setter and SetCurrentDungeonData store the given list itself. Later Clear or Add
        /// calls on it, such as those in StorageArena, change the caller's list too.
        /// </summary>
        public List<int> currentAreaList
        {
            get	{ return _currentAreaList; }
            set	{ _currentAreaList = value; }
        }

        public List<int> dropCreatureList
        {
            get { return _dropCreatureList; }
        }

        public long currentRaidId
        {
            get { return _currentRaidId; }
        }

        public int currentRaidTableNo
        {
            get { return _currentRaidTableNo; }
        }

        public int raidBossLevel
        {
            get { return _raidBossLevel; }
        }
        public float raidBossHp
        {
            get { return _raidBossHp; }
        }

        public int lastAttackTableNo
        {
            get { return _lastAttackTableNo; }
            set { _lastAttackTableNo = value; }
        }

        public int fileVersion_gamedata
        {
            get { return _fileVersion_gamedata; }
            set { _fileVersion_gamedata = value; }
        }

        public bool isOpenPostDungeonDialog
        {
            get { return _isOpenPostDungeonDialog; }
            set { _isOpenPostDungeonDialog = value; }
        }

        public DungeonResultState dungeonResultState
        {
            get { return _dungeonResultState; }
            set { _dungeonResultState = value; }
        }

        public ViewNo lastViewNo
        {
            get { return _lastViewNo; }
            set { _lastViewNo = value; }
        }

        public RegionType lastRegion
        {
            get { return _lastRegion; }
            set { _lastRegion = value; }
        }
        public RegionSimpleInfo lastRegionSimpleInfo
        {
            get { return _lastRegionSimpleInfo; }
            set { _lastRegionSimpleInfo = value; }
        }

        public int lastRaidNum
        {
            get { return _lastRaidNum; }
            set { _lastRaidNum = value; }
        }

        /// <summary>
        /// The area list is kept by reference, while drops are copied into the class's own list. A
        /// null dropList leaves the drop list empty.
        /// </summary>
        public void SetCurrentDungeonData(int regionNo, int dungeonNo, List<int> areaSet, List<int> dropList)
        {
            _currentRegionNo = regionNo;
            _currentDungeonNo = dungeonNo;
            _currentAreaList = areaSet;

            _dropCreatureList.Clear();
            if(null != dropList)
                _dropCreatureList.AddRange(dropList);
        }

        /// <summary>
        /// The raid table gives the region, the region gives its start dungeon and the dungeon
        /// gives its areas.
        /// </summary>
        public void SetRaidDataWithSetDungeonData(long raidId, int raidTableNo, int bossLevel, float hp)
        {
            _currentRaidId = raidId;
            _currentRaidTableNo = raidTableNo;

            int regionNo = TableRaidList.GetRaidRegionNo(raidTableNo);
            int dungeonNo = TableRegion.GetStartDungeonNo(regionNo);
            // The area list is copied into a new list. Later edits to currentAreaList therefore do
            // not reach the list returned by TableDungeon.
            List<int> areaNoList = new List<int>(TableDungeon.GetAreaNoList(dungeonNo));

            _raidBossHp = hp;
            _raidBossLevel = bossLevel;

            // A raid passes null drops, so any earlier drop list is cleared.
            SetCurrentDungeonData(regionNo, dungeonNo, areaNoList, null);
        }

        /// <summary>
        /// Valid orders are 0 to Count-1. With three drops, order 2 returns the third entry and
        /// order 3 returns -1; an empty list also returns -1. Negative orders are not caught by
        /// these checks.
        /// </summary>
        public int GetDropCreatureIndexAsOrder(int order)
        {
            if(null == _dropCreatureList)
                return -1;

            if(0 == _dropCreatureList.Count)
                return -1;

            if(order > _dropCreatureList.Count - 1)
                return -1;

            return _dropCreatureList[order];
        }

        public bool IsHaveSaveData()
        {
            // Both the game process file and the creature process file must exist for this to be
            // true.
            if(true == GameProcessData.IsHaveFile() && true == CreatureProcessData.IsHaveFile())
                _isHaveSaveData = true;
            else
                _isHaveSaveData = false;

            return _isHaveSaveData;
        }

        /// <summary>
        /// Gives the fixed tile for each formation slot. Blue uses 7, 11, 15 and 14 for Leader,
        /// First, Second and Third; red uses 8, 4, 0 and 1. Any other formation or team returns -1.
        /// </summary>
        public static int GetTileIndexByFormation(Formation formation, TeamEnum teamEnum)
        {
            if(TeamEnum.BlueTeam == teamEnum)
            {
                switch(formation)
                {
                    case Formation.Leader:	    return 7;
                    case Formation.First:		return 11;
                    case Formation.Second:		return 15;
                    case Formation.Third:		return 14;
                }
            }
            else if(TeamEnum.RedTeam == teamEnum)
            {
                switch(formation)
                {
                    case Formation.Leader:		return 8;
                    case Formation.First:		return 4;
                    case Formation.Second:		return 0;
                    case Formation.Third:		return 1;
                }
            }
            return -1;
        }

        public bool IsActiveEventRegion(int regionNo)
        {
            for(int i = 0; i < _activeEventRegionList.Count; i++)
            {
                // Matches only the exact index, so an entry with index 0 makes this true only when
                // regionNo is 0.
                if(regionNo == _activeEventRegionList[i].regioniIndex)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sums one bonus type over active event regions. Entries with index 0 always count;
        /// entries whose index equals regionNo count as well. For example, with entries (0, exp
        /// 10), (3, exp 5) and (3, exp 5), ExpBonus gives 20 for region 3 and 10 for -1.
        /// </summary>
        public int GetTotalBonusByType(EventBonusType type, int regionNo = -1)
        {
            int bonus = 0;
            for(int i = 0; i < _activeEventRegionList.Count; i++)
            {
                if(_activeEventRegionList[i].regioniIndex == 0) //전체 적용 지역
                {
                    switch(type)
                    {
                        case EventBonusType.ApBonus:	bonus += _activeEventRegionList[i].apBonus;		break;
                        case EventBonusType.ExpBonus:	bonus += _activeEventRegionList[i].expBonus;	break;
                        case EventBonusType.GoldBonus:	bonus += _activeEventRegionList[i].goldBonus;	break;
                        case EventBonusType.DropBonus:	bonus += _activeEventRegionList[i].dropBonus;	break;
                    }
                }
            }

            if(regionNo == -1)
                return bonus;

            // When regionNo is 0, the index-0 entries match again here and are counted twice.
            for(int i = 0; i < _activeEventRegionList.Count; i++)
            {
                if(regionNo == _activeEventRegionList[i].regioniIndex)
                {
                    switch(type)
                    {
                        case EventBonusType.ApBonus:	bonus += _activeEventRegionList[i].apBonus;		break;
                        case EventBonusType.ExpBonus:	bonus += _activeEventRegionList[i].expBonus;	break;
                        case EventBonusType.GoldBonus:	bonus += _activeEventRegionList[i].goldBonus;	break;
                        case EventBonusType.DropBonus:	bonus += _activeEventRegionList[i].dropBonus;	break;
                    }
                }
            }

            return bonus;
        }
    }
}
