using System;
using System.Collections.Generic;

namespace Creatures
{
	/// <summary>
	/// TableInitData data.
	/// </summary>
	public class TableInitDataData
	{
		protected int		_no;
		protected int		_apChargeTime;
		protected int		_bpChargeTime;
		protected int		_gold;
		protected int		_cp;
		protected int		_gem;
		protected int		_startRegion;
		protected int		_startDungeon;
		protected int		_startRuins;
		protected int		_inventorySize;
		protected int		_deckSize;
		protected int		_fieldSkillListCount;
		protected int		_startGetExp;
		protected int		_tutorialDefaultRegionNo;
		protected int		_startLeagueInfo;
		protected int		_startMMR;
		protected int		_startLadderPoint;
		protected int		_battleReadyTime;
		protected int		_turnLimitTime;
		protected int		_battleMaxListCount;
		protected float		_matchRangeDefaultRatio;
		protected float		_matchRangeAddRatio;
		protected float		_matchRangeMaximumRatio;
		protected int		_matchWaitingTime;
		protected int		_matchBotStandbyTime;
		protected int		_pvpDefaultRegionNo;
		protected int		_highLeagueInfo;
		protected int		_preseasonBattleFieldNo;
		protected int		_pVPEnergyChargeMulti;
		protected int		_guildGenerableRank;
		protected int		_guildMaxMember;
		protected int		_guildMaxNoticeCount;
		protected int		_guildMarkPrefabName;
		protected int		_guildMaxListCount;
		protected int		_guildMaxRequestCount;
		protected int		_guildContributionMaxCount;
		protected int		_guildMaxLogListCount;
		protected int		_guildRaidHistoryMaxCount;
		protected int		_guildRaidGiveKeyCooldown;
		protected int		_guildShareCooldown;
		protected int		_guildEnforceSupportMaxCount;
		protected int		_guildEnforceRequestMinCount;
		protected int		_guildEnforceRequestMaxCount;
		protected int		_guildEnforceRequestCooldown;
		protected int		_raidDefaultRegionNo;
		protected int		_guildContributionSummonRaid;
		protected int		_guildContributionEnforceRequest;
		protected int		_guildContributionRaidDealing;
		protected int		_cpGachaDefaultNo;
		protected int		_gemGachaDefaultNo;
		protected int		_gachaBonusNo;
		protected int		_gachaBonusCount;
		protected int		_bonusCountResetRarity;
		protected int		_gachaDefaultNo;
		protected List<int>		_dealingForGradeList = new List<int>();
		protected int		_fixedRaidListNo;
		protected int		_friendAccompanyCooldown;
		protected int		_friendAccompanyLimitCount;
		protected int		_friendReward;
		protected int		_enforceRateTableNo;
		protected int		_collectionMaxCount;
		protected int		_upgradeCreatureMaxCount;
		protected int		_defaultEnergyChargeAmount;
		protected int		_requestEnforceRateTableNo;
		protected float		_sameElementalBonusExpMulti;
		protected float		_requestUpgradeBonusExpMulti;
		protected int		_startVipGrade;
		protected float		_defaultCriticalRate;
		protected int		_wholeChattingDefaultCount;
		protected int		_inventoryIncreaseSize;
		protected int		_monthlyRewardNo;
		protected int		_dailyAttendanceRewardNo;
		protected int		_comeBackRewardNo;
		protected int		_gameTipRenewalTime;
		protected int		_maxMixableRarity;
		protected List<int>		_connectSNSPopupActivateList = new List<int>();
		protected int		_instantPopupDurationTime;
		protected int		_tutorialMixNo;
		protected int		_startUserRewardNo;
		protected int		_maxBuffCount;
		protected int		_startChallengeArenaRegionNo;
		protected int		_challengeArenaLimitTime;
		protected int		_startChallengeTowerRegionNo;
		protected int		_startChallengeTowerdungeonNo;


