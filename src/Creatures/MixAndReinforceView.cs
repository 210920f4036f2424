/*
 * Runs a screen where the player pairs a base creature with one sacrifice from the inventory,
 * either to mix them into a new creature or to raise the base's reinforce level.
 * OpenViewByCreatureData sets the mode, attaches and filters the inventory, and hands it
 * SelectFeeder as the portrait tap callback. SelectFeeder fills the sacrifice slot, the gold cost
 * and the reward preview. ConfirmButton checks the selection and gold, then goes through an
 * optional confirmation popup to DecideMix or DecideReinforce, which send the request. The
 * response handlers keep the reply in _resultMsg and play a direction popup; half a second later
 * ResultMix or ResultReinforce updates storage, gold and the inventory.
 */
using UnityEngine;

namespace Creatures
{
	public class MixAndReinforceView : ContentsViewBase
	{
		/// <summary>
		/// Mode chosen each time the view opens (Mix is 1, Reinforce 2); it decides which reward
		/// widgets are used and which inventory entries are hidden.
		/// </summary>
		public enum ViewType
		{
			Mix = 1,
			Reinforce
		}

		/// <summary>
		/// Keys passed to GetPart to find child widgets; numbering jumps, so RewardStone is 20,
		/// RewardPortrait 30 and SuccessProBability 31.
		/// </summary>
		private enum Parts
		{
			BasePortrait = 1,
			SacrificePortrait,
			InventoryPos,
			NeedGold,
			DoneButton,
			TopInfoLabel,
			BottomInfoLabel,
			RewardLabel,
			InfoLabel,
			RewardStone = 20,
			RewardPortrait = 30,
			SuccessProBability,
		}

		ViewType _viewType;
		IconPortrait _basePortrait;
		CreatureData _baseCreatureData;
		public CreatureData baseCreatureData { get { return _baseCreatureData; } }

		IconPortrait _sacrificePortrait;
		/// <summary>
		/// Creature id of the chosen sacrifice, or -1 when none; SelectFeeder treats only positive
		/// ids as an existing selection.
		/// </summary>
		int _selectIconPortraitId = -1;
		CreatureData _sacrificeCreatureData;
		public CreatureData sacrificeCreatureData { get { return _sacrificeCreatureData; } set { _sacrificeCreatureData = value; } }
		
		CreatureInventory _inventory;

		UILabel _needGold;
		UIButton _confirmButton;
		UILabel _topInfoLabel;
		UILabel _bottomInfoLabel;
		UILabel _rewardLabel;
		UILabel _infoLabel;

		UISprite _rewardStone;

		IconPortrait _rewardPortrait;
		UILabel _successProbabilityLabel;
		/// <summary>
		/// Gold cost last computed by UpdateNeedGold; ConfirmButton, CheckConfirmPopup and the
		/// payment check read it.
		/// </summary>
		int _needGoldAmount = 0;

		/// <summary>
		/// Server reply kept between a response handler and its delayed Result method; set back to
		/// null at the end, so a repeated delayed call returns at once.
		/// </summary>
		creatures.Response _resultMsg;

		public override void OnInitialize()
		{
			// 강화 창에 붙어 있을 Slot Window들
			_basePortrait = ResourceLoader.CreatePrefab("UI/", "Portrait", GetPart<Transform>(Parts.BasePortrait)).GetComponent<IconPortrait>();

			// The sacrifice slot starts hidden and is shown only once SelectFeeder fills it.
			_sacrificePortrait = ResourceLoader.CreatePrefab("UI/", "Portrait", GetPart<Transform>(Parts.SacrificePortrait)).GetComponent<IconPortrait>();
			_sacrificePortrait.gameObject.SetActive(false);

			// 강화 필요 재화 비용
			_needGold = GetPart<UILabel>(Parts.NeedGold);
			
			_confirmButton = GetPart<UIButton>(Parts.DoneButton);
			// Every confirm press goes through ConfirmButton's selection and gold checks.
			EventDelegate.Add(_confirmButton.onClick, ConfirmButton);

			// 강화 정보 채워줄 Label들
			_topInfoLabel = GetPart<UILabel>(Parts.TopInfoLabel);
			_bottomInfoLabel = GetPart<UILabel>(Parts.BottomInfoLabel);
			_rewardLabel = GetPart<UILabel>(Parts.RewardLabel);
			_infoLabel = GetPart<UILabel>(Parts.InfoLabel);

			// Reward widgets are fetched only for the mode in _viewType at this point;
			// ResetSimpleInfo and SelectFeeder touch only the widgets of the current mode.
			if (_viewType == ViewType.Mix)
			{
				_rewardStone = GetPart<UISprite>(Parts.RewardStone);
			}
			else if (_viewType == ViewType.Reinforce)
			{
				_rewardPortrait = ResourceLoader.CreatePrefab("UI/", "Portrait", GetPart<Transform>(Parts.RewardPortrait)).GetComponent<IconPortrait>();
				_rewardPortrait.gameObject.SetActive(false);

				_successProbabilityLabel = GetPart<UILabel>(Parts.SuccessProBability);
				// Zero rate and zero bonus are shown until a sacrifice is chosen; every reset
				// restores this same text.
				_successProbabilityLabel.text = "[b4ddff]" + "0" + "% [71f348]" + "(+0%)";
			}
		}

