using System;
using System.Linq;

namespace Creatures
{
	public enum WordParsingType
	{
		None = 0,
		LeagueType = 1,			// 리그(timeAttack, pvp)
		CreatureLevel = 2,		// 생명체(레벨)
		CreatureName = 3,		// 생명체(이름)
		RaidGrade = 4,			// 레이드(등급)
        UserNickName = 5,		// 성명
        GuildMemberLevel = 6,	// 길드멤버(급수)
		GuildName = 7,			// 길드(이름)
		VipGrade = 8,			// Vip(급수)
		CreatureRarity = 9,		// 생명체희귀도
        AttandanceCount = 10,	// 출석 횟수
        MonthylyLeftTime = 11,	// 월정액 만료 시간
        UserRank = 12,			// 계급
        RetentionDays = 13,     // 연속 접속일수
        CreatureAmount = 14,                      // 보유 생명체 수
        // 반드시 마지막에.....
		Count,
	}
}
