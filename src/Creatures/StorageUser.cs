/*
 * Holds the player's client-side account state in one shared instance: currencies, action and
 * battle points with their refill timers, the creature inventory, formation decks, dungeon and
 * region progress, mail, chat, guild, raid, league and friend data. SetMyInfo loads a server
 * snapshot in a fixed order. Creatures come first, then the decks that look those creatures up,
 * then the dungeon chain, then the regions built from the cleared dungeons. InitUserData instead
 * resets the fields to initial-data table values. Reward, rank, VIP and point methods then change
 * the same fields in place, and some of them schedule or cancel local push notifications.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

using creatures;

namespace Creatures {
	public class StorageUser : GSingleton<StorageUser> {
		/// <summary>
		/// Row of the initial-data table that InitUserData reads its starting gold, gem, creature
		/// points, deck size, inventory size and start dungeon from.
		/// </summary>
		int					_initializeTableIndex		= 1;
		UserData			_userData					= new UserData();
		long				_exp;
		int					_creatureSlotCount;
		int					_actionPoint;
		int					_battlePoint;

		public List<CreatureData> creatureSort {
			get {
				return _creatureSort;
			}
		}
		public InvenSortType lastSortType {
			get {
				return _lastSortType;
			}
			set {
				_lastSortType = value;
			}
		}
		int					_requestedCreatureId		= -1;
		DateTime			_requestUpgradeCoolTime		= new DateTime();
		long				_gold;
		int					_gem;
		int					_creaturePoint;
		int					_guildPoint;
		int					_freeCpGambleCount;
		int					_freeChatCount;
		int					_receivedLoginRewardCount;
		int					_remainDaysOfLimitedItem;
		int					_remainRewardGem;
		int					_startItemDays;
		Response.Reward		_startItemReward;
		int					_comebackItemDays;
		Response.Reward		_comebackItemReward;
		int					_pvpMapNo;
		int					_vipLevel;
		int					_vipPoint;

		int					_defaultDeckCount		= 4;
		int					_achievementCount		= 0;
	    int					_questDailyCount		= 0;

		/// <summary>
		/// Every creature held in _invenCreatures is also in this list. SetMyInfo sorts it with the
		/// saved sort type, while the AddCreature overloads append or insert without re-sorting.
		/// </summary>
		List<CreatureData>	_creatureSort			= new List<CreatureData>();
		InvenSortType		_lastSortType;

		/// <summary>
		/// Creature inventory keyed by creature id. Dictionary.Add throws on a duplicate id, so
		/// each id can be added only once between clears.
		/// </summary>
		Dictionary<int, CreatureData>			_invenCreatures		= new Dictionary<int, CreatureData>();
		/// <summary>
		/// Decks keyed by deck id, so iteration runs in ascending deck id order.
		/// </summary>
		SortedDictionary<int, FormationDeck>	_formationDeckList	= new SortedDictionary<int, FormationDeck>();

		bool				_isInitialize				= false;
		bool				_isDoLogin					= false;

		/// <summary>
		/// Absolute time in seconds at which the next action point is due. SetMyInfo sets it as the
		/// server's remaining seconds plus the current time.
		/// </summary>
		DFTime				_endAPTime					= new DFTime();
		/// <summary>
		/// Absolute time in seconds at which the next battle point is due. It is set the same way
		/// as _endAPTime.
		/// </summary>
		DFTime				_endBPTime					= new DFTime();
		long				_limitActionPointTime		= 10;
		long				_limitBattlePointTime		= 10;

		int					_unlockPvpRank;
		int					_unlockGuildRank;
		int					_unlockAdventRank;
		int					_unlockRuinsRank;

		public bool isTodayFirstLogin { get; set; }
		public int attendanceDataId {
			get {
				return _attendanceDataId;
			}
		}
		int _attendanceDataId;

		/// <summary>
		/// Region numbers taken from the server's region_reward list, with duplicates dropped on
		/// load. RemoveRewardClearRegion takes entries out one at a time.
		/// </summary>
		List<int>						_clearRegionIDList		= new List<int>();
		List<RegionSimpleData>			_normalRegionList		= new List<RegionSimpleData>();
		List<RegionSimpleData>			_eventRegionList		= new List<RegionSimpleData>();
		List<RegionSimpleData>			_adventRegionList		= new List<RegionSimpleData>();
		Dictionary<int, DungeonSimpleData>	_normalDungeonList	= new Dictionary<int, DungeonSimpleData>();

		public List<RegionSimpleData> normalRegionList {
			get {
				return _normalRegionList;
			}
		}
		public List<RegionSimpleData> eventRegionList {
			get {
				return _eventRegionList;
			}
		}
		public List<RegionSimpleData> adventRegionList {
			get {
				return _adventRegionList;
			}
		}
		public Dictionary<int, DungeonSimpleData> normalDungeonList {
			get {
				return _normalDungeonList;
			}
		}
		public int lastRegionNo {
			get {
				return _lastRegionNo;
			}
		}
		public int lastDungeonNo {
			get {
				return _lastDungeonNo;
			}
			set {
				_lastDungeonNo = value;
			}
		}

		int							_lastRegionNo		= -1;
		int							_lastDungeonNo		= -1;

		/// <summary>
		/// The reverse comparer makes iteration run from the largest key to the smallest.
		/// </summary>
		SortedDictionary<long, MailData>	_mailList				= new SortedDictionary<long, MailData>(new ReverseComparer<long>(Comparer<long>.Default));
		int									_mailCount;

		CreatureBookData					_creatureBookData		= new CreatureBookData();
		List<uint>							_creatureBookList		= new List<uint>();
		CreatureBookData					_creatureMaxLevelData	= new CreatureBookData();
		List<uint>							_creatureMaxLevelList	= new List<uint>();

		List<int>							_newCreatureList		= new List<int>();
		List<int>							_newBookCreatureList	= new List<int>();

		public List<int> newCreatureList {
			get {
				return _newCreatureList;
			}
			set {
				_newCreatureList = value;
			}
		}
		public List<int> newBookCreatureList {
			get {
				return _newBookCreatureList;
			}
			set {
				_newBookCreatureList = value;
			}
		}

		/// <summary>
		/// Both chat maps use the reverse comparer, so the largest chat id is enumerated first.
		/// </summary>
		SortedDictionary<long, ChatData>	_guildChatList			= new SortedDictionary<long, ChatData>(new ReverseComparer<long>(Comparer<long>.Default));
		SortedDictionary<long, ChatData>	_allChatList			= new SortedDictionary<long, ChatData>(new ReverseComparer<long>(Comparer<long>.Default));
		
		public SortedDictionary<long, ChatData> guildChatList {
			get {
				return _guildChatList;
			}
			set {
				_guildChatList = value;
			}
		}
		public SortedDictionary<long, ChatData> allChatList {
			get {
				return _allChatList;
			}
			set {
				_allChatList = value;
			}
		}

		public bool isShopFirstOpen { get; set; }

		/// <summary>
		/// Dungeon numbers marked Cleared by GenerateDungeonList. IsClearRegion and IsClearDungeon
		/// read from this list.
		/// </summary>
		List<int> _clearDungeonList			= new List<int>();
		List<int> _openDungeonList			= new List<int>();
		bool _hasNewDungeon;

		public UserData userData {
			get {
				return _userData;
			}
		}
		public long exp {
			get {
				return _exp;
			}
			set {
				_exp = value;
			}
		}
		public int userId {
			get {
				return _userData._userId;
			}
			set {
				_userData._userId = value;
			}
		}
		public string nickName {
			get {
				return _userData._nickName;
			}
			set {
				_userData._nickName = value;
			}
		}
		public int rank {
			get {
				return _userData._rank;
			}
			set {
				_userData._rank = value;
			}
		}
		public int prevRank {
			get {
				return _userData._prevRank;
			}
			set {
				_userData._prevRank = value;
			}
		}
		public int leagueTableNo {
			get {
				return _userData._leagueTableNo;
			}
		}
		public int successiveVictoryCount {
			get {
				return _userData._successiveVictoryCount;
			}
		}
		public int ladderPoint {
			get {
				return _userData._ladderPoint;
			}
			set {
				_userData._ladderPoint = value;
			}
		}
		public int win {
			get {
				return _userData._win;
			}
		}
		public int lose {
			get {
				return _userData._lose;
			}
		}
		public int creatureSlotCount {
			get {
				return _creatureSlotCount;
			}
		}
		public void AddCreatureSlot(int count) {
			_creatureSlotCount += count;
		}
		public int actionPoint {
			get {
				return _actionPoint;
			}
			set {
				_actionPoint = value;
			}
		}
		public int battlePoint {
			get {
				return _battlePoint;
			}
			set {
				_battlePoint = value;
			}
		}
		public int creaturePoint {
			get {
				return _creaturePoint;
			}
			set {
				_creaturePoint = value;
			}
		}
		public int guildPoint {
			get {
				return _guildPoint;
			}
			set {
				_guildPoint = value;
			}
		}
		public int freeCpGambleCount {
			get {
				return _freeCpGambleCount;
			}
			set {
				_freeCpGambleCount = value;
			}
		}
		public int freeChatCount {
			get {
				return _freeChatCount;
			}
			set {
				_freeChatCount = value;
			}
		}
		public int receivedLoginRewardCount {
			get {
				return _receivedLoginRewardCount;
			}
			set {
				_receivedLoginRewardCount = value;
			}
		}
		public int remainMonthlyItemDays {
			get {
				return _remainDaysOfLimitedItem;
			}
			set {
				_remainDaysOfLimitedItem = value;
			}
		}
		public int remainRewardGem {
			get {
				return _remainRewardGem;
			}
			set {
				_remainRewardGem = value;
			}
		}
		public int startItemDays {
			get {
				return _startItemDays;
			}
			set {
				_startItemDays = value;
			}
		}
		public Response.Reward startItemReward {
			get {
				return _startItemReward;
			}
			set {
				_startItemReward = value;
			}
		}
		public int comebackItemDays {
			get {
				return _comebackItemDays;
			}
			set {
				_comebackItemDays = value;
			}
		}
		public Response.Reward comebackItemRward {
			get {
				return _comebackItemReward;
			}
			set {
				_comebackItemReward = value;
			}
		}
		public int pvpMapNo {
			get {
				return _pvpMapNo;
			}
			set {
				_pvpMapNo = value;
			}
		}
		/// <summary>
		/// Deck cost cap: the table cap for the current rank plus the VIP bonus truncated to int.
		/// For example, a rank cap of 40 and a VIP increase of 5.0 give 45.
		/// </summary>
		public int maxDeckCost {
			get {
				return TableUserRank.GetMaxCost(rank) + (int)TableVipBenefit.GetVipCostIncrease(_vipLevel);
			}
		}
		public int achievementCount {
			get {
				return _achievementCount;
			}
			set {
				_achievementCount = value;
			}
		}
		public int questDailyCount {
			get {
				return _questDailyCount;
			}
			set {
				_questDailyCount = value;
			}
		}
		public int requestedCreatureId {
			get {
				return _requestedCreatureId;
			}
			set {
				_requestedCreatureId = value;
			}
		}
		public DateTime requestUpgradeCoolTime {
			get {
				return _requestUpgradeCoolTime;
			}
			set {
				_requestUpgradeCoolTime = value;
			}
		}
		public long gold {
			get {
				return _gold;
			}
			set {
				_gold = value;
			}
		}
		public int gem {
			get {
				return _gem;
			}
			set {
				_gem = value;
			}
		}

		public int vipLevel {
			get {
				return _vipLevel;
			}
			set {
				_vipLevel = value;
			}
		}
		public int vipPoint {
			get {
				return _vipPoint;
			}
			set {
				_vipPoint = value;
			}
		}

		public int unlockPvpRank {
			get {
				return _unlockPvpRank;
			}
			set {
				_unlockPvpRank = value;
			}
		}
		public int unlockGuildRank {
			get {
				return _unlockGuildRank;
			}
			set {
				_unlockGuildRank = value;
			}
		}
		public int unlockAdventRank {
			get {
				return _unlockAdventRank;
			}
			set {
				_unlockAdventRank = value;
			}
		}
		public int unlockRuinsRank {
			get {
				return _unlockRuinsRank;
			}
			set {
				_unlockRuinsRank = value;
			}
		}

		public Dictionary<int, CreatureData> invenCreatures {
			get {
				return _invenCreatures;
			}
		}
		public SortedDictionary<int, FormationDeck> formationDeckList {
			get {
				return _formationDeckList;
			}
		}
		public bool isDoLogin {
			get {
				return _isDoLogin;
			}
			set {
				_isDoLogin = value;
			}
		}
		public SortedDictionary<long, MailData> mailList {
			get {
				return _mailList;
			}
			set {
				_mailList = value;
			}
		}
		public int mailCount {
			get {
				return _mailCount;
			}
			set {
				_mailCount = value;
			}
		}
		public CreatureBookData creatureBookData {
			get {
				return _creatureBookData;
			}
			set {
				_creatureBookData = value;
			}
		}
		public List<uint> creatureBookList {
			get {
				return _creatureBookList;
			}
			set {
				_creatureBookList = value;
			}
		}
		public CreatureBookData creatureMaxLevelData {
			get {
				return _creatureMaxLevelData;
			}
		}
		public List<uint> creatureMaxLevelList {
			get {
				return _creatureMaxLevelList;
			}
		}
		public bool hasNewDungeon {
			get {
				return _hasNewDungeon;
			}
		}

		public bool SynchronizeNetwork() {
			return false;
		}

		/// <summary>
		/// Stores the nickname before the full reset. The parameterless InitUserData leaves
		/// _nickName untouched, so the name survives the reset unless UserData.InitUserData changes
		/// it.
		/// </summary>
		public bool InitUserData(string nickName)
		{
			_userData._nickName = nickName;
			return InitUserData();
		}

		/// <summary>
		/// Resets the account to a new-player state. Amounts come from initial-data row
		/// _initializeTableIndex, VIP starts at level 1 with 100 points, and the player has no
		/// guild. Inventory, sort list, decks and friends are emptied. Always returns true.
		/// </summary>
		public bool InitUserData()
		{
			// Passes the current rank, so prevRank becomes equal to rank. For a positive rank this
			// also refills action and battle points to that rank's maximum and cancels the pending
			// point pushes.
			ChangeRank(rank);

			_userData.InitUserData();

			_exp					= 0;
			_gold					= TableInitData.GetGold(_initializeTableIndex);
			_gem					= TableInitData.GetGem(_initializeTableIndex);
			_creaturePoint			= TableInitData.GetCp(_initializeTableIndex);
			_vipLevel				= 1;
			_vipPoint				= 100;
			_defaultDeckCount		= TableInitData.GetDeckSize(_initializeTableIndex);
			_creatureSlotCount		= TableInitData.GetInventorySize(_initializeTableIndex);
			_guildId				= -1;
			_guildPoint				= 0;
			_creatureSlotCount		= TableInitData.GetInventorySize(_initializeTableIndex);
			_limitActionPointTime	= TableInitData.GetApChargeTime(1);
			_limitBattlePointTime	= TableInitData.GetBpChargeTime(1);
			// Uses the start dungeon as the last opened one, so only it is open and it is marked
			// New. Every linked dungeon after it is Lock.
			GenerateDungeonList(TableInitData.GetStartDungeon(_initializeTableIndex), true);

			_requestedCreatureId	= -1;
			_achievementCount		= 0;
			_questDailyCount		= 0;

			_isFreeSeason				= false;
			_seasonRemainTime			= 0L;
			_leaguePastTicks			= 0L;

			_invenCreatures.Clear();
			_creatureSort.Clear();
			_formationDeckList.Clear();
			_friendList.Clear();

			return true;
		}

		/// <summary>
		/// Walks the region's dungeon chain from its start dungeon for up to GetDungeonCount steps.
		/// It returns false at the first dungeon not in _clearDungeonList. A negative dungeon
		/// number ends the walk early and counts as cleared, and a count of zero returns true at
		/// once.
		/// </summary>
		public bool IsClearRegion(int regionNo)
		{
			int dungeonNo = TableRegion.GetStartDungeonNo(regionNo);
			int dungeonCount = TableRegion.GetDungeonCount(regionNo);
			for (int i = 0; i < dungeonCount; i++)
			{
				if ( 0 > dungeonNo ) return true;
				if ( _clearDungeonList.Contains(dungeonNo) == false )
				return false;
				dungeonNo = TableDungeon.GetLinkedDungeonNo(dungeonNo);
			}
			return true;
		}

		public bool IsClearDungeon(int dungeonNo)
		{
			return _clearDungeonList.Contains(dungeonNo);
		}

		/// <summary>
		/// Rebuilds _normalDungeonList and _clearDungeonList from one chain that starts at the
		/// initial-data start dungeon. Every dungeon before lastOpenedDungeonIndex is Cleared. The
		/// dungeon equal to it becomes New only when hasNewDungeon is true and otherwise keeps its
		/// default state. The chain must not repeat a dungeon number, because Dictionary.Add throws
		/// on a duplicate key.
		/// </summary>
		public void GenerateDungeonList(int lastOpenedDungeonIndex, bool hasNewDungeon)
		{
			this._hasNewDungeon = hasNewDungeon;
			_normalDungeonList.Clear();
			_clearDungeonList.Clear();
			int dungeonNo = TableInitData.GetStartDungeon( 1 );
			while (true) {
				DungeonSimpleData dungeonData = new DungeonSimpleData(dungeonNo);
				// The entry is added before the negative check. If the chain ends before reaching
				// lastOpenedDungeonIndex, the negative terminator is stored too, and the second
				// loop is skipped.
				_normalDungeonList.Add(dungeonNo, dungeonData);
				if ( 0 > dungeonNo ) break;
				if ( lastOpenedDungeonIndex == dungeonNo ) {
					if ( hasNewDungeon )
						dungeonData.state = DungeonState.New;
					break;
				}
				_clearDungeonList.Add( dungeonNo );
				dungeonData.state = DungeonState.Cleared;
				dungeonNo = TableDungeon.GetLinkedDungeonNo(dungeonNo);
			}
			// Each later linked number is added as Lock, up to and including the first
			// non-positive link. Example with chain 101→102→103→-1 and last opened 102: 101
			// Cleared, 102 New, 103 Lock, and -1 Lock.
			while ( 0 < dungeonNo ) {
				dungeonNo = TableDungeon.GetLinkedDungeonNo(dungeonNo);
				DungeonSimpleData dungeonData = new DungeonSimpleData(dungeonNo);
				_normalDungeonList.Add(dungeonNo, dungeonData);
				dungeonData.state = DungeonState.Lock;
			}
		}

		/// <summary>
		/// True while the region is still in the server's region_reward list.
		/// </summary>
		public bool IsNotRewardGetClearRegion(int regionNo) {
			return _clearRegionIDList.Contains( regionNo);
		}

		public void RemoveRewardClearRegion(int regionNo) {
			if (_clearRegionIDList.Contains( regionNo)) {
				_clearRegionIDList.Remove( regionNo);
			}
		}

		/// <summary>
		/// Replaces local state with a server snapshot and always returns true. Order matters here.
		/// New creatures are found before the inventory is cleared. Creatures load before decks
		/// because SetFormationDeckList looks them up in _invenCreatures. The dungeon list is
		/// rebuilt before GenerateNormalRegion, which reads _clearDungeonList and hasNewDungeon.
		/// </summary>
		public bool SetMyInfo(Response.MyInfo info)
		{
			// Refills points to the maximum of the rank held before this load. The server's
			// action_point and battle_point overwrite those values further down.
			ChangeRank(_userData._rank);

			_userData.SetUserData(info);
			_exp = info.exp;

			// Skipped on the first load, when the inventory is empty, and skipped when the count
			// is unchanged. Example: 10 creatures held and 12 received, so the ids not already
			// held go to _newCreatureList. Their data ids go to _newBookCreatureList unless
			// already listed.
			if ( _invenCreatures.Count != 0 && _invenCreatures.Count != info.creature_list.Count ) {
				for (int i = 0; i < info.creature_list.Count; ++i) {
					if ( _invenCreatures.ContainsKey(info.creature_list[i].creature_id) == false ) {
						_newCreatureList.Add(info.creature_list[i].creature_id);
						if ( _newBookCreatureList.Contains(info.creature_list[i].creature_data_id) == false )
							_newBookCreatureList.Add(info.creature_list[i].creature_data_id);
					}
				}
			}

			_invenCreatures.Clear();

			_creatureSort.Clear();
			if ( info.creature_list != null ) {
				foreach ( Creature creature in info.creature_list ) {
					AddCreature(creature);
				}
			}

			// The sort type is read from PlayerPrefs key "SortType", defaulting to 0.
			// _creatureSort is then ordered with it.
			_lastSortType = (InvenSortType)PlayerPrefs.GetInt("SortType", 0);
			_creatureSort.Sort(new SortCreatures(_lastSortType, true));

			_formationDeckList.Clear();
			SetFormationDeckList(info.decks);

			_guildId = info.guild_id;
			_gold = info.gold;
			_gem = info.gem;
			_creaturePoint = info.creature_point;
			_guildPoint = info.guild_point;

			_creatureMaxLevelList.Clear();
			// Drops the old list reference and keeps the server's list object as is. The book data
			// is rebuilt from that same list.
			_creatureMaxLevelList = info.creature_max_level;
			_creatureMaxLevelData.SetCreatureBookData(info.creature_max_level);

			_freeCpGambleCount = info.free_cp_gacha_count;
			_freeChatCount = info.channel_chat_count;
			_receivedLoginRewardCount = info.attendance_days;
			_remainDaysOfLimitedItem = info.monthly_item_remain_days;
			_startItemDays = info.start_item_days;
			_startItemReward = info.received_start_item_reward;
			_comebackItemDays = info.comeback_item_days;
			_comebackItemReward = info.received_comeback_item_reward;
			_pvpMapNo = info.battle_field_no;
			// Left unchanged when the server sends no monthly reward.
			if (info.received_monthly_item_reward != null)
			    _remainRewardGem = info.received_monthly_item_reward.value;

			_creatureSlotCount = info.inventory_size;
			_vipLevel = info.vip_grade;
			_vipPoint = info.vip_point;

			_limitActionPointTime = TableInitData.GetApChargeTime(1);
			_limitBattlePointTime = TableInitData.GetBpChargeTime(1);

			isTodayFirstLogin = info.today_first_login;
			// On the first login of the day the start-item and comeback popups are flagged only
			// when their day counts are not -1. The daily reward and SNS popups are flagged every
			// time.
			if (isTodayFirstLogin) {
				if (startItemDays > -1)
					DirectionFlags.instance.isStartPresentPopup = true;
				if (comebackItemDays > -1)
					DirectionFlags.instance.isComebackPopup = true;

				DirectionFlags.instance.isDailyRewardPopup = true;
				DirectionFlags.instance.isSNSLoginPopup = true;
			}
			_attendanceDataId = info.attendance_data_id;

			// Goes through the shared singleton instance rather than this, which is the same
			// object when StorageUser is only used through GSingleton.
			GSingleton<StorageUser>.instance.GenerateDungeonList(info.dungeon_progress_index, info.new_dungeon);

			// The indexer throws KeyNotFoundException if selected_deck_id is not one of the loaded
			// deck ids.
			if (_formationDeckList.Count > 0) {
				FormationDeck.ChangeCurrentDeck(_formationDeckList[info.selected_deck_id]);
			}

			_clearRegionIDList.Clear();
			for (int i = 0; i < info.region_reward.Count; i++) {
				if (_clearRegionIDList.Contains( info.region_reward[i]) == false) {
					_clearRegionIDList.Add( info.region_reward[i]);
				}
			}
			_actionPoint = info.action_point;
			_endAPTime.sec = info.action_point_time + DFTime.GetCurrentTime().sec;


			_battlePoint = info.battle_point;
			_endBPTime.sec = info.battle_point_time + DFTime.GetCurrentTime().sec;

			// Schedules a push for the time until points are full. Example: max AP 50, current AP
			// 45 and a 300-second charge time give 5 × 300 = 1500 seconds. No push is scheduled
			// when already full.
			if ( GSingleton<StorageGameOption>.instance.isPushOn ) {
				int restVolume = TableUserRank.GetMaxAp(rank) - _actionPoint;
				int time = restVolume * TableInitData.GetApChargeTime(1);
				if ( 0 < restVolume )
					ServiceModule.AddLocalPushActionPoint( time);

				restVolume = TableUserRank.GetMaxBp(rank) - _battlePoint;
				time = restVolume * TableInitData.GetBpChargeTime(1);
				if ( 0 < restVolume )
					ServiceModule.AddLocalPushBattlePoint( time);
			}

			_requestedCreatureId = info.requested_creature_id;

			// Converts the server's remaining cooldown in seconds into an absolute local DateTime.
			_requestUpgradeCoolTime = DateTime.Now.AddSeconds (info.requested_creature_time);

			_isInitialize = true;

			_achievementCount = info.has_achievement_reward ? 1 : 0;

			_isFreeSeason				= info.free_season;
			_seasonRemainTime			= info.season_remain_time;
			_leaguePastTicks			= 0L;

			// Regions are built only once per session. A later SetMyInfo keeps the old region
			// states until GenerateNormalRegion or GenerateRegionByType is called again.
			if (_normalRegionList.Count == 0)
				GenerateNormalRegion();

			// Copies tutorial completion for indices from CombatBigboss up to 26. It skips
			// CombatBigboss itself and any index past the end of clear_tutorial.
			for (TutorialNo tutorialIndex = TutorialNo.CombatBigboss; (int)tutorialIndex < 27; ++tutorialIndex) {
				if ( TutorialNo.CombatBigboss == tutorialIndex ) continue;
				if ( (int)tutorialIndex >= info.clear_tutorial.Count ) continue;
				if ( TutorialNo.CombatBigboss == tutorialIndex ) continue;
				GSingleton<StorageScenario>.instance.SetTutorialCompleteState(tutorialIndex, info.clear_tutorial[(int)tutorialIndex]);
			}

			return true;
		}

		/// <summary>
		/// Walks the region chain from the initial-data start region and stops as soon as a
		/// region's link is negative, so the last region in the chain is never added. Cleared
		/// regions are Cleared. The first uncleared region becomes the current one: it is New when
		/// a new dungeon exists, otherwise Normal, and it is stored in _lastRegionNo. Later
		/// uncleared regions are Lock.
		/// </summary>
		public void GenerateNormalRegion()
		{
			int regionNo = TableInitData.GetStartRegion(1);
			bool lastClearedOpneNext = false;
			_normalRegionList.Clear();
			while(true) {
				int nextNo = TableRegion.GetLinkedRegionNo(regionNo);
				if ( 0 > nextNo ) break;
				RegionState state = RegionState.Normal;
				if ( IsClearRegion(regionNo) )
					state = RegionState.Cleared;
				else {
					if ( lastClearedOpneNext )
						state = RegionState.Lock;
					else {
						if ( GSingleton<StorageUser>.instance.hasNewDungeon )
							state = RegionState.New;
						_lastRegionNo = regionNo;
						lastClearedOpneNext = true;
					}
				}
				RegionSimpleData regionInfo = new RegionSimpleData(regionNo, state);
				_normalRegionList.Add(regionInfo);
				regionNo = nextNo;
			}
		}

		/// <summary>
		/// Same walk as GenerateNormalRegion, but it can build either the normal list or the ruins
		/// list. Regions whose table type differs are skipped before the end check. Ruins regions
		/// use the RegionSimpleData constructor without a state. Any other region type starts from
		/// -1 and clears neither list.
		/// </summary>
		public void GenerateRegionByType(RegionType regionType)
		{
			int regionNo = -1;
			int nextNo = 0;
			bool lastClearedOpenNext = false;
			RegionState state = RegionState.Normal;

			if (regionType == RegionType.Normal) {
				regionNo = TableInitData.GetStartRegion(1);
				_normalRegionList.Clear();
			} else if (regionType == RegionType.Ruins) {
				regionNo = TableInitData.GetStartRuins(1);
				_eventRegionList.Clear();
			}

			while(true) {
				nextNo = TableRegion.GetLinkedRegionNo(regionNo);
				if (regionType == TableRegion.GetType(regionNo) == false) {
					regionNo = nextNo;
					continue;
				}

				if (0 > nextNo)
					break;

				if (regionType == RegionType.Normal) {
					state = RegionState.Normal;
					if (IsClearRegion(regionNo) )
						state = RegionState.Cleared;
					else {
						if (lastClearedOpenNext)
							state = RegionState.Lock;
						else {
							if (GSingleton<StorageUser>.instance.hasNewDungeon)
								state = RegionState.New;
							_lastRegionNo = regionNo;
							lastClearedOpenNext = true;
						}
					}
					RegionSimpleData regionInfo = new RegionSimpleData(regionNo, state);
					_normalRegionList.Add(regionInfo);
				} else if (regionType == RegionType.Ruins) {
					RegionSimpleData regionInfo = new RegionSimpleData(regionNo);
					_eventRegionList.Add(regionInfo);
				}
				regionNo = nextNo;
			}
		}

		/// <summary>
		/// Adds points and then raises the level while the points reach the next level's
		/// requirement. Example: level 2 with 450 points plus 100 gives 550; if level 3 needs 500
		/// and level 4 needs 1000, the result is level 3. At level 8 or above, the points are
		/// pinned to that level's requirement and the level is clamped to 8.
		/// </summary>
		public void AddVipPoint(int point)
		{
			_vipPoint += point;
			if (_vipLevel >= 8) {
				_vipPoint = TableVipBenefit.GetVipRequirePoint(_vipLevel);
				_vipLevel = 8;
				return;
			}
			while (true) {
				// Never goes past the last table row, so it never reads a requirement beyond the
				// table.
				if (_vipLevel >= TableVipBenefit.GetTableCount() - 1) {
					break;
				}
				int requirePoint = TableVipBenefit.GetVipRequirePoint(vipLevel + 1);
				if (_vipPoint >= requirePoint) {
					_vipLevel++;
				} else {
					break;
				}
			}
		}

		/// <summary>
		/// Applies one reward by its type. Currencies add reward.value directly, and RetentionGem
		/// adds to gem just as Gem does. Exp goes through AddRankExp, so it can raise the rank.
		/// Types not listed here are ignored.
		/// </summary>
		public void AddReward(Response.Reward reward)
		{
			switch((ItemType)reward.type) {
			case ItemType.Ap:
				_actionPoint += reward.value;
				// Schedules a push for the time to refill from the new total. The pending push is
				// not cancelled first.
				if ( GSingleton<StorageGameOption>.instance.isPushOn ) {
					int restVolume = TableUserRank.GetMaxAp(rank) - _actionPoint;
					int time = restVolume * TableInitData.GetApChargeTime(1);
					if ( 0 < restVolume )
						ServiceModule.AddLocalPushActionPoint( time);
				}
				break;
			case ItemType.Bp:
				_battlePoint += reward.value;
				if ( GSingleton<StorageGameOption>.instance.isPushOn ) {
					int restVolume = TableUserRank.GetMaxBp(rank) - _battlePoint;
					int time = restVolume * TableInitData.GetBpChargeTime(1);
					if ( 0 < restVolume )
						ServiceModule.AddLocalPushBattlePoint( time);
				}
				break;
			case ItemType.Cp:
				_creaturePoint += reward.value;
				break;
			case ItemType.Creature: 
				// AddCreature adds the id to _invenCreatures before this check runs.
				AddCreature(reward.creature);
				if ( _invenCreatures.ContainsKey(reward.creature.creature_id) == false )
					_newBookCreatureList.Add(reward.creature.creature_data_id);
				_newCreatureList.Add(reward.creature.creature_id);
				break;
			case ItemType.Gem:
				_gem += reward.value;
				break;
			case ItemType.Gold:
				_gold += reward.value;
				break;
			case ItemType.GachaTicket:
				AddCreature(reward.creature);
				if (!_invenCreatures.ContainsKey(reward.creature.creature_id))
					_newBookCreatureList.Add(reward.creature.creature_data_id);
				_newCreatureList.Add(reward.creature.creature_id);
				break;
			case ItemType.Gp:
				_guildPoint += reward.value;
				break;
			case ItemType.User_Exp:
				AddRankExp(reward.value);
				break;
			case ItemType.RetentionGem:
				_gem += reward.value;
				break;
			}
		}
		/// <summary>
		/// Adds a server creature to the inventory and to the end of _creatureSort without
		/// re-sorting. It throws on an id already held and otherwise returns true.
		/// </summary>
		public bool AddCreature(Creature src)
		{
			var newCreatureData = new CreatureData(src.creature_id, src.creature_data_id,
													src.level, src.skill_level, src.exp, src.plus_level, src.plus_bonus_rate, src.creature_lock);
			
			_invenCreatures.Add(newCreatureData.creatureId, newCreatureData);
			_creatureSort.Add(newCreatureData);

			return true;
		}

		/// <summary>
		/// Rebuilds the decks. Creature slots 1 to 4 map to Leader, First, Second and Third, and
		/// ids of 0 or less leave a slot unset. Returns false and leaves the decks empty when the
		/// list is null. Creatures must already be loaded, because each id is looked up in
		/// _invenCreatures, and duplicate deck ids throw on Add.
		/// </summary>
		public bool SetFormationDeckList(List<Response.Deck> deckList)
		{
			_formationDeckList.Clear();

			if (deckList == null) {
				return false;
			}

			foreach (Response.Deck deck in deckList) {
				FormationDeck ff = new FormationDeck(deck.deck_id);
				if (deck.creature1_id > 0)
					ff.SetFormationDeck(GetCreatureDataAsNo(deck.creature1_id), Formation.Leader);
				if (deck.creature2_id > 0)
					ff.SetFormationDeck(GetCreatureDataAsNo(deck.creature2_id), Formation.First);
				if (deck.creature3_id > 0)
					ff.SetFormationDeck(GetCreatureDataAsNo(deck.creature3_id), Formation.Second);
				if (deck.creature4_id > 0)
					ff.SetFormationDeck(GetCreatureDataAsNo(deck.creature4_id), Formation.Third);
				_formationDeckList.Add(deck.deck_id, ff);
			}
			return true;
		}

		void RemoveDeck()
		{
			int index = _formationDeckList.Count - 1;
			_formationDeckList.Remove(index);
		}

		/// <summary>
		/// Moves the current rank into prevRank before setting the new one. Only a positive rank
		/// refills action and battle points to that rank's maximum, cancels both point pushes, and
		/// sends the rank to AdBrix.
		/// </summary>
		private void ChangeRank(int rank)
		{
			_userData._prevRank = _userData._rank;
			_userData._rank = rank;
			if (_userData._rank > 0) {
				_actionPoint = TableUserRank.GetMaxAp(rank);
				_battlePoint = TableUserRank.GetMaxBp(rank);
				ServiceModule.CancelLocalPushActionPoint();
				ServiceModule.CancelLocalPushBattlePoint();
				IGAWorks.AdBrix_RetentionCombine("Rank_", _userData._rank.ToString());
			}
		}

		/// <summary>
		/// Shortcut with exp 0, skill level 1 and no reinforce bonus.
		/// </summary>
		public CreatureData AddCreature(int creatureId, int tableIndex, int level, CreatureType creatureType, int reinforceLevel = 0)
		{
			return AddCreature(creatureId, tableIndex, level, 0, 1, creatureType, reinforceLevel, 0);
		}

		/// <summary>
		/// Shortcut that always uses CreatureType.Player, so the creature is always stored.
		/// </summary>
		public CreatureData AddCreature(int creatureId, int tableIndex, int level, int exp, int skillLevel, int reinforceLevel = 0, int reinforceBonusPercent = 0)
		{
			return AddCreature(creatureId, tableIndex, level, exp, skillLevel, CreatureType.Player, reinforceLevel, reinforceBonusPercent);
		}

		/// <summary>
		/// A negative creatureId is replaced with a generated unique id. Only Player creatures are
		/// stored: they are marked new and inserted at the front of _creatureSort. Any other type
		/// returns null and stores nothing.
		/// </summary>
		public CreatureData AddCreature(int creatureId, int tableIndex, int level, int exp, int skillLevel, CreatureType creatureType, int reinforceLevel = 0, int reinforceBonusPercent = 0)
		{
			if ( 0 > creatureId )
				creatureId = UniqueIDGenerator.instance.GetUniqueID();

			var creatureData = new CreatureData(creatureId, tableIndex, level, exp, skillLevel, reinforceLevel, reinforceBonusPercent, false);
			
			if(creatureType == CreatureType.Player) {
				// The table index goes to the book list whenever the creature id is not yet held.
				// The list is not checked for that table index first.
				if (_invenCreatures.ContainsKey(creatureData.creatureId) == false)
					_newBookCreatureList.Add(tableIndex);
				_newCreatureList.Add(creatureData.creatureId);

				_invenCreatures.Add(creatureData.creatureId, creatureData);
				_creatureSort.Insert(0, creatureData);
			} else {
				return null;
			}

			return creatureData;
		}

		public bool GetCreatureDataAsNo(int creatureId, out CreatureData creatureData)
		{
			return _invenCreatures.TryGetValue(creatureId, out creatureData);
		}

		/// <summary>
		/// True when the creature's level equals the table maximum for its table index. The id must
		/// be in the inventory, because the found value is read without a null check.
		/// </summary>
		public bool MaxLevelCracking(int unigueId)
		{
			bool value = false;
			CreatureData cd;
			_invenCreatures.TryGetValue(unigueId, out cd);
			
			if ( cd.level == TableCreature.GetMaxLevel(cd.tableIndex) )
				value = true;
			
			return value;
		}

		/// <summary>
		/// Returns null for an unknown id, unlike the out overload, which reports it through its
		/// bool result.
		/// </summary>
		public CreatureData GetCreatureDataAsNo(int creatureId)
		{
			if (!_invenCreatures.ContainsKey(creatureId) )
			    return null;
			
			return _invenCreatures[creatureId];
		}

		/// <summary>
		/// Returns -1 when action points are at the rank maximum. Otherwise it returns the seconds
		/// until the next point. When the due time has passed, it adds exactly one point, restarts
		/// the timer for one charge interval and returns that interval. Example: due at 1000, now
		/// 1100 and a 300-second interval give one point and a result of 300.
		/// </summary>
		public long UpdateActionPoint() 
		{
			long deltaTime = TableInitData.GetApChargeTime(1);
			if (_actionPoint >= TableUserRank.GetMaxAp(rank))
				return -1;
			
			deltaTime = _endAPTime.sec - DFTime.GetCurrentTime().sec;
			if (deltaTime <= 0) {
				AddActionPoint(1);
				_endAPTime.SetTime(TableInitData.GetApChargeTime(1) );
				deltaTime = TableInitData.GetApChargeTime(1);
			}
			return deltaTime;
		}
		
		/// <summary>
		/// Same timer logic as UpdateActionPoint, applied to battle points and the BP charge
		/// interval.
		/// </summary>
		public long UpdateBattlePoint() {
			long deltaTime = TableInitData.GetBpChargeTime(1);
			if (_battlePoint >= TableUserRank.GetMaxBp(rank))
				return -1;
			
			deltaTime = _endBPTime.sec - DFTime.GetCurrentTime().sec;
			if (deltaTime <= 0) {
				AddBattlePoint(1);
				_endBPTime.SetTime(TableInitData.GetBpChargeTime(1));
				deltaTime = TableInitData.GetBpChargeTime(1);
			}
			return deltaTime;
		}

		/// <summary>
		/// Adds without a cap, so rewards can push points above the rank maximum. UpdateActionPoint
		/// then returns -1 until the points drop below it.
		/// </summary>
		public int AddActionPoint(int point) {
			_actionPoint += point;
			return _actionPoint;
		}
		
		public int AddBattlePoint(int point) {
			_battlePoint += point;
			return _battlePoint;
		}

		/// <summary>
		/// Adds exp and ranks up while exp reaches the next-rank requirement, carrying the
		/// remainder. Example: 90 exp plus 30 with 100 needed at rank 3 gives rank 4 with 20 exp,
		/// which stops if rank 4 needs 200. Each rank-up also refills points through ChangeRank and
		/// updates the rank direction info.
		/// </summary>
		public int AddRankExp(int addExp)
		{
			exp += addExp;

			while(exp >= TableUserRank.GetNextExp (rank)) {
				exp -= TableUserRank.GetNextExp (rank);
			
				ChangeRank(rank+1);

				DirectionFlags.instance.ChageRankDirectionInfo(rank);
			}

			return rank;
		}

		/// <summary>
		/// Applies three sorts from the least to the most important key. This works because
		/// MakeSingleSorting only swaps on a strict comparison, which keeps ties in their existing
		/// order. For example, Cost orders by cost, then by rarity within equal cost, then by
		/// level. Any other sort type leaves the list unchanged.
		/// </summary>
		public void MakeCreatureNoListForSort(List<int> idList, InvenSortType sortType) {
			switch (sortType) {
			case InvenSortType.Cost:
				MakeSingleSorting(idList, InvenSortType.Level);
				MakeSingleSorting(idList, InvenSortType.Rarity);
				MakeSingleSorting(idList, InvenSortType.Cost);
				break;
			case InvenSortType.Elemental:
				MakeSingleSorting(idList, InvenSortType.Level);
				MakeSingleSorting(idList, InvenSortType.Rarity);
				MakeSingleSorting(idList, InvenSortType.Elemental);
				break;
			case InvenSortType.Level:
				MakeSingleSorting(idList, InvenSortType.Elemental);
				MakeSingleSorting(idList, InvenSortType.Rarity);
				MakeSingleSorting(idList, InvenSortType.Level);
				break;
			case InvenSortType.Rarity:
				MakeSingleSorting(idList, InvenSortType.Cost);
				MakeSingleSorting(idList, InvenSortType.Level);
				MakeSingleSorting(idList, InvenSortType.Rarity);
				break;
			default:
				break;
			}
		}

		/// <summary>
		/// Bubble sort that runs Count passes of Count-1 neighbour comparisons. Cost, Level and
		/// Rarity put higher values first, Elemental puts lower enum values first, and the default
		/// orders by ascending id. Every id must be in _invenCreatures, because the lookups return
		/// null otherwise and their fields are then read.
		/// </summary>
		private void MakeSingleSorting(List<int> idList, InvenSortType sortType) {
			for (int i = 0 ; i < idList.Count ; i++) {
				for (int j = 0 ; j < idList.Count -1 ; j++) {

					CreatureData jData = GetCreatureDataAsNo(idList[j]);
					CreatureData nextjData = GetCreatureDataAsNo(idList[j + 1]);

					switch (sortType) {
					case InvenSortType.Cost:
						int jCost = TableCreature.GetCost(jData.tableIndex);
						int nextjCost = TableCreature.GetCost(nextjData.tableIndex);

						if (jCost < nextjCost) {
							// XOR swap of two separate list slots. It stays correct when both ids
							// are equal, because the swap works on two different positions rather
							// than on one variable.
							idList[j] = idList[j] ^ idList[j + 1];
							idList[j + 1] = idList[j] ^ idList[j + 1];
							idList[j] = idList[j] ^ idList[j + 1];
						}

						break;

					case InvenSortType.Elemental:

						if ((int)jData.elemental > (int)nextjData.elemental) {
							idList[j] = idList[j] ^ idList[j + 1];
							idList[j + 1] = idList[j] ^ idList[j + 1];
							idList[j] = idList[j] ^ idList[j + 1];
						}

						break;

					case InvenSortType.Level:

						if (jData.level < nextjData.level) {
							idList[j] = idList[j] ^ idList[j + 1];
							idList[j + 1] = idList[j] ^ idList[j + 1];
							idList[j] = idList[j] ^ idList[j + 1];
						}

						break;

					case InvenSortType.Rarity:
						int jRarity = TableCreature.GetRarity(jData.tableIndex);
						int nextjRarity = TableCreature.GetRarity(nextjData.tableIndex);

						if (jRarity < nextjRarity) {
							idList[j] = idList[j] ^ idList[j + 1];
							idList[j + 1] = idList[j] ^ idList[j + 1];
							idList[j] = idList[j] ^ idList[j + 1];
						}

						break;
					default:
						if (idList[j] > idList[j + 1]) {
							idList[j] = idList[j] ^ idList[j + 1];
							idList[j + 1] = idList[j] ^ idList[j + 1];
							idList[j] = idList[j] ^ idList[j + 1];
						}
						break;
					}
				}
			}
		}
		/// <summary>
		/// -1 means no guild. SetRaidList refuses to work when this is negative.
		/// </summary>
		int _guildId							= -1;
		GuildData _guildData					= null;

		public int guildId {
			get {
				return _guildId;
			}
			set {
				_guildId = value;
			}
		}
		public GuildData guildData {
			get {
				return _guildData;
			}
		}
		public bool isRecievedData {
			get {
				if (_guildData == null)
					return true;
				return false;
			}
		}
		/// <summary>
		/// With no info, this leaves the guild: it resets the old GuildData's settings, clears
		/// guild chat and the requested creature, and returns null. With info, it builds new
		/// GuildData and appends chat_list entries without clearing the existing chat first.
		/// Dictionary.Add on the sorted map throws if a chat id is already present.
		/// </summary>
		public GuildData SetGuildData(Response.GuildInfo info = null) {
			if (info == null) {
				if (_guildData == null)
					return null;

				_guildData.rankLimit = 0;
				_guildData.ladderLimit = 0;
				_guildData.emblem = 1;
				_guildData.isPublic = true;
				_guildData = null;
				_guildChatList.Clear();
				_guildId = -1;
				_requestedCreatureId = -1;
				return null;
			}

			_guildId = info.guild_id;
			_guildData = new GuildData(info);

			if ( info.chat_list != null ) {
				foreach (Response.ChatMessage data in info.chat_list) {
					ChatData chatData = new ChatData(data, true);
					_guildChatList.Add(chatData.chatId, chatData);
				}
			}

			// Removes every join, accept, reject and support request message, then adds the
			// modified list in their place. Ids are collected in removeList first, because
			// removing from the map while enumerating its Keys would invalidate the enumerator.
			if ( info.modified_chat_list != null ) {
				List<long> removeList = new List<long>();
				foreach (long chatId in _guildChatList.Keys) {
					if (_guildChatList[chatId].parsingType == MessageParsingType.JoinRequest ) {
						removeList.Add(_guildChatList[chatId].chatId);
					}
				}
				foreach (long chatId in _guildChatList.Keys) {
					if (_guildChatList[chatId].parsingType == MessageParsingType.AcceptRequest ) {
						removeList.Add(_guildChatList[chatId].chatId);
					}
				}
				foreach (long chatId in _guildChatList.Keys) {
					if (_guildChatList[chatId].parsingType == MessageParsingType.RejectRequest ) {
						removeList.Add(_guildChatList[chatId].chatId);
					}
				}
				foreach (long chatId in _guildChatList.Keys) {
					if (_guildChatList[chatId].parsingType == MessageParsingType.SupportRequest ) {
						removeList.Add(_guildChatList[chatId].chatId);
					}
				}
				for (int i = 0; i < removeList.Count; i++) {
					_guildChatList.Remove(removeList[i]);
				}

				foreach (Response.ChatMessage data in info.modified_chat_list) {
					ChatData chatData = new ChatData(data, true);
					_guildChatList.Add(chatData.chatId, chatData);
				}
			}
			return _guildData;
		}

		List<RaidData> _raidDataList		= new List<RaidData>();

		/// <summary>
		/// Returns null without touching the list when not in a guild. A null input also returns
		/// null, but only after the list has been cleared.
		/// </summary>
		public List<RaidData> SetRaidList(List<Response.RaidInfo> list) {
			if (0 > _guildId) return null;
			_raidDataList.Clear();
			if (list == null) {
				return null;
			}
			foreach (Response.RaidInfo raid in list) {
				RaidData raidData = new RaidData(raid);
				_raidDataList.Add(raidData);
			}
			return _raidDataList;
		}

		bool _isFreeSeason							= false;
		long _seasonRemainTime						= 0L;
		long _leaguePastTicks						= 0L;

		public bool isFreeSeason {
			get {
				return _isFreeSeason;
			}
		}
		public long seasonRemainTime {
			get {
				return _seasonRemainTime;
			}
		}
		public long leaguePastTicks {
			get {
				return _leaguePastTicks;
			}
			set {
				_leaguePastTicks = value;
			}
		}

		bool _isGetFriendList				= false;
		List<FriendSimpleData> _friendList	= new List<FriendSimpleData>();

		public bool isGetFriendList {
			get {
				return _isGetFriendList;
			}
			set {
				_isGetFriendList = value;
			}
		}
		public List<FriendSimpleData> friendList {
			get {
				return _friendList;
			}
		}

		/// <summary>
		/// The straight-win count is only overwritten when the result reports a straight win, so a
		/// loss leaves the previous count in place.
		/// </summary>
		public void SetDuelResultData( Response.DuelResult result) {
			_userData._leagueTableNo = result.league;
			_userData._win = result.win;
			_userData._lose = result.lose;
			if ( result.straight_win ) {
				_userData._successiveVictoryCount = result.straight_count;
			}
		}

		/// <summary>
		/// Starts a new season: sets the remaining time and ladder score, zeroes wins and losses,
		/// and puts the player back in league 1.
		/// </summary>
		public void SetNewSeasonData(long remainTime, int ladderScore) {
			_seasonRemainTime = remainTime;
			_userData._ladderPoint = ladderScore;
			_userData._win = 0;
			_userData._lose = 0;
			_userData._leagueTableNo = 1;
		}
		/// <summary>
		/// Clears the friend list first, so a null input leaves it empty and returns null.
		/// </summary>
		public List<FriendSimpleData> SetFriendList(List<Response.Friend> list) {
			_friendList.Clear();
			if (list == null) return null;
			foreach (Response.Friend friend in list) {
				FriendSimpleData friendData = new FriendSimpleData(friend);
				_friendList.Add(friendData);
			}
			return _friendList;
		}

		#region GuildData class
		/// <summary>
		/// Guild snapshot built from one server GuildInfo. The constructor overwrites the default
		/// field values except ranking, hasApplicants and createDate, which keep their initial
		/// values until set through their properties.
		/// </summary>
		public class GuildData {
			string _name					= "Creatures Guild";
			string _masterName				= "Creatures Master";
			int _masterId					= 0;
			LeagueType _masterLeagueType;
			int _memberCount				= 0;
			bool _hasApplicants				= false;
			int _rankLimit					= 0;
			int _ladderLimit				= 0;
			int _currentFixedRaidNo			= 0;
			int _todayAttendanceCount		= 0;
			int _yesterdayAttendanceCount	= 0;
			bool _isTodayAttendance			= false;
			int _donationCreatureCount		= 0;
			int _ranking					= -1;
			GuildMemberLevel _memberGrade	= GuildMemberLevel.Normal;
			Time _createDate				= new Time();
			string _notice					= string.Empty;
			bool _isPublic					= true;
			int _emblem						= 1;

			public GuildData(Response.GuildInfo info) {
				_name = info.guild_name;
				_masterId = info.master_id;
				_masterName = info.master_name;
				_emblem = info.mark;
				_isPublic = info.auto_joining;
				_memberCount = info.member_count;
				_rankLimit = info.rank_condition;
				_ladderLimit = info.ladder_score_condition;
				_notice = info.notice;
				_currentFixedRaidNo = info.fixed_raid_list_no;
				_todayAttendanceCount = info.attendance_count;
				_yesterdayAttendanceCount = info.last_attendance_count;
				_isTodayAttendance = info.attended;
				_memberGrade = (GuildMemberLevel)info.my_member_level;
			}
			public string name {
				get {
					return _name;
				}
				set {
					_name = value;
				}
			}
			public int ranking {
				get {
					return _ranking;
				}
				set {
					_ranking = value;
				}
			}
			public string masterName {
				get {
					return _masterName;
				}
				set {
					_masterName = value;
				}
			}
			public int masterId {
				get {
					return _masterId;
				}
				set {
					_masterId = value;
				}
			}
			public int memberCount {
				get {
					return _memberCount;
				}
				set {
					_memberCount = value;
				}
			}
			public bool hasApplicants {
				get {
					return _hasApplicants;
				}
				set {
					_hasApplicants = value;
				}
			}
			public string notice {
				get {
					return _notice;
				}
				set {
					_notice = value;
				}
			}
			public GuildMemberLevel memberType {
				get {
					return _memberGrade;
				}
				set {
					_memberGrade = value;
				}
			}
			public bool isPublic {
				get {
					return _isPublic;
				}
				set {
					_isPublic = value;
				}
			}
			public int rankLimit {
				get {
					return _rankLimit;
				}
				set {
					_rankLimit = value;
				}
			}
			public int ladderLimit {
				get {
					return _ladderLimit;
				}
				set {
					_ladderLimit = value;
				}
			}
			public int emblem {
				get {
					return _emblem;
				}
				set {
					_emblem = value;
				}
			}
			public int currentFixedRaidNo {
				get {
					return _currentFixedRaidNo;
				}
			}
			public int todayAttendanceCount {
				get {
					return _todayAttendanceCount;
				}
				set {
					_todayAttendanceCount = value;
				}
			}
			public int yesterdayAttendanceCount {
				get {
					return _yesterdayAttendanceCount;
				}
			}
			public bool isTodayAttendance {
				get {
					return _isTodayAttendance;
				}
				set {
					_isTodayAttendance = value;
				}
			}
			public Time createDate {
				get {
					return _createDate;
				}
			}
			/// <summary>
			/// Read from initial-data row 1 on every access rather than stored per guild.
			/// </summary>
			public int memberCountLimit {
				get {
					return TableInitData.GetGuildMaxMember(1);
				}
			}
		}
		#endregion
	}
}
