/*
 * Shows the popups and effects that are waiting when the main content view opens, one at a time,
 * using flags on the shared DirectionFlags instance. CheckWithDirection is the entry point. It
 * first tries a post-dungeon dialogue; otherwise it goes through the advertisement and package
 * web-view lists. RunDirection then handles only the first pending flag in a fixed priority order.
 * Most branches clear their own flag and call CheckWithDirection again from a close callback or a
 * delayed Invoke, so the chain goes on until no flag is left and the main-view tutorial check
 * runs. PlayerPrefs stores when each timed package popup was last shown.
 */
using UnityEngine;
using System.Collections.Generic;
using static creatures.Response;

namespace Creatures
{
    public class UIPopupDirectionHandler : MonoSingleton<UIPopupDirectionHandler>
    {

        /// <summary>
        /// Cached in Awake, so DirectionFlags.instance must exist by then; every direction method
        /// reads and clears flags through this reference.
        /// </summary>
        DirectionFlags _flagInstance;
        Transform _transform;

        // 다이얼로그가 존재하는지 확인
        bool _isShowDialog = false;

        /// <summary>
        /// Also caches the transform that every UIDirectionHandler coroutine below is given as its
        /// parent.
        /// </summary>
        public void Awake()
        {
            _flagInstance = DirectionFlags.instance;
            _transform = transform;
        }

        /// <summary>
        /// PostDungeonDialogue returns true only when it opened a dialogue, and then RunDirection
        /// runs as that dialogue's completion callback, skipping the advertisement and package
        /// lists for this pass. Because _isShowDialog stays true afterwards, later calls always
        /// take the advertisement path.
        /// </summary>
        public void CheckWithDirection()
        {
            // 취소되었다면 아래 실행
            if (!PostDungeonDialogue(RunDirection))
            {
                RunDirectionAfterAdvertise();
            }
        }

