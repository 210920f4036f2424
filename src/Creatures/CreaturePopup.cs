/*
 * Shows one creature's details and routes its action buttons to other views or to game-server
 * requests. OnInitialize caches every part and button once, so it must run before OpenPopup.
 * OpenPopup stores the creature, fills the header through RefreshCreaturePopupData, then
 * SetPopupStyle turns on one of three layouts and RefreshLayout rebinds the remaining buttons.
 * Actions read and write the shared _creatureData. A pending lock toggle is kept in _changeLock
 * and is sent either when the popup closes or just before a sale.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Creatures
{
	public class CreaturePopup : PopupBase
	{
		/// <summary>
		/// These values are the part numbers passed to GetPart, so changing a value changes which
		/// scene object a field is bound to.
		/// </summary>
		public enum Parts
		{
			Number = 1,
			Name,
			IllustImage,
			Rarity,
			ExpGage,
			CreatureInfo,
			AbillityParent = 9,
			CreatureType,
			Elemental,
			ExpLabel = 13,

			CreaturePortrait = 41,

			CreatureInfoLayout = 51,
			UpgradeLayout,
			CreatureBookHistory,
			LockToolTip,
		}

		// 기본 팝업
		public enum DefaultLayout
		{
			Upgrade = 1,
			Evolution,
			Sell,
			Equip,
			Unequip,
			FormationChange,
			MixAndReinforce,
			SkillLevelUp,
			Lock
		}

		public enum UpgradePart
		{
			Upgrading = 1
		}

		// ## You should remember that "My Creature Share Same Popup" ##

		CreatureContentsView _creatureContentsView;

		CreatureData _creatureData;

		UISprite _illustImage;
		UILabel _numberLabel;
		UILabel _nameLabel;
		Transform _rarityStar;

		/// <summary>
		/// RefreshLayout reads this dictionary with keys 0 up to Count-1, so the child buttons must
		/// be keyed from zero without gaps.
		/// </summary>
		Dictionary<int, UIButton> _abillityListButton;
		UISprite _expGage;
		UILabel _expLabel;

		CreatureSimpleInfo _simpleInfo;

		// Default
		Transform _defaultLayout;
		Transform _upgradingLayout;
		Transform _creatureBookLayout;

		UISprite _elemental;

		UIButton _upgrade;
		UIButton _evolution;
		UIButton _sell;
		UIButton _equip;
		UIButton _unequip;
		UIButton _formationChange;
		UIButton _mixAndReinforce;
		UIButton _skillLevelUp;

		UILabel _sellCost;

		UIButton _lock;
		UISprite _lockIcon;

		GameObject _lockToolTip;
		UISprite _lockBackground;
		UILabel _lockText;
		/// <summary>
		/// True when the lock has been toggled an odd number of times since the last sync. Toggling
		/// twice returns it to false, and no request is sent.
		/// </summary>
		bool _changeLock = false;

		// Upgrading
		UIButton _upgrading;

		// CreatureBook History
		UILabel _aboutCreature;

		// Switching Creature Level Button
		UIButton _swithchingLevel;
		UISprite _swithchingLevelImg;

		UILocalize _creatureType;

		// Max Level Check
		bool _isCheckMaxLevel = false;

		// Is in Formation check
		private bool _isInFormation;
		#region Override

		// Part initialize, button EventDelegate.Add
		public override void OnInitialize()
		{
			// Get specific part component
			_illustImage = GetPart<UISprite>(Parts.IllustImage);
			_numberLabel = GetPart<UILabel>(Parts.Number);
			_nameLabel = GetPart<UILabel>(Parts.Name);
			_rarityStar = GetPart<Transform>(Parts.Rarity);

			_expGage = GetPart<UISprite>(Parts.ExpGage);
			_expLabel = GetPart<UILabel>(Parts.ExpLabel);
			_simpleInfo = GetPart<CreatureSimpleInfo>(Parts.CreatureInfo);

			_abillityListButton = UI.GetUIChildList<UIButton>((GetPart<GameObject>(Parts.AbillityParent)));

			// layout
			_defaultLayout = GetPart<Transform>(Parts.CreatureInfoLayout);
			_upgradingLayout = GetPart<Transform>(Parts.UpgradeLayout);
			_creatureBookLayout = GetPart<Transform>(Parts.CreatureBookHistory);

			_lockToolTip = GetPart<GameObject>(Parts.LockToolTip);
			var childUIs = UI.GetUIChildList<GameObject>(_lockToolTip);
			// Children 1 and 2 of the tooltip object are taken as its label and background.
			_lockText = childUIs[1].GetComponent<UILabel>();
			_lockBackground = childUIs[2].GetComponent<UISprite>();

			_elemental = GetPart<UISprite>(Parts.Elemental);

			// Layout details
			var defaultLayoutButtonList = UI.GetUIChildList<UIButton>(_defaultLayout.gameObject);
			_upgrade = defaultLayoutButtonList[(int) DefaultLayout.Upgrade];
			_evolution = defaultLayoutButtonList[(int) DefaultLayout.Evolution];
			_sell = defaultLayoutButtonList[(int) DefaultLayout.Sell];
			_equip = defaultLayoutButtonList[(int) DefaultLayout.Equip];
			_unequip = defaultLayoutButtonList[(int) DefaultLayout.Unequip];
			_mixAndReinforce = defaultLayoutButtonList[(int) DefaultLayout.MixAndReinforce];
			_skillLevelUp = defaultLayoutButtonList[(int) DefaultLayout.SkillLevelUp];
			_lock = defaultLayoutButtonList[(int) DefaultLayout.Lock];
			// Child sprite 1 under the lock button is the icon whose sprite name ChangeLock swaps.
			_lockIcon = UI.GetUIChildList<UISprite>(_lock.gameObject)[1];

			_formationChange = defaultLayoutButtonList[(int)DefaultLayout.FormationChange];

			// Child 1 of the sell button holds the price label that RefreshLayout writes.
			_sellCost = _sell.transform.GetChild(1).GetComponent<UILabel>();

			EventDelegate.Add(_equip.onClick, SelectCreature);
			EventDelegate.Add(_unequip.onClick, UnEquipCreature);
			EventDelegate.Add(_formationChange.onClick, SelectCreature);

			// 강화중일때
			var upgradingLayoutButtonList = UI.GetUIChildList<UIButton>( (_upgradingLayout.gameObject));
			_upgrading = upgradingLayoutButtonList[(int) UpgradePart.Upgrading];

			EventDelegate.Add(_upgrading.onClick, OpenRequestUpgradePage);

			//도감에서 영웅 상세보기 화면 
			var creatureBookLayoutContents = UI.GetUIChildList<GameObject>(_creatureBookLayout.gameObject);
			
			_aboutCreature = creatureBookLayoutContents[1].GetComponent<UILabel>();
			_swithchingLevel = creatureBookLayoutContents[2].GetComponent<UIButton>();
			_swithchingLevelImg = creatureBookLayoutContents[3].GetComponent<UISprite>(); // on/off 이미지

			EventDelegate.Add(_swithchingLevel.onClick, ToggleCreatureLevel);

			// Creature Type
			_creatureType = GetPart<UILocalize>(CreaturePopup.Parts.CreatureType);

			// CreatureContentsView callback 함수에 필요.
			_creatureContentsView = (CreatureContentsView) ContentsViewBase.GetView(ViewNo.Creature);
		}

		/// <summary>
		/// Opens the request-upgrade view for the creature stored as requestedCreatureId in user
		/// storage, not for the creature shown in this popup, and then closes this popup.
		/// </summary>
		private void OpenRequestUpgradePage()
		{
			RequestUpgradeView upgradeViewList = (RequestUpgradeView) ContentsViewBase.GetView(ViewNo.RequestUpgradeView);
			upgradeViewList.OpenView();

			var creatureData = GSingleton<StorageUser>.instance.GetCreatureDataAsNo(GSingleton<StorageUser>.instance.requestedCreatureId);

			upgradeViewList.SetViewState(RequestUpgradeViewState.ReceivedList, creatureData);

			ClosePopup();
		}

		/// <summary>
		/// Registers the creature view as a temporary open view and puts it in deck-setting mode.
		/// It then hands over the creature id, as a selection if the creature is not in a formation
		/// or as a formation change if it is.
		/// </summary>
		void SelectCreature()
		{
			ContentsViewBase.openViewList.Add(ContentsViewBase.GetView(ViewNo.Creature));
			ContentsViewBase.isAddTempView = true;

			_creatureContentsView.SetDeckSettingMode(true, true);
			if (_isInFormation == false)
			{
				_creatureContentsView.SelectCreature(_creatureData.creatureId);
			}
			else
			{
				_creatureContentsView.SelectFormation(_creatureData.creatureId);
			}
			ClosePopup();
		}

		void UnEquipCreature()
		{
			Formation deck_formation = FormationDeck.current.GetCreatureFormationById(_creatureData.creatureId);
			_creatureContentsView.UnEquipCreature(deck_formation);
			// The popup stays open when the creature is the leader of the current deck. Every
			// other creature closes it.
			if (FormationDeck.IsDeckLeader(FormationDeck.current.index, _creatureData.creatureId) == false)
			{
				ClosePopup();
				return;
			}
		}

		void ToggleCreatureLevel()
		{
			SetMaxLevelData(!_isCheckMaxLevel); // _isCheckMaxLevel Boolean 토글.
			RefreshCreaturePopupData();
		}

		void SetMaxLevelData(bool isMaxLevel)
		{
			// At max level, the skill level goes to that skill's maximum when the creature has a
			// unit skill (id above 0), and otherwise to 1. Off resets both levels to 1. All of
			// these values are written directly into _creatureData.
			if (isMaxLevel)
			{
				_creatureData.level = TableCreature.GetMaxLevel(_creatureData.tableIndex);
				int unitSkill = TableCreature.GetUnitSkill(_creatureData.tableIndex);
				if (0 < unitSkill)
				{
					_creatureData.skillLevel = TableCreatureSkill.GetMaxSkillLevel(unitSkill);
				}
				else
				{
					_creatureData.skillLevel = 1;
				}
			}
			else
			{
				_creatureData.level = 1;
				_creatureData.skillLevel = 1;
			}
			_isCheckMaxLevel = isMaxLevel;

			// on/off 이미지 변경.
			_swithchingLevelImg.gameObject.SetActive(isMaxLevel);

			_creatureData.UpdateCreatureData();
		}

		public override void ClosePopup()
		{
			// Stops a scheduled tooltip close so that the callback does not fire after the popup
			// is hidden.
			CancelInvoke("CloseLockToolTip");

			// Sends the pending lock state without a response callback. Nothing here clears
			// _changeLock, so OpenPopup, which ends in RefreshLayout, resets it on the next open.
			if (_changeLock)
			{
				creatures.Request msg = new creatures.Request();
				msg.creature_id = _creatureData.creatureId;
				msg.creature_lock = _creatureData.isLock;
				SendGameServer(creatures.C2S_Command.SET_CREATURE_LOCK, msg, null, false);
			}

			gameObject.SetActive(false);
			_isCheckMaxLevel = false;

			// on/off 이미지 변경.
			_swithchingLevelImg.gameObject.SetActive(false);

			base.ClosePopup();
		}

		#endregion Override

		#region Open popup

		public void OpenPopup(CreatureData data)
		{
			OpenPopup(data, CreaturePopupStyle.Default);
		}

		/// <summary>
		/// A null creature is ignored before the base popup opens. The order matters: SetPopupStyle
		/// and RefreshLayout both read the _creatureData that SetCreatureInfomation stores.
		/// </summary>
		public void OpenPopup(CreatureData data, CreaturePopupStyle style)
		{
			if (data == null) return;

			base.OpenPopup(true);

			SetCreatureInfomation(data);
			SetPopupStyle(style);
			RefreshLayout();
		}
		#endregion

		#region Popup Layout
		public void SetPopupStyle(CreaturePopupStyle style)
		{
			if (style == CreaturePopupStyle.CreatureBookLayout)
			{
				// default layout off && creatureBook layout on
				_defaultLayout.gameObject.SetActive(false);
				_upgradingLayout.gameObject.SetActive(false);
				_creatureBookLayout.gameObject.SetActive(true);

				_aboutCreature.text = TableCreature.GetSimpleDescription(_creatureData.tableIndex);
			}
			else if (style == CreaturePopupStyle.UpgradingCreature)
			{
				_defaultLayout.gameObject.SetActive(false);
				_upgradingLayout.gameObject.SetActive(true);
				_creatureBookLayout.gameObject.SetActive(false);

			}
			else if (style == CreaturePopupStyle.Default)
			{
				// A creature counts as in formation when the current deck returns any position
				// other than Formation.None for its id.
				_isInFormation = FormationDeck.current.GetCreatureFormationById(_creatureData.creatureId) == Formation.None ? false : true;

				if (_isInFormation == true)
				{
					_equip.gameObject.SetActive(false);
					_unequip.gameObject.SetActive(true);
					_formationChange.gameObject.SetActive(true);
				}
				else
				{
					// The creature stored as requestedCreatureId gets no equip button.
					if (_creatureData.creatureId == GSingleton<StorageUser>.instance.requestedCreatureId)
					{
						_equip.gameObject.SetActive(false);
					}
					else
					{
						_equip.gameObject.SetActive(true);
					}
					_unequip.gameObject.SetActive(false);
					_formationChange.gameObject.SetActive(false);
				}

				_defaultLayout.gameObject.SetActive(true);
				_upgradingLayout.gameObject.SetActive(false);
				_creatureBookLayout.gameObject.SetActive(false);

				// The click list is cleared before a handler is added, so repeated opens do not
				// stack handlers.
				_mixAndReinforce.onClick.Clear();
				_mixAndReinforce.isEnabled = true;
				// 강화랑 합성 검사
				if (_creatureData.reinforceLevel < TableCreatureUpgrade.GetMaxUpgradeTier(TableCreature.GetRarity(_creatureData.tableIndex)))
				{
					_mixAndReinforce.GetComponentInChildren<UILocalize>().value = "Upgrade";
				}
				else
				{
					_mixAndReinforce.GetComponentInChildren<UILocalize>().value = "Mix";
					// 최대 합성 레어리티
					if (TableInitData.GetMaxMixableRarity(1) < TableCreature.GetRarity(_creatureData.tableIndex))
					{
						_mixAndReinforce.isEnabled = false;
					}
				}

				// 재료는 강화도 못함
				if (TableCreature.GetRace(_creatureData.tableIndex) == RaceType.Material)
				{
					_mixAndReinforce.isEnabled = false;
				}

				EventDelegate.Add(_mixAndReinforce.onClick, OpenMixAndReinforceView);

				// 스킬 레벨업
				_skillLevelUp.onClick.Clear();
				int unitSkill = TableCreature.GetUnitSkill(_creatureData.tableIndex);
				// The button is enabled only when a unit skill exists and the current skill level
				// is below that skill's maximum. The handler is attached only in that case.
				if (unitSkill > 0)
				{
					int maxSkillLevel = TableCreatureSkill.GetMaxSkillLevel(unitSkill);
					if (_creatureData.skillLevel >= maxSkillLevel)
					{
						_skillLevelUp.isEnabled = false;
					}
					else
					{
						_skillLevelUp.isEnabled = true;
						EventDelegate.Add(_skillLevelUp.onClick, OpenSkillLevelUpView);
					}
				}
				else
				{
					_skillLevelUp.isEnabled = false;
				}

				// Lock
				_lock.onClick.Clear();
				if (_creatureData.isLock == true)
				{
					_lockIcon.spriteName = "icon_lock";
				}
				else
				{
					_lockIcon.spriteName = "icon_unlock";
				}

				EventDelegate.Add(_lock.onClick, ChangeLock);
			}
		}
		#endregion

		/// <summary>
		/// Rebinds the buttons that depend on creature data, in every style, and redraws the stars
		/// and ability icons. It also treats the lock as synced.
		/// </summary>
		public void RefreshLayout()
		{
			CreatureData data = _creatureData;

			#region DefaultLayout

			// 진화
			_evolution.onClick.Clear();
			// A negative evolution entry means the creature cannot evolve, and the button is
			// disabled.
			bool isEvolution = TableCreature.GetEvolution(data.tableIndex) >= 0;
			if (isEvolution)
			{
				_evolution.isEnabled = true;
				EventDelegate.Add(_evolution.onClick, OpenEvolutuonView);
			}
			else
			{
				_evolution.isEnabled = false;
			}

			// 판매
			_sell.onClick.Clear();
			// A creature in any of the user's decks gets the caution popup instead of the sell
			// confirmation.
			if (FormationDeck.IsInMyDecks(data))
			{
				EventDelegate.Add(_sell.onClick, OpenSellError);
			}
			else
			{
				EventDelegate.Add(_sell.onClick, OpenSellPopup);
			}

			// 판매 가격 표시
			float sellCost = TableCreature.GetSellGoldWithLevel(data.tableIndex, data.level);
			// The price is truncated toward zero, so 123.9 is shown as 123.
			_sellCost.text = ((int) sellCost).ToString();

			// 등급 표시
			int rarity = TableCreature.GetRarity(data.tableIndex);
			// Only the star at index rarity-1 is shown. For rarity 3, child 2 is active and all
			// other children are hidden.
			for (int i = 0; i < _rarityStar.childCount; i++)
			{
				if (rarity == i + 1)
				{
					_rarityStar.GetChild(i).gameObject.SetActive(true);
				}
				else
				{
					_rarityStar.GetChild(i).gameObject.SetActive(false);
				}
			}

			List<int> abilityList = TableCreature.GetAbilityList(data.tableIndex);
			// All buttons are hidden and cleared first, then the first abilityList.Count are shown
			// again. The table must not list more abilities than there are buttons.
			for (int i = 0; i < _abillityListButton.Count; i++)
			{
				_abillityListButton[i].gameObject.SetActive(false);
				_abillityListButton[i].onClick.Clear();
			}

			for (int i = 0; i < abilityList.Count; i++)
			{
				String skillMarkName = TableCreatureSkill.GetDurationIconName(abilityList[i]);

				_abillityListButton[i].gameObject.SetActive(true);
				_abillityListButton[i].normalSprite = skillMarkName;

				// The tooltip method is bound by name on the global tooltip singleton, and its
				// first parameter is the skill description.
				EventDelegate onClick = new EventDelegate(MonoSingleton<GlobalTooltip>.instance, "TooltipOpen");
				String parameter = TableCreatureSkill.GetDescription(abilityList[i]);
				onClick.parameters[0].value = parameter;
				EventDelegate.Add(_abillityListButton[i].onClick, onClick);
			}

			#endregion DefaultLayout

			#region UpgradingLayout

			_upgrade.onClick.Clear();
			// The level-up button is disabled once the level reaches the table's max level.
			if (TableCreature.GetMaxLevel(_creatureData.tableIndex) <= _creatureData.level)
			{
				// 버튼 비활성화 처리
				_upgrade.isEnabled = false;
			}
			else
			{
				_upgrade.isEnabled = true;
				EventDelegate.Add(_upgrade.onClick, OpenUpgradeView);
			}

			#endregion

			#region CreatureBookHistory

			#endregion

			// Refreshing treats the current lock state as the synced state. Callers that refresh
			// while a toggle is still pending restore the flag afterwards.
			_changeLock = false;
			_lockToolTip.SetActive(false);
		}

		/// <summary>
		/// Shows the lock tooltip and schedules CloseLockToolTip to run after 2 seconds.
		/// </summary>
		void OpenLockToolTip()
		{
			CancelInvoke("OpenLockToolTip");
			_lockToolTip.SetActive(true);
			Invoke("CloseLockToolTip", 2.0f);
		}

		void CloseLockToolTip()
		{
			CancelInvoke("CloseLockToolTip");
			_lockToolTip.SetActive(false);
		}

		public void OpenSellError()
		{
			var systemSmallPopup = (SystemPopup)GetPopup(PopupUINo.SystemSmallPopup);
			systemSmallPopup.OpenPopup(isIndependent: false);
			systemSmallPopup.SetPopup("Title_Caution" , "Cont_CautionSell", false);
		}

		void SetCreatureInfomation(CreatureData data)
		{
			if (data == null) return;

			_creatureData = data;

			RefreshCreaturePopupData();
		}

		/// <summary>
		/// Fills the name, summary, illustration, experience bar and race label from _creatureData.
		/// ToggleCreatureLevel calls it again after changing the preview level.
		/// </summary>
		void RefreshCreaturePopupData()
		{
			int tableIndex = _creatureData.tableIndex;
			SetCreatureName(_creatureData.elemental, _creatureData.creatureName);

			_simpleInfo.SetSimpleInfo(_creatureData);
			_simpleInfo.EnableSkillInfo();

			// set image
			string atlasName = TableCreature.GetIllustAtlasName(_creatureData.tableIndex);
			string name = TableCreature.GetIllustName(_creatureData.tableIndex);
			Util.ChangeAtlasWithSprite(_illustImage, atlasName, name);

			double maxExp = TableCreature.GetExpFromExpTable(_creatureData.tableIndex, _creatureData.level);
			// A negative required-experience value is treated as max level: the bar is full and
			// the label reads "Max".
			if (maxExp < 0)
			{
				_expGage.fillAmount = 1;
				_expLabel.text = "Max";
			}
			else
			{
				float curLevelExp = _creatureData.curLevelExp;
				float max = (float) maxExp;

				// Example: 30 of 120 experience gives a fill of 0.25 and the label "30/120".
				float expGage = curLevelExp/max;
				_expGage.fillAmount = expGage;

				_expLabel.text = string.Format("{0}/{1}", _creatureData.curLevelExp, (float) maxExp);
			}

			_creatureType.value = TableCreature.GetRace(_creatureData.tableIndex).ToString();
		}

		void OpenUpgradeView()
		{
			// Closing first is harmless because ClosePopup leaves _creatureData in place for the
			// view that opens next.
			ClosePopup();
			UpgradeView upgradeView = (UpgradeView)ContentsViewBase.GetView(ViewNo.Upgrade);
			upgradeView.OpenViewByCreatureData(_creatureData);
		}

		void OpenEvolutuonView()
		{
			ClosePopup();
			EvolutionView evolutionView = (EvolutionView) ContentsViewBase.GetView(ViewNo.Evolution);
			evolutionView.OpenView();
			// 상위 탭 배너에 있는 재화에 대한 정보 갱신. 배너 하위에서 처리함.
			evolutionView.SetEvolutionView(_creatureData);

		}

		void OpenMixAndReinforceView()
		{
			// if reinforce
			if (_creatureData.reinforceLevel < TableCreatureUpgrade.GetMaxUpgradeTier(TableCreature.GetRarity(_creatureData.tableIndex)))
			{
				ClosePopup();
				MixAndReinforceView view = (MixAndReinforceView) ContentsViewBase.GetView(ViewNo.Reinforce);
				view.OpenViewByCreatureData(_creatureData, MixAndReinforceView.ViewType.Reinforce);
			}
			else
			{
				if (FormationDeck.IsInMyDecks(_creatureData.creatureId))
				{
					GlobalSystemPopup.OpenPopup();
					GlobalSystemPopup.SetPopup("Title_EquipedCreatureMix", "Cont_EquipedCreatureMix", isCancel:false);
					return;
				}

				if (TableCreature.GetMaxLevel(_creatureData.tableIndex) > _creatureData.level)
				{
					GlobalSystemPopup.OpenPopup();
					GlobalSystemPopup.SetPopup("Title_UnableMix", "Cont_UnableMix", isCancel:false);
					return;
				}
				ClosePopup();
				MixAndReinforceView view = (MixAndReinforceView)ContentsViewBase.GetView(ViewNo.Mix);
				view.OpenViewByCreatureData(_creatureData, MixAndReinforceView.ViewType.Mix);
			}
		}

		void OpenSkillLevelUpView()
		{
			int unitSkill = TableCreature.GetUnitSkill(_creatureData.tableIndex);
			// The cost is the table's per-level gold times the next skill level. With 100 gold and
			// skill level 2, leveling to 3 costs 100 × 3 = 300. DecideSkillLevelUp repeats the
			// same formula.
			int levelupCost = TableCreature.GetSkillLevelupCostGold(_creatureData.tableIndex) * (_creatureData.skillLevel + 1);
			string skillName = Util.StringFormat(new string[] { TableCreatureSkill.GetName(unitSkill), " Lv", _creatureData.skillLevel.ToString() });
			
			// The skill description is used as a format string, filled with the skill value at the
			// current level and, below, at the next level.
			string skillDescBefore = string.Format(TableCreatureSkill.GetDescription(unitSkill),
				TableCreatureSkill.GetSkillValue(unitSkill, _creatureData.skillLevel));

			string upSkillName = Util.StringFormat(new string[] { TableCreatureSkill.GetName(unitSkill), " Lv", (_creatureData.skillLevel + 1).ToString() });
			string skillDescUp = string.Format(TableCreatureSkill.GetDescription(unitSkill),
				TableCreatureSkill.GetSkillValue(unitSkill, _creatureData.skillLevel + 1));

			var skillLevelUpPopup = (SkillLevelUpPopup)GetPopup(PopupUINo.SkillLevelUpPopup);
			skillLevelUpPopup.OpenPopup();

            skillLevelUpPopup.SetPopup("Title_SkillLevelUp", levelupCost,skillName, skillDescBefore, upSkillName, skillDescUp);
			skillLevelUpPopup.SetConfirmationFunc(DecideSkillLevelUp);
		}

		void ChangeLock()
		{
			// Flips both the pending flag and the creature's lock. Nothing is sent here:
			// ClosePopup or ConfirmSell sends the final state.
			_changeLock = _changeLock ? false : true;
			_creatureData.isLock = _creatureData.isLock ? false : true;
			if (_creatureData.isLock == true)
			{
				_lockIcon.spriteName = "icon_lock";
			}
			else
			{
				_lockIcon.spriteName = "icon_unlock";
			}
			_simpleInfo.Refresh();

			_creatureContentsView.ResetFormationSelection();
		}

		void OpenChargeShop()
		{
			ClosePopup();

			ShopItemListViewer shopItemListViewer = ContentsViewBase.GetView<ShopItemListViewer>(ViewNo.ShopItemListViewer);
			shopItemListViewer.OpenView();
			shopItemListViewer.OpenSecondListViewer(ShopCategory.Charge);
		}

		void DecideSkillLevelUp()
		{
			int levelupCost = TableCreature.GetSkillLevelupCostGold(_creatureData.tableIndex) * (_creatureData.skillLevel + 1);

			// When gold is short, the confirmation leads to the charge shop and no request is
			// sent.
			if (levelupCost > GSingleton<StorageUser>.instance.gold)
			{
				GlobalSystemPopup.OpenPopup();
				GlobalSystemPopup.SetPopup("Title_SkillLevelUp", "Cont_NotEnoughGold", isCancel:true);
				GlobalSystemPopup.SetConfirmationFunc(OpenChargeShop);
				return;
			}

			creatures.Request msg = new creatures.Request();
			msg.creature_id = _creatureData.creatureId;
			SendGameServer(creatures.C2S_Command.SKILL_LEVEL_UP, msg, ResponseSkillLevelUp);
		}

		void ResponseSkillLevelUp(creatures.Response msg)
		{
			// The skill level is raised locally after the server accepts, and gold is taken from
			// the server's value.
			_creatureData.skillLevel++;
			_simpleInfo.EnableSkillInfo();

			GSingleton<StorageUser>.instance.gold = msg.server_gold;
			ContentsViewBase._topUserInfo.RefreshData(ItemType.Gold);

			GlobalSystemPopup.OpenPopup();
			GlobalSystemPopup.SetPopup("Title_SkillLevelUpSuccess","Cont_SkillLevelUpSuccess",false);

			if (TableCreatureSkill.GetMaxSkillLevel(TableCreature.GetUnitSkill(_creatureData.tableIndex)) <= _creatureData.skillLevel)
				_skillLevelUp.isEnabled = false;

			// RefreshLayout clears _changeLock, so the pending lock toggle is saved and restored
			// around it, keeping an unsent lock change for ClosePopup.
			bool changeLock = _changeLock;
			RefreshLayout();
			_changeLock = changeLock;
		}

		private void ConfirmSell()
		{
			// A locked creature is never sold. The message is shown instead and the flow stops.
			if (_creatureData.isLock)
			{
				InstancePopup.OpenAndSetPopup("LockCreature_Single", 1.0f);
				return;
			}
			// The creature is unlocked at this point, so a pending change sends the unlock first,
			// and the sale goes out from that request's callback.
			if (_changeLock) //if changeLock is true you have to request server.
			{
				creatures.Request message = new creatures.Request();
				message.creature_id = _creatureData.creatureId;
				message.creature_lock = _creatureData.isLock;
				SendGameServer(creatures.C2S_Command.SET_CREATURE_LOCK, message, SendConfirmSell);
				return;
			}
			SendConfirmSell(null); // pass null to message because changeLock is false.
		}

		void SendConfirmSell(creatures.Response msg)
		{
			// Cleared so that the ClosePopup run after the sale response does not send a lock
			// request for the sold creature.
			_changeLock = false; // reset changeLock variable.

			creatures.Request message = new creatures.Request();
			message.creature_id = _creatureData.creatureId;
			SendGameServer(creatures.C2S_Command.SELL_CREATURE, message, ResponseSellCreature);
		}

		void OpenSellPopup()
		{
			var portraitPopup = (PortraitPopup) GetPopup(PopupUINo.PortraitSmallPopup);

			float sellCost = TableCreature.GetSellGoldWithLevel(_creatureData.tableIndex, _creatureData.level);
			portraitPopup.OpenPopup();
			portraitPopup.SetPopupLabel("Title_SellCreature", "Cont_SellCreature", string.Empty, true);
			portraitPopup.SetCostValue((int) sellCost, ItemType.Gold);
			// The portrait comes from the user's own creature with this id, and ConfirmSell runs
			// when the user confirms.
			portraitPopup.SetPortraitFromMyCreature(_creatureData.creatureId, 0);

			portraitPopup.SetConfirmationFunc(ConfirmSell);
            portraitPopup.RefreshPortrait(portraitCount: 1);
		}

		void ResponseSellCreature(creatures.Response msg)
		{
			// Two analytics events are recorded, one with the rarity and one with the table index.
			if (_creatureData != null)
			{
				int rarity = TableCreature.GetRarity(_creatureData.tableIndex);
				IGAWorks.AdBrix_RetentionCombine("Grade_Del_" , rarity.ToString());
				IGAWorks.AdBrix_RetentionCombine("Creature_Del_" , _creatureData.tableIndex.ToString());
			}

			// The sold creature is removed from both the sort list and the inventory, and the list
			// is sorted again with the user's last sort type.
			CreatureData data = GSingleton<StorageUser>.instance.GetCreatureDataAsNo(_creatureData.creatureId);

			GSingleton<StorageUser>.instance.gold = msg.server_gold;
			GSingleton<StorageUser>.instance.creatureSort.Remove(
				GSingleton<StorageUser>.instance.GetCreatureDataAsNo(data.creatureId));
			GSingleton<StorageUser>.instance.invenCreatures.Remove(data.creatureId);
			GSingleton<StorageUser>.instance.creatureSort.Sort(new SortCreatures(GSingleton<StorageUser>.instance.lastSortType, true));
			
			ContentsViewBase._topUserInfo.RefreshData();

			// The current content view is reopened so that it reflects the removal, and then this
			// popup closes.
			ContentsViewBase.currentView.OpenView();
			ClosePopup();
		}

		void SetCreatureName(ElementalType elType, string name)
		{
			_nameLabel.text = name;
			_nameLabel.AssumeNaturalSize();
			_elemental.spriteName = UIFindFileName.GetElementalIconFileName(elType);

			//등급 이미지에 딸린 이름 앨리먼트 이미지의 위치를 이름의 폭만큼 이동시킨다.
			Vector3 position = _elemental.transform.localPosition;
			// The element icon is placed left of center by half the combined widths plus 5. A
			// 100-wide name and a 30-wide icon give x = 130 × -0.5 - 5 = -70.
			position.x = (_nameLabel.width + _elemental.width) * -0.5f - 5; //5는 보기 좋은 간격을 위해 추가함.
			_elemental.transform.localPosition = position;
		}

		// for tutorial
		public UIButton GetEquipButton()
		{
			return _equip;
		}
		/// <summary>
		/// Matches lowercase substrings in the order written, so "unequip" returns the equip button
		/// and "skilllevelup" matches "levelup" and returns the upgrade button. Names that match
		/// nothing return null.
		/// </summary>
		public UIButton GetPopupButton(string buttonName)
		{
			buttonName = buttonName.ToLower();		// 소문자 변환
			if (buttonName.Contains(DefaultLayout.Equip.ToString().ToLower()))
			{
				return _equip;
			}
			if (buttonName.Contains(DefaultLayout.FormationChange.ToString().ToLower()))
			{
				return _formationChange;
			}
			else if (buttonName.Contains("levelup"))
			{
				return _upgrade;
			}
			else if (buttonName.Contains("evolution"))
			{
				return _evolution;
			}
			else if (buttonName.Contains("closebutton"))
			{
				return _cancelButton;
			}
			else if (buttonName.Contains("mixandreinforce"))
			{
				return _mixAndReinforce;
			}
			else if (buttonName.Contains("skillplus"))
			{
				return _skillLevelUp;
			}
			return null;
		}
	}
}
