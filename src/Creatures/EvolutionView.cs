/*
 * Runs the screen for evolving one creature. SetEvolutionView takes the base creature, fills its
 * stat panel and the evolved form's preview, and looks up the table's evolution materials. For
 * each material it picks an inventory creature that is neither the base nor in any deck, then
 * binds the evolution button to one handler chosen from gold, materials and deck cost.
 * OnInitialize must run first, because it builds the portraits and label references that the later
 * calls write to. The picked material ids are kept in _lastConfirmFeedIds, which the click handler
 * sends to the game server and the response handler removes from the user's storage.
 */
using UnityEngine;

using System.Collections.Generic;

using creatures;

namespace Creatures
{
	public class EvolutionView : ContentsViewBase
	{
		/// <summary>
		/// Each value is used as a key into the dictionaries UI.GetUIChildList returns for the base
		/// info object, so changing a number changes which child is read.
		/// </summary>
		protected enum InfoParts
		{
			Background = 0,
			PortraitPos,
			AnimationPortraitPos,
			LevelValueLabel,
			CostValueLabel,
			HpValueLabel,
			AttackValueLabel,
			DefenceValueLabel,
		}
		
		/// <summary>
		/// Ids passed to GetPart to find the view's parts; numbering starts at 1.
		/// </summary>
		public enum Parts
		{
			//BaseCreature
			BaseCreatureInfoPos = 1,
			
			//ResultCreature
			ResultCreatureSimpleInfo = 2,
			ResultCreatureName = 3,
			
			//FeedCreatures
			FeedCreaturePortraitPos = 4,
			
			EvolutionPriceLabel = 5,
			
			EvolutionButton = 6,
			
			FeedCountList = 7,
		}

		protected IconPortrait _portrait;
		protected Transform _animationPortraitParent;
		protected AnimationPortrait _animationCreature;
		protected UILabel _levelValueLabel;
		protected UILabel _costValueLabel;
		protected UILabel _hpValueLabel;
		protected UILabel _attackValueLabel;
		protected UILabel _defenseValueLabel;

		/// <summary>
		/// One portrait per material slot; slot i sits under position child i + 1 and uses count
		/// label i + 1.
		/// </summary>
		private IconPortrait[] _feedPortrait = new IconPortrait[5];
		/// <summary>
		/// Per slot, how many inventory creatures other than the base match that slot's material
		/// table index; the number is shown in the slot's count label.
		/// </summary>
		private int[] _currentFeedCount = new int[5];

		private CreatureSimpleInfo _resultCreature;
		private UILabel _resultCreatureName;
		private Dictionary<int, UILabel> _feedCountLabel = new Dictionary<int, UILabel>();
		private UILabel _evolutionPriceLabel;
		private UIButton _evolutionButton;

		private CreatureData _baseCreatureData;
		
		private CreaturePopup _creaturePopup;

		/// <summary>
		/// Creature ids picked as evolution materials. The list is cleared on every
		/// SetEvolutionView and filled only when the button is bound to OnClickEvolutionButton, so
		/// a click sends the picks of the latest setup.
		/// </summary>
		private List<int> _lastConfirmFeedIds = new List<int>();
		
		/// <summary>
		/// Must run before SetEvolutionView: it creates a hidden portrait under each material
		/// position child 1 to 5 and caches the labels of the base creature panel, indexed by
		/// InfoParts.
		/// </summary>
		public override void OnInitialize ()
		{
			_resultCreature = GetPart<CreatureSimpleInfo>(Parts.ResultCreatureSimpleInfo);
			_resultCreatureName = GetPart<UILabel>(Parts.ResultCreatureName);

			Dictionary<int, GameObject> feedCreaturePos = UI.GetUIChildList<GameObject>(GetPart<GameObject>(Parts.FeedCreaturePortraitPos));
			_feedCountLabel = UI.GetUIChildList<UILabel>(GetPart<GameObject>(Parts.FeedCountList));

			for (int i = 0; i < _feedPortrait.Length; i++)
			{
				Transform parent = feedCreaturePos[i + 1].transform;
				_feedPortrait[i] = ResourceLoader.CreatePrefab("UI/", "Portrait", parent).GetComponent<IconPortrait>();
				_feedPortrait[i].gameObject.SetActive(false);
			}
			
			_evolutionPriceLabel = GetPart<UILabel>(Parts.EvolutionPriceLabel);
			_evolutionButton = GetPart<UIButton>(Parts.EvolutionButton);
			
			_creaturePopup = PopupBase.GetPopup(PopupUINo.CreaturePopup).GetComponent<CreaturePopup>();
			
			//BaseCreature Infos
			Transform baseInfos = GetPart<Transform>(Parts.BaseCreatureInfoPos);
			Dictionary<int, Transform> exInfos = UI.GetUIChildList<Transform>(baseInfos.gameObject);
			
			Transform parents = exInfos[(int)InfoParts.PortraitPos];
			_portrait = ResourceLoader.CreatePrefab("UI/", "Portrait", parents).GetComponent<IconPortrait>();
			
			_animationPortraitParent = UI.GetUIChildList<Transform>(baseInfos.gameObject)[(int)InfoParts.AnimationPortraitPos];
			_levelValueLabel = UI.GetUIChildList<UILabel>(baseInfos.gameObject)[(int)InfoParts.LevelValueLabel];
			_costValueLabel = UI.GetUIChildList<UILabel>(baseInfos.gameObject)[(int)InfoParts.CostValueLabel];
			_hpValueLabel = UI.GetUIChildList<UILabel>(baseInfos.gameObject)[(int)InfoParts.HpValueLabel];
			_attackValueLabel = UI.GetUIChildList<UILabel>(baseInfos.gameObject)[(int)InfoParts.AttackValueLabel];
			_defenseValueLabel = UI.GetUIChildList<UILabel>(baseInfos.gameObject)[(int)InfoParts.DefenceValueLabel];
		}
		
