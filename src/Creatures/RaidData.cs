/*
 * Wraps a RaidInfo record and exposes its fields as properties, several of whose setters write
 * straight back into that record. Other values, such as region, cost in BP and key creature, are
 * looked up from game tables by the record's raid_data_id. The constructor copies the boss number,
 * player count and donator list, and turns the remaining seconds into a fixed end time.
 */
using UnityEngine;
using static creatures.Response;
using System;
using System.Collections.Generic;

namespace Creatures
{
    public class RaidData : DataStructBase
    {
		public RaidInfo _raidData;
		int _bossTableNo = -1;
		public int raidPlayCount = -1;
		DateTime _endTime = new DateTime();
		List<string> _supportNameList = new List<string>();

		public RaidData(RaidInfo raid)
		{
			_raidData = raid;
			_bossTableNo = raid.boss_data_id;
			// The end time is fixed once from the local clock: a remain_time of 3600 gives a
			// moment one hour after construction, and it does not follow later changes to the
			// record.
			_endTime = DateTime.Now.AddSeconds(raid.remain_time);
			raidPlayCount = raid.trying_raid_user_count;
			// Keeps a reference to the record's own list, so later edits to either list are
			// shared.
			_supportNameList = raid.donator_nickname;
		}

		public int regionTableIndex
		{
			get{ return TableRaidList.GetRaidRegionNo(tableNo); }
		}
		
		public int dungeonTableIndex
		{
			get{ return TableRegion.GetStartDungeonNo(regionTableIndex); }
		}
		
		/// <summary>
		/// Follows a chain from the raid table number to its region, then to that region's starting
		/// dungeon, and then to that dungeon's area at order 0.
		/// </summary>
		public int areaTableIndex
		{
			get{ return TableDungeon.GetAreaNoByOrder(dungeonTableIndex, 0); }
		}

		public long id
		{
			get{ return _raidData.raid_id; }
		}

		public int tableNo
		{
			get{ return _raidData.raid_data_id; }
		}

		public int bossTableNo
		{
			get{ return _bossTableNo; }
		}

		public RaidType type
		{
			get{ return TableRaidList.GetType(tableNo); }
		}

		public int creatureLevel
		{
			get{ return _raidData.boss_level; }
		}

		public string creatureName
		{
			get { return TableCreature.GetName(_bossTableNo); }
		}

		public int donatedCount
		{
			get{ return _raidData.donation_count; }
			set{ _raidData.donation_count = value; }
		}

		public float bossCurrentHP
		{
			get{ return _raidData.boss_hp; }
			// The cast drops the fraction, so 12.7 is stored as 12.
			set{ _raidData.boss_hp = (int)value; }
		}

		public int costBP
		{
			get{ return TableRaidList.GetRequireBp(tableNo); }
		}

		public int historySize
		{
			get{ return _raidData.history_size; }
			set{ _raidData.history_size = value; }
		}

		public long limitedRemainTime
		{
			get { return _raidData.limited_remain_time; }
		}

		public DateTime endTime
		{
			get { return _endTime; }
			set { _endTime = value; }
		}

		public int raidPoint
        {
            get { return _raidData.raid_point; }
            set { _raidData.raid_point = value; }
        }

		public RaidInfo.RaidState state
		{
			get { return _raidData.state; }
			set { _raidData.state = value; }
		}

		public int keyCreatureNo
		{
			get { return TableRaidList.GetKeyCreatureNo(tableNo); }
		}

		public int rewardCreatureNo
		{
			get { return TableRaidList.GetPointExchangeCreatureNo(tableNo); }
		}

		public List<string> supportNameList
		{ 
			get{ return _supportNameList; } 
			set{ _supportNameList = value; }
		}
    }
}