		/// <summary>
		/// Builds one row from columns already split out of the table text. The array needs at
		/// least 88 entries (indices 0 to 87), or an IndexOutOfRangeException is thrown. Each index
		/// is tied to one field, so adding, removing or moving a column in the table means shifting
		/// every later index here.
		/// </summary>
		public TableInitDataData(string[] splitData)
		{
			// Convert.ToInt32 throws FormatException on non-numeric text and OverflowException
			// outside the Int32 range, so one bad cell stops the whole row from loading. A null
			// entry gives 0 instead of throwing.
			_no = Convert.ToInt32(splitData[0]);
			_apChargeTime = Convert.ToInt32(splitData[1]);
			_bpChargeTime = Convert.ToInt32(splitData[2]);
			_gold = Convert.ToInt32(splitData[3]);
			_cp = Convert.ToInt32(splitData[4]);
			_gem = Convert.ToInt32(splitData[5]);
			_startRegion = Convert.ToInt32(splitData[6]);
			_startDungeon = Convert.ToInt32(splitData[7]);
			_startRuins = Convert.ToInt32(splitData[8]);
			_inventorySize = Convert.ToInt32(splitData[9]);
			_deckSize = Convert.ToInt32(splitData[10]);
			_fieldSkillListCount = Convert.ToInt32(splitData[11]);
			_startGetExp = Convert.ToInt32(splitData[12]);
			_tutorialDefaultRegionNo = Convert.ToInt32(splitData[13]);
			_startLeagueInfo = Convert.ToInt32(splitData[14]);
			_startMMR = Convert.ToInt32(splitData[15]);
			_startLadderPoint = Convert.ToInt32(splitData[16]);
			_battleReadyTime = Convert.ToInt32(splitData[17]);
			_turnLimitTime = Convert.ToInt32(splitData[18]);
			_battleMaxListCount = Convert.ToInt32(splitData[19]);
			// Convert.ToSingle parses with the invariant culture, so the table's decimal points do
			// not depend on the device locale.
			_matchRangeDefaultRatio = Convert.ToSingle(splitData[20], System.Globalization.CultureInfo.InvariantCulture);
			_matchRangeAddRatio = Convert.ToSingle(splitData[21], System.Globalization.CultureInfo.InvariantCulture);
			_matchRangeMaximumRatio = Convert.ToSingle(splitData[22], System.Globalization.CultureInfo.InvariantCulture);
			_matchWaitingTime = Convert.ToInt32(splitData[23]);
			_matchBotStandbyTime = Convert.ToInt32(splitData[24]);
			_pvpDefaultRegionNo = Convert.ToInt32(splitData[25]);
			_highLeagueInfo = Convert.ToInt32(splitData[26]);
			_preseasonBattleFieldNo = Convert.ToInt32(splitData[27]);
			_pVPEnergyChargeMulti = Convert.ToInt32(splitData[28]);
			_guildGenerableRank = Convert.ToInt32(splitData[29]);
			_guildMaxMember = Convert.ToInt32(splitData[30]);
			_guildMaxNoticeCount = Convert.ToInt32(splitData[31]);
			_guildMarkPrefabName = Convert.ToInt32(splitData[32]);
			_guildMaxListCount = Convert.ToInt32(splitData[33]);
			_guildMaxRequestCount = Convert.ToInt32(splitData[34]);
			_guildContributionMaxCount = Convert.ToInt32(splitData[35]);
			_guildMaxLogListCount = Convert.ToInt32(splitData[36]);
			_guildRaidHistoryMaxCount = Convert.ToInt32(splitData[37]);
			_guildRaidGiveKeyCooldown = Convert.ToInt32(splitData[38]);
			_guildShareCooldown = Convert.ToInt32(splitData[39]);
			_guildEnforceSupportMaxCount = Convert.ToInt32(splitData[40]);
			_guildEnforceRequestMinCount = Convert.ToInt32(splitData[41]);
			_guildEnforceRequestMaxCount = Convert.ToInt32(splitData[42]);
			_guildEnforceRequestCooldown = Convert.ToInt32(splitData[43]);
			_raidDefaultRegionNo = Convert.ToInt32(splitData[44]);
			_guildContributionSummonRaid = Convert.ToInt32(splitData[45]);
			_guildContributionEnforceRequest = Convert.ToInt32(splitData[46]);
			_guildContributionRaidDealing = Convert.ToInt32(splitData[47]);
			_cpGachaDefaultNo = Convert.ToInt32(splitData[48]);
			_gemGachaDefaultNo = Convert.ToInt32(splitData[49]);
			_gachaBonusNo = Convert.ToInt32(splitData[50]);
			_gachaBonusCount = Convert.ToInt32(splitData[51]);
			_bonusCountResetRarity = Convert.ToInt32(splitData[52]);
			_gachaDefaultNo = Convert.ToInt32(splitData[53]);
			// Columns 54 to 57 are optional slots of one list, and the exact text "-1" marks an
			// empty slot. The test is a plain string comparison, so text such as " -1" or "-1.0"
			// is not skipped and goes to Convert.ToInt32 instead.
			if(splitData[54] != "-1")
			{
				// Entries are added in column order, so the list holds 0 to 4 values. A skipped
				// slot does not leave a gap: with 54 = 5, 55 = -1 and 56 = 7, the list is [5, 7],
				// and index 1 no longer means column 55.
				_dealingForGradeList.Add(Convert.ToInt32(splitData[54]));
			}
			if(splitData[55] != "-1")
			{
				_dealingForGradeList.Add(Convert.ToInt32(splitData[55]));
			}
			if(splitData[56] != "-1")
			{
				_dealingForGradeList.Add(Convert.ToInt32(splitData[56]));
			}
			if(splitData[57] != "-1")
			{
				_dealingForGradeList.Add(Convert.ToInt32(splitData[57]));
			}
			// Column 58 starts the fields that follow the optional slots. It is always read,
			// whatever the slots held, so the row keeps its full width even when every slot is
			// "-1".
			_fixedRaidListNo = Convert.ToInt32(splitData[58]);
			_friendAccompanyCooldown = Convert.ToInt32(splitData[59]);
			_friendAccompanyLimitCount = Convert.ToInt32(splitData[60]);
			_friendReward = Convert.ToInt32(splitData[61]);
			_enforceRateTableNo = Convert.ToInt32(splitData[62]);
			_collectionMaxCount = Convert.ToInt32(splitData[63]);
			_upgradeCreatureMaxCount = Convert.ToInt32(splitData[64]);
			_defaultEnergyChargeAmount = Convert.ToInt32(splitData[65]);
			_requestEnforceRateTableNo = Convert.ToInt32(splitData[66]);
			_sameElementalBonusExpMulti = Convert.ToSingle(splitData[67], System.Globalization.CultureInfo.InvariantCulture);
			_requestUpgradeBonusExpMulti = Convert.ToSingle(splitData[68], System.Globalization.CultureInfo.InvariantCulture);
			_startVipGrade = Convert.ToInt32(splitData[69]);
			_defaultCriticalRate = Convert.ToSingle(splitData[70], System.Globalization.CultureInfo.InvariantCulture);
			_wholeChattingDefaultCount = Convert.ToInt32(splitData[71]);
			_inventoryIncreaseSize = Convert.ToInt32(splitData[72]);
			_monthlyRewardNo = Convert.ToInt32(splitData[73]);
			_dailyAttendanceRewardNo = Convert.ToInt32(splitData[74]);
			_comeBackRewardNo = Convert.ToInt32(splitData[75]);
			_gameTipRenewalTime = Convert.ToInt32(splitData[76]);
			_maxMixableRarity = Convert.ToInt32(splitData[77]);
			// Columns 78 and 79 follow the same "-1" rule as the list above, so this list holds 0
			// to 2 values in column order.
			if(splitData[78] != "-1")
			{
				_connectSNSPopupActivateList.Add(Convert.ToInt32(splitData[78]));
			}
			if(splitData[79] != "-1")
			{
				_connectSNSPopupActivateList.Add(Convert.ToInt32(splitData[79]));
			}
			_instantPopupDurationTime = Convert.ToInt32(splitData[80]);
			_tutorialMixNo = Convert.ToInt32(splitData[81]);
			_startUserRewardNo = Convert.ToInt32(splitData[82]);
			_maxBuffCount = Convert.ToInt32(splitData[83]);
			_startChallengeArenaRegionNo = Convert.ToInt32(splitData[84]);
			_challengeArenaLimitTime = Convert.ToInt32(splitData[85]);
			_startChallengeTowerRegionNo = Convert.ToInt32(splitData[86]);
			// Column 87 is the last index read, which fixes the minimum row length at 88. Any
			// extra columns are ignored.
			_startChallengeTowerdungeonNo = Convert.ToInt32(splitData[87]);
		}