        void RunDirection()
        {
            // The big-boss clear tutorial comes before every other popup: TutorialDirection sets
            // isRevengeBigBossClear, and this branch clears it, runs the tutorial and ends the
            // pass. Until the RevengeBigboss tutorial is completed, the SNS login popup flag is
            // dropped instead.
            if (StorageScenario.instance.IsCompletedTutorial(TutorialNo.RevengeBigboss))
            {
                if (_flagInstance.isRevengeBigBossClear)
                {
                    _flagInstance.isRevengeBigBossClear = false;
                    MonoSingleton<TutorialHandler>.instance.RunTutorial("TutorialContentsBigbossClear", true);
                    return;
                }
            }
            else
            {
                // SNS 로그인 팝업
                _flagInstance.isSNSLoginPopup = false;
            }

            // Only the first true condition in this chain is handled per call; lower entries wait
            // for the next CheckWithDirection pass.
            if (_flagInstance.isStartPresentPopup)
            {
                StartPresentPopupDirection();
            }
            else if (_flagInstance.isComebackPopup)
            {
                ComebackPopupDirection();
            }
            else if (_flagInstance.isDailyRewardPopup)
            {
                DailyPopupDirection();
            }
            else if (_flagInstance.isSNSLoginPopup)
            {
                SNSLoginLeadPopupDirection();
            }
            else if (_flagInstance.chanagedRank > 0)
            {
                // A positive chanagedRank means a rank-up effect is pending; RankUpDirection
                // resets it to -1.
                RankUpDirection();
            }
            else if (_flagInstance.currentLeague > _flagInstance.previousLeague)
            {
                LeagueUpDirection(true);
            }
            else if (_flagInstance.currentLeague < _flagInstance.previousLeague)
            {
                LeagueUpDirection(false);
            }
            else if (_flagInstance.isActivateAchievement)
            {
                AchievementDirection();
            }
            else if (_flagInstance.isActivateQuest)
            {
                QuestDailyDirection();
            }
            else if (_flagInstance.isEventQuest)
            {
                EventQuestDirection();
            }
            else if (_flagInstance.isActivateTutorial)
            {
                TutorialDirection();
            }
            else if (_flagInstance.isActivateMaxLevel)
            {
                MaxLevelDirection();
            }
            else if (_flagInstance.tutorialRankFlag != -1)
            {
                // tutorialRankFlag holds the rank whose start tutorial may need to run; -1 means
                // none pending.
                int rank = 0;
                TutorialNo runTutorialNo = TutorialNo.None;

                // When more than one rank was gained, every rank from prevRank+1 up to the flag is
                // scanned. Later matches overwrite earlier ones, so the highest matching rank
                // wins. Example: prevRank 4, flag 7, rank 5 maps to FirstPvP and rank 7 to
                // FirstRaid, so rank 7 and FirstRaid are chosen.
                if (StorageUser.instance.prevRank + 1 != _flagInstance.tutorialRankFlag)
                {
                    for (int i = StorageUser.instance.prevRank + 1; i <= _flagInstance.tutorialRankFlag; i++)
                    {
                        if (TableUserRank.GetStartTutorial(i) == GameTutorial.TutorialFirstGuild)
                        {
                            rank = i;
                            runTutorialNo = TutorialNo.FirstGuild;
                        }

                        if (TableUserRank.GetStartTutorial(i) == GameTutorial.TutorialFirstRuins)
                        {
                            rank = i;
                            runTutorialNo = TutorialNo.RuinsOpen;
                        }

                        if (TableUserRank.GetStartTutorial(i) == GameTutorial.TutorialFirstPvP)
                        {
                            rank = i;
                            runTutorialNo = TutorialNo.FirstPvP;
                        }

                        if (TableUserRank.GetStartTutorial(i) == GameTutorial.TutorialFirstAdvent)
                        {
                            rank = i;
                            runTutorialNo = TutorialNo.AdventOpen;
                        }
                        if (TableUserRank.GetStartTutorial(i) == GameTutorial.TutorialFirstRaid)
                        {
                            rank = i;
                            runTutorialNo = TutorialNo.FirstRaid;
                        }
                    }

                    // 현재 랭크 값으로 저장
                    StorageUser.instance.prevRank = _flagInstance.tutorialRankFlag;

                    // If the scan found nothing, or the found tutorial is already completed,
                    // control falls through to the single-rank check below, which uses the flag
                    // rank itself.
                    if (runTutorialNo != TutorialNo.None && !StorageScenario.instance.IsCompletedTutorial(runTutorialNo))
                    {
                        ContentsViewBase._tabView.MenuIconRefresh();
                        // The tutorial key is the GameTutorial enum name of the chosen rank; for
                        // RuinsOpen and AdventOpen outside the main UI view it is passed through
                        // Util.StringFormat with "01", so a different key is run.
                        string runTutorialKind = TableUserRank.GetStartTutorial(rank).ToString();

                        // GAME-3185
                        if ((runTutorialNo == TutorialNo.RuinsOpen || runTutorialNo == TutorialNo.AdventOpen) && ContentsViewBase.currentView.viewNo != ViewNo.MainUIView)
                        {
                            runTutorialKind = Util.StringFormat(runTutorialKind, "01");
                        }

                        // GAME-3158 : 일단 예외처리
                        if (runTutorialNo != TutorialNo.FirstGuild)
                        {
                            MonoSingleton<TutorialHandler>.instance.RunTutorial(runTutorialKind, true);
                        }

                        // Resetting the flag to -1 keeps this branch from running again on the
                        // next pass, even though the FirstGuild tutorial is not started above.
                        _flagInstance.ChangeRankTutorialInfo(-1);
                        return;
                    }
                }

                // Single-rank path: reached directly when exactly one rank was gained, or after
                // the scan above produced nothing to run.
                GameTutorial startTutorial = TableUserRank.GetStartTutorial(_flagInstance.tutorialRankFlag);

                if (startTutorial == GameTutorial.TutorialFirstGuild)
                {
                    runTutorialNo = TutorialNo.FirstGuild;
                }
                else if (startTutorial == GameTutorial.TutorialFirstRuins)
                {
                    runTutorialNo = TutorialNo.RuinsOpen;
                }
                else if (startTutorial == GameTutorial.TutorialFirstPvP)
                {
                    runTutorialNo = TutorialNo.FirstPvP;
                }
                else if (startTutorial == GameTutorial.TutorialFirstAdvent)
                {
                    runTutorialNo = TutorialNo.AdventOpen;
                }
                else if (startTutorial == GameTutorial.TutorialFirstRaid)
                {
                    runTutorialNo = TutorialNo.FirstRaid;
                }

                string runKind = startTutorial.ToString();

                // A start tutorial that is not None and not yet completed runs, and then the flag
                // is cleared. In any other case only the main-view tutorial check runs, and
                // tutorialRankFlag is left as it is.
                if (startTutorial != GameTutorial.None && !StorageScenario.instance.IsCompletedTutorial(runTutorialNo))
                {
                    // GAME-3158 : 일단 예외처리
                    if (startTutorial != GameTutorial.TutorialFirstGuild)
                    {
                        // GAME-3185
                        if ((runTutorialNo == TutorialNo.RuinsOpen || runTutorialNo == TutorialNo.AdventOpen))
                        {
                            runKind = TableUserRank.GetStartTutorial(_flagInstance.tutorialRankFlag).ToString();
                            if (ContentsViewBase.currentView.viewNo != ViewNo.MainUIView)
                            {
                                runKind = Util.StringFormat(runKind, "01");
                            }
                        }
                        MonoSingleton<TutorialHandler>.instance.RunTutorial(runKind, true);
                    }

                    _flagInstance.ChangeRankTutorialInfo(-1);
                }
                else
                {
                    MonoSingleton<TutorialHandler>.instance.CheckRunTutorial(TutorialUINo.MainUIView);
                }
            }
            else
            {
                // No pending flag: the chain ends with the main-view tutorial check.
                MonoSingleton<TutorialHandler>.instance.CheckRunTutorial(TutorialUINo.MainUIView);
                return;
            }
        }

