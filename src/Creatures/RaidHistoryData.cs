/*
 * Copies one raid member's server record into the fields that RaidHistorySimpleInfo displays:
 * name, leader creature, rank, attack count, total damage, damage grade, and whether the member
 * donated a creature.
 */
using UnityEngine;

using creatures;
using static creatures.Response;

namespace Creatures
{
	public class RaidHistoryData : DataStructBase
	{
		public int 		_joinedCount;
		public int 		_totalDamage;
		public int		_raidRank;
		public bool		_isSummonedUser = false;
		public string 	_nickName		= string.Empty;
		public int 		_leaderCreatureTableId = -1;
		public int 		_userId = -1;
		public int 		_rank = 1;

		public RaidHistoryData(RaidMemberInfo user)
		{
			_nickName		= user.nickname;
			_leaderCreatureTableId	= user.leader_creature_data_id;
			_userId			= user.user_id;
			_rank			= user.rank;
			_joinedCount	= user.attack_count;
			_totalDamage	= user.damage;
			// damage_grade becomes _raidRank, which is used directly as an index into four grade
			// icons.
			_raidRank		= user.damage_grade;
			_isSummonedUser	= user.donated_creature;
		}
	}
}