		// 설명 : 초기 지급 no
		public Int32 no
		{
			get { return _no; }
		}

		// 설명 : Action Point 충전 시간 (sec)
		public Int32 apChargeTime
		{
			get { return _apChargeTime; }
		}

		// 설명 : Battle Point 충전 시간 (sec)
		public Int32 bpChargeTime
		{
			get { return _bpChargeTime; }
		}

		// 설명 : 지급 Gold
		public Int32 gold
		{
			get { return _gold; }
		}

		// 설명 : 지급 Cp
		public Int32 cp
		{
			get { return _cp; }
		}

		// 설명 : 지급 Gem
		public Int32 gem
		{
			get { return _gem; }
		}

		// 설명 : 시작지역No
		public Int32 startRegion
		{
			get { return _startRegion; }
		}

		// 설명 : 시작 던전 No
		public Int32 startDungeon
		{
			get { return _startDungeon; }
		}

		// 설명 : 시작 유적 No
		public Int32 startRuins
		{
			get { return _startRuins; }
		}

		// 설명 : 소지할 수 있는 몬스터 수
		public Int32 inventorySize
		{
			get { return _inventorySize; }
		}

		// 설명 : 소지할 수 있는 템 수
		public Int32 deckSize
		{
			get { return _deckSize; }
		}