		public void OpenViewByCreatureData(CreatureData data, ViewType viewType)
		{
			// _viewType must be set before OpenView and ResetSimpleInfo, since the reset branches
			// on it; ResetSimpleInfo clears _baseCreatureData, so the base is assigned only
			// afterwards.
			_viewType = viewType;
			OpenView();
			ResetSimpleInfo();

			_baseCreatureData = data;
			_basePortrait.SetPortrait(_baseCreatureData);

			// Only Mix and Reinforce produce a list; Mix passes six hide types while Reinforce
			// passes only Upgrade and Equipped.
			System.Collections.Generic.List<int> hideTypeList = null;
			switch (_viewType)
			{
				case ViewType.Mix:
					hideTypeList = _inventory.GetHideCreatureIds(data.creatureId
																, InvenHideType.Upgrade
																, InvenHideType.Equipped
																, InvenHideType.NotMaxLevel
																, InvenHideType.NotMaxReinforce
																, InvenHideType.DifferentRarity
																, InvenHideType.MaterialCreature
						);
					break;
				case ViewType.Reinforce:
					hideTypeList = _inventory.GetHideCreatureIds(data.creatureId, InvenHideType.Upgrade, InvenHideType.Equipped);
					break;
			}

			_inventory.SetInvenType(true, hideTypeList.ToArray());
			_inventory.RefreshAllDeckWithCheckState();
			_inventory.ResetPosition();
			// From here each portrait tap in the inventory calls SelectFeeder.
			_inventory.SetPortraitFunc(SelectFeeder);
		}

		public override void OpenView()
		{
			base.OpenView();
			// The inventory is attached on each open; OpenViewByCreatureData relies on it right
			// after this call.
			_inventory = (CreatureInventory)AddAttachUI(AttachUINo.CreatureInventory, GetPart<Transform>(Parts.InventoryPos));
		}

		public override void CloseView()
		{
			base.CloseView();
			ResetSimpleInfo();
		}

		public void ResetSimpleInfo()
		{
			_basePortrait.ResetSlot();
			_baseCreatureData = null;

			_sacrificePortrait.ResetSlot();
			_sacrificePortrait.gameObject.SetActive(false);
			_sacrificeCreatureData = null;

			UpdateNeedGoldWithButtonState(0);

			if (_viewType == ViewType.Reinforce)
			{
				_rewardPortrait.ResetSlot();
				_rewardPortrait.gameObject.SetActive(false);
				_successProbabilityLabel.text = "[b4ddff]" + "0" + "% [71f348]" + "(+0%)";
			}
			else if (_viewType == ViewType.Mix)
			{
				// Until a base rarity is known, Mix shows the stone icon for rarity 1.
				_rewardStone.spriteName = TableCreatureMix.GetCreatureStoneIconName(1);
			}
		}