        // 광고와 패키지 광고 후 실행
        void RunDirectionAfterAdvertise()
        {
            // isOpenAdvertisePopup makes the one-day notice list show at most once per run of this
            // handler. With event popups turned off, isOpenPackagePopup is also set and
            // RunDirection runs directly, so both web-view lists are skipped.
            if (!_flagInstance.isOpenAdvertisePopup)
            {
                _flagInstance.isOpenAdvertisePopup = true;
                if (StorageGameOption.instance.isOnOffEventPopup)
                {
                    // With no notice URLs, the list is skipped and control goes straight to the
                    // package check; otherwise the package check runs after the list closes.
                    if (CreaturesConfig._noticeUrlList.Count <= 0)
                    {
                        RunDirectionAfterPackage();
                    }
                    else
                    {
                        MonoSingleton<WebViewPopupList>.instance.OpenOneDayWebViewList("Title_WebviewAdvertise", CreaturesConfig._noticeUrlList, RunDirectionAfterPackage);
                    }
                }
                else
                {
                    _flagInstance.isOpenPackagePopup = true;
                    RunDirection();
                }
            }
            else
            {
                RunDirectionAfterPackage();
            }
        }

        void RunDirectionAfterPackage()
        {
            // Invoke is by method name, so renaming RunDirectionAfterPackagePopup would silently
            // break this 0.1 second delayed call.
            Invoke("RunDirectionAfterPackagePopup", 0.1f);
        }

        void RunDirectionAfterPackagePopup()
        {
            List<string> urlList = new List<string>();
            // isWheneverLogin is true only until isOpenPackagePopup is set below, so package
            // popups with firstPeriod 0 are added on the first pass only; the flag is read here
            // before it is set.
            CheckPackagePopupList(urlList, !_flagInstance.isOpenPackagePopup);

            if (urlList.Count <= 0)
            {
                RunDirection();
            }
            else
            {
                MonoSingleton<WebViewPopupList>.instance.OpenNormalWebViewList("Title_WebviewAdvertise", urlList, RunDirection);
            }
            if (!_flagInstance.isOpenPackagePopup)
            {
                _flagInstance.isOpenPackagePopup = true;
            }
        }

