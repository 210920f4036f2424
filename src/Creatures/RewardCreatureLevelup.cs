/*
 * Drives one formation slot's portrait, level gauge and experience label on the dungeon result
 * popup. InGameResultPopup first calls Initialize with the slot's creature to draw its starting
 * state. It then calls PrepareLevelUp with the server's level-up record, which builds per-level
 * exp thresholds and computes the gained exp. Finally it runs RunLevelUpDirection as a coroutine,
 * which animates the gauge and label each frame, raises the level as thresholds are crossed, and
 * ends with CompletepLevelUpDirection drawing the server's final level and exp. The popup polls
 * isCompleteLevelup to learn when this slot has finished.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Creatures {
public class RewardCreatureLevelup : MonoBehaviour {
	/// <summary>
	/// 초상화.
	/// </summary>
	UISprite _portraitIcon = null;	
	/// <summary>
	/// 레벨 게이지 이미지.
	/// </summary>
	UISprite _levelGauge = null;	
	/// <summary>
	/// 레벨 텍스트 라벨.
	/// </summary>
	UILabel _levelLabel = null;	
	/// <summary>
	/// 획득한 경험치 텍스트.
	/// </summary>
	UILabel _acquireExpLabel = null;	
	/// <summary>
	/// 크리처 게임 데이터.
	/// </summary>
	CreatureData _creatureData = null;	
	/// <summary>
	/// 결과로 반환된 크리처.
	/// </summary>
	creatures.Creature _resultCreature = null;	
	/// <summary>
	/// 현재 크리처 경험치.
	/// </summary>
	long _acquireExp = 0;	
	/// <summary>
	/// 연출 완료 했는지.
	/// </summary>
	bool _isCompleteLevelup = false;	
	/// <summary>
	/// 레벨별 경험치 리스트.
	/// </summary>
	List<long> _levelStepExps = new List<long>();

	/// <summary>
	/// InGameResultPopup reads this to match slots against the server's creature ids; it stays null
	/// for a hidden slot.
	/// </summary>
	public CreatureData creatureData { get { return _creatureData; } }
	public bool isCompleteLevelup { get { return _isCompleteLevelup; } }

	#region Public Method.
	void OnDestroy() {
		_portraitIcon = null;
		_levelGauge = null;
		_levelLabel = null;
		_creatureData = null;
		_resultCreature = null;
		_levelStepExps.Clear();
		_levelStepExps = null;
	}

	/// <summary>
	/// 초기화.
	/// </summary>
	public void Initialize(CreatureData creatureData) {
		// 레벨업 리스트를 초기화하고 데이터가 없을 경우에는 비활성화.
		if(creatureData == null) {
			// A null creature hides the slot and leaves _creatureData null, so the popup's
			// matching loops skip this slot.
			gameObject.SetActive(false);
			return;
		}

		_creatureData = creatureData;
		// Child objects named Portrait, Progress, LevelLabel and AcquireExp must exist under this
		// slot, because the lookups have no fallback.
		_portraitIcon = transform.FindChild("Portrait").GetComponent<UISprite>();
		_levelGauge = transform.FindChild("Progress").GetComponent<UISprite>();
		_levelLabel = transform.FindChild("LevelLabel").GetComponent<UILabel>();
		_acquireExpLabel = transform.FindChild("AcquireExp").GetComponent<UILabel>();

		// 초상화.
		string potraitAtlasName = TableCreature.GetIngamePotraitAtlasName(_creatureData.tableIndex);
		string potraitAtlasNameDefault = TableCreature.GetInGamePortraitName(_creatureData.tableIndex);
		if(string.IsNullOrEmpty(potraitAtlasNameDefault)) potraitAtlasNameDefault = "ui_portrait_none";

		Util.ChangeAtlasWithSprite(_portraitIcon, potraitAtlasName, potraitAtlasNameDefault);

		// 성장 Level 수치 초기화.
		// 최대 레벨인가?
		StringBuilder sb = new StringBuilder();
		int maxLevel = TableCreature.GetMaxLevel(_creatureData.tableIndex);
		// Only exact equality with the table maximum counts as max level. In that case the gauge
		// is drawn full instead of dividing by that level's exp.
		if(maxLevel == _creatureData.level) {
			_levelGauge.fillAmount = 1f;

			sb.Append(" [79ceff]MAX LEVEL");
		}
		else {
			_levelGauge.fillAmount = _creatureData.curLevelExp / (float)TableCreature.GetExpFromExpTable(_creatureData.tableIndex, _creatureData.level);
			sb.Append("+");
			// _acquireExp is still 0 here unless PrepareLevelUp has already run.
			sb.Append(_acquireExp);
			sb.Append(" [79ceff]EXP");
		}

		_acquireExpLabel.text = sb.ToString();
		_levelLabel.text = _creatureData.level.ToString();
	}

	/// <summary>
	/// 레벨업을 하기 위한 사전 작업.
	/// </summary>
	public void PrepareLevelUp(creatures.Creature resultCreature) {
		// 최대 레벨인가?
		int maxLevel = TableCreature.GetMaxLevel(_creatureData.tableIndex);
		// Max-level creatures skip setup, so _levelStepExps stays empty and _resultCreature stays
		// unset; RunLevelUpDirection makes the same check and exits early.
		if(maxLevel == _creatureData.level) {
			return;
		}

		long stepExp = 0;
		_resultCreature = resultCreature;
		// 단계적 레벨업 갯수에 따라 값변동.
		for(int i = _creatureData.level; i <= _resultCreature.level; i++) {
			// One threshold is added per level, from the current level to the result level
			// inclusive, with the last entry replaced by the server exp. Going from level 3 to
			// level 5 gives [exp(3), exp(4), result exp]; with no level change the list holds only
			// the result exp.
			stepExp = TableCreature.GetExpFromExpTable(_creatureData.tableIndex, i);
			// 결과 값을 가지고 표시해줘야 할 경우.
			if(i == _resultCreature.level) {
				stepExp = _resultCreature.exp;
			}
			_levelStepExps.Add(stepExp);
		}

		// 여러 레벨업 단계일 경우에만 필요한 이펙트.
		if(_levelStepExps.Count > 1) {
			// The effect is preloaded only when at least one level is crossed, since
			// ShowLevelupEffect runs only then.
			ResourceLoader.LoadResource(Path.GetEffectNGUIPath("ui_result_levelup"));
		}

		int originExp = TableDungeon.GetCreatureExp(GameHandler.gameData._currentDungeonNo);
		int vipExp = (int)(originExp * TableVipBenefit.GetVipDungeonExpBonus(GSingleton<StorageUser>.instance.vipLevel));

		int activeEventExpBonus = 0;
		float bonusExp = 0f;

		for(int i = 0; i < GSingleton<StorageDungeon>.instance.activeEventRegionList.Count; i++) {
			// 이벤트로 추가 되는 던전.
			if(GSingleton<StorageDungeon>.instance.activeEventRegionList[i].regioniIndex == 0) {
				// Event bonuses are percentages scaled by 0.01. A region index of 0 applies to
				// every dungeon and a matching regionId also applies, so both can stack; with
				// originExp 100, a bonus of 20 adds 20.
				bonusExp = GSingleton<StorageDungeon>.instance.activeEventRegionList[i].expBonus * 0.01f;
				activeEventExpBonus = activeEventExpBonus + (int)(originExp * bonusExp);
			}
			// 이벤트로 던전.
			if(GSingleton<StorageDungeon>.instance.activeEventRegionList[i].regioniIndex == GameHandler.gameData.regionId) {
				bonusExp = GSingleton<StorageDungeon>.instance.activeEventRegionList[i].expBonus * 0.01f;
				activeEventExpBonus = activeEventExpBonus + (int)(originExp * bonusExp);
			}
		}

		// 최종 획득 경험치 설정.
		_acquireExp = originExp + vipExp + activeEventExpBonus;
		
		Util.DebugUI("originExp = " + originExp);
		Util.DebugUI("vipExp = " + vipExp);
		Util.DebugUI("activeEventExpBonus = " + activeEventExpBonus);
		Util.DebugUI("_acquireExp = " + _acquireExp);
	}

	/// <summary>
	/// 성장 연출 과정.
	/// </summary>
	public IEnumerator RunLevelUpDirection() {
		// 최대 레벨인가?
		int maxLevel = TableCreature.GetMaxLevel(_creatureData.tableIndex);
		if(maxLevel == _creatureData.level) {
			_isCompleteLevelup = true;
			yield break;
		}

		double totalTime = GameHandler.direction.resultPointAnimationTime;
		// This is the step added each frame, sized so the count lasts about
		// resultPointAnimationTime: 130 exp with fixedDeltaTime 0.02 over 2 seconds gives 1.3 per
		// frame. A zero step is raised to 1 so the loop still advances.
		double calcValue = _acquireExp * (double)Time.fixedDeltaTime / totalTime;
		if(calcValue == 0) calcValue = 1.0f;
		bool isLoop = true;
		bool isCompleteExpGauge = false;
		bool isCompleteAcquireLoop = false;
		bool isMaxLevel = false;


		int expArrayIndex = 0;
		double calcExp = 0f;
		// expGauge tracks progress within the current level, while calcExp is the running total
		// shown on the label; the two finish independently.
		double expGauge = _creatureData.curLevelExp;

		while(isLoop) {
			// The popup's cancel flag is set by a click through InGameResultPopupOnClick. It stops
			// the animation and jumps straight to the final values.
			if(GameHandler.gameMain.inGameResultPopup.isEnableDirectionCancel) break;

			// 계산을 위해 더하기 에 대한 수치.
			calcExp = calcExp + calcValue;
			// 경험치 비율.
			if(isCompleteExpGauge == false) {
				expGauge = expGauge + calcValue;

				// When a threshold is crossed, any overflow beyond it is dropped because the gauge
				// restarts at 0 on the next level.
				if(expGauge >= _levelStepExps[expArrayIndex]) {
					expArrayIndex++;

					// 레벨업 완료.
					if(expArrayIndex == _levelStepExps.Count) {
						// Past the last threshold the gauge is pinned to the server exp.
						expGauge = _resultCreature.exp;
						isCompleteExpGauge = true;
					}
					else {
						// 레벨업 연출.
						ShowLevelupEffect();
						expGauge = 0;
						// Raising the level here makes the gauge divisor and the label follow the
						// new level.
						_creatureData.level++;
						// 레벨업 완료.
						if(_creatureData.level == TableCreature.GetMaxLevel(_creatureData.tableIndex)) {
							isMaxLevel = true;
							isCompleteExpGauge = true;
						}
					}
				}
			}
				
			// 증가한 경험치 표시.
			if(calcExp >= _acquireExp) {
				// The label is clamped so it never shows more than the total gained exp.
				calcExp = _acquireExp;
				isCompleteAcquireLoop = true;
			}
			
			StringBuilder sb = new StringBuilder();

			if(isMaxLevel) {
				_levelGauge.fillAmount = 1f;
				sb.Append(" [79ceff]MAX LEVEL");
			}
			else {
				_levelGauge.fillAmount = (float)expGauge / TableCreature.GetExpFromExpTable(_creatureData.tableIndex, _creatureData.level);
				sb.Append("+");
				sb.Append((int)calcExp);
				sb.Append(" [79ceff]EXP");
			}

			// 계산 및 연출 표시.
			_acquireExpLabel.text = sb.ToString();
			_levelLabel.text = _creatureData.level.ToString();

			// The loop stops only once both the gauge and the label have finished.
			if(isCompleteExpGauge && isCompleteAcquireLoop) {
				isLoop = false;
				_isCompleteLevelup = true;
			}
			yield return null;
		}
		
		// This runs after normal completion and after a cancel alike, so the final display comes
		// from the server record.
		CompletepLevelUpDirection();
		_isCompleteLevelup = true;
	}
	
	/// <summary>
	/// 크리처 레벨업 이펙트.
	/// </summary>
	void ShowLevelupEffect() {
		GameObject effectLevelup = ResourceLoader.CreatePrefab(Path.GetEffectNGUIPath("ui_result_levelup"), transform.parent);
		effectLevelup.transform.position = transform.position;
	}

	/// <summary>
	/// 레벨업 연출 완료.
	/// </summary>
	void CompletepLevelUpDirection() {
		StringBuilder sb = new StringBuilder();
		// For the server record, creature_data_id is used as the table index.
		if(_resultCreature.level == TableCreature.GetMaxLevel(_resultCreature.creature_data_id)) {
			_levelGauge.fillAmount = 1f;
			sb.Append(" [79ceff]MAX LEVEL");
			
		}
		else {
			_levelGauge.fillAmount = (float)(_resultCreature.exp / (float)TableCreature.GetExpFromExpTable(_resultCreature.creature_data_id, _resultCreature.level));
			sb.Append("+");
			sb.Append((int)_acquireExp);
			sb.Append(" [79ceff]EXP");
		}

		_acquireExpLabel.text = sb.ToString();
		_levelLabel.text = _resultCreature.level.ToString();
	}
	#endregion
}
}