		/// <summary>
		/// Taps on no portrait, or on one whose state is Equipped or later, are ignored. Tapping
		/// the current sacrifice again clears it; tapping another replaces it.
		/// </summary>
		void SelectFeeder()
		{
			if (null == PortraitBase.current)
			{
				return;
			}
			else if (PortraitBase.current.state >= PortraitState.Equipped)
			{
				return;
			}

			// 포트레이트가 Grid 내부에 들어있어서 돌아다니기 때문에 List첫번째에 위치해있는 항목을 대상으로 하려면 다시 구해와야 함.
			PortraitBase prevPortrait = _inventory.GetPortraitByCreatureId(_selectIconPortraitId);

			if (0 < _selectIconPortraitId)	// 제물로 선택된 것이 있다면 해당 창의 내용은 제거해야 함.
			{
				if (null != prevPortrait)
				{
					prevPortrait.SelectSlot(false);
					_inventory.selectedCreatureIds.Clear();
				}

				// Same portrait tapped twice: undo the selection and restore every preview to
				// empty, as ResetSimpleInfo does, but keep the base.
				if (_selectIconPortraitId == PortraitBase.current.creatureId)
				{
					UpdateNeedGoldWithButtonState(0);

					_selectIconPortraitId = -1;
					_sacrificePortrait.ResetSlot();
					_sacrificePortrait.gameObject.SetActive(false);
					_sacrificeCreatureData = null;

					if (_viewType == ViewType.Reinforce)
					{
						_rewardPortrait.ResetSlot();
						_rewardPortrait.gameObject.SetActive(false);
						_successProbabilityLabel.text = "[b4ddff]" + "0" + "% [71f348]" + "(+0%)";
					}
					else if (_viewType == ViewType.Mix)
					{
						_rewardStone.spriteName = TableCreatureMix.GetCreatureStoneIconName(1);
					}
					return;
				}
			}

			// 하위 윈도우에 데이터 등록
			CreatureData source = GSingleton<StorageUser>.instance.invenCreatures[PortraitBase.current.creatureId];
			// The sacrifice is read from the user's stored inventory by the tapped portrait's
			// creature id.
			_sacrificeCreatureData = source;
			_sacrificePortrait.SetPortrait(_sacrificeCreatureData);
			_sacrificePortrait.gameObject.SetActive(true);

			// Grid에 등록
			_selectIconPortraitId = PortraitBase.current.creatureId;
			prevPortrait = PortraitBase.current;	// 위 if안에서 prevPortrait를 재사용했기 때문에 PortraitBase.current를 다시 사용해야함.
			// The inventory's selected list holds only this one id at a time.
			_inventory.selectedCreatureIds.Clear();
			_inventory.selectedCreatureIds.Add(_selectIconPortraitId);
			prevPortrait.SelectSlot(true);

			// The cost is refreshed here because it depends on the base and the mode; the label
			// turns red if gold falls short.
			UpdateNeedGold();

			if (_viewType == ViewType.Reinforce)
			{
				// The preview is a clone with reinforceLevel raised by one, so the stored base
				// stays unchanged until the server answers.
				CreatureData plusCreatureData = _baseCreatureData.Clone();
				plusCreatureData.reinforceLevel++;

				// The rate is looked up by base rarity and by the sacrifice's rarity minus one,
				// then integer-divided by 100. A table value of 2550 shows as 25, and 99 shows as
				// 0.
				int profitRate = TableCreatureUpgrade.GetUpgradeRateByOrder(TableCreature.GetRarity(_baseCreatureData.tableIndex), TableCreature.GetRarity(_sacrificeCreatureData.tableIndex) - 1) / 100;
				// The bonus is divided the same way: 150 shows as 1, and zero or negative shows as
				// 0.
				int plusRate = (_baseCreatureData.reinforceBonusPercent > 0) ? _baseCreatureData.reinforceBonusPercent / 100 : 0;
				_successProbabilityLabel.text = Util.StringFormat("[b4ddff]", profitRate.ToString(), "% [71f348](+", plusRate.ToString(), "%)");

				_rewardPortrait.SetPortrait(plusCreatureData);
				_rewardPortrait.gameObject.SetActive(true);
			}
			else if (_viewType == ViewType.Mix)
			{
				_rewardStone.spriteName = TableCreatureMix.GetCreatureStoneIconName(TableCreature.GetRarity(_baseCreatureData.tableIndex));
			}
		}

