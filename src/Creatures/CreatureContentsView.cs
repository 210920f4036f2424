/*
 * Lets the player arrange the current formation deck by picking portraits in an attached inventory
 * and deck. OpenView attaches both shared panels and starts outside setting mode. In setting mode,
 * portrait clicks go to SelectCreature and SelectFormation, which keep a two-step selection in
 * _selectedFormationPortrait and _selectedCreaturePortrait. When a second pick completes a move,
 * ConfirmFormation changes FormationDeck.current locally and, on success, sends the new order to
 * the game server. Every confirm and every server response ends in ResetFormationSelection, which
 * clears both picks, redraws the deck and inventory and leaves setting mode.
 */
using System;
using UnityEngine;
using creatures;

namespace Creatures
{
public class CreatureContentsView : ContentsViewBase
{
	private enum Parts
	{
		OpenCreatureInfoInDeck = 2,
		InventoryPos = 3,
		DeckPos = 4,
		DeckSettingMode = 5,
		SettingModeLabel = 6,
	}
	private CreatureDeck _deck;
	private CreatureInventory _inventory;
	private UIButton _openCreatureInfoInDeck;
	private UIButton _chageSettingMode;
	private UILabel _changeSettingButtonLabel;
	private bool _isDeckView = false;
	/// <summary>
	/// The deck slot picked first and the inventory creature picked first; null means nothing is
	/// picked on that side.
	/// </summary>
	private PortraitBase _selectedFormationPortrait = null;
	private PortraitBase _selectedCreaturePortrait = null;

	// genearted method
	public override void OnInitialize()
	{
		// set instance
		_openCreatureInfoInDeck = this.GetPart<UIButton>(Parts.OpenCreatureInfoInDeck);
		EventDelegate.Add(_openCreatureInfoInDeck.onClick, new EventDelegate.Callback(OpenCreatureInfoIndeck));
		
		_chageSettingMode = this.GetPart<UIButton>(Parts.DeckSettingMode);
		EventDelegate.Add(_chageSettingMode.onClick, new EventDelegate.Callback(OnDeckSettingMode));
		_changeSettingButtonLabel = this.GetPart<UILabel>(Parts.SettingModeLabel);
	}
	
	public void OpenCreatureInfoIndeck()
	{
		VisitUIView visitView = GetView<VisitUIView> (ViewNo.VisitUIView);
		visitView.OpenView ();
		visitView.SetVisitView (GSingleton<StorageUser>.instance.userData, FormationDeck.current, 0, false);
	}

	public override void OpenView()
	{
		base.OpenView ();
		// Drops picks left over from an earlier visit before the panels are re-attached.
		_selectedFormationPortrait = null;
		_selectedCreaturePortrait = null;
		// The casts throw InvalidCastException if the pool entries for these numbers are of other
		// types.
		_inventory = (CreatureInventory)AddAttachUI (AttachUINo.CreatureInventory, this.GetPart<Transform>(Parts.InventoryPos));
		_deck = (CreatureDeck)AddAttachUI (AttachUINo.CreatureDeck, this.GetPart<Transform>(Parts.DeckPos));
		SetDeckSettingMode (false);
		MonoSingleton<TutorialHandler>.instance.CheckRunTutorial( TutorialUINo.CreatureContentsView );
	}

	public void OnDeckSettingMode() {
		_isDeckView = !_isDeckView;
		SetDeckSettingMode (_isDeckView);
		if (_isDeckView) {
			// The label names the mode the button switches to, so it reads Inventory while deck
			// mode is on.
			_changeSettingButtonLabel.text = "Inventory";
		} else {
			_changeSettingButtonLabel.text = "Deck Mode";
		}
	}

