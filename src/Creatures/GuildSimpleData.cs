/*
 * Holds one guild's list-entry values, copied from a server GuildInfo, plus a ranking that the
 * caller passes in separately.
 */
using UnityEngine;
using creatures;
using static creatures.Response;

namespace Creatures
{
	public class GuildSimpleData : DataStructBase
	{
		public int 		_guildId		= -1;
		public string 	_name;
		public int 		_guildRanking;
		public int 		_mark;
		public int 		_memberCount	= -1;
		public bool     _isPublic       = true;
		/// <summary>
		/// The constructor does not set this field, so it stays null unless assigned later.
		/// </summary>
		public string 	_masterLeagueIconName;
		public string 	_masterName;
		public int 		_rankLimit;
		public int 		_ladderLimit;

		public GuildSimpleData(GuildInfo info, int guildRanking)
		{
			_guildId 		= info.guild_id;
			_name 			= info.guild_name;
			_guildRanking 	= guildRanking;
			_mark 			= info.mark;
			_memberCount 	= info.member_count;
			_masterName 	= info.master_name;
			// auto_joining maps to _isPublic, so a guild with automatic joining is shown as
			// public.
			_isPublic 		= info.auto_joining;
			_rankLimit 		= info.rank_condition;
			_ladderLimit 	= info.ladder_score_condition;
		}
	}
}