		/// <summary>
		/// Returns true when swapping the creature's cost for its evolved form's cost pushes a deck
		/// over maxDeckCost. totalCost is reassigned per deck, and any deck holding the
		/// creature that goes over decides. A creature in no deck gives 0. Example: deck total 40, cost 8 -&gt; 12
		/// gives 44, which against a max of 42 returns true.
		/// </summary>
		public bool IsPostEvolutionCostOver( CreatureData creatureData )
		{
			bool result = false;
			
			int totalCost = 0;
			foreach( FormationDeck deck in StorageUser.instance.formationDeckList.Values )
			{	
				if( false == deck.IsInDeck(creatureData.creatureId))
				{
					continue;
				}
				
				totalCost = deck.GetDeckTotalCost();
				int evolutionTbIndex = TableCreature.GetEvolution(creatureData.tableIndex);
				
				totalCost -= TableCreature.GetCost(creatureData.tableIndex);
				totalCost += TableCreature.GetCost(evolutionTbIndex);

				if( totalCost > StorageUser.instance.maxDeckCost )
				{
					result = true;
				}
			}
			
			if( totalCost > StorageUser.instance.maxDeckCost )
			{
				result = true;
			}
			
			return result;
		}

		/// <summary>
		/// Button handler used when some material has no usable creature; it only shows a caution
		/// popup.
		/// </summary>
		private void LackFeedCreatures( )
		{
			GlobalSystemPopup.OpenPopup( );
			GlobalSystemPopup.SetPopup( "Title_Caution", "Cont_NotSelectMaterial", false );
		}
		
		/// <summary>
		/// Button handler used when gold is short; confirming the popup goes to EnterChargeShop.
		/// </summary>
		private void LackGoldPopup()
		{
			GlobalSystemPopup.OpenPopup( );
			GlobalSystemPopup.SetPopup( "Title_Caution", "Cont_NotEnoughGold", true );
			GlobalSystemPopup.SetConfirmationFunc( EnterChargeShop );
		}

		/// <summary>
		/// Button handler used when evolving would push a deck holding the base creature over the
		/// max deck cost.
		/// </summary>
		public void OpenEvolutionError()
		{
			SystemPopup popup = (SystemPopup)PopupBase.GetPopup(PopupUINo.SystemSmallPopup);
			popup.OpenPopup(false);
			popup.SetPopup( "Title_Caution", "Cont_CautionEvolution", false );
		}
		