	/// <summary>
	/// ResetFormationSelection calls this with false, so every completed or cancelled pick ends
	/// setting mode. In setting mode, clicks go to this view's handlers and the inventory is
	/// refreshed against the current deck. Otherwise the handlers are reset and the inventory is
	/// refreshed against all decks.
	/// </summary>
	public void SetDeckSettingMode(bool isSettingMode, bool isInventoryTouchEnable = true) {
		_isDeckView = isSettingMode;
		_inventory.SetInvenType (_isDeckView, -1);
		_inventory.ResetPosition ();
		_deck.SetResetInvenDelegate (ResetFormationSelection, _inventory.ResetSelected);
		if (_isDeckView) {
			_inventory.SetPortraitFunc( SelectCreature );
			_deck.SetPortraitFunc( SelectFormation );
			_inventory.RefreshCurDeckWithCheckState ();
			_deck.SetChangeFormationFunc( _inventory.RefreshCurDeckWithCheckState );
		} else {
			_inventory.ResetPortraitCallFunc();
			_deck.ResetPortraitCallFunc();
			_inventory.RefreshAllDeckWithCheckState();
		}
		_inventory.isTouchEnable = isInventoryTouchEnable;
	}


	public override void CloseView()
	{
		base.CloseView ();
	}

	public void SelectFormation() {
		SelectFormation (-1);
	}

	public void SelectFormation(int creatureId) {
		if (null != _selectedFormationPortrait) {
			Formation formation = Formation.None;
			// A deck portrait without a slot of its own is found by searching the current deck for
			// its creature id. If several slots match, the last one wins; no match leaves
			// Formation.None.
			if (Formation.None == _selectedFormationPortrait.portraitFormation) {
				// 장착되지 않은 캐릭터 선택시
				FormationDeck deck = GSingleton<StorageUser>.instance.formationDeckList [FormationDeck.current.index];
				for (Formation position=Formation.Leader; position<Formation.Count; position++) {
					CreatureData creatureData = deck.GetCreatureData(position);
					if (null == creatureData) continue;
					if( creatureData.creatureId == _selectedFormationPortrait.creatureId ) {
						formation = position;
					}
				}
			} else {
				formation = _selectedFormationPortrait.portraitFormation;
			}
			// 두번째로 선택되었을 때
			if (ConfirmFormation (GetSlot(PortraitBase.current), formation)) {
				SendForamtionChangePacket(FormationDeck.current.creaturesInSortedDeck);
			}
		} else {
			// 최초로 선택되었을 때
			_selectedFormationPortrait = PortraitBase.current;
			// An inventory creature picked earlier is placed into this slot at once; on failure,
			// the deck selection is reset as well.
			if (null != _selectedCreaturePortrait) {
				// 슬롯 후보가 선택되어 있을 때
				if( ConfirmFormation(GetSlot(_selectedFormationPortrait), _selectedCreaturePortrait.creatureId) ) {
					SendForamtionChangePacket(FormationDeck.current.creaturesInSortedDeck);
				} else {
					_deck.ResetSelected();
				}
			} else {
				// With nothing picked on the inventory side, the slot stays picked and highlighted
				// until a second click.
				_selectedFormationPortrait.SelectSlot (true);
				Formation enableMovingDir = FormationDeck.current.GetCreatureFormationById( _selectedFormationPortrait.creatureData.creatureId );
				_deck.EnableEmptySlotArrow( true, enableMovingDir ); //movable position
			}
		}
	}

	public void UnEquipCreature(Formation formation) {
		// A negative creature id makes ConfirmFormation unequip the slot instead of assigning a
		// creature.
		if (ConfirmFormation (formation, -1)) {
			SendForamtionChangePacket(FormationDeck.current.creaturesInSortedDeck);
		}
	}

	public void SelectCreature() {
		SelectCreature (-1);
	}

