/*
 * Declares shared value types for the Creatures namespace. Most are enums naming combat, death and
 * AI states, creature traits, effects, popups, items and costs, quests, guilds, tutorials, logging
 * and connection targets. The rest are plain structs for buff save data, charge damage, localized
 * text, event region bonuses, login server endpoints and dated checks, plus one handler delegate.
 * None of these types has behavior; they only fix names, numbers and field layouts. In an enum
 * ending in Count, Count equals the number of members from the zero-valued one up to it, and enums
 * starting with None = -1 put their first real member at 0.
 */
using UnityEngine;

namespace Creatures
{
    /// <summary>
    /// Save record for one buff, made of three ints that are all zero in a default instance. As a
    /// struct it is copied on assignment, so changing a copy leaves the stored value untouched.
    /// </summary>
    public struct BuffSkillSaveData
    {
        public int _skillId;
        public int _skillLevel;
        public int _durationCount;
    }
    
	/// <summary>
	/// NONE is 0, KOR through TWN are 1 to 3, and COUNT is 4. An array of COUNT entries indexed by
	/// value therefore keeps slot 0 for NONE.
	/// </summary>
	public enum LocalizingNations
	{
		NONE = 0,
		KOR,
		USA,
		TWN,
		COUNT
	}

	/// <summary>
	/// None is 0 and is the default. The six elements run from Fire 1 to Neutral 6, so Count is 7
	/// with None included.
	/// </summary>
	public enum ElementalType
	{
		None = 0,
		Fire,
		Water,
		Forest,
		Light,
		Dark,
		Neutral,
		Count,
	}

	public enum CreatureStatType
	{
		None = 0,
		Attacker,
		Balance,
		Defender,
		Healer,
		Mage,
		Count,
	}

	/// <summary>
	/// Declared high first, but the values rise from Low 0 through Medium 1 to High 2, so numeric
	/// comparison ranks quality and Low is the default. Being inside Creatures, it is a separate
	/// type from the global WaterQuality even though the values match.
	/// </summary>
	public enum WaterQuality						//品質
	{
		High	= 2,
		Medium	= 1,
		Low		= 0,
	}

	/// <summary>
	/// None is -1, so default(CreatureType) is Player (0), not None. An unset field reads as Player
	/// unless None is assigned explicitly.
	/// </summary>
	public enum CreatureType
	{
		None = -1,
		Player,
		TestPlayer,
		TestEnemy,
		Enemy,
		Friend,
		NormalNPC,
		BigBossNPC,
	}

	/// <summary>
	/// Leader through Third are 0 to 3 and Count is 4, so slot values can index a four-element
	/// array. None (-1) and OverCost (-2) fall outside that range and must be excluded before
	/// indexing. default(Formation) is Leader.
	/// </summary>
	public enum Formation
	{
		OverCost = -2,
		None = -1,
		Leader = 0,
		First,
		Second,
		Third,
		Count,
	}

	public enum EffectType
	{
		None = 0,
		Normal,
		Dust,
		Ability,
		Skill,
		Revive,
		HealAbility,
	}

	public enum EffectSprayType
	{
		None = 0,
		Serial,
		Once,
		Count,
	}

	public enum EffectTargetType
	{
		None = 0,
		Tile,
		Target,
		WideRandom,
		WideOnce,
		ExceptOnTile,
		Count,
	}

	public enum EffectActionType
	{
		None = 0,
		Normal,
		FallDown,
		Straight,
		Count,
	}

	/// <summary>
	/// Numbers are explicit and gapped (1, 2, 3, 10, 20 … 200), with no 0 member and no Count. The
	/// default value 0 therefore names no popup, and values can't be used as dense array indices.
	/// </summary>
	public enum PopupUINo
	{
		SystemSmallPopup = 1,
		SearchPopup = 2,
		HelpPopup = 3,
		ImageIconPopup = 10,
		PortraitSmallPopup = 20,
		PortraitLargePopup = 21,
		PortraitMailPopup = 22,
		InputSmallPopup = 30,
		InputMiddlePopup = 31,
		InputLargePopup = 32,
		BenefitPopup = 40,
		GuildOptionPopup = 51,
		DailyRewardPopup = 60,
		AccountLinkPopup = 70,
		SkillLevelUpPopup = 80,
		CreaturePopup = 100,
		GambleDirectionPopup = 101,
		EvolutionDirectionPopup = 102,
		UpgradeDirectionPopup = 103,
		BigGambleDirectionPopup = 104,
		RaidGambleDirectionPopup = 105,
		MixDirectionPopup = 106,
		ReinforceDirectionPopup = 107,
		InGameMenuPopup = 110,
		InGameResultPopup = 111,
		InGameRaidResultPopup = 113,
		LastAttackPopup = 114,
		CreditPopup = 200,
	};

