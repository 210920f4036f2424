namespace Creatures
{
	public enum ViewNo
	{
        /// <summary>
        /// Views are grouped in numeric blocks. Implicit members count up from the last explicit
        /// one, so an insertion can spill into the next block.
        /// </summary>
        None = -1,
        // Main           1 ~ 9		: 메인 화면 메인 UI
        CreatureFormationView	= 0,
        MainUIView			,    // 유적, 출몰, 체력, 피로도 UI

	    // Region		  11 ~ 19		: 유적, 출몰
	    Region      = 11    ,   // 지역 선택
	    /// <summary>
	    /// Implicitly 12, and SupporterSelectListViewer is 13, both inside the 11 to 19 block.
	    /// </summary>
	    Dungeon             ,   // 던전 선택
        SupporterSelectListViewer,			// 지원캐릭터 선택
		
		// Creature		 20 ~ 29		: 생명체 관련
		Creature	= 21	,	// 생명체
        /// <summary>
        /// Continues on from Creature, with VisitUIView at 22 through Reinforce at 26.
        /// </summary>
        VisitUIView         ,
        Upgrade				,	// 생명체 진화
        Evolution			,	// 생명체 특성 화면
		Mix					,	// 생명체 합성 화면
		Reinforce			,	// 생명체 강화 화면

        // Shop			  31~40		: 상점, 뽑기 화면
        ShopItemListViewer = 31,
        
		// PVP				  40~50		: PVP
        PVP = 41          , // 아레나
        LeagueMyListViewer = 43, // 리그 정보 보기
        /// <summary>
        /// Continues from 43: LeagueTopListViewer is 44, PvpSelectDeckView 45,
        /// BattleRecordListViewer 46.
        /// </summary>
        LeagueTopListViewer, // 리그 랭킹 보기
        PvpSelectDeckView  , // 리그에서 사용할 유닛 선택
        BattleRecordListViewer,
		
		// Guild		  51~60		: 길드
		GuildMain = 51,							// 길드입장 화면
		GuildMemberListViewer = 53,				// 길드원 리스트
		GuildListViewer = 54,					// 길드 리스트
		GuildSetting = 55,						// 길드의 규칙 설정, 길드원 역할 지정
		RaidView = 56,							// 레이드 메인 화면
		RaidHistoryListViewer = 57,				// 레이드 이력 리스트
        RequestUpgradeView = 58,				// 생명체 진화 요청하기

		// Friends			61~70		: 친구
		FriendsListView = 61,

        // Setting			71~80		: 설정
		OptionSettingView = 71,					// 설정 화면
		OptionInfoView = 72,

		// Reward			81~90		: 보상
		Mail = 81,								// 우편함
        CreatureBook = 82,						// 생명체 도감

		// Quest			91~100		: 퀘스트
		QuestView = 91,							// 성과 화면
		AchievementsView = 92,					// 퀘스트 화면
		EventQuestView = 93,					// 이벤트성 퀘스트 화면

		// Battle			100~120		: 전투
		InGameMain = 100,						// 인게임
    }
}
