/*
 * Shows one creature's summary card: a small portrait, cost, current over max level, HP, attack
 * and defense with any reinforcement bonus, an animated portrait, and a panel of leader and active
 * skill text. OnInitialize looks up every widget once. OnSetSimpleInfo clears them all through
 * ResetSimpleInfo and then fills them from the creature's table entries, keeping the data so
 * Refresh can run it again. EnableSkillInfo fills and reveals the skill panel and reads
 * _creatureData directly, so data must be set before it is called.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Creatures
{
	public class CreatureSimpleInfo : SimpleInfoBase
	{
		/// <summary>
		/// Values start at 1 and are passed to GetPart to fetch each widget; DefenseValue fetches
		/// the defense label.
		/// </summary>
		public enum Parts
		{
			Portrait = 1,
			CostValueLabel,
			LevelValueLabel,
			SkillLevelValueLabel,
			HpValueLabel,
			AttackValueLabel,
			AnimationPortraitParent,
			DefenseValue,
			SkillInfoParent,
		}

		/// <summary>
		/// Keys into the skill panel's child lookups: LeaderSkillIcon (6) indexes the UISprite
		/// children, and all other values index the UILabel children.
		/// </summary>
		public enum ChildParts
		{
			LeaderSkillDesc = 1,
			ActiveSkillDesc,
			ActiveSkillTurn,
			LeaderSkillTitle,
			ActiveSkillTitle,
			LeaderSkillIcon,
		}

		private IconPortrait _portrait;

		private UILabel _costValueLabel;
		private UILabel _levelValueLabel;
		private UILabel _skillLevelValueLabel;
		private UILabel _hpValueLabel;
		private UILabel _attackValueLabel;
		private UILabel _defenseValueLabel;

		private Transform _animationPortraitParent;
		private AnimationPortrait _animationCreature;

		private GameObject _skillInfoParent;
		private UILabel _skillTurnCount;
		private UILabel _leaderSkillTitle;
		private UILabel _activeSkillTitle;
		private UILabel _leaderSkillDesc;
		private UILabel _activeSkillDesc;
		private UISprite _leaderSkillIcon;

		private CreatureData _creatureData;
		public UILabel levelValueLabel { get { return _levelValueLabel; } }
		public CreatureData creatureData { get { return _creatureData; } }

		protected override void OnInitialize()
		{
			Transform portraitPos = GetPart<Transform>(Parts.Portrait);
			// The small portrait prefab is created here only, under the Portrait part, and later
			// data changes reuse it.
			_portrait = ResourceLoader.CreatePrefab("UI/", "Portrait", portraitPos).GetComponent<IconPortrait>();

			_costValueLabel = GetPart<UILabel>(Parts.CostValueLabel);
			_levelValueLabel = GetPart<UILabel>(Parts.LevelValueLabel);
			_skillLevelValueLabel = GetPart<UILabel>(Parts.SkillLevelValueLabel);
			_hpValueLabel = GetPart<UILabel>(Parts.HpValueLabel);
			_attackValueLabel = GetPart<UILabel>(Parts.AttackValueLabel);
			_defenseValueLabel = GetPart<UILabel>(Parts.DefenseValue);

			_animationPortraitParent = GetPart<Transform>(Parts.AnimationPortraitParent);

			_skillInfoParent = GetPart<GameObject>(Parts.SkillInfoParent);
			// One label lookup serves five fields, and each indexer throws KeyNotFoundException if
			// the panel has no child with that number.
			Dictionary<int, UILabel> children = UI.GetUIChildList<UILabel>(_skillInfoParent);
			_leaderSkillTitle = children[(int)ChildParts.LeaderSkillTitle];
			_activeSkillTitle = children[(int)ChildParts.ActiveSkillTitle];
			_leaderSkillDesc = children[(int)ChildParts.LeaderSkillDesc];
			_activeSkillDesc = children[(int)ChildParts.ActiveSkillDesc];
			_skillTurnCount = children[(int)ChildParts.ActiveSkillTurn];
			_leaderSkillIcon = UI.GetUIChildList<UISprite>(_skillInfoParent.gameObject)[(int)ChildParts.LeaderSkillIcon];
			// The skill panel stays hidden until EnableSkillInfo is called.
			_skillInfoParent.gameObject.SetActive(false);
			// Moves this card and all its descendants, including the portrait just created, onto
			// the parent's layer, so the card needs a parent transform at this point.
			Util.ChangeLayersRecursively(transform, transform.parent.gameObject.layer);
		}

		public void Refresh()
		{
			// Feeds the stored data back through SetSimpleInfo so every label is rebuilt from it.
			SetSimpleInfo(_creatureData);
		}

		protected override void OnSetSimpleInfo(DataStructBase data)
		{
			// The reset runs before the cast, so null data leaves an empty card with _creatureData
			// set to null.
			ResetSimpleInfo();
			_creatureData = (CreatureData)data;
			if (_creatureData == null) {
				return;
			}

			// With the portrait in the Empty state nothing else is filled, and the labels stay
			// empty from the reset.
			if (_portrait.state == PortraitState.Empty) {
				return;
			}

			_portrait.SetPortrait(_creatureData);
			_costValueLabel.text = TableCreature.GetCost(_creatureData.tableIndex).ToString();

			int currentLevel = _creatureData.level;
			int maxLevel = TableCreature.GetMaxLevel(_creatureData.tableIndex);
			SetLevelLabel(currentLevel, maxLevel);

			_hpValueLabel.text = TableCreature.GetCreatureHP(_creatureData.tableIndex, _creatureData.level, 0).ToString();
			_attackValueLabel.text = ((int)TableCreature.GetCreatureAttack(_creatureData.tableIndex, _creatureData.level, 0)).ToString();
			_defenseValueLabel.text = ((int)TableCreature.GetCreatureDef(_creatureData.tableIndex, _creatureData.level, 0)).ToString();

			// Reinforcement appends a marked-up bonus after the base text, computed as the upgrade
			// value truncated to int times reinforceLevel; for example, an HP upgrade of 20 at
			// reinforceLevel 3 passes 60 as the bonus.
			if (0 < _creatureData.reinforceLevel) {
				_hpValueLabel.text = Util.StringFormat(_hpValueLabel.text, "[b4fe90](+", ((int)TableCreature.GetUpgradeHp(_creatureData.tableIndex) * _creatureData.reinforceLevel).ToString(), ")");
				_attackValueLabel.text = Util.StringFormat(_attackValueLabel.text, "[b4fe90](+", ((int)TableCreature.GetUpgradeAtk(_creatureData.tableIndex) * _creatureData.reinforceLevel).ToString(), ")");
				_defenseValueLabel.text = Util.StringFormat(_defenseValueLabel.text, "[b4fe90](+", ((int)TableCreature.GetUpgradeDef(_creatureData.tableIndex) * _creatureData.reinforceLevel).ToString(), ")");			
			}

			// The animated portrait is created on first use and reused afterwards; ResetSimpleInfo
			// only clears its content.
			if (null == _animationCreature) {
				_animationCreature = ResourceLoader.CreatePrefab("UI/", "AnimationPortrait", _animationPortraitParent).GetComponent<AnimationPortrait>();
			}
			_animationCreature.SetPortrait(_creatureData);
		}

		public void EnableSkillInfo()
		{
			// A skill number of 0 or less counts as no skill and shows the localized none texts
			// instead.
			int leaderSkillNo = TableCreature.GetLeaderSkill(_creatureData.tableIndex);
			int unitSkillNo = TableCreature.GetUnitSkill(_creatureData.tableIndex);

			if (0 < leaderSkillNo) {
				_leaderSkillTitle.text = Util.StringFormat(Localization.Get("LSkill"), " [ffffff]", TableCreatureSkill.GetName(leaderSkillNo));
				_leaderSkillDesc.text = TableCreatureSkill.GetDescription(leaderSkillNo);
				_leaderSkillIcon.spriteName = TableCreatureSkill.GetDurationIconName(leaderSkillNo);
				_leaderSkillIcon.gameObject.SetActive(true);
			}
			else {
				_leaderSkillTitle.text = Localization.Get("LSkillNameNone");
				_leaderSkillDesc.text = Localization.Get("LSkillContentNone");
				_leaderSkillIcon.gameObject.SetActive(false);
			}

			if (0 < unitSkillNo) {
				_activeSkillTitle.text = Util.StringFormat(Localization.Get("ASkill"), " [ffffff]", TableCreatureSkill.GetName(unitSkillNo), " Lv", _creatureData.skillLevel.ToString());
				// When the skill has a positive value at this skill level, the description is used
				// as a format string with that value in its {0} slot; otherwise the description is
				// shown unchanged.
				if (0.0f < TableCreatureSkill.GetSkillValue(unitSkillNo, _creatureData.skillLevel)) {
					_activeSkillDesc.text = string.Format(TableCreatureSkill.GetDescription(unitSkillNo), TableCreatureSkill.GetSkillValue(unitSkillNo, _creatureData.skillLevel));
				}
				else {
					_activeSkillDesc.text = TableCreatureSkill.GetDescription(unitSkillNo);
				}

				// The turn label shows the skill's max energy.
				int maxEnergy = TableCreatureSkill.GetMaxEnergy(unitSkillNo);
				_skillTurnCount.text = maxEnergy.ToString();
			}
			else {
				_activeSkillTitle.text = Localization.Get("ASkillNameNone");
				_activeSkillDesc.text = Localization.Get("LSkillContentNone");
				_skillTurnCount.text = "0";
			}

			_skillInfoParent.SetActive(true);
		}

		public void SetLevelLabel(int currentLevel, int maxLevel)
		{
			// Builds current/max; for example, 5 and 30 give "5/30".
			StringBuilder sb = new StringBuilder();
			sb.Append(currentLevel);
			sb.Append("/");
			sb.Append(maxLevel);

			_levelValueLabel.text = sb.ToString();
		}

		public void ResetSimpleInfo()
		{
			// Only the stat labels and the portraits are cleared; the skill panel texts and its
			// visibility are left as they were.
			_creatureData = null;

			_levelValueLabel.text = null;
			_costValueLabel.text = null;
			_skillLevelValueLabel.text = null;
			_hpValueLabel.text = null;
			_attackValueLabel.text = null;
			_defenseValueLabel.text = null;

			_portrait.ResetSlot();
			if (null != _animationCreature) {
				_animationCreature.SetPortrait(null);
			}
		}
	}
}