	public enum AttachUINo
	{
		CreatureDeck = 1,
		CreatureInventory = 2,
		DeckViewNavigate = 3,
	}

	public enum ConquestState
	{
		None = 0,
		Open,
		Clear,
	}

	public enum ClearRegionState
	{
		NotClear = 0,
		Clear,
		NotGetReward,
	}

	public enum AreaType
	{
		None = 0,
		BigBoss,
		Boss,
		Battle,
		Raid,
		RaidBoss,
		Normal,
		Count,
	}

	/// <summary>
	/// None is -1 and StartGame is 0, running through SimpleSnapShot 25, with Count at 26.
	/// default(CombatState) is StartGame. Inserting a member shifts every later value, which
	/// matters wherever these numbers are kept.
	/// </summary>
	public enum CombatState
	{
		None = -1,
		StartGame = 0,
		SelectTile,
		SelectTileEnemy,
		UseSkill,
		MoveMouse,
		Move,
		MovePvP,
		Jump,
		AISkill,
		AIMove,
		PvPEnemyMove,
		ProcessReplayCommand,
		ShowReplayMove,
		ShowReplaySkill,
		Stay,
		RunChargedSkill,
		Combat,
		CheckAreaClear,
		UpdateFieldSkill,
		ChangeTurn,
		PrepareTurn,
		MoveArea,
		Result,
		ResetPickingData,
		OpenPopup,
		SimpleSnapShot,
		Count,
	}

	public enum AttackState
	{
		None = -1,
		AttackFront = 0,
		AttackBack,
	}

	/// <summary>
	/// ZeroHp 0 through Revive 5 follow declaration order, and None is -1. A default-initialized
	/// DieState reads as ZeroHp.
	/// </summary>
	public enum DieState
	{
		None = -1,
		ZeroHp = 0,
		DieAnimation,
		DropAnimation,
		Die,
		StartRevive,
		Revive,
	}

	public enum CrowdControlType
	{
		None = 0,
		Bind,
		Disarmament,
		Stun,
		Count,
	}

	public enum BigBossPatternType
	{
		None = 0,
		Normal,
		TurnCount,
		HpRemain,
	}

	public enum BossPatternType
	{
		None = 0,
		Shuffle,
		Normal,
		Count,
	}

	public enum AbilityState
	{
		None = 0,
		Enable,
		Disable,
	}

	/// <summary>
	/// Per-tile damage record holding a tile id, a target count and a float damage amount. All
	/// three are zero by default.
	/// </summary>
	public struct ChargeDamage
	{
		public int _tileId;
		public int _targetCount;
		public float _damage;
	}

	public enum ActiveType
	{
		None = 0,
		Instant,
		Charge,
		Leader,
		Dungeon,
		BuyBuff,
		Count,
	}

	public enum ObjectSetType
	{
		None = 0,
		Construct,
		Consumable,
		FieldSkill,
		Count,
	}

	public enum ObjectType
	{
		None = 0,
		ActiveAndDestroy,
		ActiveAndRemain,
		Block,
		CreateAndActive,
		Count,
	}

	public enum InvenSortType
	{
		None = -1,
		Rarity = 0,
		Level,
		Elemental,
		Cost,
		Count,
	}

	public enum InvenHideType
	{
		MaxLevel = 0,
		NotMaxLevel,
		NotMaxReinforce,
		DifferentRarity,
		Equipped,
		Upgrade,
		MaterialCreature,
	}

	public enum CreaturePopupStyle
	{
		Default = 0,
		InfoPopup,
		UpgradingCreature,
		CreatureBookLayout,
		Count,
	}

	public enum AnimTextType
	{
		None = -1,
		StartGame = 0,
		BattleStart,
		ClearDungeon,
		EnemyTurn,
		PlayerTurn,
		Defeat,
		GiveUp,
		BossAreaWarning,
		NextArea,
		WinPvP,
		LosePvP,
		DrawPvP,
		Count,
	}