        /// <summary>
        /// Fills urlList from the main package popup list. An entry with firstPeriod 0 is added
        /// only when isWheneverLogin is true. An entry with a non-zero firstPeriod uses it as a
        /// minimum gap against the timestamp stored under "MainPackagePopup_" plus its seq, and
        /// each time the entry is added that timestamp is reset to now.
        /// </summary>
        void CheckPackagePopupList(List<string> urlList, bool isWheneverLogin)
        {
            List<ServiceModule.PackagePopup> packagePopupMainOpenlist = GSingleton<ServiceModule>.instance.packagePopupMainOpenList;
            for (int i = 0; i < packagePopupMainOpenlist.Count; i++)
            {
                if (isWheneverLogin)
                {
                    if (packagePopupMainOpenlist[i].firstPeriod == 0)
                    {
                        urlList.Add(packagePopupMainOpenlist[i].url);
                        continue;
                    }
                }

                if (packagePopupMainOpenlist[i].firstPeriod != 0)
                {
                    string[] keys ={
						"MainPackagePopup_",
						packagePopupMainOpenlist[i].seq.ToString()
		            };

                    // -1 is the default when no timestamp exists yet: the popup has never been
                    // shown, so it is added at once and now is stored.
                    int value = PlayerPrefs.GetInt(Util.StringFormat(keys), -1);
                    if (value == -1)
                    {
                        string[] keys2 ={
							"MainPackagePopup_",
							packagePopupMainOpenlist[i].seq.ToString()
		                };

                        PlayerPrefs.SetInt(Util.StringFormat(keys2), Util.GetDateTimeNowSecond());
                        urlList.Add(packagePopupMainOpenlist[i].url);
                        PlayerPrefs.Save();
                    }
                    else
                    {
                        int timeCheck = Util.GetDateTimeNowSecond();
                        // The comparison is strict. Example: firstPeriod 3600 with a stored value
                        // of 1000: at 5000 the gap is 4000, so the entry is added and 5000 is
                        // stored; at 4600 the gap equals 3600 and the entry is skipped.
                        if (packagePopupMainOpenlist[i].firstPeriod < timeCheck - value)
                        {
                            string[] keys2 ={
								"MainPackagePopup_",
								packagePopupMainOpenlist[i].seq.ToString()
		                    };

                            PlayerPrefs.SetInt(Util.StringFormat(keys2), Util.GetDateTimeNowSecond());
                            urlList.Add(packagePopupMainOpenlist[i].url);
                            PlayerPrefs.Save();
                        }
                    }
                }
            }
        }

        // 던전 대사 확인
        bool PostDungeonDialogue(params EventDelegate.Callback[] completeFuncs)
        {
            // Returns true only when it actually opened a dialogue. That needs all of these: no
            // dialogue shown yet by this handler, arrival from InGame into Contents, a positive
            // current dungeon number, and isOpenPostDungeonDialog set.
            if (_isShowDialog) return false;

            // 진입경로가 인게임
            if (SceneChanger.preScene != SceneList.InGame) return false;

            // 다음이 Contents
            if (SceneChanger.nextScene != SceneList.Contents) return false;

            // 현재 던전 번호가 0보다 큰 경우
            if (StorageDungeon.instance.currentDungeonNo <= 0) return false;

            // 진입경로가 인게임이고 다음이 컨텐츠 뷰이며 && 현재 던전 번호가 0보다 큰 경우
            if (StorageDungeon.instance.isOpenPostDungeonDialog)
            {
                // 대사 유무를 확인한다.
                string dialogData = TableDungeon.GetPostDungeonDialogue(StorageDungeon.instance.currentDungeonNo);
                // The table returns "none" for a dungeon with no post-dungeon dialogue.
                if (dialogData.Equals("none")) return false;

                // 대화 함수 데이터 할당
                MonoSingleton<DialogPopup>.instance.LoadDialogData(dialogData, completeFuncs);
                MonoSingleton<DialogPopup>.instance.OpenDialogBox();

                // 팝업이 띄워졌음
                _isShowDialog = true;

                return true;
            }

            return false;
        }

        // 신규는 지급 선물 수령
        void StartPresentPopupDirection()
        {
            // 선물 정보가 없는 경우는 스킵
            if (StorageUser.instance.startItemReward == null)
            {
                // Clearing the flag before calling CheckWithDirection again moves the chain on to
                // the next item; that call also goes back through the package check, where only
                // timed entries whose gap has passed can appear.
                _flagInstance.isStartPresentPopup = false;
                CheckWithDirection();
                return;
            }

            // Days remaining = retention days of start reward number 1 minus the days already
            // counted. Example: 7 and 2 give 5, which goes into the localized text.
            int startMonthlyGap = TableRetentionItem.GetRetentionDay(TableInitData.GetStartUserRewardNo(1));
            string txt = Util.GetLocalizeText("Cont_StartRewardBox02", startMonthlyGap - StorageUser.instance.startItemDays);

            PortraitPopup popup = PopupBase.GetPopup(PopupUINo.PortraitSmallPopup) as PortraitPopup;
            popup.OpenPopup();
            popup.SetPopupLabel("Title_StartRewardBox", "Cont_StartRewardBox01", txt);
            // Closing the popup continues the chain.
            popup.SetCloseAfterFunc(UIPopupDirectionHandler.instance.CheckWithDirection);

            //초상화는 하드코딩
            if (StorageUser.instance.startItemReward.value == 8)
            {
                popup.SetPortraitFromTable(StorageUser.instance.startItemReward.value);
            }
            else
            {
                string slot = Util.GetItemTypeSpriteName((ItemType)StorageUser.instance.startItemReward.type);
                popup.SetSlotFromSprite(slot, StorageUser.instance.startItemReward.value);
            }

            popup.RefreshPortrait(1);

            // The flag is cleared only after the popup is set up, so the next pass does not reopen
            // it.
            _flagInstance.isStartPresentPopup = false;
        }