		void UpdateNeedGold()
		{
			_needGoldAmount = 0;

			switch (_viewType)
			{
				case ViewType.Mix:
					// The Mix cost is the shop cost of the mix result row for the base rarity. The
					// Reinforce cost depends on base rarity and current reinforce level, so it
					// changes as the base is reinforced.
					_needGoldAmount = TableShop.GetBuyCostAmount(TableCreatureMix.GetResultRate(TableCreature.GetRarity(_baseCreatureData.tableIndex)));
					break;
				case ViewType.Reinforce:
					_needGoldAmount = TableCreatureUpgrade.GetUpgradeCostGoldByOrder(TableCreature.GetRarity(_baseCreatureData.tableIndex), _baseCreatureData.reinforceLevel);
					break;
			}

			UpdateNeedGoldWithButtonState(_needGoldAmount);
		}

		private void UpdateNeedGoldWithButtonState(int gold)
		{
			// Only the label changes. A cost above current gold turns it red, and an equal or
			// lower cost turns it white, so a cost equal to held gold counts as affordable.
			_needGold.text = gold.ToString();

			if (gold > StorageUser.instance.gold)
			{
				_needGold.color = Color.red;
			}
			else
			{
				_needGold.color = Color.white;
			}
		}

		void ConfirmButton()
		{
			// A missing sacrifice is checked before gold, so with neither only the material
			// warning appears.
			if (null == _sacrificeCreatureData)
			{
				GlobalSystemPopup.OpenPopup();

				GlobalSystemPopup.SetPopup("Title_Caution", "Cont_NotSelectMaterial", false);

				return;
			}
			// When gold is short, the popup's confirm goes to the charge shop instead of
			// continuing.
			if (_needGoldAmount > StorageUser.instance.gold)
			{
				GlobalSystemPopup.OpenPopup();
				GlobalSystemPopup.SetPopup("Title_Caution", "Cont_NotEnoughGold", true);
				GlobalSystemPopup.SetConfirmationFunc(EnterChargeShop);

				return;
			}

			if (_viewType == ViewType.Mix)
			{
				StartMix();
			}
			else if (_viewType == ViewType.Reinforce)
			{
				StartReinforce();
			}
		}

		#region Button Action

		void StartMix()
		{
			// While the mix tutorial is unfinished, the confirmation popup is skipped and the mix
			// is sent directly.
			if (false == StorageScenario.instance.IsCompletedTutorial(TutorialNo.CreatureMix))
			{
				// 기본 합성 풀등급 조합슬롯+재료슬롯으로 튜토리얼 진행함 메시지 없이 진행
				DecideMix();
				return;
			}

			CheckConfirmPopup("Title_CreatureMix", "Cont_CreatureMix");
		}

		void StartReinforce()
		{
			if (false == StorageScenario.instance.IsCompletedTutorial(TutorialNo.CreatureReinforce))
			{
				// 강화 튜토리얼 중에는 강화 확인창 뜨지 않도록 수정.
				DecideReinforce();
				return;
			}

			CheckConfirmPopup("Title_CreatureUpgrade", "Cont_CreatureUpgrade");
		}

		void CheckConfirmPopup(string title, string topMsg)
		{
			// 강화 비용 및 확인창
			string botomMsg = Util.GetLocalizeText("ConsumptionCostGold", _needGoldAmount);

			PortraitPopup popup = (PortraitPopup)PopupBase.GetPopup(PopupUINo.PortraitSmallPopup);
			popup.OpenPopup(true);
			popup.SetPopupLabel(title, topMsg, string.Empty, true);
			popup.SetCostValue(_needGoldAmount, ItemType.Gold);
			if (_viewType == ViewType.Reinforce)
			{
				popup.SetConfirmationFunc(DecideReinforce);
			}
			else if (_viewType == ViewType.Mix)
			{
				popup.SetConfirmationFunc(DecideMix);
			}
			// Popup slot 0 shows the base and slot 1 the sacrifice, then both are refreshed.
			popup.SetPortraitFromMyCreature(_baseCreatureData.creatureId, 0);
			popup.SetPortraitFromMyCreature(_selectIconPortraitId, 1);
			popup.RefreshPortrait(2);
		}

		bool PrecheckAblePayment()
		{
			// 결제 전 검사를 통해 결제 가능한 상태인지 확인
			if ((_needGoldAmount - StorageUser.instance.gold) > 0)
			{
				return false;
			}

			return true;
		}