	public enum DamageFontType
	{
		None = -1,
		TypePlus = 0,
		TypeMinus,
		TypeDefault,
	}

	public enum CreatureAIType
	{
		None = 0,
		MaxDamage,
		SecondDamage,
		ThirdDamage,
		Chaser,
		Recover,
		RandomMove,
		RunAway,
		Count,
	}

	public enum ButtonFunc
	{
		None = 0,
		GuildRaidView,
		JoinAccept,
		JoinReject,
		CreaturePopupOn,
		SupportCreatureView,
		PlayReplay,
		Count,
	}

	public enum ChatType
	{
		None = 0,
		UserNickNameInput,
		GuildNameInput,
		ChatingInput,
		ReplayShareInput,
		RequestInput,
		GuildNoticeInput,
		GuildJoinInput,
		Count,
	}

	public enum CallTheEvent
	{
		Active = 0,
		DeActive,
		Destroy,
		Instantiate,
	}

	public enum CameraShakeType
	{
		None = -1,
		NormalAttack = 0,
		CriticalAttack,
		RangeSkill,
		BigBossAppear,
		Managed,				//애니메이션이랑 연동된 shake
	}


	public enum GachaType
	{
		None = 0,
		Normal,
		Material,
		Premium,
		High,
		Count,
	}

	/// <summary>
	/// Ap through Cash use the same numbers 1 to 7 as the same-named ItemType members, so casting
	/// one to the other maps Ap to Ap. Count is 8.
	/// </summary>
	public enum CostType
	{
		None = 0,
		Ap,
		Bp,
		Cp,
		Gem,
		Gold,
		Gp,
		Cash,
		Count,
	}

	public enum GameContents
	{
		None = 0,
		RuinsMenu,
		AdventMenu,
		GuildMenu,
		PvpMenu,
		RaidMenu,
		ChallengeMenu,
		Count,
	}

	public enum GameTutorial
	{
		None = 0, 
		TutorialFirstRuins,
		TutorialFirstAdvent,
		TutorialFirstGuild,
		TutorialFirstPvP,
		TutorialFirstRaid,
		Count,
	}


	public enum GuildMemberLevel
	{
		None = 0,
		Master,
		Officer,
		Normal,
		Kickout,
		Count,
	}

	public enum GuildUpgradeGoal
	{
		None = 0,
		Donate_Cp,
		Donate_Gold,
		PVP_Win,
		Raid_Clear,
		User_Exp,
		Count,
	}

	internal enum FrameType
	{
		Title					= 1,
		ContentsBG				= 2,
		TopTab					= 3,
	}

	/// <summary>
	/// CP 3 and Gem 4 match ItemType.Cp and ItemType.Gem. Raid is 31, which equals ItemType.Count,
	/// one past GoldBuff 30.
	/// </summary>
	public enum GambleType
	{
		CP						= 3,
		Gem						= 4,
		Raid                    = 31,
	}

	/// <summary>
	/// PvpWin is 1 through CreatureMixCount 21, and Count is 22.
	/// </summary>
	public enum AchieveFunction
	{
		None = 0,
		PvpWin,
		GetLadder,
		AttainLeague,
		SummonSupport1,
		SummonSupport2,
		RaidComplete,
		LastAttack,
		EnforceSupport,
		InventoryCount,
		EnForceCreature,
		EvolutionCount,
		HighRarityNurture,
		ClearRegion,
		ClearDungeon,
		ClearAdventDungeon,
		VipGrade,
		UserRank,
		ContinuePlayCount,
		PvpEnter,
		CreatureUpgradeCount,
		CreatureMixCount,
		Count,
	}

	/// <summary>
	/// Several names repeat AchieveFunction's but with different numbers. Casting between the two
	/// enums would turn PvpEnter (1) into AchieveFunction.PvpWin (1), so convert by name.
	/// </summary>
	public enum EventQuestFunction
	{
		None = 0,
		PvpEnter,
		PvpWin,
		UserRank,
		CreatureMixCount,
		EvolutionCount,
		EnForceCreature,
		CreatureUpgradeCount,
		EsDungeonClear,
		CollectCreature,
		SupportCreature,
		CollectGold,
		Count,
	}