		/// <summary>
		/// Fills the base creature panel with level as current/max, the table cost, and HP, attack
		/// and defence at the current level, passing 0 as the third argument. Example: a per-step
		/// HP bonus of 5 with reinforceLevel 3 appends (+15) to the HP label.
		/// </summary>
		private void SetLevelUpInfo()
		{
			_portrait.SetPortrait(_baseCreatureData);
			
			//level infos
			int currentLevel = _baseCreatureData.level;
			int maxLevel = TableCreature.GetMaxLevel(_baseCreatureData.tableIndex);
			
			_levelValueLabel.text = Util.StringFormat(new string[]{currentLevel.ToString(), "/", maxLevel.ToString()});
			_costValueLabel.text = TableCreature.GetCost(_baseCreatureData.tableIndex).ToString();
			_hpValueLabel.text = TableCreature.GetCreatureHP(_baseCreatureData.tableIndex, _baseCreatureData.level, 0).ToString();
			_attackValueLabel.text = ((int)TableCreature.GetCreatureAttack(_baseCreatureData.tableIndex, _baseCreatureData.level, 0)).ToString();
			_defenseValueLabel.text = ((int)TableCreature.GetCreatureDef(_baseCreatureData.tableIndex, _baseCreatureData.level, 0)).ToString();
			
			// Skipped at reinforceLevel 0, so unreinforced creatures show plain numbers. Otherwise
			// the per-step bonus, cast to int before the multiply, times reinforceLevel is
			// appended after an NGUI colour tag.
			if (0 < _baseCreatureData.reinforceLevel)
			{
				_hpValueLabel.text = Util.StringFormat(new string[]{_hpValueLabel.text, "[b4fe90](+", ((int)TableCreature.GetUpgradeHp(_baseCreatureData.tableIndex) * _baseCreatureData.reinforceLevel).ToString(), ")"});
				_attackValueLabel.text = Util.StringFormat(new string[]{_attackValueLabel.text, "[b4fe90](+", ((int)TableCreature.GetUpgradeAtk(_baseCreatureData.tableIndex) * _baseCreatureData.reinforceLevel).ToString(), ")"});
				_defenseValueLabel.text = Util.StringFormat(new string[]{_defenseValueLabel.text, "[b4fe90](+", ((int)TableCreature.GetUpgradeDef(_baseCreatureData.tableIndex) * _baseCreatureData.reinforceLevel).ToString(), ")"});
			}

			//animation portrait
			if (null == _animationCreature)
			{
				// The animation portrait is created on first use and reused on later calls.
				_animationCreature = ResourceLoader.CreatePrefab("UI/", "AnimationPortrait", _animationPortraitParent).GetComponent<AnimationPortrait>();
			}
			_animationCreature.SetPortrait(_baseCreatureData);
		}
		