		// 설명 : FieldServerList Count
		public Int32 fieldSkillListCount
		{
			get { return _fieldSkillListCount; }
		}

		// 설명 : 시작 시 부여경험치
		public Int32 startGetExp
		{
			get { return _startGetExp; }
		}

		// 설명 : 튜토리얼 맵분기 번호
		public Int32 tutorialDefaultRegionNo
		{
			get { return _tutorialDefaultRegionNo; }
		}

		// 설명 : 시작시 리그
		public Int32 startLeagueInfo
		{
			get { return _startLeagueInfo; }
		}

		// 설명 : 시작 MMR 포인트
		public Int32 startMMR
		{
			get { return _startMMR; }
		}

		// 설명 : 시작 래더 포인트
		public Int32 startLadderPoint
		{
			get { return _startLadderPoint; }
		}

		// 설명 : 100/150(1.5초)배틀 시작까지 기다리는 시간은 1.5초
		public Int32 battleReadyTime
		{
			get { return _battleReadyTime; }
		}

		// 설명 : 턴 제한 시간
		public Int32 turnLimitTime
		{
			get { return _turnLimitTime; }
		}

		// 설명 : 배틀 최대 인원
		public Int32 battleMaxListCount
		{
			get { return _battleMaxListCount; }
		}

		// 설명 : 레인지 기본 비율
		public Single matchRangeDefaultRatio
		{
			get { return _matchRangeDefaultRatio; }
		}

		// 설명 : 레인지 추가 비율
		public Single matchRangeAddRatio
		{
			get { return _matchRangeAddRatio; }
		}

		// 설명 : 레이지 최대 비율
		public Single matchRangeMaximumRatio
		{
			get { return _matchRangeMaximumRatio; }
		}

		// 설명 : 90초 대기 후 봇매치
		public Int32 matchWaitingTime
		{
			get { return _matchWaitingTime; }
		}

		// 설명 : 봇 매치 대기 시간
		public Int32 matchBotStandbyTime
		{
			get { return _matchBotStandbyTime; }
		}

		// 설명 : pvp 다이얼 로그
		public Int32 pvpDefaultRegionNo
		{
			get { return _pvpDefaultRegionNo; }
		}

		// 설명 : 하이리그 정보
		public Int32 highLeagueInfo
		{
			get { return _highLeagueInfo; }
		}

		// 설명 : 시즌 제일 초기 필드
		public Int32 preseasonBattleFieldNo
		{
			get { return _preseasonBattleFieldNo; }
		}

		// 설명 : 1시간 100, pvp 에너지 총 500 기준, 20%기준(100/500)
		public Int32 pVPEnergyChargeMulti
		{
			get { return _pVPEnergyChargeMulti; }
		}

		// 설명 : 길드 생성 가능 랭킹
		public Int32 guildGenerableRank
		{
			get { return _guildGenerableRank; }
		}

		// 설명 : 길드 인원 수
		public Int32 guildMaxMember
		{
			get { return _guildMaxMember; }
		}

		// 설명 : 길드 공지 기록 수
		public Int32 guildMaxNoticeCount
		{
			get { return _guildMaxNoticeCount; }
		}