	public enum EventBonusType
	{
		ApBonus = 0,
		ExpBonus,
		GoldBonus,
		DropBonus,
	}

	/// <summary>
	/// Count is written out as 6. Adding a member means raising Count by hand, unlike enums where
	/// Count follows implicitly.
	/// </summary>
	public enum TitleType
	{
		None		= 0,
		Leader		= 1,
		Guild		= 2,
		Pvp			= 3,
		Friend		= 4,
		TmpPvp		= 5,
		Count		= 6,
	}

	public enum GameDataError
	{
		None = 0,
		LoadSuccess,
		NotSameVersion,
		Mirgation,
	}

	public enum GameDataType
	{
		None = 0,
		Account,
		Chat,
		Mail,
		Option,
		Replay,
		OneDay,
	}

	/// <summary>
	/// Values rise with declaration order: Unrank 1, Bronze3 2, Bronze1 4, Silver3 5, up to Master
	/// 17. Integer comparison therefore orders leagues as they are listed.
	/// </summary>
	public enum LeagueType
	{
		None = 0,
		Unrank,
		Bronze3,
		Bronze2,
		Bronze1,
		Silver3,
		Silver2,
		Silver1,
		Gold3,
		Gold2,
		Gold1,
		Platinum3,
		Platinum2,
		Platinum1,
		Diamond3,
		Diamond2,
		Diamond1,
		Master,
		Count,
	}

	public enum ScenarioRepeatType
	{
		None = 0,
		NotRepeat,
		FullRepeat,
		PartialRepeat,
	}

	/// <summary>
	/// InGameTutorial 0 through BasicTutorialReward 3 come before MainTutorialCount, whose value 4
	/// counts them. Gamble 5 comes after it, outside that count, and Count is 6.
	/// </summary>
	public enum MainTutorialNo
	{
		DoNotStart = -1,
		InGameTutorial = 0,
		CreateCreature,
		DeckSetting,
		BasicTutorialReward,
		MainTutorialCount,
		Gamble,
		Count,
	}

	/// <summary>
	/// Codes run explicitly from 0 to 30, and Count is implicitly 31. A new member placed just
	/// before Count without a value gets 31 and pushes Count to 32.
	/// </summary>
	public enum ItemType
	{
		None			= 0,

		Ap				= 1,
		Bp				= 2,
		Cp				= 3,
		Gem				= 4,
		Gold			= 5,
		Gp				= 6,
		Cash			= 7,
		Creature		= 8,
		User_Exp		= 9,
		ChangeNickName	= 10,
		ChangeGuildName = 11,
		GuildBuff		= 12,
		Gacha			= 13,
		DeckExpantion	= 14,
		InventoryExpantion		= 15,
		ContinuePlay	= 16,
		RaidLastAttack	= 17,
		ExtraEnforce	= 18,
		ResetRequestEnforce		= 19,
		ResetFriendAccompany	= 20,
		RetentionGem				= 21,
		OverChat				= 22,
		GachaTicket				= 23,
		CreatureMix				= 24,
		CreateGuild				= 25,
		RetentionBox			= 26,
		VipRefresh				= 27,
		PackageItem				= 28,
		CpGacha					= 29,
		GoldBuff				= 30,

		Count,
	}