	public void SelectCreature(int creatureId) {
		// Clicks are ignored while the deck has focus.
		if (_deck.isFocus)
			return;
		// -1 means the creature comes from the clicked portrait, PortraitBase.current.
		if (-1 == creatureId) {
			creatureId = PortraitBase.current.creatureData.creatureId;
		}
		bool isInDeck = FormationDeck.current.IsInDeck ( creatureId );
		if (isInDeck) {
			// 장착된 슬롯을 선택했을때
			SelectFormation ();
			return;
		}
		// 장착되지 않았을 때
		if (null != _selectedFormationPortrait) {
			// 슬롯이 후보가 되어 있을 때
			if( ConfirmFormation(GetSlot(_selectedFormationPortrait), creatureId) ) {
				SendForamtionChangePacket(FormationDeck.current.creaturesInSortedDeck);
			} else {
				_inventory.ResetSelected();
			}
		} else if (0 > creatureId) {
			ResetFormationSelection();
		} else {
			// 후보가 선택되어 있지 않을 때
			if(_selectedCreaturePortrait!=null) {
				_selectedCreaturePortrait.SelectSlot(false); //직전 선택 데이터 해제
			}
			// A new pick replaces the earlier one, and the id is also added to the inventory's
			// selected set.
			_selectedCreaturePortrait = PortraitBase.current;
			_selectedCreaturePortrait.SelectSlot(true);
			_inventory.selectedCreatureIds.Add( creatureId );
			
			Formation enableMovingDir = FormationDeck.current.GetCreatureFormationById(creatureId);
			_deck.EnableEmptySlotArrow(true, enableMovingDir); //movable position
		}
	}

	private void SendForamtionChangePacket( System.Collections.Generic.List<int> list ) {
		var request = new creatures.Request();
		// The list is the deck order ConfirmFormation has already changed locally; the response
		// only triggers another reset.
		request.formation = list;
		SendGameServer(C2S_Command.CHANGE_FORMATION, request, ResponseChangeFormation);
	}

	/// <summary>
	/// An inventory portrait has no slot of its own; its creature's slot in the deck stands for it.
	/// </summary>
	Formation GetSlot(PortraitBase portrait) {
		return Formation.None == portrait.portraitFormation ? FormationDeck.current.GetCreatureFormationById( portrait.creatureData.creatureId ) : portrait.portraitFormation;
	}

	bool ConfirmFormation(Formation formation, Formation newFormation) {
		// Every call resets the selection whether or not the change succeeds, so callers need not
		// clean up afterwards.
		bool result = false;
		if (formation != newFormation) {
			result = FormationDeck.current.ChangeFormation (formation, newFormation);
		}
		ResetFormationSelection ();
		return result;
	}
	bool ConfirmFormation(Formation formation, int newOwnerCreatureId ) {
		bool result = false;
		if (0 > newOwnerCreatureId) {
			result = FormationDeck.current.UnEquipFormation( formation );
		} else {
			result = FormationDeck.current.ChangeFormation (formation, newOwnerCreatureId);
		}
		ResetFormationSelection ();
		return result;
	}

	/// <summary>
	/// Clears both picks, redraws the current deck, re-sorts the stored creature list by the last
	/// sort type before the inventory re-sorts, clears highlights and leaves setting mode.
	/// </summary>
	public void ResetFormationSelection() {
		if (null != _selectedFormationPortrait) {
			_selectedFormationPortrait.SelectSlot (false);
			_selectedFormationPortrait = null;
		}
		if (null != _selectedCreaturePortrait) {
			_selectedCreaturePortrait.SelectSlot (false);
			_selectedCreaturePortrait = null;
		}
		_deck.RefreshDeck ( FormationDeck.current.index );
		GSingleton<StorageUser>.instance.creatureSort.Sort (
			new SortCreatures (GSingleton<StorageUser>.instance.lastSortType, true)
			);
		_inventory.EquipCreatureSort ();
		_deck.ResetSelected ();
		_inventory.ResetSelected ();
		SetDeckSettingMode (false);
	}

	void ResponseChangeFormation(creatures.Response msg)
	{
		ResetFormationSelection ();
	}

	void ResponseChangeMainDeck(creatures.Response msg)
	{
		ResetFormationSelection ();
	}
}
}
