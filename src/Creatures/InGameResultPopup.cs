using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Creatures {
/// <summary>
/// 인게임 결과 팝업 클래스.
/// </summary>
public class InGameResultPopup : PopupBase {
	/// <summary>
	/// Values are the part ids passed to GetPart; Portrait1..4 start at 11, and Portrait1 + i feeds
	/// _rewardCreatureLevelUp[i], which is indexed by (int)Formation.
	/// </summary>
	public enum Parts {
		RankLabel = 1,
		RankGague,
		NextRankExp,
		AcquireExp,
		AcquireGold,
		CreatureStoneList,
		ExitButton,
		RetryButton,
		NextButton,
		Portrait1 = 11,
		Portrait2,
		Portrait3,
		Portrait4
	}

	/// <summary>
	/// Result에서 발진하는 스톤의 최대 갯수.
	/// </summary>
	int _maxDropCreatureCount = 8;

	/// <summary>
	/// 유저 계급 라벨.
	/// </summary>
	UILabel _rankLabel = null;	
	/// <summary>
	/// 유저 계급 게이지.
	/// </summary>
	UISprite _rankGague = null;	
	/// <summary>
	/// 다음 계급 까지 필요한 경혐치.
	/// </summary>
	UILabel _nextRankExpLabel = null;	
	/// <summary>
	/// 획득한 경험치.
	/// </summary>
	UILabel _acquireRankExpLabel = null;	
	/// <summary>
	/// 획득한 골드.
	/// </summary>
	UILabel _acquireGoldLabel = null;	
	/// <summary>
	/// 초상화 슬롯 리스트.
	/// </summary>
	List<UISprite> _portraitSlotList = new List<UISprite>();	
	/// <summary>
	/// 크리처 스톤 이미지.
	/// </summary>
	List<UISprite> _creatureStoneImages = new List<UISprite>();	
	/// <summary>
	/// 크리처 스톤.
	/// </summary>
	List<RewardCreatureStone> _rewardCreatureStone = new List<RewardCreatureStone>();	
	/// <summary>
	/// 보상 크리처 성장.
	/// </summary>
	List<RewardCreatureLevelup> _rewardCreatureLevelUp = new List<RewardCreatureLevelup>();

	/// <summary>
	/// 나가기 버튼.
	/// </summary>
	UIButton _exitButton = null;	
	/// <summary>
	/// 리트라이 버튼.
	/// </summary>
	UIButton _retryButton = null;	
	/// <summary>
	/// 다음 던전 버튼.
	/// </summary>
	UIButton _nextButton = null;	

	/// <summary>
	/// 유저 계급.
	/// </summary>
	int _currentRank = 1;	
	/// <summary>
	/// 획득한 경험치.
	/// </summary>
	long _acquireRankExp = 0;	
	/// <summary>
	/// 현재 유저 경험치.
	/// </summary>
	long _currentRankExp = 0;	
	/// <summary>
	/// 계산을 위한 경험치.
	/// </summary>
	long _needRankExpCounter = 0;	
	/// <summary>
	/// 획득 골드.
	/// </summary>
	int _acquireGold = 0;	
	/// <summary>
	/// 계산을 위한 골드.
	/// </summary>
	long _currentGold = 0;	
	/// <summary>
	/// 던전 결과 받았는지.
	/// </summary>
	bool _isReceiveResponseClearDungeon = false;	
	/// <summary>
	/// 던전 결과 보냈는지.
	/// </summary>
	bool _isSendClearDungeon = false;	
	/// <summary>
	/// 던전 결과를 보내는지. (파밍 던전에서는 제외)
	/// </summary>
	bool _isHaveToSendClearDungeon = false;	
	/// <summary>
	/// 경험치 연출이 완료됬는지.
	/// </summary>
	bool _isCompleteExpDirection = false;	
	/// <summary>
	/// 크리처 레벨업 연출이 완료됬는지.
	/// </summary>
	bool _isCompleteCreatureLevelup = false;	
	/// <summary>
	/// 크리처 스톤 연출이 완료됬는지.
	/// </summary>
	bool _isCompleteRewardStone = false;	
	/// <summary>
	/// 결과 연출이 시작됬는지.
	/// </summary>
	bool _isStartResultDirection = false;	
	/// <summary>
	/// 결과 연출이 캔슬 가능한지.
	/// </summary>
	bool _isEnableCancelDirection = false;	
	/// <summary>
	/// 서버에서 받은 레벨업 정보.
	/// </summary>
	List<creatures.Creature> _levelupCreature = new List<creatures.Creature>();

	/// <summary>
	/// Set by InGameResultPopupOnClick when the screen is tapped; the rank and creature exp loops
	/// break on it and jump to their final values.
	/// </summary>
	public bool isEnableDirectionCancel { get { return _isEnableCancelDirection; } set { _isEnableCancelDirection = value; } }

	/// <summary>
	/// 생성 및 초기화.
	/// </summary>
	public override void OnInitialize() {
		_rankLabel = GetPart<UILabel>(Parts.RankLabel);
		_rankGague = GetPart<UISprite>(Parts.RankGague);
		_nextRankExpLabel = GetPart<UILabel>(Parts.NextRankExp);
		_acquireRankExpLabel = GetPart<UILabel>(Parts.AcquireExp);
		_acquireGoldLabel = GetPart<UILabel>(Parts.AcquireGold);

		// Each child of the stone panel is one portrait slot, and each slot's first child holds
		// the stone sprite and its RewardCreatureStone, so this order sets the slot count.
		Transform creatureStonePanel = GetPart<Transform>(Parts.CreatureStoneList);
		for(int i = 0; i < creatureStonePanel.childCount; ++i) {
			_portraitSlotList.Add(creatureStonePanel.GetChild(i).GetComponent<UISprite>());
		}

		for(int i = 0; i < _portraitSlotList.Count; ++i) {
			// 초상화 미리 비우기.
			Util.ChangeAtlasWithSprite(_portraitSlotList[i], "PortraitAtlas_01", "img_contents_portrait_empty");

			// Stone images start hidden; OpenPopup shows only as many as there are drops, up to
			// _maxDropCreatureCount.
			UISprite stoneImage = _portraitSlotList[i].transform.GetChild(0).GetComponent<UISprite>();
			stoneImage.gameObject.SetActive(false);
			_creatureStoneImages.Add(stoneImage);

			RewardCreatureStone rewardCreatureStone = _portraitSlotList[i].transform.GetChild(0).GetComponent<RewardCreatureStone>();
			_rewardCreatureStone.Add(rewardCreatureStone);
		}

		_exitButton = GetPart<UIButton>(Parts.ExitButton);
		EventDelegate.Add(_exitButton.onClick, new EventDelegate.Callback(ExitDungeon));
		// 나가기 버튼은 연출이 끝난 후 활성화 해준다.
		_exitButton.isEnabled = false;

		_retryButton = GetPart<UIButton>(Parts.RetryButton);
		EventDelegate.Add(_retryButton.onClick, new EventDelegate.Callback(RetryDungeon));
		// 리트라이 버튼은 연출이 끝난 후 활성화 해준다.
		_retryButton.isEnabled = false;

		_nextButton = GetPart<UIButton>(Parts.NextButton);
		EventDelegate.Add(_nextButton.onClick, new EventDelegate.Callback(NextDungeon));
		// 다음 던전 버튼은 연출이 끝난 후 활성화 해준다.
		_nextButton.isEnabled = false;

		// 보상 크리처 초기화.
		_rewardCreatureLevelUp.Add(GetPart<RewardCreatureLevelup>(Parts.Portrait1));
		_rewardCreatureLevelUp.Add(GetPart<RewardCreatureLevelup>(Parts.Portrait2));
		_rewardCreatureLevelUp.Add(GetPart<RewardCreatureLevelup>(Parts.Portrait3));
		_rewardCreatureLevelUp.Add(GetPart<RewardCreatureLevelup>(Parts.Portrait4));
		
		// 던전 결과를 보내야 하는 타입 확인. (파밍 던전 : 던전 결과를 보내지 않는다.) 
		if(GameHandler.gameData.regionType == RegionType.Normal || GameHandler.gameData.regionType == RegionType.Ruins || GameHandler.gameData.regionType == RegionType.Advent || GameHandler.gameData.regionType == RegionType.Tutorial) {
			_isHaveToSendClearDungeon = true;
		}
		else if(GameHandler.gameData.processorType == ProcessorType.InGamePvP) {
			_isHaveToSendClearDungeon = true;
		}

		// 보스 튜토리얼의 경우에는 보상에 관한 부분을 연출하지 않고 바로 종료시킨다.
		TutorialNo tutorialNo = TableDungeon.GetGameTutorialNo(GameHandler.gameData._currentDungeonNo);
		// The boss tutorial and test mode override the region check, so they never send a result
		// even in a normal region.
		if(tutorialNo == TutorialNo.CombatBigboss) {
			_isHaveToSendClearDungeon = false;
		}
		// 테스트 모드일 경우에는 던전 결과를 보내지 않는다.
		if(GameHandler.gameRule.isTestMode) {
			_isHaveToSendClearDungeon = false;
		}

		// 튜토리얼 완료 처리.
		if(tutorialNo != TutorialNo.CombatBigboss && tutorialNo != TutorialNo.None) {
			GSingleton<StorageScenario>.instance.CompleteTutorial(tutorialNo);
		}

		// 던전 결과 전송.
		if(_isHaveToSendClearDungeon) {
			// Rank and exp are read right after the request is sent, before any reply, so they are
			// the values from before this clear.
			RequestClearDungeon();
			_currentRank = GSingleton<StorageUser>.instance.rank;
			_currentRankExp = _needRankExpCounter = GSingleton<StorageUser>.instance.exp;
			_rankLabel.text = _currentRank.ToString();
			// A next exp of 0 means no higher rank in the table; the gauge is shown full instead
			// of dividing by zero.
			if(TableUserRank.GetNextExp(_currentRank) == 0) {
				_rankGague.fillAmount = 1f;
			}
			else {
				_rankGague.fillAmount = (float)_currentRankExp / TableUserRank.GetNextExp(_currentRank);
			}
		}
		// 던전 결과를 보내지 않는 경우에는 나가기 버튼을 활성화한다.
		else {
			// With no server result there is nothing to animate, so exit is enabled right away.
			_exitButton.isEnabled = true;
		}
	}

	void Update() {
		// The back key does nothing until exit is enabled, so it cannot skip the result animation.
		if(!_exitButton.isEnabled) return;

		// 에디터 및 안드로이드에서는 뒤로가기(Escape) 키로 나가기.
		if(Application.platform == RuntimePlatform.WindowsEditor  || Application.platform == RuntimePlatform.Android) {
			if(Input.GetKeyUp(KeyCode.Escape)) {
				ExitDungeon();
			}
		}
	}

	/// <summary>
	/// 던전 클리어 결과 요청.
	/// </summary>
	void RequestClearDungeon() {
		// Also called every 5 seconds by the retry loop, so each step here runs again on each
		// resend.
		GSingleton<StorageUser>.instance.lastDungeonNo = GameHandler.gameData._currentDungeonNo;

		// 게임 중에 나온 던전 종료와 관련된 로컬 상황을 초기화 한다.
		GameHandler.gameData.DeleteSaveData();

		if(GameHandler.gameData.storyDialogList.Count > 0) {
			for(int i = 0; i < GameHandler.gameData.storyDialogList.Count; i++) {
				GSingleton<StorageScenario>.instance.AddScenarioProcess(GameHandler.gameData.storyDialogList[i]);
			}
			GSingleton<StorageScenario>.instance.SaveScenarioProcess();
		}
		creatures.Request request = new creatures.Request();
		if(request.dungeon_info == null) request.dungeon_info = new creatures.Request.Dungeon();
		request.dungeon_info.dungeon_type = (int)TableRegion.GetType(GameHandler.gameData.regionId);
		request.dungeon_info.dungeon_id = GameHandler.gameData._currentDungeonNo;

		// ResponseClearDungeon is the only place that sets the received flag which ends the retry
		// loop.
		SendGameServer(creatures.C2S_Command.CLEAR_DUNGEON, request, ResponseClearDungeon, false);
	}

	/// <summary>
	/// 팝업을 엽니다.
	/// </summary>
	/// <param name="isIndependent">true : 독립적인 팝업화, false : 다른 팝업 위에 나타나는 팝업.</param>
	public override void OpenPopup(bool isIndependent) {
		// 결과가 노출되지 않제만 별도로 과정을 진행한다.
		TutorialNo tutorialNo = TableDungeon.GetGameTutorialNo(GameHandler.gameData._currentDungeonNo);
		// The boss tutorial never shows the screen; it leaves at once through ExitDungeon.
		if(tutorialNo == TutorialNo.CombatBigboss) {
			ExitDungeon();
			return;
		}

		base.OpenPopup(isIndependent);

		// 드롭 스톤 수치 초기화.
		for(int i = 0; i < GameHandler.gameData.acquireDropCreatures.Count; i++) {
			// Drops past _maxDropCreatureCount get no slot and are skipped, along with their
			// analytics events.
			if(i >= _maxDropCreatureCount) continue;

			_creatureStoneImages[i].gameObject.SetActive(true);
			if(_rewardCreatureStone[i] != null) {
				_rewardCreatureStone[i].creatureTableIndex = GameHandler.gameData.acquireDropCreatures[i];
				_rewardCreatureStone[i].RenewStoneIcon();
                // IGAWorks //
                int tier = TableCreature.GetRarity(GameHandler.gameData.acquireDropCreatures[i]);
                IGAWorks.AdBrix_RetentionCombine("Grade_Drop_", tier.ToString());
                IGAWorks.AdBrix_RetentionCombine("Grade_Drop_", GameHandler.gameData.acquireDropCreatures[i].ToString());
			}
		}

		// 획득 골드 계산. (GameHandler에 있는 값은 던전의 순수 보상 골드를 가지고 있다.)
		int originGold = GameHandler.gameData.acquireGold;
		// The VIP bonus is a fraction of the base gold, cut to int; e.g. 1000 gold at 0.1 gives
		// 100.
		int vipGold = (int)(originGold * TableVipBenefit.GetVipDungeonGoldBonus(GSingleton<StorageUser>.instance.vipLevel));

		int activeEventGoldBonus = 0;
		float bonusGold = 0f;

		for(int i = 0; i < GSingleton<StorageDungeon>.instance.activeEventRegionList.Count; i++) {
			// 이벤트로 추가 되는 던전.
			if(GSingleton<StorageDungeon>.instance.activeEventRegionList[i].regioniIndex == 0) {
				bonusGold = GSingleton<StorageDungeon>.instance.activeEventRegionList[i].goldBonus * 0.01f;
				// goldBonus is a percent: 1000 gold at 20 gives (int)(1000 * 0.2) = 200 extra
				// gold.
				activeEventGoldBonus = activeEventGoldBonus + (int)(originGold * bonusGold);
			}
			// 이벤트로 던전.
			if(GSingleton<StorageDungeon>.instance.activeEventRegionList[i].regioniIndex == GameHandler.gameData.regionId) {
				bonusGold = GSingleton<StorageDungeon>.instance.activeEventRegionList[i].goldBonus * 0.01f;
				activeEventGoldBonus = activeEventGoldBonus + (int)(originGold * bonusGold);	
			}
		}

		// 최종 획득 골드 설정.
		_acquireGold = originGold + vipGold + activeEventGoldBonus;
		_acquireGoldLabel.text = _acquireGold.ToString();

		Util.DebugUI("originGold = " + originGold);
		Util.DebugUI("vipGold = " + vipGold);
		Util.DebugUI("activeEventGoldBonus = " + activeEventGoldBonus);
		Util.DebugUI("_acquireGold = " + _acquireGold);

		// 경험치 설정.
		_rankLabel.text = _currentRank.ToString();
		long nextExp = TableUserRank.GetNextExp(_currentRank);
		if(nextExp == 0) {
			_rankGague.fillAmount = 0f;
		}
		else {
			_rankGague.fillAmount = _currentRankExp / (float)nextExp;
		}

		_acquireRankExp = GameHandler.gameData.acquireExp;
		_acquireRankExpLabel.text = _acquireRankExp.ToString();

		// 연출 시작.
		StartCoroutine(ProcessGameResultDirection());
	}

	/// <summary>
	/// 계급 업 연출 완료.
	/// </summary>
	void CompleteRankUpDirection() {
		// Works out the final rank from total exp so the gauge and labels end correct even when
		// the animation was cancelled part way.
		long totalRankExp = _currentRankExp + _acquireRankExp;
		int tempCurrentRank = GSingleton<StorageUser>.instance.rank;

		// 획득한 경험치로 얼마나 랭크 업이 일어나는지 계산.
		while(true) {
			// Reads the next exp of tempCurrentRank on every pass; 0 means no higher rank.
			long nextExp = TableUserRank.GetNextExp(tempCurrentRank);
			if(nextExp > 0 && totalRankExp >= nextExp) {
				tempCurrentRank++;
				totalRankExp = totalRankExp - nextExp;
			}
			else {
				break;
			}
		}

		if(totalRankExp == 0) {
			_rankGague.fillAmount = 0f;
		}
		else {
			_rankGague.fillAmount = (float)(totalRankExp) / TableUserRank.GetNextExp(tempCurrentRank);
		}
		_rankLabel.text = tempCurrentRank.ToString();
		_nextRankExpLabel.text = TableUserRank.GetNextExp(tempCurrentRank).ToString();

		_isCompleteExpDirection = true;
	}

	/// <summary>
	/// 게임 결과에 대한 연출 과정.
	/// </summary>
	IEnumerator ProcessGameResultDirection() {
		// 던전 결과를 보내는 경우만 던전에 대한 실질적인 결과를 보여준다. (파밍 던전 제외)
		if(_isHaveToSendClearDungeon == false) yield break;

		// 레벨업 프레임 초기화.
		InitializeCreatureLevelup();

		// Polls every 0.5s; the counters add up the waited time so a resend comes every 5s and the
		// quit popup after 60s.
		float delayTime = 0.5f;
		float processReconnectTime = 0f;
		float processPopupTime = 0f;
		float processErrorPopupTime = 0f;
		bool isOpenAppQuitPopup = false;

		while(_isReceiveResponseClearDungeon == false) {
			// 5초 간격으로 메세지를 다시 요청한다.
			if(processReconnectTime >= 5f) {
				// Resends the clear request and shows a reconnect notice each time.
				RequestClearDungeon();
				processReconnectTime = 0f;
                InstancePopup.OpenAndSetPopup("Cont_Reconnect_01", 2);
			}

			// 60초 안에 서버로부터 응답이 오지 않을 시 어플리케이션 종료 팝업을 제공한다.
			if(processErrorPopupTime >= 60f) {
				// ProcessGameResultDirection 코루틴이 중(1분간 응답이 없을때까지)복 실행되서 강제로 1회만 팝업이 뜨도록 수정. //
                WaitCollider.Close();
				GlobalSystemPopup.ClosePopup();
				GlobalSystemPopup.OpenPopup(PopupId.SinglePopup);
				GlobalSystemPopup.SetPopup("Title_Reconnect", "Cont_Reconnect_02", false);
				GlobalSystemPopup.SetConfirmationFunc(Application.Quit);
				isOpenAppQuitPopup = true;
				break;
			}

			yield return new WaitForSeconds(delayTime);
			processReconnectTime = processReconnectTime + delayTime;
			processPopupTime = processPopupTime + delayTime;
			processErrorPopupTime = processErrorPopupTime + delayTime;
		}

		// Reached only after the 60s timeout; the rest of the animation is skipped.
		if(isOpenAppQuitPopup) {
			StopCoroutine(ProcessGameResultDirection());
			GameHandler.gameMain.GoToTitleScene();
			yield break;
		}

		// 던전 결과를 받으면 결과 팝업을 보여준다.
		yield return new WaitForSeconds(0.5f);

		// These four run side by side; CheckDirectionComplete waits on the flags the other three
		// set.
		StartCoroutine(ProcessRankUpDirection());
		StartCoroutine(ProcessRewardCreatureStoneDirection());
		StartCoroutine(ProcessLevelupDirection());
		StartCoroutine(CheckDirectionComplete());
		_isStartResultDirection = true;
	}

	/// <summary>
	/// 계급 경험치 연출 과정.
	/// </summary>
	IEnumerator ProcessRankUpDirection() {
		// 현재 필요한 경험치 값을 레벨별로 찾아 단계적으로 나누어놓는다.
		List<double> needExpList = new List<double>();

		double tempAcquireRankExp = _acquireRankExp;
		double tempCurrentRankExp = _currentRankExp;
		double tempNextRankExp = 0;
		int tempCurrentRank = _currentRank;

		// 레벨업에 대한 데이터가 TableUserRank에 없을 경우(레벨업이 완료 상태일 경우)에는 레벨업에 대한 연출을 보여주지 않는다.
		if(TableUserRank.GetNextExp(_currentRank) == 0) {
			_rankGague.fillAmount = 1f;
			_rankLabel.text = _currentRank.ToString();
			_nextRankExpLabel.text = TableUserRank.GetNextExp(_currentRank).ToString();

			_isCompleteExpDirection = true;

			yield break;
		}

		double totalTime = GameHandler.direction.resultPointAnimationTime;
		// Each step moves exp by its share of one frame, so the fill takes about
		// resultPointAnimationTime; e.g. 600 exp over 2s at 1/60s gives 5 per step.
		double loopValue = _acquireRankExp * Time.smoothDeltaTime / totalTime;
		// With zero gain the step would be 0 and the loop would never end; 0.5 lets it finish.
		if(loopValue == 0) loopValue = 0.5f;
		bool isLoop = true;

		while(isLoop) {
			if(_isEnableCancelDirection) break;

			tempCurrentRankExp = tempCurrentRankExp + loopValue;
			tempAcquireRankExp = tempAcquireRankExp - loopValue;

			tempNextRankExp = TableUserRank.GetNextExp(tempCurrentRank);
			// 경험치 게이지가 다 찾을 시.
			if(tempCurrentRankExp >= tempNextRankExp) {
				// Exp past the threshold carries into the next rank, and each rank reached is
				// recorded in DirectionFlags.
				tempCurrentRankExp = tempCurrentRankExp - tempNextRankExp;
				tempCurrentRank++;
				GSingleton<DirectionFlags>.instance.ChageRankDirectionInfo(tempCurrentRank);
			}

			// 게이지 연출 계산.
			float expRate = 0f;

			// Running past the last rank in the table stops the loop with a full gauge.
			if(TableUserRank.GetNextExp(tempCurrentRank) == 0) {
				expRate = 1f;	
				isLoop = false;
			}
			else {
				expRate = (float)(tempCurrentRankExp / TableUserRank.GetNextExp(tempCurrentRank));
				if(expRate >= 1f) expRate = 0f;
			}
			_rankGague.fillAmount = expRate;
			_rankLabel.text = tempCurrentRank.ToString();
			_nextRankExpLabel.text = TableUserRank.GetNextExp(tempCurrentRank).ToString();

			// 계산 및 연출 표시.
			yield return new WaitForSeconds(Time.smoothDeltaTime);

			if(tempAcquireRankExp <= 0) {
				isLoop = false;
			}
		}
		
		// Sets the final rank, gauge and labels from totals, the same whether the loop finished or
		// was cancelled.
		CompleteRankUpDirection();
		_isCompleteExpDirection = true;
	}

	/// <summary>
	/// 보상 크리처 스톤들에 대한 연출 완료.
	/// </summary>
	IEnumerator ProcessRewardCreatureStoneDirection() {
		RewardCreatureStone rewardStone = null;

		for(int i = 0; i < GameHandler.gameData.acquireDropCreatures.Count; i++) {
			// With more drops than slots this ends at once, before waiting for the stones already
			// started.
			if(i >= _maxDropCreatureCount) {
				_isCompleteRewardStone = true;
				yield break;
			}

			// Stones start one by one, each after _resultStoneMoveDelay.
			rewardStone = _creatureStoneImages[i].GetComponent<RewardCreatureStone>();
			StartCoroutine(rewardStone.RunAcquireCreatureDirection());
			yield return new WaitForSeconds(GameHandler.direction.GetDirectionUIValue()._resultStoneMoveDelay);
		}

		int completeCount = 0;
		while(true) {
			completeCount = 0;
			// If there are no drops, 0 equals 0 and the wait ends at once.
			for(int i = 0; i < GameHandler.gameData.acquireDropCreatures.Count; i++) {
				rewardStone = _creatureStoneImages[i].GetComponent<RewardCreatureStone>();

				if(rewardStone.isCompleteDirection) {
					completeCount++;
				}
			}

			if(completeCount == GameHandler.gameData.acquireDropCreatures.Count) {
				break;
			}
			yield return null;
		}
		
		_isCompleteRewardStone = true;
	}

	/// <summary>
	/// 연출 과정.
	/// </summary>
	IEnumerator ProcessLevelupDirection() {
		// 던전 결과를 보내는 경우만 던전에 대한 실질적인 결과를 보여준다. (파밍 던전 제외)
		if(_isHaveToSendClearDungeon == false) yield break;

		int levelUpCreatureCount = 0;
		for(Formation formation = Formation.Leader; formation < Formation.Count; formation++) {
			// Deck.
			for(int j = 0; j < _levelupCreature.Count; j++) {
				// An empty slot ends the inner loop; this relies on InitializeCreatureLevelup
				// having filled the slots.
				if(_rewardCreatureLevelUp[(int)formation].creatureData == null) break;
				if(_rewardCreatureLevelUp[(int)formation].creatureData.creatureId == _levelupCreature[j].creature_id) {
					// Started once for each slot whose creature id is in the server's level-up
					// list.
					StartCoroutine(_rewardCreatureLevelUp[(int)formation].RunLevelUpDirection());
					levelUpCreatureCount++;
				}
			}
		}
		
		int completeCount = 0;
		while(true) {
			completeCount = 0;
			for(Formation formation = Formation.Leader; formation < Formation.Count; formation++) {
				for(int j = 0; j < _levelupCreature.Count; j++) {
					if(_rewardCreatureLevelUp[(int)formation].creatureData == null) break;

					if(_rewardCreatureLevelUp[(int)formation].creatureData.creatureId == _levelupCreature[j].creature_id) {
						if(_rewardCreatureLevelUp[(int)formation].isCompleteLevelup) {
							completeCount++;
						}
					}
				}
			}

			// The wait is only as long as the animations started above; with none it ends at once.
			if(completeCount == levelUpCreatureCount) {
				break;
			}
			yield return null;
		}
		
		_isCompleteCreatureLevelup = true;
	}

	/// <summary>
	/// 크리처 레벨업 프레임 초기화.
	/// </summary>
	void InitializeCreatureLevelup() {
		// Formation 순서로 정렬.
		GameHandler.gameData.blueTeamCreatures.Sort(delegate(CreatureActivation creature01, CreatureActivation creature02) {
			return creature01.formation.CompareTo(creature02.formation);
		});

		bool notFound = true;
		for(Formation formation = Formation.Leader; formation < Formation.Count; formation++) {
			// 찾으면 false, 못찾으면 true.
			notFound = true;
			for(int i = 0; i < GameHandler.gameData.blueTeamCreatures.Count; i++) {
				if(formation == GameHandler.gameData.blueTeamCreatures[i].formation) {
					// A friend's creature data comes from the current FormationDeck for its
					// formation.
					if(GameHandler.gameData.blueTeamCreatures[i].creatureType == CreatureType.Friend) {
						CreatureData creatureData = FormationDeck.current.GetCreatureData(formation);
						if(creatureData != null) {
							notFound = false;
							_rewardCreatureLevelUp[(int)formation].Initialize(creatureData);
						}
					}
					else {
						notFound = false;
						_rewardCreatureLevelUp[(int)formation].Initialize(GameHandler.gameData.blueTeamCreatures[i].GetCreatureGameData().creatureData);
					}

					break;
				}
			}

			// Formation에 해당하는 아군 크리처가 없을 경우에는 비활성화처리.
			if(notFound == true) {
				// A formation with no creature hides its slot, whose creatureData stays null.
				_rewardCreatureLevelUp[(int)formation].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// 레벨업 크리처 연출 사전 준비.
	/// </summary>
	void PrepareCreatureLevelup() {
		// 던전 결과를 보내는 경우만 던전에 대한 실질적인 결과를 보여준다. (파밍 던전 제외)
		if(_isHaveToSendClearDungeon == false) return;

		for(Formation formation = Formation.Leader; formation < Formation.Count; formation++) {
			for(int j = 0; j < _levelupCreature.Count; j++) {
				// Runs inside the server reply, after InitializeCreatureLevelup has given the
				// slots their data.
				if(_rewardCreatureLevelUp[(int)formation].creatureData == null) break;
				if(_rewardCreatureLevelUp[(int)formation].creatureData.creatureId == _levelupCreature[j].creature_id) {
					_rewardCreatureLevelUp[(int)formation].PrepareLevelUp(_levelupCreature[j]);
				}
			}
		}
	}

	/// <summary>
	/// 연출 과정 완료 체크.
	/// </summary>
	IEnumerator CheckDirectionComplete() {
		// The loop runs until exp, level-up and stones are all done.
		while(!(_isCompleteExpDirection & _isCompleteCreatureLevelup & _isCompleteRewardStone)) {
			yield return null;
		}

		_exitButton.isEnabled = true;
		// 튜토리얼일 경우.
		if(GameHandler.gameData.processorType == ProcessorType.InGameTutorial) {
			Vector3 arrowPos = _exitButton.transform.position;
			// In the tutorial only exit is offered, with an arrow on it.
			GameHandler.tutorial.ShowTutorialArrow(arrowPos, 35f, false);
			// 나머지 버튼 비활성화.
			_nextButton.isEnabled = false;
			_retryButton.isEnabled = false;
		}
		else {
			// 노말 던전 & 파밍 던전은 마지막 비밀던전 상관없이 다음과 리트라이를 활성화한다. // 
			if(!GameHandler.gameData.isContinuGameBySaveFile) {
				_nextButton.isEnabled = true;
				_retryButton.isEnabled = true;
			}
		}

        // IGAWorks //
        StringBuilder sb = new StringBuilder();
        sb.Append("clearDungeon_");
        sb.Append(GameHandler.gameData._currentDungeonNo.ToString());
        IGAWorks.AdBrix_Retention(sb.ToString());
	}

	/// <summary>
	/// 던전 나가기.
	/// </summary>
	void ExitDungeon() {
		// Only replay hides the tutorial arrow on exit.
		if(GameHandler.gameData.processorType == ProcessorType.InGameReplay) {
			GameHandler.tutorial.HideTutorialArrow();
		}

		// Each button only sets this state and loads the contents scene, which decides what to do
		// with it.
		GSingleton<StorageDungeon>.instance.dungeonResultState = DungeonResultState.MainView;
		GameHandler.gameMain.GotoContentsScene();
	}

	/// <summary>
	/// 다시 던전.
	/// </summary>
	void RetryDungeon() {
		GSingleton<StorageDungeon>.instance.dungeonResultState = DungeonResultState.AgainDungeon;
		GameHandler.gameMain.GotoContentsScene();
	}

	/// <summary>
	/// 다음 던전.
	/// </summary>
	void NextDungeon() {
		GSingleton<StorageDungeon>.instance.dungeonResultState = DungeonResultState.NextDungeon;
		
		GameHandler.gameMain.GotoContentsScene();
	}

	#region recive Message.
	/// <summary>
	/// 던전 클리어 데이터 응답.
	/// </summary>
	void ResponseClearDungeon(creatures.Response msg) {
		// Ends the retry loop in ProcessGameResultDirection; a late reply to a resent request can
		// arrive after that and add its level-ups again.
		_isReceiveResponseClearDungeon = true;
		GameHandler.gameData.isPReceiveResult = true;

		for(int i = 0; i < msg.levelup_creature_info.Count; i++) {
			_levelupCreature.Add(msg.levelup_creature_info[i]);
		}
		PrepareCreatureLevelup();
	}
	#endregion
}
}