		/// <summary>
		/// Returns without change on null. The view is rebuilt from table data and StorageUser, so
		/// calling it again after the inventory changes resets every slot and rebinds the button.
		/// </summary>
		public void SetEvolutionView( CreatureData baseCreatureData )
		{
			if (null == baseCreatureData)
			{
				return;
			}
			_baseCreatureData = baseCreatureData;

			int evolutionId = TableCreature.GetEvolution(baseCreatureData.tableIndex);
			
			// Preview creature with id -1, built only from the evolved table index, for the result
			// panel.
			CreatureData resultCreatureData = new CreatureData( -1, evolutionId );

			SetLevelUpInfo();
			
			//result info
			_resultCreature.SetSimpleInfo(resultCreatureData);
			_resultCreature.EnableSkillInfo();
			
			_resultCreatureName.text = TableCreature.GetName(resultCreatureData.tableIndex);

			//feed info
			List<int> feedCreatures = TableCreature.GetEvoMaterialList(baseCreatureData.tableIndex);

			Dictionary<CreatureData , int> FeedCreatureData = new Dictionary<CreatureData, int>();			
			// Every slot is reset first, so slots beyond the material count stay hidden and hold
			// nothing from a previous creature.
			for (int i = 0; i < _feedPortrait.Length; i++)
			{
				_feedPortrait[i].ResetSlot();
				_feedPortrait[i].gameObject.SetActive(false);
				_feedPortrait[i].EnablePortrait(true);
				_feedPortrait[i].SetSlotCallFunc(null);
				_feedCountLabel[i + 1].text = string.Empty;
				_currentFeedCount[i] = 0;

				if (i < feedCreatures.Count)
				{
					//get total count
					foreach(CreatureData creatureData in StorageUser.instance.invenCreatures.Values)
					{
						// The base creature is never counted or offered as its own material.
						// FeedCreatureData collects every candidate, keyed by the creature with
						// its table index as the value.
						if (creatureData.tableIndex == feedCreatures[i] && creatureData.creatureId != _baseCreatureData.creatureId) 
						{
							_currentFeedCount[i]++;

							if (FeedCreatureData.ContainsKey(creatureData) == false)
							{
								FeedCreatureData.Add(creatureData, creatureData.tableIndex);
							}
						}
					}

					_feedCountLabel[i + 1].text = _currentFeedCount[i].ToString();
				}
			}

			bool canEvolution = true;

			Dictionary<CreatureData, int> invenFeedData = new Dictionary<CreatureData, int>();

			// Picks one creature per material. When no candidate remains for a table index, the
			// slot shows a disabled portrait built from the table and evolution is blocked.
			for( int i = 0; i < feedCreatures.Count; ++i )
			{
				if (feedCreatures[i] < 0) 
				{
					continue;
				}

				if(false == FeedCreatureData.ContainsValue(feedCreatures[i]))
				{
					// 1. 인벤에 No 마크 생기개..
					canEvolution = false;
					
					_feedPortrait[i].SetPortraitFromTableIndex(feedCreatures[i]);

					_feedPortrait[i].EnablePortrait(false);
					_feedPortrait[i].gameObject.SetActive(true);
					
					CreatureData creatureData = new CreatureData(-1, feedCreatures[ i ]);
					
					// NGUI's EventDelegate binds the handler by method name, so renaming
					// OpenCreaturePopup or changing its parameter breaks the click; parameters[0]
					// receives the creature.
					EventDelegate onClickCreature = new EventDelegate(this, "OpenCreaturePopup");
					onClickCreature.parameters[0].value = creatureData;
					_feedPortrait[i].SetSlotCallFunc(onClickCreature);
				}
				else
				{	
					// Walks the candidates of this table index. A creature in one of the user's
					// decks is marked Equipped and passed over, and the first one in no deck is
					// taken. If all are in decks, the slot shows the last one tried and nothing is
					// taken.
					foreach ( CreatureData creatureData in FeedCreatureData.Keys )
					{
						if( creatureData.tableIndex != feedCreatures[ i ] )
							continue;
						
						_feedPortrait[ i ].SetPortrait( creatureData );
						_feedPortrait[ i ].gameObject.SetActive( true );
						
						//상세보기 셋팅 
						EventDelegate onClickCreature = new EventDelegate( this, "OpenCreaturePopup" );
						onClickCreature.parameters[ 0 ].value = creatureData;
						_feedPortrait[ i ].SetSlotCallFunc( onClickCreature );
						
						bool isValiableCreature = true;

						if( false == FormationDeck.IsInMyDecks( creatureData ) )
						{
							isValiableCreature = false;
						}
						else
						{
							_feedPortrait[i].ChangeState(PortraitState.Equipped);
						}
						
						if(false == isValiableCreature)
						{
							// Removing the pick lets a repeated material take a different
							// creature. With materials A, A and only one A in the inventory, the
							// second A finds no candidate and blocks evolution. The break right
							// after the removal stops the enumeration once the dictionary has
							// changed.
							FeedCreatureData.Remove( creatureData );
							
							invenFeedData.Add( creatureData, creatureData.tableIndex );
							
							break;	
						}
					}
				}
			}

			// Evolution also needs a creature in invenFeedData for every material table index,
			// which catches materials whose candidates are all in decks.
			foreach( int creatureId in feedCreatures )
			{
				if( false == invenFeedData.ContainsValue( creatureId ) )
				{
					canEvolution = false;
				}
			}


			//set result value
			int price = TableCreature.GetEvoGold(baseCreatureData.tableIndex);
			_evolutionPriceLabel.text = price.ToString();
			
			// Old handlers are cleared so that each call leaves exactly one on the button.
			_evolutionButton.onClick.Clear();
			
			_lastConfirmFeedIds.Clear();

			// Short gold overrides every other check, even missing materials, and the price is
			// prefixed with an NGUI colour tag.
			if (GSingleton<StorageUser>.instance.gold < price)
			{
				_evolutionPriceLabel.text = Util.StringFormat(new string[]{"[FF0000]", price.ToString()});
				EventDelegate.Add(_evolutionButton.onClick, LackGoldPopup);
			}
			else if (true == canEvolution)
			{
				// The deck cost check runs only when gold and all materials are there, and only
				// the success branch records the picked ids.
				if( true == IsPostEvolutionCostOver( baseCreatureData ))
				{
					EventDelegate.Add(_evolutionButton.onClick, OpenEvolutionError );
				}
				else
				{
					EventDelegate.Add(_evolutionButton.onClick, OnClickEvolutionButton);
					
					foreach( CreatureData creatureData in invenFeedData.Keys )
					{
						_lastConfirmFeedIds.Add( creatureData.creatureId );

					}
				}
			}
			else
			{
				EventDelegate.Add(_evolutionButton.onClick, LackFeedCreatures);
			}
		}
		
		/// <summary>
		/// Opens the creature popup in book layout for a material slot; it is reached through
		/// EventDelegate by name.
		/// </summary>
		private void OpenCreaturePopup( CreatureData data )
		{
			CreaturePopup popup = PopupBase.GetPopup(PopupUINo.CreaturePopup).GetComponent<CreaturePopup>();
			popup.OpenPopup(data, CreaturePopupStyle.CreatureBookLayout );
		}
		
