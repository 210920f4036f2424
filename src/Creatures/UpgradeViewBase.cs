/*
 * Holds the target creature, its info panel and the creature inventory shared by feeding-style
 * upgrade screens. OnInitialize binds the info panel children by InfoParts index and the exp
 * gauges by Parts. OpenView attaches the inventory, and OpenViewByCreatureData then shows the
 * target, hides ineligible creatures and refreshes. SelectFeeder toggles feeders within
 * _maxFeedingCount and calls the virtual UpdateUpgradeInfo, which uses CalculateGainExp to
 * forecast exp, level and stats. Subclasses read _creatureData, the inventory's
 * selectedCreatureIds and _isRequestView.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// Upgrade view base.
	/// </summary>
	public class UpgradeViewBase : ContentsViewBase
	{
		#region UI Parts

		/// <summary>
		/// These values are used as indexes, starting at 0, into the child lists under
		/// SimpleInfoPosition, so their order must match the order of those children.
		/// </summary>
		protected enum InfoParts
		{
			Background, 
			PortraitPos,
			AnimationPortraitPos,
			LevelValueLabel,
			CostValueLabel,
			HpValueLabel,
			AttackValueLabel,
			DefenceValueLabel
		}

		protected enum Parts
		{
			InventoryPos   = 1 ,
			SimpleInfoPosition,
			ExpCurGage,
			ExpPreGage,
			ExpLabel,
		}

		#endregion

		/// <summary>
		/// Null until SetLevelUpInfo receives data, and again after ResetSimpleInfo;
		/// UpdateUpgradeInfo checks for null before using it.
		/// </summary>
		protected CreatureData _creatureData;
		
		protected IconPortrait _portrait;
		protected Transform _animationPortraitParent;
		protected AnimationPortrait _animationCreature;
		
		protected UILabel _levelValueLabel;
		protected UILabel _costValueLabel;
		protected UILabel _hpValueLabel;
		protected UILabel _attackValueLabel;
		protected UILabel _defenseValueLabel;
		
		protected CreatureInventory _inventory;

        protected UISprite _expCurGage;
        protected UISprite _expPreGage;
        protected UILabel _expLabel;

        protected int _maxFeedingCount;    //!< 플레이어가 등록할 수 있는 재료 크리쳐의 수


        /// <summary>
        /// When true, CalculateGainExp multiplies every feeder's exp by 1.1 instead of 1.0; both
        /// OpenView paths shown set it back to false.
        /// </summary>
        protected bool _isRequestView = false;

        /// <summary>
        /// Raises the initialize event.
        /// </summary>
        public override void OnInitialize()
		{
			Transform rootParent = GetPart<Transform>(Parts.SimpleInfoPosition);
			// The child list is fetched again for every lookup and indexed by the InfoParts value,
			// so each label depends on its position among siblings of the same component type.
			Transform portraitParent = UI.GetUIChildList<Transform>(rootParent.gameObject)[(int)InfoParts.PortraitPos];
			// The portrait prefab is created once, under PortraitPos, and stays hidden until
			// SetLevelUpInfo has a creature to show.
			_portrait = ResourceLoader.CreatePrefab("UI/", "Portrait", portraitParent).GetComponent<IconPortrait>();
			_portrait.gameObject.SetActive(false);
			
			_animationPortraitParent = UI.GetUIChildList<Transform>(rootParent.gameObject)[(int)InfoParts.AnimationPortraitPos];
			
			_levelValueLabel = UI.GetUIChildList<UILabel>(rootParent.gameObject)[(int)InfoParts.LevelValueLabel];
			_costValueLabel = UI.GetUIChildList<UILabel>(rootParent.gameObject)[(int)InfoParts.CostValueLabel];
			_hpValueLabel = UI.GetUIChildList<UILabel>(rootParent.gameObject)[(int)InfoParts.HpValueLabel];
			_attackValueLabel = UI.GetUIChildList<UILabel>(rootParent.gameObject)[(int)InfoParts.AttackValueLabel];
			_defenseValueLabel = UI.GetUIChildList<UILabel>(rootParent.gameObject)[(int)InfoParts.DefenceValueLabel];

            _expCurGage = GetPart<UISprite>(Parts.ExpCurGage);
            _expPreGage = GetPart<UISprite>(Parts.ExpPreGage);
            _expLabel = GetPart<UILabel>(Parts.ExpLabel);
		}

		/// <summary>
		/// Sets the level up info.
		/// </summary>
		/// <param name="data">Data.</param>
		protected void SetLevelUpInfo(CreatureData data)
		{
			// A null argument leaves the previous target and panel untouched.
			if(null == data)
				return;

			_creatureData = data;

			_portrait.SetPortrait(_creatureData);
			_portrait.gameObject.SetActive(true);

            int level = _creatureData.level;
			int maxLevel = TableCreature.GetMaxLevel(_creatureData.tableIndex);
			// Level is shown against the table maximum, for example "12/50".
			_levelValueLabel.text = Util.StringFormat(level.ToString(), "/", maxLevel.ToString());
			_costValueLabel.text = TableCreature.GetCost(_creatureData.tableIndex).ToString();
			_hpValueLabel.text = TableCreature.GetCreatureHP(_creatureData.tableIndex, _creatureData.level ).ToString();
			_attackValueLabel.text = ((int)TableCreature.GetCreatureAttack(_creatureData.tableIndex, _creatureData.level)).ToString();
			_defenseValueLabel.text = ((int)TableCreature.GetCreatureDef(_creatureData.tableIndex, _creatureData.level)).ToString();

			// For reinforced creatures, each stat gets a colour-tagged bonus of the per-reinforce
			// table value times reinforceLevel; an hp bonus of 20 at reinforce 3 appends "(+60)".
			if (0 < _creatureData.reinforceLevel)
			{
				_hpValueLabel.text = Util.StringFormat(_hpValueLabel.text, "[b4fe90](+", ((int)TableCreature.GetUpgradeHp(_creatureData.tableIndex)*_creatureData.reinforceLevel).ToString(), ")");
				_attackValueLabel.text = Util.StringFormat(_attackValueLabel.text, "[b4fe90](+", ((int)TableCreature.GetUpgradeAtk(_creatureData.tableIndex)*_creatureData.reinforceLevel).ToString(), ")");
				_defenseValueLabel.text = Util.StringFormat(_defenseValueLabel.text, "[b4fe90](+", ((int)TableCreature.GetUpgradeDef(_creatureData.tableIndex)*_creatureData.reinforceLevel).ToString(), ")");
			}
			
			// The animated portrait is created lazily on first use and reused afterwards.
			if(null == _animationCreature) {
				_animationCreature = ResourceLoader.CreatePrefab("UI/", "AnimationPortrait", _animationPortraitParent).GetComponent<AnimationPortrait>();
			}
			_animationCreature.SetPortrait(_creatureData);
		}

		/// <summary>
		/// Resets the simple info.
		/// </summary>
		public void ResetSimpleInfo()
		{
			_creatureData = null;
			// After this reset, UpdateUpgradeInfo sees a null target and shows "0/0".
			_levelValueLabel.text = null;
			_costValueLabel.text = null;
			_hpValueLabel.text = null;
			_attackValueLabel.text = null;
			_defenseValueLabel.text = null;
			
			_portrait.ResetSlot();
			_portrait.gameObject.SetActive(false);
			
			if(null != _animationCreature)
			{
				_animationCreature.SetPortrait(null);
			}
		}

        /// <summary>
        /// Opens the view by creature data.
        /// </summary>
        /// <param name="data">Data.</param>
        public virtual void OpenViewByCreatureData(CreatureData data)
        {
            // OpenView must come first because it creates _inventory, which the lines below use;
            // being virtual, it also runs the subclass's setup.
            OpenView();
			
			SetLevelUpInfo(data);

            _isRequestView = false;
			// SetLevelUpInfo returns early on null, but this line dereferences data, so callers
			// must pass a creature. The target's id and the Upgrade and Equipped hide types decide
			// which creatures the inventory hides.
			List<int> hideList = _inventory.GetHideCreatureIds( data.creatureId, InvenHideType.Upgrade, InvenHideType.Equipped);
            _inventory.SetInvenType(true, hideList.ToArray());
            
            _inventory.RefreshAllDeckWithCheckState();
			_inventory.ResetPosition();
			
            // The call is virtual, so subclasses add their own figures, such as cost, to the
            // forecast.
            UpdateUpgradeInfo();
        }

		/// <summary>
		/// Opens the view.
		/// </summary>
		public override void OpenView()
		{
			base.OpenView();
			
			_inventory = (CreatureInventory)AddAttachUI(AttachUINo.CreatureInventory, GetPart<Transform>(Parts.InventoryPos));
		}
		
		/// <summary>
		/// Closes the view.
		/// </summary>
		public override void CloseView()
		{
			base.CloseView();
		}

		/// <summary>
		/// Selects the feeder.
		/// </summary>
		protected void SelectFeeder()
		{
			// Taps with no current portrait, or on a portrait whose state is Equipped or later, are
			// ignored.
			if (null == PortraitBase.current)
                return;

            if (PortraitBase.current.state >= PortraitState.Equipped)
                return;
			
			// 선택된 몬스터인지 체크
			if (_inventory.selectedCreatureIds.Contains(PortraitBase.current.creatureId))
			{
				// Tapping an already selected feeder deselects it; removal is never blocked by the
				// limit.
				_inventory.selectedCreatureIds.Remove(PortraitBase.current.creatureId);
				PortraitBase.current.SelectSlot(false);
			}
			else
			{
                // The limit applies only when adding, and a refused tap returns without refreshing
                // the forecast.
                if (_inventory.selectedCreatureIds.Count >= _maxFeedingCount)
                {
                    return;
                }

				_inventory.selectedCreatureIds.Add(PortraitBase.current.creatureId);
				PortraitBase.current.SelectSlot(true);
			}
			
			UpdateUpgradeInfo();
		}

		/// <summary>
		/// Calculates the gain exp.
		/// </summary>
		/// <returns>The gain exp.</returns>
		protected int CalculateGainExp()
		{
			// Each feeder gives base × (1 + 0.1 × (level − 1)), multiplied by the request bonus
			// plus 0.2 for a matching element. Base 100 at level 5 with the same element outside
			// request view gives 140 × 1.2 = 168. The sum is truncated once at the end.
			float totalGainExp = 0;

			ElementalType targetElement = _creatureData.elemental;
			
			float compoundBonus = _isRequestView ? 1.1f : 1.0f;
			for (int i = 0; i < _inventory.selectedCreatureIds.Count; i++)
			{
				int creatureId = _inventory.selectedCreatureIds[i];
				CreatureData feedData = StorageUser.instance.GetCreatureDataAsNo(creatureId);

				float elementBonus = ((feedData.elemental == targetElement) ? 0.2f : 0.0f);
				float exp = TableCreature.GetBasicExp(feedData.tableIndex);
				float exp2 = feedData.level;
				float calcExp = exp + (exp2 - 1) * 0.1f * exp;
				totalGainExp += calcExp * (compoundBonus + elementBonus);
			}
			return (int)totalGainExp;
		}


		/// <summary>
		/// Updates the upgrade info.
		/// </summary>
		/// <returns>The upgrade info.</returns>
		protected virtual int UpdateUpgradeInfo()
		{
			// With no target, only the exp label is set to "0/0" and the gauges are left as they
			// were.
			if (null == _creatureData)
			{
				_expLabel.text = string.Format("{0}/{1}", 0, 0);
				return 0;
			}
			int totalGainExp = CalculateGainExp();

			// A negative next-level requirement is treated as max level, which shows "Max" with
			// both gauges full.
			float nextLevelExp = TableCreature.GetExpFromExpTable(_creatureData.tableIndex, _creatureData.level);
			float expUpgrated = _creatureData.curLevelExp;
			float totalGage = expUpgrated + totalGainExp;
			
			if (nextLevelExp< 0)
			{
				_expLabel.text = "Max";
				
				_expCurGage.fillAmount = 1;
				_expPreGage.fillAmount = 1;
			}
			else
			{
				// The current gauge shows exp already held, and the preview gauge adds the
				// forecast gain. With 30 held, 50 to gain and 100 needed, the gauges read 0.3 and
				// 0.8 and the label reads "80/100".
				_expCurGage.fillAmount = (expUpgrated/ nextLevelExp);
				_expPreGage.fillAmount = (totalGage) / nextLevelExp;
				_expLabel.text = string.Format("{0}/{1}", totalGage, nextLevelExp);	
			}

			// Level
			int postLevel = _creatureData.level;
			// postLevel starts at the current level and is passed by reference, so after this call
			// it holds the forecast level.
			_creatureData.PostCalculateUpgrade(ref postLevel, _creatureData.curLevelExp, totalGainExp);
			
			// Stats are base plus forecast level times the per-level increase, and the increase
			// product is truncated to int separately.
			int hp = (int)TableCreature.GetBaseHp(_creatureData.tableIndex) + (int)(postLevel * TableCreature.GetIncreaseHp(_creatureData.tableIndex));
			int atk = (int)TableCreature.GetBaseAtk(_creatureData.tableIndex) + (int)(postLevel * TableCreature.GetIncreaseAtk(_creatureData.tableIndex));
			int def = (int)TableCreature.GetBaseDef(_creatureData.tableIndex) + (int)(postLevel * TableCreature.GetIncreaseDef(_creatureData.tableIndex));
			int maxLevel = TableCreature.GetMaxLevel(_creatureData.tableIndex);

			// If the forecast level differs from the current one, the level label turns red and
			// each stat gets a colour-tag prefix; otherwise the prefixes are empty.
			if (postLevel != _creatureData.level)
			{
				_levelValueLabel.color = Color.red;
				
				_hpValueLabel.text = "[72952f]";
				_attackValueLabel.text = "[72952f]";
				_defenseValueLabel.text = "[72952f]";
			}
			else
			{
				_levelValueLabel.color = Color.white;
				
				_hpValueLabel.text = string.Empty;
				_attackValueLabel.text = string.Empty;
				_defenseValueLabel.text = string.Empty;
			}
			
			_levelValueLabel.text = Util.StringFormat(postLevel.ToString(), "/", maxLevel.ToString());
			// Each stat label is rebuilt as prefix plus value, discarding whatever SetLevelUpInfo
			// wrote earlier.
			_hpValueLabel.text = Util.StringFormat(_hpValueLabel.text, hp.ToString());
			_attackValueLabel.text = Util.StringFormat(_attackValueLabel.text, atk.ToString());
			_defenseValueLabel.text = Util.StringFormat(_defenseValueLabel.text, def.ToString());

			if (0 < _creatureData.reinforceLevel)
			{
				_hpValueLabel.text = Util.StringFormat(_hpValueLabel.text, "[b4fe90](+", ((int)TableCreature.GetUpgradeHp(_creatureData.tableIndex)*_creatureData.reinforceLevel).ToString(), ")");
				_attackValueLabel.text = Util.StringFormat(_attackValueLabel.text, "[b4fe90](+", ((int)TableCreature.GetUpgradeAtk(_creatureData.tableIndex)*_creatureData.reinforceLevel).ToString(), ")");
				_defenseValueLabel.text = Util.StringFormat(_defenseValueLabel.text, "[b4fe90](+", ((int)TableCreature.GetUpgradeDef(_creatureData.tableIndex)*_creatureData.reinforceLevel).ToString(), ")");
			}
			
			_forecastLevel = postLevel;
			return totalGainExp;
		}

        private int _forecastLevel;
	}
}