		// 설명 : 길드 문장 프리팹 이름
		public Int32 guildMarkPrefabName
		{
			get { return _guildMarkPrefabName; }
		}

		// 설명 : 길드 최대 검색결과 갯수
		public Int32 guildMaxListCount
		{
			get { return _guildMaxListCount; }
		}

		// 설명 : 최대 신청 수
		public Int32 guildMaxRequestCount
		{
			get { return _guildMaxRequestCount; }
		}

		// 설명 : 길드 기여도 최대치
		public Int32 guildContributionMaxCount
		{
			get { return _guildContributionMaxCount; }
		}

		// 설명 : 길드 Log list
		public Int32 guildMaxLogListCount
		{
			get { return _guildMaxLogListCount; }
		}

		// 설명 : 소환 Raid 제한 갯수
		public Int32 guildRaidHistoryMaxCount
		{
			get { return _guildRaidHistoryMaxCount; }
		}

		// 설명 : 환 Raid 제한 시간
		public Int32 guildRaidGiveKeyCooldown
		{
			get { return _guildRaidGiveKeyCooldown; }
		}

		// 설명 : 종류에 따른 공유시간
		public Int32 guildShareCooldown
		{
			get { return _guildShareCooldown; }
		}

		// 설명 : 길드 응원 크리쳐 수
		public Int32 guildEnforceSupportMaxCount
		{
			get { return _guildEnforceSupportMaxCount; }
		}

		// 설명 : 응원 신청 최소갯수
		public Int32 guildEnforceRequestMinCount
		{
			get { return _guildEnforceRequestMinCount; }
		}

		// 설명 : 응원 신청 최대갯수
		public Int32 guildEnforceRequestMaxCount
		{
			get { return _guildEnforceRequestMaxCount; }
		}

		// 설명 : 응원 신청 제한 시간
		public Int32 guildEnforceRequestCooldown
		{
			get { return _guildEnforceRequestCooldown; }
		}

		// 설명 : 레이드 디폴트 맵번호
		public Int32 raidDefaultRegionNo
		{
			get { return _raidDefaultRegionNo; }
		}

		// 설명 : 레이드 소환 기여도
		public Int32 guildContributionSummonRaid
		{
			get { return _guildContributionSummonRaid; }
		}

		// 설명 : 응원 신청 시 기여도
		public Int32 guildContributionEnforceRequest
		{
			get { return _guildContributionEnforceRequest; }
		}

		// 설명 : 레이드 딜링 기여도
		public Int32 guildContributionRaidDealing
		{
			get { return _guildContributionRaidDealing; }
		}

		// 설명 : Cp 가챠 디폴트 no
		public Int32 cpGachaDefaultNo
		{
			get { return _cpGachaDefaultNo; }
		}

		// 설명 : Gem 가챠 디폴트 no
		public Int32 gemGachaDefaultNo
		{
			get { return _gemGachaDefaultNo; }
		}

		// 설명 : 일부만 보유 중 확률 보정 가챠No
		public Int32 gachaBonusNo
		{
			get { return _gachaBonusNo; }
		}

		// 설명 : 일부만 보유 중 확률 보정 횟수 count
		public Int32 gachaBonusCount
		{
			get { return _gachaBonusCount; }
		}

		// 설명 : 일부만 보유 중 확률 보정 초기화 레러티
		public Int32 bonusCountResetRarity
		{
			get { return _bonusCountResetRarity; }
		}

		// 설명 : 가챠 디폴트 no
		public Int32 gachaDefaultNo
		{
			get { return _gachaDefaultNo; }
		}

		// 설명 : 학살자 대응 리스트 class
		public List<int> dealingForGradeList
		{
			get { return _dealingForGradeList; }
		}

		// 설명 : 레이드 필수출현 몬스터 번호
		public Int32 fixedRaidListNo
		{
			get { return _fixedRaidListNo; }
		}

		// 설명 : 친구 1명당 제한시간
		public Int32 friendAccompanyCooldown
		{
			get { return _friendAccompanyCooldown; }
		}

		// 설명 : 친구 동행 횟수 제한
		public Int32 friendAccompanyLimitCount
		{
			get { return _friendAccompanyLimitCount; }
		}

		// 설명 : 친구 보상
		public Int32 friendReward
		{
			get { return _friendReward; }
		}