		/// <summary> 전단계 이미지 업데이트 UI 후에 실제 결과값을 받아 판단 </summary>
		void DecideMix()
		{
			// Mix refuses if either creature is locked, whereas reinforce checks only the
			// sacrifice.
			if (_baseCreatureData.isLock || _sacrificeCreatureData.isLock)
			{
				InstancePopup.OpenAndSetPopup("LockCreature_Plural", 1f);
				return;
			}
			int mixRate = TableCreatureMix.GetResultRate(TableCreature.GetRarity(_baseCreatureData.tableIndex));
			// During the tutorial, the rate comes from the tutorial mix entry instead of the base
			// rarity.
			if (!StorageScenario.instance.IsCompletedTutorial(TutorialNo.CreatureMix))
			{
				mixRate = TableCreatureMix.GetResultRate(TableInitData.GetTutorialMixNo(1));
			}

			// A false return opens the shop's charge list; otherwise ResponseMixCreature later
			// receives the reply.
			if (false == PurchaseManager.instance.MixCreature(mixRate, _baseCreatureData.creatureId, _sacrificeCreatureData.creatureId, ResponseMixCreature))
			{
				ShopItemListViewer targetViewer = GetView<ShopItemListViewer>(ViewNo.ShopItemListViewer);
				targetViewer.OpenView();
				targetViewer.OpenSecondListViewer(ShopCategory.Charge);
			}
		}

		/// <summary> 전단계 이미지 업데이트 UI 후에 실제 결과값을 받아 판단 </summary>
		void DecideReinforce()
		{
			if (_sacrificeCreatureData.isLock)
			{
				InstancePopup.OpenAndSetPopup("LockCreature_Single", 1f);
				return;
			}
			creatures.Request req = new creatures.Request();
			req.creature_id = _baseCreatureData.creatureId;
			// The server gets the base id and the sacrifice id, and the outcome arrives in
			// ResponseReinforceCreature.
			req.feed_id = _selectIconPortraitId;

			SendGameServer(creatures.C2S_Command.UPGRADE_PLUS_CREATURE, req, ResponseReinforceCreature, false);
		}
		#endregion
		
		void ResponseMixCreature(creatures.Response msg)
		{
			_resultMsg = msg;

			MixDirectionPopup popup = (MixDirectionPopup)PopupBase.GetPopup(PopupUINo.MixDirectionPopup);
			// The result is read from the first reward, so the reply must carry at least one.
			CreatureData resultCreatureData = new CreatureData(msg.rewards[0].creature);
			popup.OpenDirection(_baseCreatureData, _sacrificeCreatureData, resultCreatureData);

			IGAWorks.AdBrix_Retention("Mix");
			int grade = TableCreature.GetRarity(resultCreatureData.tableIndex);
			IGAWorks.AdBrix_RetentionCombine("Mix_", grade.ToString());

			// The delay lets the direction popup start before storage and the inventory change.
			Invoke("ResultMix", 0.5f);
		}

		void ResultMix()
		{
			if (null == _resultMsg)
				return;

			// 배틀 분석
			int grade = TableCreature.GetRarity(_baseCreatureData.tableIndex);
			IGAWorks.AdBrix_RetentionCombine("Grade_Del_", grade.ToString());
			IGAWorks.AdBrix_RetentionCombine("Creature_Del_", _baseCreatureData.tableIndex.ToString());
			// 제물이 된 벙커도 파괴
			CreatureData target = StorageUser.instance.invenCreatures[_selectIconPortraitId];
			grade = TableCreature.GetRarity(target.tableIndex);
			IGAWorks.AdBrix_RetentionCombine("Grade_Del_", grade.ToString());
			IGAWorks.AdBrix_RetentionCombine("Grade_Del_", target.tableIndex.ToString());
			IGAWorks.AdBrix_RetentionCombine("Creature_Del_", target.tableIndex.ToString());
			// 배틀 분석


			// 기존 재료 데이터를 정렬 리스트와 실 데이터셋에서 제거 - 관련 목록에서도 제거
			StorageUser.instance.creatureSort.Remove(StorageUser.instance.GetCreatureDataAsNo(_baseCreatureData.creatureId));
			StorageUser.instance.creatureSort.Remove(StorageUser.instance.GetCreatureDataAsNo(_selectIconPortraitId));
			StorageUser.instance.invenCreatures.Remove(_baseCreatureData.creatureId);
			StorageUser.instance.invenCreatures.Remove(_selectIconPortraitId);


			// 결과 데이터를 저장소에 추가
			StorageUser.instance.AddCreature(_resultMsg.rewards[0].creature);


			// 데이터 추가된 정렬 리스트 정렬
			StorageUser.instance.creatureSort.Sort(new SortCreatures(StorageUser.instance.lastSortType, true));


			// 제거과 추가 연출 + 다시 만들어낸 목록으로 재구성
			_inventory.RefreshAllDeckWithCheckState();


			// 골드 정보 적용
			StorageUser.instance.gold = _resultMsg.server_gold;
			_topUserInfo.RefreshData(ItemType.Gold);

			_resultMsg = null;
		}