	/// <summary>
	/// None is 0, the codes run explicitly from 1 to 35, and Count follows implicitly as 36.
	/// </summary>
	public enum MessageParsingType
	{
		None				= 0,
		Normal				= 1,
		LeagueReward		= 2,	//리그 보상
		RaidReward			= 3,	//레이드 보상
		NewJoinedMember		= 4,	//길드 가입
		ChangeGuildMaster	= 5,	//길드 마스터 변경
		ChangeGuildName		= 6,	//길드 이름 변경
		SummonedComplete	= 7,	//aka 이벤트 소환종료
		SuccessRaid			= 8,	//aka 레이드 기사작위
		FailRaid			= 9,
		JoinRequest			= 10,	//aka 길드가입신청
		AcceptRequest		= 11,	//aka 길드가입수락
		RejectRequest		= 12,	//aka 길드가입거절
		GetGoodCreature		= 13,
		LeaveGuild			= 14,	//aka 길드 탈퇴
		ChangeMemberLevelUp		= 15,	//aka 길드 멤버 레벨 업
		ChangeMemberLevelDown	= 16,
		KickOutMember			= 17,		//aka 길드 멤버 추방
		BonusGemMail			= 18,		//보너스 젬 메일 새로 추가 
		SupportRequest			= 19,
		ReplayShare				= 20,		//리플레이 공유
		CreatureMaxLevel		= 21,		//크리쳐 맥스 레벨 기록
		AttendanceReward		= 22,		//출석 보상
		MonthlyReward			= 23,		//월 보상
		TutorialRewardMail		= 24,		//튜토리얼 보상
		GuildAttendanceReward	= 25,		//길드 출석체크 보상
		ComeBackReward			= 26,		//컴백보상
		CouponReward			= 27,		//쿠폰 보상
		StreakAttendanceReward	= 28,		//연속 출석체크 보상
		CloseBetaTestReward		= 29,		//클베 보상
		OpenBetaStartReward		= 30,		//오베 보상
		ComeBackRetentionReward		= 31,	//컴백보상 잔류
		OpenBetaStartRetentionReward= 32,	//오베 보상 잔류
		PackageItemMail				= 33,
		SupportedCreature			= 34,
		GiveKeyCreature				= 35,
		Count,
	}

	/// <summary>
	/// Handler signature that takes an int id and a creatures.Response and returns a bool. Any
	/// method with this shape can be assigned.
	/// </summary>
	public delegate bool NotifyDelegate(int rmiId, creatures.Response msg);

	// 각 클래스별로 끊어서 무조건 순차적으로 카운팅 하는 것이 아니라, 
	// 각 클래스 별 열거형 뒤에 Count를 두어 파라미터가 다른 함수가 늘어났어도 
	// 기존에 열거형에 추가할 수 있게 함.
	// 이에 따라 정의도 if문으로 하는 방식 대신 enum의 Count를 활용하는 방식을 사용하면 됨.
	public enum NoParamsFuncType
	{
		/// <summary>
		/// None is -1, so functions start at CloseTutorialHelpText 0 and run to WaitScreenTouch 26,
		/// with Count at 27. RunResult here is 13, while ParamsFuncType.RunResult is 22, because
		/// the two enums number separately.
		/// </summary>
		None = -1, 

		// 튜토리얼
		CloseTutorialHelpText = 0,
		HideArrow,
		CreateDungeonObject,
		CreateNpcEnemy,
		CreatePlayer,
		CreateFriend,
		ApplyLeaderSkill,
		ChangeTurn,
		SetPlayerTurnEffect,
		SetEnemyTurnEffect,
		CombatStateNone,
		ReviveAllPlayerCreature,
		DestroyAllDeadPlayer,
		RunResult,
		ChargingEnergyAllPlayer,
		ShowMoveableMark,
		ShowSelectTileMark,
		CheckDeadEnemyFreeCombat,
		ResetArrowRotation,
		GoToMainMenu,
		ForceCloseTutorialButton,
		CheckWithDirection,
		HideContentArrow,
		ContinueTutorial,
		SetGambleDirection,
		ClearTutorialGuildJoin,
		WaitScreenTouch,
		Count,
	}

	public enum ParamsFuncType
	{
		/// <summary>
		/// ChargingEnergy 0 through EnableBackCollider 49, with Count at 50.
		/// default(ParamsFuncType) is ChargingEnergy, not None.
		/// </summary>
		None = -1,
		ChargingEnergy = 0,
		CreateInputPlayer,
		CreateIntputListPlayers,
		CreateInputDungeonObject,
		OpenTalkBox,
		UseSkill,
		UseSkillBySkillId,
		SetMoveTarget,
		SetMoveTargetHealPotion,
		ShowArrowToHealPotion,
		ShowFingerToHealPotion,
		SetIndicateSkillBtn,
		SetTutorialState,
		ShowAnimationText,
		ShowAllUI,
		ChangeCombatState,
		PrintWarningMessage,
		ShowAnimText,
		DeadAllPlayerCreatureBySkill,
		PreLoadCreature,
		SetArrowToInGame,
		ShowAutoButton,
		RunResult,
		SetHP,
		ShowImagePrefab,
		CompleteScenario,
		CompleteTutorial,
		OpenTutorialHelpText,
		ArrowChangeRotation,
		SetArrowToTabBtn,
		SetArrowToTopTabBtn,
		SetArrowToViewButton,
		SetArrowToListViewer,
		SetArrowToFriendSeleteButton,
		SetArrowToCreatureDeck,
		SetArrowToCreaturePopupButton,
		SetArrowToInventory,
		SetArrowToMaterialCreatureInInventory,
		SetArrowToHeroCreatureInInventory,
		SetArrowToCreatureInventoryByType,
		SetArrowToCreatureBag,
		SetArrowToDungeonButton,
		SetArrowToEnterDungeon,
		SetArrowToLevelUpAndEvolutionButton,
		SetArrowToSystemPopupButton,
		SetArrowToSkillLevelUpPopupDoneButton,
		ClosePopup,
		RunUIDirection,
		SetArrowToPos,
		EnableBackCollider,
		Count,
	}

