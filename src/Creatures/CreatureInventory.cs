/*
 * Shows the player's creatures as a scrolling grid of portraits, five to a row, using a pool of
 * portrait objects that covers the visible rows plus three. RefreshInventory filters the shared
 * sort list into _creatureIds, sizes the pool and fills its first slots. The UpdateListViewer
 * coroutine started by Attach turns the scroll offset into a row count and calls LoadRecycleItem
 * to move and refill whole pool rows as the view scrolls. The sort button re-sorts the shared
 * StorageUser list, moves deck members to the front and reruns the last refresh through
 * _refreshFunc. Portrait taps reach _portraitCallFunc only through RunPortraitCallFunc, which
 * checks isTouchEnable. OnInitialize must run before Attach.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Creatures
{
public class CreatureInventory : AttachUIBase
{   
	/// <summary>
	/// Keys passed to GetPart. SortButton's object also carries the sort label, and BagGrid carries
	/// both the clip panel and the scroll view.
	/// </summary>
	public enum Parts
	{
		AddInventory,
		LabelInvenStack,		
		SortButton,
		BagGrid,
		
		Count,
	}
	
	public enum State
	{
		Inventory,
		DeckSetting,
	}	
	
	private readonly int _defaultGridSize = 320;
	private readonly int _portraitBasicSize = 72;
	/// <summary>
	/// Each cell is 82 plus 10 spacing, 92 units on both axes. That pitch is used for layout in
	/// SetInfoPosition and for turning scroll offset or view height into rows.
	/// </summary>
	private readonly int _portraitWantSize = 82;
	private readonly int _gridSpacing = 10;
	/// <summary>
	/// Columns per row, and also the number of portraits LoadRecycleItem rewrites per call.
	/// </summary>
	private readonly int _maxHorizontal = 5;
	
	private UIPanel _bagGrid;	
	private UIScrollView _bagScrollView;
	private UIButton _sortButton;
	private UILabel _sortButtonLabel;
	private InvenSortType _curSortType;
	
	private UIButton _addBagButton;
	
	/// <summary>
	/// Creature ids in display order; index i here is absolute grid order i, which LoadRecycleItem
	/// maps onto a pool slot.
	/// </summary>
	private List<int> _creatureIds = new List<int>();
	/// <summary>
	/// Ids given the selected mark when their portrait is filled. SetInvenType clears this list;
	/// ResetSelected does not.
	/// </summary>
	private List<int> _selectedCreatureIds = new List<int>();
	
	private EventDelegate.Callback _portraitCallFunc;
	private readonly float _topMenuHalfSize = 25.0f;
	
	/// <summary>
	/// Pooled portraits keyed by pool slot. Sorted keys make enumeration follow slot order, which
	/// RefreshInventory relies on when it lays slots out one after another.
	/// </summary>
	private SortedDictionary<int, IconPortrait> _portraits = new SortedDictionary<int,IconPortrait>();
	private bool _isHideMode = false;
	/// <summary>
	/// Number of hidden ids from the last SetInvenType, subtracted from the count label in hide
	/// mode.
	/// </summary>
	private int _hideCreatureCount = 0;
	/// <summary>
	/// Last refresh variant chosen by RefreshInventory from its deck count, rerun after sorting or
	/// buying slots; null until then.
	/// </summary>
	private EventDelegate.Callback _refreshFunc;
	private CreaturePopup _creaturePopup;
	private StorageUser _storageUser;
    private Transform _currentTransform;
	private EventDelegate _runPortraitDel;
	
	/// <summary>
	/// Reset to 0 by RefreshInventory.
	/// </summary>
	private int _preOffsetLineCount = 0;		// loop function call to current panel moved value
	/// <summary>
	/// Visible rows plus three, set in RefreshInventory.
	/// </summary>
	private int _itemCachedLine = 0;
	private static float _portraitScaling = 0.0f;
	
	// visiblity test
	private UIPanel _scrollPanel;				// current panel's info
	private UIScrollView _scrollView;
	
	public List<int> selectedCreatureIds
	{
		get
		{
			return this._selectedCreatureIds;
		}
	}
	
	public Vector3 addBagButtonPos 
	{
		get
		{
			return _addBagButton.transform.localPosition;
		}
	}

	private bool _isTouchEnable = true;
	/// <summary>
	/// Read only by RunPortraitCallFunc. Attach sets it back to true.
	/// </summary>
	public bool isTouchEnable
	{
		set
		{
			_isTouchEnable = value;
		}
		get
		{
			return _isTouchEnable;
		}
	}
	
    /// <summary>
    /// Fetches parts and wires the button handlers once. Attach and the refresh paths dereference
    /// these fields, so this has to run first.
    /// </summary>
    public override void OnInitialize()
    {
		// Static, so shared by every instance. SetInfoPosition applies it to each portrait.
		_portraitScaling = 1.0f + Mathf.Abs(_portraitBasicSize - _portraitWantSize) / _portraitBasicSize;
		this._storageUser = GSingleton<StorageUser> .instance;
		
		// for bag
		{
			this._sortButton = GetPart<UIButton>(Parts.SortButton);
			EventDelegate.Add(this._sortButton.onClick, OnClickSort);
			// Restores the sort type kept on StorageUser, so the button label and ordering carry
			// over between uses.
			this._curSortType = _storageUser.lastSortType;

			this._sortButtonLabel = this._sortButton.GetComponent<UILabel>();
			this._sortButtonLabel.text = Localization.Get(this._curSortType.ToString());
			
			// for reset positon
			this._bagGrid = GetPart<UIPanel>(Parts.BagGrid);
			this._bagScrollView = this._bagGrid.GetComponent<UIScrollView>();
			
			this._addBagButton = GetPart<UIButton>(Parts.AddInventory);
			EventDelegate.Add(this._addBagButton.onClick, OpenBuyBagSlotPopup);
		}
		
		this._creaturePopup = PopupBase.GetPopup(PopupUINo.CreaturePopup).GetComponent<CreaturePopup>();
		
		
		// visiblity visiblity
		{
			_scrollPanel = GetPart<UIPanel>(Parts.BagGrid);
			_scrollView = GetPart<UIScrollView>(Parts.BagGrid);
		}
		
		// Built once so every portrait's slot callback points at the same touch gate.
		_runPortraitDel = new EventDelegate(RunPortraitCallFunc);
    }
	
	/// <summary>
	/// Places the grid at the top edge of the parent's box collider and sizes the scroll view to
	/// it. It then moves deck members to the front and starts the scroll watcher. The ids are not
	/// rebuilt here; RefreshInventory does that.
	/// </summary>
	public override void Attach(Transform parentTrs)
	{
		base.Attach(parentTrs);
	
		this._bagScrollView.DisableSpring();
        _currentTransform = parentTrs;
		
		this._sortButtonLabel.text = Localization.Get(this._curSortType.ToString());
		
		this.ResetPortraitCallFunc();
		
		BoxCollider boxCol = parentTrs.GetComponent<BoxCollider>();
		if (null != boxCol)
		{
			// Top edge of the box: a center y of 0 and size y of 600 put the grid at y = 300.
			float positionY = boxCol.center.y + boxCol.size.y / 2.0f;
			transform.localPosition = Vector3.up * positionY;
			
			{
				SetInventoryScrollViewSize(boxCol.size.x, boxCol.size.y);
			}
			
			// Disabled only after its size has been read for the layout above.
			boxCol.enabled = false;
		}		
		
		this.EquipCreatureSort();
		
		this._isTouchEnable = true;
		StartCoroutine(UpdateListViewer(this._scrollPanel, this._scrollView));
	}
	
	public override void Detach()
	{		
		ResetInvenType();
		base.Detach();
		
		this._currentTransform = null;
		
		this.ResetPortraitCallFunc();
		
		this._bagScrollView.DisableSpring();
		StopCoroutine("UpdateListViewer");
	}
	
	/// <summary>
	/// Pool size in portraits, e.g. 8 rows × 5 = 40. It is 0 until RefreshInventory runs, and
	/// LoadRecycleItem divides by it.
	/// </summary>
	private int _itemCachedCount
	{
		get
		{
			int result = _itemCachedLine * _maxHorizontal;
			return result;
		}
	}
	
	/// <summary>
	/// Order maps to column order % 5 and row order / 5. With pitch 92, the X origin is -184 and
	/// the Y origin is 36, so order 7 (column 2, row 1) lands at (0, -56) and the middle column
	/// sits at x = 0.
	/// </summary>
	private void SetInfoPosition(IconPortrait icon, int order)
	{
		int basicOffset = _portraitWantSize + _gridSpacing;
		int gridOffsetX = (_maxHorizontal % 2 == 0) ? (basicOffset * 2) + ( basicOffset / 2 ) : (basicOffset * 2);		// for middle align
		int gridOffsetY = basicOffset / 2 - _gridSpacing;
		
		//world
		float gridX = (float)-gridOffsetX + basicOffset * (order % _maxHorizontal);
		float gridY = (float) gridOffsetY - basicOffset * (order / _maxHorizontal);

		icon.SetScale(_portraitScaling, _portraitScaling);
		icon.SetPosition(gridX, gridY);
	}
	
	/// <summary>
	/// Runs once per frame until stopped, doing work only while the content is tall enough to
	/// scroll.
	/// </summary>
	public IEnumerator UpdateListViewer(UIPanel panel, UIScrollView scrollView)
	{	
		while (true)
		{
			if( scrollView.shouldMoveVertically )
			{
				float panelOffsetHeight = panel.clipOffset.y - (_portraitWantSize + _gridSpacing * 0.7f);
	            // The cast applies before the division, which truncates toward zero. A
	            // clipOffset.y of -300 gives -389, then -389 / 92 = -4, so 4 rows scrolled.
	            int offsetLineCount = (-1) * ((int)panelOffsetHeight / (_portraitWantSize + _gridSpacing));
				
				// calculated by vertical move when moved current scrollview
				if( offsetLineCount > _preOffsetLineCount )
				{				
					// Each row crossed since the last frame is loaded in turn, so a fast scroll
					// past several rows still refills every one of them.
					for( int i = _preOffsetLineCount + 1; i <= offsetLineCount; ++i )
					{
						int offsetOrderCount = i * _maxHorizontal;
						LoadRecycleItem( offsetOrderCount, true );
					}					
					
					_preOffsetLineCount = offsetLineCount;
				}
				else if( offsetLineCount < _preOffsetLineCount )
				{
					for( int i = _preOffsetLineCount - 1; i >= offsetLineCount; --i )
					{
						int offsetOrderCount = i * _maxHorizontal;
						LoadRecycleItem( offsetOrderCount, false );
					}	
					
					_preOffsetLineCount = offsetLineCount;					
				}
			}			
			
			yield return null;
		}
	}
	
	/// <summary>
	/// Scrolling down, pool row (i-1) mod cache rows takes data row (i-1)+cache rows. With a 40
	/// pool and offsetOrderCount 20, dataBaseIndex is 15 and realFakeIndex is 55, so slots 15..19
	/// move down to show items 55..59.
	/// </summary>
	private void LoadRecycleItem( int offsetOrderCount, bool isLowerData)
	{
		int cachedOffsetLineCount = (offsetOrderCount - _maxHorizontal) / _itemCachedCount + 1;
		int dataBaseIndex = (offsetOrderCount - _maxHorizontal) % _itemCachedCount;
		int realFakeIndex = dataBaseIndex + (_itemCachedCount * cachedOffsetLineCount);
		
		if( false == isLowerData )
		{
			// Scrolling up, the row's own data goes back into its pool slot: offsetOrderCount 15
			// uses slots 15..19 for items 15..19.
			dataBaseIndex = offsetOrderCount % _itemCachedCount;
			realFakeIndex = offsetOrderCount;
		}
		
		// A negative remainder (C# keeps the dividend's sign) occurs for offsetOrderCount 0 when
		// scrolling down, e.g. -5 % 40 = -5, and that row is skipped.
		if( 0 > dataBaseIndex )
			return;
		
		int actualInventorySlotMax = 0;
		
		// Outside hide mode, empty unlocked slots up to creatureSlotCount are drawn. When
		// creatures fill or exceed the slots, or in hide mode, only real creatures count.
		if( this._storageUser.creatureSlotCount - 1 < _creatureIds.Count || this._isHideMode )
		{
			actualInventorySlotMax = _creatureIds.Count;
		}
		else
		{
			actualInventorySlotMax = this._storageUser.creatureSlotCount;
		}
		
		if( realFakeIndex >= actualInventorySlotMax )
			return;
		
		for (int j = 0; j < _maxHorizontal; j++) {
			
			IconPortrait icon = _portraits [dataBaseIndex + j];
			
			// Columns past the last shown slot are hidden, so a final partial row shows only its
			// filled cells.
			if (realFakeIndex + j >= actualInventorySlotMax) {
				icon.gameObject.SetActive (false);
			} else {
				if (realFakeIndex + j < _creatureIds.Count && realFakeIndex + j > -1) {
					CreatureData creatureData = GSingleton<StorageUser>.instance.GetCreatureDataAsNo (_creatureIds [realFakeIndex + j]);
					icon.SetPortrait (creatureData);
					
					icon.SetSlotCallFunc (_runPortraitDel);
					
					if (this._selectedCreatureIds.Contains (creatureData.creatureId) == true) {
						icon.SelectSlot (true);
					}
					
					icon.SetStateLabelImageColor (Color.white);
					
					if (FormationDeck.IsInMyDecks (creatureData.creatureId)) {
						icon.ChangeState (PortraitState.Equipped);
						
						if (FormationDeck.IsInCurrentDeck (creatureData) == false) {
							icon.SetStateLabelImageColor (Color.gray);
						}
					}
					
					if (GSingleton<StorageUser>.instance.requestedCreatureId == creatureData.creatureId) {
						icon.ChangeState (PortraitState.Upgrade);
					}
					
					if (GSingleton<StorageUser>.instance.newCreatureList.Contains (creatureData.creatureId)) {
						icon.EnableNewIcon (true);
					} else {
						icon.EnableNewIcon (false);
					}
					
					switch (this._curSortType) {
					case InvenSortType.Cost:	//cost
						icon.level.text = "[FF5C56]" + TableCreature.GetCost (icon.creatureTableIndex);
						break;
					default:
						if (creatureData.level >= TableCreature.GetMaxLevel (creatureData.tableIndex)) {
							icon.level.text = "Max";
							icon.level.color = UIDirectionHandler.GetPortraitMaxLevelColor ();
						} else {
							icon.level.text = creatureData.level.ToString ();
							icon.level.color = UIDirectionHandler.GetPortraitLevelColor ();
						}
						break;
					}
					
				} else {
					// An unlocked slot with no creature, drawn as an empty portrait.
					icon.ResetSlot ();
				}
				
				icon.gameObject.SetActive (true);
			}
			
			// Every portrait in the row is repositioned to its absolute order, including hidden
			// ones.
			SetInfoPosition (icon, realFakeIndex + j);
			
			continue;
		}
	}
	
	/// <summary>
	/// Leaves hide mode and brings back the add-bag button. Called from Detach so the next Attach
	/// starts in the normal view.
	/// </summary>
	private void ResetInvenType()
	{
		this._isHideMode = false;
		this._addBagButton.gameObject.SetActive(true);
		this._hideCreatureNo = -1;
		this._hideCreatureList.Clear();
	}
	
	private int _hideCreatureNo = -1;
	private List<int> _hideCreatureList = new List<int>();
	
	/// <summary>
	/// Collects the selected creature's id, when positive, plus every inventory creature that
	/// matches any requested hide type. As a side effect it records the selected number in
	/// _hideCreatureNo, which RefreshInventory also skips.
	/// </summary>
	public List<int> GetHideCreatureIds(int selectCreatureNo, params InvenHideType[] invenHideType)
	{
		_hideCreatureNo = selectCreatureNo;
		
		CreatureData creatureData = this._storageUser.GetCreatureDataAsNo(selectCreatureNo);
		List<int> result = new List<int>();
		List<InvenHideType> invenHideTypeList = new List<InvenHideType>();
		
		for( int i = 0; i < invenHideType.Length; i ++ )
			invenHideTypeList.Add(invenHideType[i]);
			
		result.Clear();
		if( 0 < selectCreatureNo )
			result.Add( creatureData.creatureId );
		
		
		System.Collections.IDictionaryEnumerator en = this._storageUser.invenCreatures.GetEnumerator();
        while (en.MoveNext())
        {
			CreatureData cd = (CreatureData)en.Value;
			// Skips ids already collected; the selected creature is the only one that can be in
			// the result before the loop.
			if( result.Contains(cd.creatureId) )
				continue;
			
			if( invenHideTypeList.Contains(InvenHideType.MaterialCreature) && RaceType.Material == TableCreature.GetRace(cd.tableIndex) )
			{
				result.Add( cd.creatureId );
				continue;
			}
				
			if( invenHideTypeList.Contains(InvenHideType.Equipped) && FormationDeck.IsInMyDecks(cd.creatureId) ) 
			{
				result.Add( cd.creatureId );
				continue;
			}
			
			if( invenHideTypeList.Contains(InvenHideType.Upgrade) && GSingleton<StorageUser>.instance.requestedCreatureId == cd.creatureId) 
			{
				result.Add( cd.creatureId );
				continue;
			}
			
			// Rarity is compared against the selected creature's rarity.
			if( invenHideTypeList.Contains(InvenHideType.DifferentRarity) && TableCreature.GetRarity(cd.tableIndex) != TableCreature.GetRarity(creatureData.tableIndex) ) 
			{
				result.Add( cd.creatureId );
				continue;
			}
				
			// This branch does not continue. Its Contains guard is unneeded here, because
			// NotMaxLevel is its exact opposite.
			if( invenHideTypeList.Contains(InvenHideType.MaxLevel) && 
				TableCreature.GetMaxLevel(cd.tableIndex) <= cd.level  ) 
			{	
				result.Add( cd.creatureId );
			}
			if( invenHideTypeList.Contains(InvenHideType.NotMaxLevel) && 
				TableCreature.GetMaxLevel(cd.tableIndex) > cd.level )
			{
				if( result.Contains(cd.creatureId) )
					continue;
				
				result.Add( cd.creatureId );
			}
			if( invenHideTypeList.Contains(InvenHideType.NotMaxReinforce) ) 
			{
				// Creatures already at their rarity's top upgrade tier are kept visible; only
				// those below it are hidden.
				if(TableCreatureUpgrade.GetMaxUpgradeTier( TableCreature.GetRarity(cd.tableIndex) ) <= cd.reinforceLevel)
					continue;
				
				if(result.Contains(cd.creatureId))
					continue;
				
				result.Add( cd.creatureId );
			}
			
		}
		
		return result;
	}
	
	/// <summary>
	/// Replaces the hidden id list and clears the selection, but draws nothing. RefreshInventory
	/// must run afterwards for the grid and count label to change.
	/// </summary>
	public void SetInvenType(bool isHideMode, params int[] hideCreatureIds)
	{
		_hideCreatureList.Clear();
		_selectedCreatureIds.Clear();
		
		for( int i = 0; i < hideCreatureIds.Length; i++ )
			_hideCreatureList.Add(hideCreatureIds[i]);
		_isHideMode = isHideMode;
		this._addBagButton.gameObject.SetActive(!isHideMode);
		_hideCreatureCount = _hideCreatureList.Count;
	}
	
	/// <summary>
	/// For a height of 600: panelSize is 325, the clip rect is 545 tall and centered at -320, and
	/// the clip offset and local position move by +162.5 and -162.5.
	/// </summary>
	public void SetInventoryScrollViewSize(float width, float height)
	{
		float panelSize = ( height / 2.0f + this._topMenuHalfSize );
		_bagGrid.SetRect(0, -panelSize + 5.0f, width, height - 5.0f - ( this._topMenuHalfSize * 2.0f ) );
		_bagGrid.clipOffset = Vector2.up * (panelSize / 2.0f);
		_bagGrid.transform.localPosition = Vector3.down * (panelSize / 2.0f);
		
		this._bagScrollView.ResetPosition();
	}
	
	public void SetPortraitFunc(EventDelegate.Callback func)
	{
		this._portraitCallFunc = func;
	}
	
	/// <summary>
	/// Called with no null check. Attach and Detach reset the callback to OpenCreaturePopup so it
	/// is set.
	/// </summary>
	private void RunPortraitCallFunc()
	{
		if( this._isTouchEnable == true )
		{
			_portraitCallFunc();
		}
	}
	
	public void ResetPortraitCallFunc()
	{
		this._portraitCallFunc = this.OpenCreaturePopup;
	}
	
	/// <summary>
	/// Acts on the portrait that raised the click. Empty slots have no inventory id and return
	/// early. Opening a creature clears its new mark, and the pending upgrade target opens in the
	/// upgrading style.
	/// </summary>
	public void OpenCreaturePopup()
	{
		if(this._storageUser.invenCreatures.ContainsKey(PortraitBase.current.creatureId) == false)
			return;
			
		if(this._storageUser.newCreatureList.Contains(PortraitBase.current.creatureId)) {
			this._storageUser.newCreatureList.Remove(PortraitBase.current.creatureId);
			((IconPortrait)PortraitBase.current).EnableNewIcon(false);
		}
		
		CreatureData creatureData = this._storageUser.GetCreatureDataAsNo(PortraitBase.current.creatureId);
		
		if(creatureData.creatureId == this._storageUser.requestedCreatureId) {
			this._creaturePopup.OpenPopup(creatureData, CreaturePopupStyle.UpgradingCreature);
		} else {
			this._creaturePopup.OpenPopup(creatureData);
		}
	}
		
	/// <summary>
	/// Creates portraits for every missing key below makeBagCount, starting each empty, and then
	/// trims pool entries at or above it.
	/// </summary>
	private void MakeCreatureBag(int makeBagCount)
	{						
		for( int j = 0; j < makeBagCount; j ++ )
		{
			if(this._portraits.ContainsKey(j))
			{
				continue;
			}
			
			IconPortrait icon = ResourceLoader.CreatePrefab("UI", "Portrait", _bagGrid.transform).GetComponent<IconPortrait>();
			icon.SetPortrait( null );
			this._portraits.Add( j, icon );
		}
		
		List<int> removeSlots = new List<int>();
		
		for( int j = makeBagCount; j < _portraits.Count; j ++ )
			removeSlots.Add( j );
		
		// clean up not active portrait's
		for( int j = 0; j < removeSlots.Count; j++ )
		{
			// 마지막 잠금슬롯은 제외
			if(_portraits.Count > this._storageUser.creatureSlotCount)
			{
				// Checked before each removal, so trimming stops as soon as the pool holds no more
				// portraits than creatureSlotCount.
				Destroy(this._portraits[removeSlots[j]].gameObject);
				_portraits.Remove(removeSlots[j]);
			}
		}	
		
		// reset hide creature slot
		if(_portraits.ContainsKey(_hideCreatureNo))
		{
			_portraits[_hideCreatureNo].ResetSlot();
		}
	}
	
	private void EnableAllPortrait()
	{
		foreach( IconPortrait ip in this._portraits.Values )
		{
			ip.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Hides portraits with no creature (creatureId ≤ 0) so hide mode shows only candidates, and
	/// hides the add-bag button.
	/// </summary>
	private void HideEmptySlot()
	{
		for( int i = 0; i < _portraits.Count; i++ )
		{
			if(0 >= _portraits[i].creatureId)
				_portraits[i].gameObject.SetActive(false);
		}
		this._addBagButton.gameObject.SetActive(false);
	}
		
	/// <summary>
	/// Copies every formation deck so portraits in any deck get the equipped mark.
	/// </summary>
	public void RefreshAllDeckWithCheckState()
	{
		FormationDeck []decks = new FormationDeck[this._storageUser.formationDeckList.Count];
		this._storageUser.formationDeckList.Values.CopyTo(decks, 0);
		
		RefreshInventory(decks);
	}
	
	public void RefreshCurDeckWithCheckState()
	{
		RefreshInventory(FormationDeck.current);
	}
	
	public void ResetPosition()
	{
		_bagScrollView.ResetPosition();
	}
	
	/// <summary>
	/// Rebuilds the grid from the top, which is why the scroll row count is reset. The pool is
	/// sized to the visible rows plus three, and only the first pool-sized run of ids is filled;
	/// LoadRecycleItem fills the rest while scrolling.
	/// </summary>
	public void RefreshInventory(params FormationDeck []decks)
	{
		// ============================
		// visiblity
		{
			_preOffsetLineCount = 0;
			_bagScrollView.DisableSpring();
		}
        int gridVCount	= 0;
		
		Vector2 panelSize = _scrollPanel.GetViewSize();
		// A 545-unit view gives 545 / 92 = 5 rows, so 8 cached rows and 40 portraits.
		gridVCount = (int)( panelSize.y / ( _portraitWantSize + _gridSpacing ));
		
		_itemCachedLine = gridVCount + 3;
		
		System.Collections.IDictionaryEnumerator en = this._storageUser.invenCreatures.GetEnumerator();
		this._creatureIds.Clear();
		
		// Keeps the shared sort order and drops the selected creature and any hidden ids.
		for( int i = 0; i < this._storageUser.creatureSort.Count ; i ++ )
		{
			if( this._storageUser.creatureSort[i].creatureId == _hideCreatureNo )
				continue;
			if( this._hideCreatureList.Contains( this._storageUser.creatureSort[i].creatureId ) )
				continue;
			this._creatureIds.Add( this._storageUser.creatureSort[i].creatureId );
		}
		
		int makeBagCount;
        // This is the larger of slots and creatures, capped by the pool. 30 slots with 12
        // creatures gives 30 portraits; 60 slots gives 40.
        if (this._storageUser.creatureSlotCount > this._creatureIds.Count)
            makeBagCount	= this._storageUser.creatureSlotCount;
        else
            makeBagCount	= this._creatureIds.Count;
		
		if(makeBagCount > _itemCachedCount)
			makeBagCount = _itemCachedCount;
		
        MakeCreatureBag(makeBagCount);
        gridVCount			= 0;
				
		// initialize total cached slot
		en = this._portraits.GetEnumerator();
		// Lays slots out in key order and clears them, so unfilled slots show as empty.
		while (en.MoveNext())
        {
			IconPortrait icon = (IconPortrait)en.Value;
			this.SetInfoPosition(icon, gridVCount);
			icon.SetPortrait( null );
			gridVCount++;
			continue;
		}
				
		int cachedCount = _itemCachedCount;
		
		if(this._creatureIds.Count < _itemCachedCount)
			cachedCount = this._creatureIds.Count;

		for (int i = 0; i < cachedCount; i++)
        {
			// Guards against a pool smaller than the id count being filled.
			if(_portraits.Count <= i)
				continue;
			
			CreatureData creatureData = this._storageUser.GetCreatureDataAsNo(this._creatureIds[i]);
			IconPortrait icon = _portraits[i];
			icon.SetPortrait( creatureData );
			
			if( this._selectedCreatureIds.Contains( creatureData.creatureId ) == true )
			{
				icon.SelectSlot( true );
			}				
			
			icon.SetStateLabelImageColor(Color.white);
			
			if( FormationDeck.IsInMyDecks( creatureData.creatureId ) )
			{
				icon.ChangeState(PortraitState.Equipped);
				
				if( FormationDeck.IsInCurrentDeck(creatureData) == false )
				{
					icon.SetStateLabelImageColor(Color.gray);
				}
			}
			
			if(GSingleton<StorageUser>.instance.requestedCreatureId == creatureData.creatureId) 
			{
				icon.ChangeState(PortraitState.Upgrade);
			}
			
			if(GSingleton<StorageUser>.instance.newCreatureList.Contains(creatureData.creatureId))
			{
				icon.EnableNewIcon(true);
			}
			else
			{
				icon.EnableNewIcon(false);
			}			
			
			icon.SetSlotCallFunc(_runPortraitDel);
			
			switch( this._curSortType )
			{
			case InvenSortType.Cost: //cost
				icon.level.text = "[FF5C56]" + TableCreature.GetCost( icon.creatureTableIndex );
				break;
			default:
				if(creatureData.level >= TableCreature.GetMaxLevel(creatureData.tableIndex))
                {
					icon.level.text = "Max";
					icon.level.color = UIDirectionHandler.GetPortraitMaxLevelColor();
				} else {
					icon.level.text = creatureData.level.ToString();
					icon.level.color = UIDirectionHandler.GetPortraitLevelColor();
				}				
				break;
			}
			
			if ( GSingleton<StorageUser>.instance.requestedCreatureId == creatureData.creatureId )
			{
				icon.ChangeState(PortraitState.Upgrade);
			}
			
			// 선택된 소대에 들어가있으면 Equipped상태로 바꿔준다.												
			for ( int j = 0; j < decks.Length; j ++ )
			{
				// The equipped mark also comes from the decks passed in, which may differ from the
				// player's saved decks checked above.
				if (decks[j].IsInDeck(creatureData.creatureId) == true)
				{
					icon.ChangeState(PortraitState.Equipped);
				}
			}
        }
        
		// In hide mode the hidden creatures are subtracted from the count shown.
		int creatureCount = this._storageUser.invenCreatures.Count;
		if(_isHideMode)
		{
			HideEmptySlot();
			creatureCount -= this._hideCreatureCount;
		}
		else
		{
			EnableAllPortrait();
		}
		
        // The bracketed hex is a color tag for the slot total.
        GetPart<UILabel>(Parts.LabelInvenStack).text = 
			string.Format("{0}/[ffed00]{1}", creatureCount, this._storageUser.creatureSlotCount);
		
		// The refresh variant is stored by deck count. An empty deck list leaves the previous
		// choice in place.
		if(decks.Length > 1)
		{
			_refreshFunc = RefreshAllDeckWithCheckState;
		}
		else if( decks.Length == 1)
		{
			_refreshFunc = RefreshCurDeckWithCheckState;
		}
    }
	
	/// <summary>
	/// Uses the price of expansion step 1. With enough gems it asks for confirmation before buying;
	/// otherwise it offers the charge shop.
	/// </summary>
	private void OpenBuyBagSlotPopup()
	{		
		int productID = TableInitCost.GetInventoryExpantionGem (1);
		int itemCost = TableShop.GetBuyCostAmount (productID);
		
		GlobalSystemPopup.OpenPopup();
		
		if(_storageUser.gem >= itemCost)
		{
			string message = Util.StringFormat( new string[] { Localization.Get ("Cont_ExpandInven") + "\n\n" + Util.GetLocalizeText("ConsumptionCostGem", new object[]{5} ) } );
			GlobalSystemPopup.SetPopup("Title_ExpandInven", message, true);
			GlobalSystemPopup.SetConfirmationFunc(RequestAddBag);
		}
		else
		{
			GlobalSystemPopup.SetPopup("Title_Caution", "Cont_NotEnoughGem", true);
			GlobalSystemPopup.SetConfirmationFunc(new EventDelegate.Callback(OpenChargeShop));
		}		
	}
	
	private void OpenChargeShop()
	{
		ShopItemListViewer shop = ContentsViewBase.GetView<ShopItemListViewer>(ViewNo.ShopItemListViewer);
		shop.OpenView();
		shop.OpenSecondListViewer(ShopCategory.Charge);
	}

	private void RequestAddBag()
	{
		int productID = TableInitCost.GetInventoryExpantionGem(1);

		// When the purchase cannot start, the product's linked shop page opens instead.
		if(false == GSingleton<PurchaseManager>.instance.Buy(productID, ResponseBuyShopItem))
		{
			ShopItemListViewer shop = ContentsViewBase.GetView<ShopItemListViewer>(ViewNo.ShopItemListViewer);
			shop.OpenView();
		
			ShopCategory shopCategory = TableShop.GetLinkedShop(productID);
		
			shop.OpenSecondListViewer(shopCategory);
		}
    }
	
	/// <summary>
	/// Steps to the next sort type, wrapping to Rarity once the numeric value reaches 4. The choice
	/// is saved to StorageUser and PlayerPrefs under "SortType".
	/// </summary>
	private void OnClickSort( )
	{	
		_curSortType = _curSortType + 1;
		
		if((int)(_curSortType) >= 4)
		{
			_curSortType = InvenSortType.Rarity;
		}
		
		//store
		_storageUser.lastSortType = _curSortType;
		
		PlayerPrefs.SetInt("SortType", (int) _curSortType);
		PlayerPrefs.Save();

		this._sortButtonLabel.text = Localization.Get(_curSortType.ToString());
		
		// sort start
		GSingleton<StorageUser>.instance.creatureSort.Sort(new SortCreatures(_curSortType, true));
		
		// 먼저 덱에 배치된 인벤 순서는 최상위로 올린다.
		EquipCreatureSort();
		
		// Null until RefreshInventory has run with at least one deck, in which case nothing is
		// redrawn.
		if(false == ReferenceEquals(_refreshFunc, null))
		{
			_refreshFunc();
		}	
	}
	
	/// <summary>
	/// Clears only the visual mark on pooled portraits; _selectedCreatureIds keeps its ids.
	/// </summary>
	public void ResetSelected()
	{
		System.Collections.IDictionaryEnumerator en = this._portraits.GetEnumerator();
        while (en.MoveNext())
        {
			PortraitBase icon = (PortraitBase)en.Value;
			icon.SelectSlot( false );
			continue;
		}
	}
	
	/// <summary>
	/// Searches only the pool, so a creature whose row is not currently loaded returns null.
	/// </summary>
	public IconPortrait GetPortraitByCreatureId(int creatureId)
	{
		System.Collections.IDictionaryEnumerator en = this._portraits.GetEnumerator();
        while (en.MoveNext())
        {
			IconPortrait icon = (IconPortrait)en.Value;
			if(icon.creatureId == creatureId)
				return icon;
		}		
		return null;
	}
	
	private void ResponseBuyShopItem( creatures.Response msg )
    {
		var productID = TableInitCost.GetInventoryExpantionGem(1);
		
		// Ignores responses for any product other than the slot expansion.
		if( GSingleton<PurchaseManager>.instance.lastPurchaseItemNo != productID )
			return;
		
		GSingleton<StorageUser>.instance.AddCreatureSlot(TableInitData.GetInventoryIncreaseSize(1));
		GSingleton<StorageUser>.instance.gem = msg.server_gem;
    
		if(false == ReferenceEquals(_refreshFunc, null))
		{
			_refreshFunc();
		}
		
		ContentsViewBase._topUserInfo.RefreshData(ItemType.Gem);
    }
	
	/// <summary>
	/// Stable partition of the shared list with deck members first. Inserting at equipCount shifts
	/// the current item to i + 1, which is then removed: [A, B*, C*] becomes [B, A, C] and then [B,
	/// C, A].
	/// </summary>
	public void EquipCreatureSort()
	{
		int equipCount = 0;
		for( int i = 0; i < this._storageUser.creatureSort.Count; i += 1 )
		{
			if( FormationDeck.IsInMyDecks( this._storageUser.creatureSort[i].creatureId ) )
			{
				this._storageUser.creatureSort.Insert( equipCount++, this._storageUser.creatureSort[i] );
				this._storageUser.creatureSort.RemoveAt( i + 1 );
			}			
		}
	}
	
	/// <summary>
	/// Returns the first Normal-state portrait in slot order, falling back to slot key 1.
	/// </summary>
	public IconPortrait GetFreePortrait()
	{
		System.Collections.IDictionaryEnumerator en = this._portraits.GetEnumerator();
		IconPortrait icon = null;
        while (en.MoveNext())
        {
			icon = (IconPortrait)en.Value;
			if(icon.state == PortraitState.Normal)
				return icon;
		}		
		return this._portraits[1];
	}
	
	/// <summary>
	/// Returns the index-th (zero-based) pooled portrait whose race is Material; index 1 gives the
	/// second one in slot order.
	/// </summary>
	public IconPortrait GetMaterialPortraitByIndex(int index)
	{
		System.Collections.IDictionaryEnumerator en = this._portraits.GetEnumerator();
		IconPortrait icon = null;
		int idx = 0;
        while (en.MoveNext())
        {
			icon = (IconPortrait)en.Value;
			
			if(TableCreature.GetRace(icon.creatureTableIndex) == RaceType.Material)
			{
				if(idx >= index)
					return icon;
				idx ++;
			}
		}		
		return null;
	}
	
	/// <summary>
	/// Returns the first pooled portrait whose creature's reinforce level is 5 or more.
	/// </summary>
	public IconPortrait GetMaxReinforcePortrait()
	{
		System.Collections.IDictionaryEnumerator en = this._portraits.GetEnumerator();
		IconPortrait icon = null;
        while (en.MoveNext())
        {
			icon = (IconPortrait)en.Value;
			
			if(5 <= icon.creatureData.reinforceLevel)
			{
				return icon;
			}
		}		
		return null;
	}
	
	/// <summary>
	/// An index past the pool size falls back to GetFreePortrait instead of a key lookup.
	/// </summary>
	public IconPortrait GetPortrait(int portraitIndex)
	{
		if(this._portraits.Count <= portraitIndex)
			return this.GetFreePortrait();
		return this._portraits[portraitIndex];
	}
	
	/// <summary>
	/// Returns the first pooled portrait with that table index in slot order, or null.
	/// </summary>
	public IconPortrait GetPortraitByTableId(int tableId)
	{
		System.Collections.IDictionaryEnumerator en = this._portraits.GetEnumerator();
		IconPortrait icon = null;
        while (en.MoveNext())
        {
			icon = (IconPortrait)en.Value;
			if(icon.creatureTableIndex == tableId)
			{
				return icon;
			}
		}		
		return null;
	}
	
}
}