		void ResponseReinforceCreature(creatures.Response msg)
		{
			_resultMsg = msg;

			// The clone keeps the pre-reinforce level for the popup and the success check.
			CreatureData beforeCreatureData = _baseCreatureData.Clone();

			// The stored entry gets the server's level and bonus. Success means the level changed,
			// so equal levels before and after count as failure.
			CreatureData afterCreatureData = StorageUser.instance.GetCreatureDataAsNo(msg.upgrade_creature.creature_id);
			afterCreatureData.reinforceLevel = msg.upgrade_creature.plus_level;
			afterCreatureData.reinforceBonusPercent = msg.upgrade_creature.plus_bonus_rate;

			bool isSuccess = ((beforeCreatureData.reinforceLevel == afterCreatureData.reinforceLevel) ? false : true);

			ReinforceDirectionPopup popup = (ReinforceDirectionPopup)PopupBase.GetPopup(PopupUINo.ReinforceDirectionPopup);
			popup.OpenDirection(beforeCreatureData, _sacrificeCreatureData, afterCreatureData, isSuccess, msg.upgrade_creature.plus_bonus_rate);

			IGAWorks.AdBrix_Retention("Upgrade");
			if (isSuccess)
			{
				IGAWorks.AdBrix_Retention("Upgrade_Succeed");
			}
			else
			{
				IGAWorks.AdBrix_Retention("Upgrade_Fail");
			}
			Invoke("ResultReinforce", 0.5f);
		}

		void ResultReinforce()
		{
			if (null == _resultMsg)
				return;

			// 배틀 분석
			CreatureData sacrific = StorageUser.instance.invenCreatures[_selectIconPortraitId];
			int grade = TableCreature.GetRarity(sacrific.tableIndex);
			IGAWorks.AdBrix_RetentionCombine("Grade_Del_", grade.ToString());
			IGAWorks.AdBrix_RetentionCombine("Creature_Del_", sacrific.tableIndex.ToString());
			// 배틀 분석


			// 골드 정보 적용
			StorageUser.instance.gold = _resultMsg.server_gold;


			// 사라질 제물 제거, 강화대상은 남아있어야 하므로 강화 초기화는 따로 실행
			StorageUser.instance.creatureSort.Remove(StorageUser.instance.GetCreatureDataAsNo(_selectIconPortraitId));
			StorageUser.instance.invenCreatures.Remove(_selectIconPortraitId);
			StorageUser.instance.creatureSort.Sort(new SortCreatures(StorageUser.instance.lastSortType, true));


			// 제거과 추가 연출 + 다시 만들어낸 목록으로 재구성
			_inventory.RefreshAllDeckWithCheckState();


			_topUserInfo.RefreshData(ItemType.Gold);


			// 포트레이트 정리
			// 제물 포트레이트
			_sacrificePortrait.ResetSlot();
			_sacrificePortrait.gameObject.SetActive(false);
			_sacrificeCreatureData = null;
			// The cost drops to 0 until a new sacrifice is picked.
			UpdateNeedGoldWithButtonState(0);


			// 강화대상은 제물이 제거 된 정보로 수정
			// _basePortrait는 제거되지 않았기 때문에 갱신만 할 수 있도록 처리.
			_basePortrait.SetPortrait(_baseCreatureData);


			// 강화 대상 포트레이트
			_rewardPortrait.ResetSlot();
			_rewardPortrait.gameObject.SetActive(false);
			_successProbabilityLabel.text = "[b4ddff]" + "0" + "% [71f348]" + "(+0%)";

			_resultMsg = null;
		}

		public UIButton GetReinforceButton()
		{
			return _confirmButton;
		}
	}
}
