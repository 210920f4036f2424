/*
 * Converts two server shapes, a duel snapshot's DuelerInfo and a UserInfo, into one
 * LadderUserData. LadderSimpleInfo and PvpEnemySimpleInfo display this type. Fields that a source
 * does not supply keep their declared defaults. On the DuelerInfo path, _ranking stays 0 and
 * _leaderCreatureDataId stays -1.
 */
using UnityEngine;
using creatures;
using static creatures.Response;

namespace Creatures
{
	public class LadderUserData : DataStructBase
	{
		public int 					_rank;
		public int 					_ranking;
		public int 					_league;
		public int 					_ladderPoint;
		/// <summary>
		/// The -1 defaults survive only where a constructor does not overwrite them.
		/// LadderSimpleInfo treats a guild icon of 0 or less as no guild mark.
		/// </summary>
		public int 					_userId				= -1;
		public int 					_leaderCreatureDataId	= -1;
		public string 				_nickName			= string.Empty;
		public string 				_guildName			= string.Empty;
		public int 					_guildIcon			= -1;
		public LadderUserData(DuelSnapshot.DuelerInfo duelerInfo)
		{
			_userId								  = duelerInfo.user_id;
			_guildName                            = duelerInfo.guild_name;
			_guildIcon                            = duelerInfo.guild_mark;
			_ladderPoint                          = duelerInfo.ladder_score;
			_league                               = duelerInfo.league;
			_nickName                             = duelerInfo.nickname;
			_rank								  = duelerInfo.rank;
		}

		public LadderUserData(UserInfo userinfo)
		{
			_userId								  = userinfo.user_id;
			_leaderCreatureDataId				  = userinfo.leader_creature_data_id;
			_guildName                            = userinfo.guild_name;
			_guildIcon                            = userinfo.guild_mark;
			_ladderPoint                          = userinfo.ladder_score;
			_league                               = userinfo.league;
			_nickName                             = userinfo.nickname;
			_rank								  = userinfo.rank;
			_ranking 							  = userinfo.ranking;
		}
	}
}
