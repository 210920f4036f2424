/*
 * Drives the creature level-up screen, where the player feeds other creatures into a target
 * creature, and adds gold cost and confirmation on top of UpgradeViewBase. OnInitialize binds the
 * labels and confirm button and reads the feeder limit, and OpenView routes inventory portrait
 * taps to SelectFeeder. Each selection change refreshes UpdateUpgradeInfo, which adds cost and
 * count to the base's exp forecast. The confirm button runs OpenUpgradePopup, which checks the
 * selection and the player's gold before reaching DecideUpgrade. DecideUpgrade sends the request,
 * and ResponseUpgradeCreature writes the server result into storage, removes the consumed feeders
 * and redraws the screen.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// Upgrade view.
	/// </summary>
	public class UpgradeView : UpgradeViewBase
	{
        #region UI Parts

		/// <summary>
		/// These values are passed to GetPart, and the first is set to 11, so the rest follow as
		/// 12, 13 and 14; inserting or reordering members changes which child each field is bound
		/// to.
		/// </summary>
		private enum ChildParts
		{	
			ExpectExp   = 11 ,
			NeedGold            , 	
			CreatureCount       ,
			DoneButton          ,
		}


		#endregion

		/// <summary>
		/// The need gold.
		/// </summary>
        private UILabel _needGold;			
		
		/// <summary>
		/// The expect exp.
		/// </summary>
        private UILabel _expectExp;			
		
		/// <summary>
		/// The creature count.
		/// </summary>
        private UILabel _creatureCount;		
		
		/// <summary>
		/// The confirm upgrade.
		/// </summary>
        private UIButton _confirmUpgrade;	
			
		/// <summary>
		/// The tutorial flag.
		/// </summary>
		private int tutorialFlag;			//!< 等級上げチュートリアルの進行度
				
		private void OpenDungeonDescription()
		{	
		}

        /// <summary>
        /// Raises the initialize event.
        /// </summary>
        public override void OnInitialize()
        {
            // The base must run first because it binds the portrait, stat labels and exp gauges
            // that UpdateUpgradeInfo writes to.
            base.OnInitialize();	
            
            _needGold = GetPart<UILabel>( ChildParts.NeedGold);
            _expectExp = GetPart<UILabel>( ChildParts.ExpectExp);
            _creatureCount = GetPart<UILabel>( ChildParts.CreatureCount);
            _confirmUpgrade = GetPart<UIButton>( ChildParts.DoneButton);

            EventDelegate.Add(_confirmUpgrade.onClick, OpenUpgradePopup);

            // SelectFeeder compares against this value, so once the selection count reaches it,
            // further feeders can only be removed, not added.
            _maxFeedingCount = TableInitData.GetUpgradeCreatureMaxCount(1);
        }

		/// <summary>
		/// Opens the view.
		/// </summary>
		public override void OpenView()
        {
            base.OpenView();

			// With this false, CalculateGainExp applies the 1.0 multiplier rather than 1.1.
			_isRequestView = false;
			// _inventory is only assigned inside base.OpenView, so this call has to come after it.
			_inventory.SetPortraitFunc( SelectFeeder);
		}

		/// <summary>
		/// Closes the view.
		/// </summary>
		public override void CloseView()
		{
			base.CloseView();
		}

		/// <summary>
		/// Totals the level up.
		/// </summary>
		/// <returns>The level up.</returns>
		/// <param name="list">List.</param>
		private int TotalLevelUp(List<int> list)
		{
			// Sums the table level-up gold cost of each listed feeder, not of the target; an empty
			// list gives 0, and two feeders costing 100 and 250 give 350.
			int totalGold = 0;
			for (int i = 0; i < list.Count; i++)
			{
				CreatureData data = StorageUser.instance.GetCreatureDataAsNo(list[i]);
				totalGold += TableCreature.GetLevelUpCostGold(data.tableIndex);
			}
			return totalGold;
		}
        
		/// <summary>
		/// Updates the upgrade info.
		/// </summary>
		/// <returns>The upgrade info.</returns>
        protected override int UpdateUpgradeInfo()
        {        	
            int expect = base.UpdateUpgradeInfo();

			int totalGold = TotalLevelUp(_inventory.selectedCreatureIds);
			_needGold.text = totalGold.ToString();
			// The label turns red only when the cost is strictly greater than the player's gold;
			// an exact match stays white.
			if (totalGold > StorageUser.instance.gold)
			{
				_needGold.color = Color.red;
			}
			else
			{
				_needGold.color = Color.white;
			}			
			
			// Shows selected over allowed, for example "3/5".
			_creatureCount.text = string.Format("{0}/{1}", _inventory.selectedCreatureIds.Count, _maxFeedingCount);
			_expectExp.text = expect.ToString();

			// The base's forecast gain is passed back unchanged, so callers get the same value as
			// from the base.
			return expect;
        }

		/// <summary>
		/// Opens the upgrade popup.
		/// </summary>
		public void OpenUpgradePopup()
		{
			// An empty selection stops here with a caution popup, before any cost is computed or
			// request sent.
			if( 0 >= _inventory.selectedCreatureIds.Count)
			{				
				GlobalSystemPopup.OpenPopup();
				GlobalSystemPopup.SetPopup("Title_Caution", "Cont_NotSelectMaterial", false);
				
				return;
			}
			
			// The cost is recomputed from storage rather than read from the label, so this check
			// does not depend on the label being current.
			int needGold = TotalLevelUp(_inventory.selectedCreatureIds);
			if (needGold > StorageUser.instance.gold)
			{				
				GlobalSystemPopup.OpenPopup();
				GlobalSystemPopup.SetPopup("Title_Caution", "Cont_NotEnoughGold", true);
                // Confirming the not-enough-gold popup takes the player to the charge section of
                // the shop.
                GlobalSystemPopup.SetConfirmationFunc(EnterChargeShop);
				return;
			}

			// TutorialCheck			
			if (false == StorageScenario.instance.IsCompletedTutorial(TutorialNo.CreatureLevelUp))
			{
				// Until the level-up tutorial is completed, the upgrade is sent at once, without
				// the confirmation popup.
				DecideUpgrade();
				return;
			}

			PortraitPopup popup = (PortraitPopup)PopupBase.GetPopup(PopupUINo.PortraitLargePopup);
			popup.OpenPopup(true);
			popup.SetConfirmationFunc(DecideUpgrade);
			popup.SetPopupLabel("Title_LevelupFeedSelect", "Cont_LevelupFeedSelect", string.Empty, true);
			// The cost shown is parsed back from the label that UpdateUpgradeInfo wrote.
			// SelectFeeder refreshes it after every change, so it matches the TotalLevelUp sum
			// above.
			popup.SetCostValue(int.Parse(_needGold.text), ItemType.Gold);
			
			// Each selected feeder fills the next portrait slot, starting at slot 0, in selection
			// order.
			int index = 0;
			for (int i = 0; i < _inventory.selectedCreatureIds.Count; i++)
			{
				popup.SetPortraitFromMyCreature(_inventory.selectedCreatureIds[i], index);
				++index;
			}
		}

		/// <summary>
		/// Decides the upgrade.
		/// </summary>
		public void DecideUpgrade()
		{
			// One locked feeder anywhere in the selection aborts the whole upgrade before anything
			// is sent.
			for (int i = 0; i < _inventory.selectedCreatureIds.Count; i++)
			{
				CreatureData data = StorageUser.instance.GetCreatureDataAsNo(_inventory.selectedCreatureIds[i]);
				if (data.isLock)
				{
					InstancePopup.OpenAndSetPopup("LockCreature_Plural", 1); //!< 잠긴 크리쳐이므로 경고 팝업 출력
					return;
				}
			}
			
			// The ids are copied into a new list, so clearing the selection after the reply does
			// not alter the request.
			creatures.Request request = new creatures.Request();
			request.creature_id = _creatureData.creatureId;
			request.creature_list = new List<int>();
			for (int i = 0; i < _inventory.selectedCreatureIds.Count; i++)
			{
				request.creature_list.Add(_inventory.selectedCreatureIds[i]);
			}
			SendGameServer(creatures.C2S_Command.UPGRADE_CREATURE, request, ResponseUpgradeCreature, false);
		}
		
		/// <summary>
		/// Responses the upgrade creature.
		/// </summary>
		/// <param name="msg">Message.</param>
		private void ResponseUpgradeCreature(creatures.Response msg)
		{
			// Creature Level Data			
			CreatureData data;
			// This is the stored record of the creature the server reports as upgraded.
			data = StorageUser.instance.GetCreatureDataAsNo(msg.upgrade_creature.creature_id);			
			
			UpgradeDirectionPopup directionPopup = (UpgradeDirectionPopup)PopupBase.GetPopup(PopupUINo.UpgradeDirectionPopup);
			// This runs before the level fields are overwritten and before the selection is
			// cleared at the end. The gain it shows is therefore computed from the feeders that
			// were just consumed.
			directionPopup.OpenDirection( _creatureData, msg.upgrade_type, CalculateGainExp());
			
			data.level = msg.upgrade_creature.level;
			data.skillLevel = msg.upgrade_creature.skill_level;
			data.curLevelExp = msg.upgrade_creature.exp;
			
			// Money About Data
			StorageUser.instance.gold = msg.server_gold;
            // For each consumed feeder, analytics events are sent, then it is removed from the
            // sort list and the inventory dictionary. Both lookups use the inventory, so they must
            // come before its Remove.
            for (int i = 0; i < _inventory.selectedCreatureIds.Count; i++)
            {
                CreatureData creatureData = StorageUser.instance.invenCreatures[_inventory.selectedCreatureIds[i]];
                int grade = TableCreature.GetRarity(creatureData.tableIndex);
                IGAWorks.AdBrix_RetentionCombine("Grade_Del_", grade.ToString());
                IGAWorks.AdBrix_RetentionCombine("Creature_Del_", creatureData.tableIndex.ToString());
                IGAWorks.AdBrix_RetentionCombine("LevelUp_Del_", creatureData.tableIndex.ToString());
				StorageUser.instance.creatureSort.Remove(StorageUser.instance.GetCreatureDataAsNo(_inventory.selectedCreatureIds[i]));
				StorageUser.instance.invenCreatures.Remove(_inventory.selectedCreatureIds[i]);
			}
            IGAWorks.AdBrix_RetentionCombine("LevelUp_Del_", _inventory.selectedCreatureIds.Count.ToString());
			// The remaining creatures are re-sorted with the player's last chosen sort type.
			StorageUser.instance.creatureSort.Sort(new SortCreatures(StorageUser.instance.lastSortType, true));
			
			_inventory.RefreshAllDeckWithCheckState();
			// Clearing before SetLevelUpInfo and UpdateUpgradeInfo makes the redrawn screen show
			// the new level with zero pending gain and zero cost.
			_inventory.selectedCreatureIds.Clear();

			SetLevelUpInfo(_creatureData);
			UpdateUpgradeInfo();
			_topUserInfo.RefreshData(ItemType.Gold);

           IGAWorks.AdBrix_Retention("LevelUp");
           if (msg.upgrade_type == creatures.Response.UpgradeType.GREAT_UPGRADE)
           {
               IGAWorks.AdBrix_Retention("LevelUp_1"); //대성공
           }
           else if (msg.upgrade_type == creatures.Response.UpgradeType.SUPER_UPGRADE)
           {
               IGAWorks.AdBrix_Retention("LevelUp_1");//대대성공
           }
		}

		/// <summary>
		/// Gets the level up button.
		/// </summary>
		/// <returns>The level up button.</returns>
		public UIButton GetLevelUpButton()
		{
			return _confirmUpgrade;
		}

        /// <summary>
        /// Opens the charge shop.
        /// </summary>
        void EnterChargeShop()
        {
            // The shop view is opened first, then switched to its charge category.
            ShopItemListViewer view = GetView<ShopItemListViewer>(ViewNo.ShopItemListViewer);
            view.OpenView();
            view.OpenSecondListViewer(ShopCategory.Charge);
        }
    }
}
