/*
 * Holds pending UI direction events as a singleton: queues of achievement, quest, event quest,
 * tutorial and max-level ids, plus rank, league and popup flags. The Add methods append an id and,
 * in the Contents scene, ask UIPopupDirectionHandler to check for pending directions. Consumers
 * read the head with the GetCurrent methods, which return -1 when empty, and drop it with the
 * matching Remove method. An achievement added while the PvP deck view is open defers that check
 * until RunReservePvPAchievement.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Creatures {
	public class DirectionFlags : GSingleton<DirectionFlags> {

		//===============================================================================

		#region Activate Flag SetGet

		private int _chanagedRank = -1;
		public int chanagedRank {
			get {
				return _chanagedRank;
			}
		}
		
		private int _previousLeague = -1;
		public int previousLeague {
			get {
				return _previousLeague;
			}
		}

		private int _currentLeague = -1;
		public int currentLeague {
			get {
				return _currentLeague;
			}
		}

		/// <summary>
		/// Each list is a first-in, first-out queue: Add appends, GetCurrent reads index 0 and
		/// Remove drops index 0. The matching is flag reports whether any entry remains.
		/// </summary>
		private List<int> _activateAchievementNoList = new List<int>();
		public bool isActivateAchievement {
			get {
				return _activateAchievementNoList.Count > 0 ? true : false;
			}
		}

	    /// <summary>
	    /// -1 when nothing is reserved; any other value means an achievement's popup check is
	    /// deferred.
	    /// </summary>
	    private int _achievementPvPReserveId = -1;

		private List<int> _activateQuestNoList = new List<int>();
		public bool isActivateQuest {
			get {
				return _activateQuestNoList.Count > 0 ? true : false;
			}
		}

		private List<int> _eventQuestNoList = new List<int>();
		public bool isEventQuest {
			get {
				return _eventQuestNoList.Count > 0 ? true : false;
			}
		}

		private List<int> _activateTutorialNoList = new List<int>();
		public bool isActivateTutorial {
			get {
				return _activateTutorialNoList.Count > 0 ? true : false;
			}
		}
		
		private List<int> _activateMaxLevelList = new List<int>();
		public bool isActivateMaxLevel {
			get {
				return _activateMaxLevelList.Count > 0 ? true : false;
			}
		}

		private int _tutorialRankFlag = -1;
		public int tutorialRankFlag {
			get {
				return _tutorialRankFlag;
			}
		}

		private bool _isStartPresentPopup = false;
		public bool isStartPresentPopup {
			get {
				return _isStartPresentPopup;
			}
			set {
				_isStartPresentPopup = value;
			}
		}

		private bool _isComebackPopup = false;
		public bool isComebackPopup {
			get {
				return _isComebackPopup;
			}
			set {
				_isComebackPopup = value;
			}
		}

		private bool _isDailyRewardPopup = false;
		public bool isDailyRewardPopup {
			get {
				return _isDailyRewardPopup;
			}
			set {
				_isDailyRewardPopup = value;
			}
		}

		private bool _isSNSLoginPopup = false;
		public bool isSNSLoginPopup {
			get {
				return _isSNSLoginPopup;
			}
			set {
				_isSNSLoginPopup = value;
			}
		}

		private bool _isOpenAdvertisePopup = false;
		public bool isOpenAdvertisePopup {
			get {
				return _isOpenAdvertisePopup;
			}
			set {
				_isOpenAdvertisePopup = value;
			}
		}

		private bool _isOpenPackagePopup = false;
		public bool isOpenPackagePopup {
			get {
				return _isOpenPackagePopup;
			}
			set {
				_isOpenPackagePopup = value;
			}
		}
		
		private bool _isRevengeBigBossClear = false;
		public bool isRevengeBigBossClear {
			get {
				return _isRevengeBigBossClear;
			}
			set {
				_isRevengeBigBossClear = value;
			}
		}
		#endregion


		//===============================================================================

		#region SetData

		public void AddAchievement(int achievementTableNo) {
	        Util.DebugUI("-----> AddAchievement()");
			_activateAchievementNoList.Add(achievementTableNo);
	        GSingleton<StorageUser>.instance.achievementCount = 1;

	        // Outside the Contents scene only the queue and the count change. Inside it, the PvP
	        // deck view defers the check and returns early; any other view runs the check now.
	        if (SceneChanger.curScene == SceneList.Contents)
	        {
	            if (ContentsViewBase.currentView != null &&
	                ContentsViewBase.currentView.viewNo == ViewNo.PvpSelectDeckView)
	            {
	                // Later code only tests whether this differs from -1; a second reserve before
	                // RunReservePvPAchievement overwrites it.
	                _achievementPvPReserveId = achievementTableNo;
	                return;
	            }

	            MonoSingleton<UIPopupDirectionHandler>.instance.CheckWithDirection();
	        }
		}

	    public void RunReservePvPAchievement()
	    {
	        // Does nothing unless AddAchievement reserved a check. The marker is reset after the
	        // check, so a repeat call does nothing.
	        if (_achievementPvPReserveId == -1)
	            return;

	        // AddAchievement already queued the reserved id before reserving; only the deferred
	        // check runs here.
	        GSingleton<StorageUser>.instance.achievementCount = 1;

	        MonoSingleton<UIPopupDirectionHandler>.instance.CheckWithDirection();
	        _achievementPvPReserveId = -1;
	    }

		public void AddQuest(int questTableNo) {
			_activateQuestNoList.Add(questTableNo);		
	        GSingleton<StorageUser>.instance.achievementCount = 1;
			
			if (SceneChanger.curScene == SceneList.Contents) {
				MonoSingleton<UIPopupDirectionHandler>.instance.CheckWithDirection();
			}
		}

		public void AddEventQuest(int eventQuestTableNo) {
			_eventQuestNoList.Add(eventQuestTableNo);
	        GSingleton<StorageUser>.instance.achievementCount = 1;
			
			if (SceneChanger.curScene == SceneList.Contents) {
				MonoSingleton<UIPopupDirectionHandler>.instance.CheckWithDirection();
			}
		}

		/// <summary>
		/// Unlike achievements and quests, tutorial and max-level entries do not set
		/// achievementCount.
		/// </summary>
		public void AddTutorial(int tutorialNo) {
			_activateTutorialNoList.Add(tutorialNo);
			if (SceneChanger.curScene == SceneList.Contents) {
				MonoSingleton<UIPopupDirectionHandler>.instance.CheckWithDirection();
			}
		}

		public void AddMaxLevel(int creatureNo) {
			_activateMaxLevelList.Add(creatureNo);
			
			if (SceneChanger.curScene == SceneList.Contents) {
				MonoSingleton<UIPopupDirectionHandler>.instance.CheckWithDirection();
			}
		}

		
		/// <summary>
		/// RemoveAt(0) throws on an empty list, so call a Remove method only after its GetCurrent
		/// method returned something other than -1.
		/// </summary>
		public void RemoveAchievement() {
			_activateAchievementNoList.RemoveAt(0);
		}

		public void RemoveQuest() {
			_activateQuestNoList.RemoveAt(0);
		}

		public void RemoveEventQuest() {
			_eventQuestNoList.RemoveAt(0);
		}

		public void RemoveTutorial() {
			_activateTutorialNoList.RemoveAt(0);
		}

		public void RemoveMaxLevelCreature() {
			_activateMaxLevelList.RemoveAt(0);
		}

		/// <summary>
		/// Returns the oldest queued id, or -1 when the queue is empty.
		/// </summary>
		public int GetCurrentActivationAchievement() {
			if (0 >= _activateAchievementNoList.Count) return -1;

			return _activateAchievementNoList[0];
		}

		public int GetCurrentActivationQuest() {
			if (0 >= _activateQuestNoList.Count) return -1;
			
			return _activateQuestNoList[0];
		}
		
		public int GetCurrentEventQuest() {
			if (0 >= _eventQuestNoList.Count) return -1;
			
			return _eventQuestNoList[0];
		}

		public int GetCurrentActivationTutorial() {
			if (0 >= _activateTutorialNoList.Count) return -1;
			
			return _activateTutorialNoList[0];
		}

		public int GetCurrentActivationMaxLevelCreature() {
			if (0 >= _activateMaxLevelList.Count) return -1;
			
			return _activateMaxLevelList[0];
		}
		
		public void ChageRankDirectionInfo(int rank) {
			_chanagedRank = rank;
			
			// A rank of -1 clears the changed rank but keeps the tutorial rank; any other rank
			// updates both.
			if (rank != -1) {
				_tutorialRankFlag = rank;
			}
		}
		
		public void ChangeRankTutorialInfo(int rank)
		{
			_tutorialRankFlag = rank;
		}

		public void ChangeLeagueDirectionInfo(int prevLeagueTableNo, int currentLeagueTableNo) {
			_previousLeague = prevLeagueTableNo;
			_currentLeague = currentLeagueTableNo;
		}
		
		public void ResetLeagueDirectionFlag() {
			// Sets the previous league to the current one, so the two stay equal until
			// ChangeLeagueDirectionInfo runs again.
			_previousLeague = _currentLeague;
		}

		#endregion
	}
}
