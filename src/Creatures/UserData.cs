/*
 * Holds a user's profile and ladder figures, with defaults of id -1, rank 1 and empty names. Each
 * of the two response constructors fills a different subset of fields. SetUserData later refreshes
 * rank, league and ladder figures from the player's own info.
 */
namespace Creatures
{
	public class UserData : DataStructBase
	{
		public string _guildName = string.Empty;
		public string _nickName = string.Empty;
		public int _userId = -1;
		public int _rank = 1;
		public int _prevRank = 1;
		public float _lastConnectTime = 0;
		public int _leaderCreatureTableId = -1;
		public GuildMemberLevel _memberLevel = GuildMemberLevel.None;
		public int _leagueTableNo = -1;
		public int _successiveVictoryCount = 0;
		public int _ladderPoint = 0;
		public int _win = 0;
		public int _lose = 0;
		public long _lastLogoutTime = 0;
		public bool _isGuildAttended = false;
		public int _supportedCreatureCount = 0;
		public int _receivedCreatureCount = 0;

		public UserData() { }

		public UserData(creatures.Response.OneLineUserInfo user)
		{
			_userId = user.user_id;
			_rank = user.rank;
			// The previous rank starts equal to the current rank.
			_prevRank = user.rank;
			_memberLevel = (GuildMemberLevel)user.guild_member_level;
			_leaderCreatureTableId = user.leader_creature_data_id;

			_nickName = user.nickname;
			_leagueTableNo = user.league;
			_lastLogoutTime = user.last_logout_time;
			_isGuildAttended = user.guild_attended;
			_supportedCreatureCount = user.supported_creature_count;
			_receivedCreatureCount = user.received_creature_count;
		}

		public UserData (creatures.Response.UserInfo user)
		{
			_rank = user.rank;
			_prevRank = user.rank;
			_nickName = user.nickname;
			_guildName = user.guild_name;
			// The first entry of creature_list is taken as the leader, so the list must not be
			// empty.
			_leaderCreatureTableId = user.creature_list[0].creature_data_id;
			_leagueTableNo = user.league;
			_successiveVictoryCount = 0;
			_ladderPoint = user.ladder_score;
			_win = user.win;
			_lose = user.lose;
		}
		
		public void InitUserData()
		{
			_guildName = string.Empty;
			_nickName = string.Empty;
			_userId = -1;
			_rank = 1;
			_prevRank = 1;
			_lastConnectTime = 0;
			_leaderCreatureTableId = -1;
			_memberLevel = GuildMemberLevel.None;
			// Restores the field defaults, except that the league comes from TableInitData. Logout
			// time, guild attendance and the creature counts are left unchanged.
			_leagueTableNo = TableInitData.GetStartLeagueInfo(1);
			_successiveVictoryCount = 0;
			_ladderPoint = 0;
			_win = 0;
			_lose = 0;
		}

		public void SetUserData(creatures.Response.MyInfo info)
		{
			_rank = info.rank;
			// The previous rank is reset to the new rank as well.
			_prevRank = info.rank;
			_nickName = info.nickname;
			_leagueTableNo = info.league;
			_successiveVictoryCount = info.successive_victories_count;
			_ladderPoint = info.ladder_score;
			_win = info.win;
			_lose = info.lose;
		}
	}
}