        // 리텐션 선물 수령
        void ComebackPopupDirection()
        {
            // 선물 정보가 없는 경우는 스킵
            if (StorageUser.instance.comebackItemRward == null)
            {
                _flagInstance.isComebackPopup = false;
                CheckWithDirection();
                return;
            }

            // Same calculation as the start reward, using comeback reward number 1 and
            // comebackItemDays.
            int startMonthlyGap = TableRetentionItem.GetRetentionDay(TableInitData.GetComeBackRewardNo(1));
            string txt = Util.GetLocalizeText("Cont_RetentionBox02", startMonthlyGap - StorageUser.instance.comebackItemDays);

            PortraitPopup popup = PopupBase.GetPopup(PopupUINo.PortraitSmallPopup) as PortraitPopup;
            popup.OpenPopup();
            popup.SetPopupLabel("Title_RetentionBox", "Cont_RetentionBox01", txt);
            popup.SetCloseAfterFunc(UIPopupDirectionHandler.instance.CheckWithDirection);

            //초상화는 하드코딩
            if (StorageUser.instance.comebackItemRward.value == 8)
            {
                popup.SetPortraitFromTable(StorageUser.instance.comebackItemRward.value);
            }
            else
            {
                string slot = Util.GetItemTypeSpriteName((ItemType)StorageUser.instance.comebackItemRward.type);
                popup.SetSlotFromSprite(slot, StorageUser.instance.comebackItemRward.value);
            }

            popup.RefreshPortrait(1);

            _flagInstance.isComebackPopup = false;
        }

        // 일일 보상 팝업
        void DailyPopupDirection()
        {
            DailyRewardPopup popup = PopupBase.GetPopup(PopupUINo.DailyRewardPopup) as DailyRewardPopup;
            popup.OpenPopup();

            // On the day's first login, closing the popup goes to TutorialReStart, which continues
            // the chain only when no main-view tutorial started.
            if (StorageUser.instance.isTodayFirstLogin)
            {
                popup.SetCloseAfterFunc(TutorialReStart);
            }
            else
            {
                popup.SetCloseAfterFunc(UIPopupDirectionHandler.instance.CheckWithDirection);
            }
            
            _flagInstance.isDailyRewardPopup = false;
        }

        /// <summary>
        /// CheckRunTutorial returning false means no tutorial was started, and only then does the
        /// popup chain go on.
        /// </summary>
        public void TutorialReStart()
        {
            if (!MonoSingleton<TutorialHandler>.instance.CheckRunTutorial(TutorialUINo.MainUIView))
            {
                MonoSingleton<UIPopupDirectionHandler>.instance.CheckWithDirection();
            }
        }
        
        void SNSLoginLeadPopupDirection()
        {
            // Non-guest accounts clear the flag and return.
            if (AccountInfo.instance.snsType != creatures.Request.SnsType.GUEST)
            {
                _flagInstance.isSNSLoginPopup = false;
                return;
            }

            // In the early returns and after the popup, the flag is cleared but CheckWithDirection
            // is not called from this method.
            bool isDay = false;
            
            List<int> dayList = TableInitData.GetConnectSNSPopupActivateList(1);
            
            // System DayOfWeek casts to 0 for Sunday through 6 for Saturday; the table list is
            // compared against those numbers. Example: on a Monday, 1 must be in the list.
            for (int i = 0; i < dayList.Count; i++)
            {
                if ((int)System.DateTime.Now.DayOfWeek == dayList[i])
                {
                    isDay = true;
                }
            }

            if (!isDay)
            {
                _flagInstance.isSNSLoginPopup = false;
                return;
            }

            GlobalSystemPopup.OpenPopup();
            GlobalSystemPopup.SetPopup("Title_GuestLoginPlay", "Cont_GuestLoginPlay", true);
            // Confirming starts a Facebook login through a new AccountFaceBook instance.
            GlobalSystemPopup.SetConfirmationFunc(SNSLoginLeadPopupOpen);

            _flagInstance.isSNSLoginPopup = false;

        }