	/// <summary>
	/// The Serializable attribute lets Unity save this struct's public string pair inside
	/// serialized objects.
	/// </summary>
	[System.Serializable]
	public struct LanguageData
	{
		public string _language;
		public string _text;
	}

	public enum PatternType
	{
		None = 0,
		Shuffle,
		Normal,
		Count,
	}

	public enum PatternChange
	{
		None = 0,
		ChanceRate,
		HpRemain,
		StartArea,
		TurnCount,
		Count,
	}

	/// <summary>
	/// Bonus amounts for one region between a start and an end time, both stored as long. A default
	/// instance has every field at 0.
	/// </summary>
	public struct EventRegion
	{
		public int regioniIndex;
		public int apBonus;
		public int expBonus;
		public int goldBonus;
		public int dropBonus;
		public long startTime;
		public long endTime;
	}

	public enum DownloadMode
	{
		None = 0,
		Ftp, 
		Http,
	}


	/// <summary>
	/// Server endpoint made of an ip string and an int port. The protocol version is kept as a
	/// string, not a number.
	/// </summary>
	public struct LoginServerInfo
	{
		public string _ip;
		public int	_port;
		public string _protocolVersion;
	}

	/// <summary>
	/// BundleStart (3) and BundleEnd (10) enclose the per-bundle entries BundleName through
	/// AssetName (4 to 9).
	/// </summary>
	public enum LineType
	{
		None = 0,
		AppVersion ,
		PatchVersion ,
		BundleStart ,
		BundleName ,
		BundleCrc ,
		BundleVersion ,
		BundleSize ,
		BundleUrl ,
		AssetName ,
		BundleEnd ,
	}

	/// <summary>
	/// The date is kept as three separate ints. The default 0/0/0 is not a valid calendar date.
	/// </summary>
	public struct OneDayCheckData
	{
		public string _url;
		public int _year;
		public int _month;
		public int _day;
	}

	/// <summary>
	/// None is -1 and seven categories follow from 0, so default(LogAuthor) is Save, not None.
	/// </summary>
	public enum LogAuthor
	{
		None = -1,
		Save,
		UI,
		InGame,
		NetHandler,
		Quavavel, 
		Paper,
		Brinetro,
	}

	public enum NetHandlerType
	{
		None = 0,
		Login,
		Game,
		Arena,
	}

	/// <summary>
	/// None is -1, then develope 0, qc 1 and live 2, so a default-initialized field reads as
	/// develope.
	/// </summary>
	public enum ConnectTarget
	{
		None = -1,
		develope,
		qc,
		live,
	}

	public enum DungeonState
	{
		Normal = 0,
		Cleared,
		New,
		Lock,
	}

	public enum DungeonType
	{
		None = 0,
		RandomArea,
		InOder,
		Count,
	}

	public enum DungeonResultState
	{
		None = 0,
		MainView,
		AgainDungeon,
		NextDungeon,
		AbandonDungeon,
	}

	public enum ReplayHandlerState
	{
		None = 0,
		Work,
		Finish,
	}


	/// <summary>
	/// Count is 7. PvpEnter is 3 here, but 1 in EventQuestFunction and 19 in AchieveFunction.
	/// </summary>
	public enum DailyQuestFunction
	{
		None = 0,
		ClearDungeon,
		ClearEventDungeon,
		PvpEnter,
		RaidEnter,
		EnForceCreature,
		SkillUpCount,
		Count,
	}
}	//end namespace