		/// <summary>
		/// Rechecks before sending. It does nothing once a response has cleared _baseCreatureData,
		/// or when the creature has no evolution. A locked base or a locked picked material shows a
		/// popup and stops.
		/// </summary>
		private void OnClickEvolutionButton()
		{
			if( null == _baseCreatureData )
			{
				return;
			}
			int evolutionTableIndex = TableCreature.GetEvolution(_baseCreatureData.tableIndex);
			if( 0 > evolutionTableIndex )
			{
				return;
			}

			if( true == _baseCreatureData.isLock )
			{
				InstancePopup.OpenAndSetPopup( "LockCreature_Plural", 1f );
				return;
			}
			
			for( int i = 0; i < _lastConfirmFeedIds.Count; ++i )
			{
				CreatureData invenCreature = StorageUser.instance.GetCreatureDataAsNo( _lastConfirmFeedIds[i] );

				if( true == invenCreature.isLock )
				{
					InstancePopup.OpenAndSetPopup( "LockCreature_Plural", 1f );
					return;
				}
			}
			
			// The server gets the base creature id and the picked material ids, and
			// ResponseEvolutionCreature handles the reply.
			creatures.Request request = new creatures.Request();
			request.creature_id = _baseCreatureData.creatureId;
			request.creature_list = _lastConfirmFeedIds;
			SendGameServer( C2S_Command.EVOLUTION_CREATURE, request, ResponseEvolutionCreature);
		}
		
		//network
		private void ResponseEvolutionCreature(creatures.Response msg)
		{
			// Relies on _baseCreatureData and _lastConfirmFeedIds still holding the values the
			// request was built from. The old table index is read before Evolution so the
			// direction popup gets it.
			int beforTableIndex = _baseCreatureData.tableIndex;
			int evolutionTableIndex = TableCreature.GetEvolution(_baseCreatureData.tableIndex);
			
			//creature evolution
			CreatureData resultCreature = _baseCreatureData.Evolution(evolutionTableIndex);
			// The evolved creature starts at skill level 1, with reinforcement and its bonus reset
			// to 0.
			resultCreature.skillLevel = 1 ;
			
			resultCreature.reinforceLevel = 0;
			resultCreature.reinforceBonusPercent = 0;
			
			StorageUser.instance.newCreatureList.Add(resultCreature.creatureId);

			//book list add
			if (!StorageUser.instance.newBookCreatureList.Contains(resultCreature.creatureId))
				StorageUser.instance.newBookCreatureList.Add(resultCreature.creatureId);
			
			//delete feed content
			int rarity = 0;
			// Each used material is logged for analytics by rarity and table index, then dropped
			// from the sorted list and the inventory. The sorted-list lookup has to come before
			// the removal from invenCreatures. After the removals the list is re-sorted with the
			// user's last sort type.
			foreach (int creatureId in _lastConfirmFeedIds)
			{
				CreatureData invenCreature = StorageUser.instance.invenCreatures[ creatureId ];
				rarity = TableCreature.GetRarity(invenCreature.tableIndex);

				IGAWorks.AdBrix_RetentionCombine("Grade_Del_", rarity.ToString());
				IGAWorks.AdBrix_RetentionCombine("Creature_Del_", invenCreature.tableIndex.ToString());

				StorageUser.instance.creatureSort.Remove(StorageUser.instance.GetCreatureDataAsNo(creatureId));
				StorageUser.instance.invenCreatures.Remove( creatureId );
			}
			
			StorageUser.instance.creatureSort.Sort(new SortCreatures(StorageUser.instance.lastSortType));
			
			//set user gold
			StorageUser.instance.gold = msg.server_gold;

			EvolutionDirectionPopup popup = (EvolutionDirectionPopup)PopupBase.GetPopup(PopupUINo.EvolutionDirectionPopup);
			
			popup.OpenDirection(beforTableIndex, resultCreature);

			// Clearing the base creature makes further clicks return early until SetEvolutionView
			// is called again.
			_baseCreatureData = null;

			_topUserInfo.RefreshData(ItemType.Gold);

			IGAWorks.AdBrix_Retention("Evolve");
			rarity = TableCreature.GetRarity(resultCreature.tableIndex);
			IGAWorks.AdBrix_RetentionCombine("Evolve_", rarity.ToString());
		}
	
		/// <summary>
		/// Exposes the evolution button; SetEvolutionView rebinds its click handler on each call.
		/// </summary>
		public UIButton GetEvolutionButton()
		{
			return _evolutionButton;
		}
	}
}