        void SNSLoginLeadPopupOpen()
        {
            AccountFaceBook account = new AccountFaceBook();
            account.LoginFaceBook();
        }

        // 랭크 업
        void RankUpDirection()
        {
            // Menu icons are refreshed only when the new rank unlocks some content.
            if (TableUserRank.GetUnlockContents(_flagInstance.chanagedRank) != GameContents.None)
            {
                ContentsViewBase._tabView.MenuIconRefresh();
            }

            StartCoroutine(UIDirectionHandler.RankUpDirection(_transform, _flagInstance.chanagedRank));
            // The flag goes back to -1 after the effect coroutine starts, so the next pass skips
            // this branch.
            _flagInstance.ChageRankDirectionInfo(-1);
            // Reports the player's current stored rank, not chanagedRank.
            ServiceModule.FBAchievedLevel(StorageUser.instance.rank);
        }

        // 리그 업
        public void LeagueUpDirection(bool isUp)
        {
            // Resetting the league flags makes current and previous league equal again, so neither
            // league branch matches on the next pass.
            StartCoroutine(UIDirectionHandler.LeagueUpDirection(_transform, _flagInstance.previousLeague, _flagInstance.currentLeague, isUp));
            _flagInstance.ResetLeagueDirectionFlag();
        }

        // 업적 완료
        public void AchievementDirection()
        {
            // Does nothing while any popup is open or when no achievement is queued; the chain
            // then waits for some other call to CheckWithDirection.
            if (!PopupBase.isOpenPopup)
            {
                int kind = _flagInstance.GetCurrentActivationAchievement();
                if (kind > 0)
                {
                    StartCoroutine(UIDirectionHandler.AchievementDirection(_transform, kind));
                    _flagInstance.RemoveAchievement();
                    // The 5 second delay lets one notice finish before the next CheckWithDirection
                    // pass shows the next queued achievement.
                    Invoke("CheckDirection", 5.0f);
                }
            }
        }

        public void QuestDailyDirection()
        {
            if (!PopupBase.isOpenPopup)
            {
                int kind = _flagInstance.GetCurrentActivationQuest();
                if (kind > 0)
                {

                    // The notice stays for 5 seconds, the same delay as the Invoke below, so the
                    // next queued quest notice appears after it.
                    InstancePopup.OpenAndSetPopup(TableDailyQuest.GetDescription(kind), 5.0f);
                    _flagInstance.RemoveQuest();
                    Invoke("CheckDirection", 5.0f);
                }
            }
        }

        public void EventQuestDirection()
        {
            if (!PopupBase.isOpenPopup)
            {
                int kind = _flagInstance.GetCurrentEventQuest();
                if (kind > 0)
                {

                    // Same pattern as the daily quest notice, using the event quest queue.
                    InstancePopup.OpenAndSetPopup(TableEventQuest.GetDescription(kind), 5.0f);
                    _flagInstance.RemoveEventQuest();
                    Invoke("CheckDirection", 5.0f);
                }
            }
        }

        // 중복되지 않도록 하기 위한 처리
        void CheckDirection()
        {
            CheckWithDirection();
        }

        // 활성화된 튜토리얼 보상 연출.
        public void TutorialDirection()
        {
            if (!PopupBase.isOpenPopup)
            {
                int kind = _flagInstance.GetCurrentActivationTutorial();
                if (kind > 0)
                {
                    // Setting isRevengeBigBossClear makes the top of RunDirection run the big-boss
                    // clear tutorial on a later pass.
                    if (kind == 16)
                    {
                        _flagInstance.isRevengeBigBossClear = true;
                    }
                    // Unlike the quest and achievement notices, no delayed CheckDirection is
                    // scheduled here; what runs next depends on the coroutine.
                    StartCoroutine(UIDirectionHandler.TutoriaRewardDirection(_transform, kind));
                    _flagInstance.RemoveTutorial();
                }
            }
        }

        // 최고레벨 연출
        public void MaxLevelDirection()
        {
            if (!PopupBase.isOpenPopup)
            {
                // Same guard as TutorialDirection: skipped while a popup is open or when no
                // max-level creature is queued.
                int kind = _flagInstance.GetCurrentActivationMaxLevelCreature();
                if (kind > 0)
                {
                    StartCoroutine(UIDirectionHandler.MaxLevelRewardDirection(_transform, kind));
                    _flagInstance.RemoveMaxLevelCreature();
                }
            }
        }
    }
}