		// 설명 : 일반 가챠 기본 확률
		public Int32 enforceRateTableNo
		{
			get { return _enforceRateTableNo; }
		}

		// 설명 : 몬스터 도감 최대 개체수
		public Int32 collectionMaxCount
		{
			get { return _collectionMaxCount; }
		}

		// 설명 : 강화가능 최대갯수
		public Int32 upgradeCreatureMaxCount
		{
			get { return _upgradeCreatureMaxCount; }
		}

		// 설명 : default 에너지 충전 금액,1Day == 15 Energy
		public Int32 defaultEnergyChargeAmount
		{
			get { return _defaultEnergyChargeAmount; }
		}

		// 설명 : 일반 강화 기본 확률
		public Int32 requestEnforceRateTableNo
		{
			get { return _requestEnforceRateTableNo; }
		}

		// 설명 : 재료와 스킬속성 일치 20%
		public Single sameElementalBonusExpMulti
		{
			get { return _sameElementalBonusExpMulti; }
		}

		// 설명 : 리퀘스트업의 경험치 증가량 20%
		public Single requestUpgradeBonusExpMulti
		{
			get { return _requestUpgradeBonusExpMulti; }
		}

		// 설명 : 시작시 VIP 등급
		public Int32 startVipGrade
		{
			get { return _startVipGrade; }
		}

		// 설명 : 2000/2000(기본 크리티컬 비율 )
		public Single defaultCriticalRate
		{
			get { return _defaultCriticalRate; }
		}

		// 설명 : 전체 채팅 기본 개수
		public Int32 wholeChattingDefaultCount
		{
			get { return _wholeChattingDefaultCount; }
		}

		// 설명 : 증가하는 인벤토리 슬롯갯수
		public Int32 inventoryIncreaseSize
		{
			get { return _inventoryIncreaseSize; }
		}

		// 설명 : 한달간 지급되는 Game 기본 번호
		public Int32 monthlyRewardNo
		{
			get { return _monthlyRewardNo; }
		}

		// 설명 : 한달간 지급되는 Game 기본 번호
		public Int32 dailyAttendanceRewardNo
		{
			get { return _dailyAttendanceRewardNo; }
		}

		// 설명 : 10일동안 접속하지 않은 유저 Event it@ 오늘 하루만 접속시 지급되는 원패어 보상
		public Int32 comeBackRewardNo
		{
			get { return _comeBackRewardNo; }
		}

		// 설명 : 게임 팁 주기(초)
		public Int32 gameTipRenewalTime
		{
			get { return _gameTipRenewalTime; }
		}

		// 설명 : 믹스가 가능한 크리처 최대 등급
		public Int32 maxMixableRarity
		{
			get { return _maxMixableRarity; }
		}

		// 설명 : 컨넥트 SNS 호출 팁 횟수
		public List<int> connectSNSPopupActivateList
		{
			get { return _connectSNSPopupActivateList; }
		}

		// 설명 : 인스턴트 팝업 유지시간(초)
		public Int32 instantPopupDurationTime
		{
			get { return _instantPopupDurationTime; }
		}

		// 설명 : 튜토리얼 믹스시 미리 보유해야하는 Creature 정보
		public Int32 tutorialMixNo
		{
			get { return _tutorialMixNo; }
		}

		// 설명 : 유저 보상 초기 번호
		public Int32 startUserRewardNo
		{
			get { return _startUserRewardNo; }
		}

		// 설명 : 젬으로 버프받을 수 있는 최대 횟수
		public Int32 maxBuffCount
		{
			get { return _maxBuffCount; }
		}

		// 설명 : 챌린지 아레나 시작 지역No
		public Int32 startChallengeArenaRegionNo
		{
			get { return _startChallengeArenaRegionNo; }
		}

		// 설명 : 챌린지 아레나 제한시간(초)
		public Int32 challengeArenaLimitTime
		{
			get { return _challengeArenaLimitTime; }
		}

		// 설명 : 챌린지 타워 시작 지역No
		public Int32 startChallengeTowerRegionNo
		{
			get { return _startChallengeTowerRegionNo; }
		}

		// 설명 : 챌린지 타워 시작 던전No
		public Int32 startChallengeTowerdungeonNo
		{
			get { return _startChallengeTowerdungeonNo; }
		}

	}
}
