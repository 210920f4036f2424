/*
 * Shows the creature collection as pages of up to 100 portraits, ordered by each collection table
 * entry's sort value. OnInitialize builds the fixed portrait grid once, wires each tab button to
 * OpenPage with its page number and derives the sorted creature and bit-index lists. Opening the
 * view requests the book from the game server. The response replaces the stored bits and redraws
 * the current page, where a portrait is lit when its bit is set. Tapping a portrait opens the
 * creature popup, and closing the view clears all new markers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using creatures;

namespace Creatures
{
public class CreatureBookView : ContentsViewBase
{
	/// <summary>
	/// Values are the keys GetPart looks up among this view's children.
	/// </summary>
	private enum Parts
	{
		TabParent = 1,
		SelectTab = 5,
		LabelInvenStack = 6,
		PortraitsParent = 7,
	}
	private readonly int _portraitBasicSize = 72;
	private readonly int _portraitWantSize = 82;

	private readonly int _gridSpacing = 10;
	private readonly int _maxHorizontal = 5;
	private readonly int _pageViewerLimit = 100;
	/// <summary>
	/// Pages are 1-based and the upper bound is exclusive: page 2 covers sorted positions 100 to
	/// 199.
	/// </summary>
	private int _firstPortraitNo { get { return (_currentPage - 1) * _pageViewerLimit ; } }
	private int _lastPortraitNo {get{ return _firstPortraitNo + _pageViewerLimit ; } }
	private int _currentPage = 1;
	private int _maxPage = 4;

	private UILabel _creatureStack;
	private GameObject _portraitParent;
	private float _portraitScaling;
	private GameObject _selectTab;

	private CreatureBookData _oldBookData = GSingleton<StorageUser>.instance.creatureBookData;
	private CreatureBookData _bookData = GSingleton<StorageUser>.instance.creatureBookData;
		
	private List<IconPortrait> _portraitList = new List<IconPortrait>();
	
	private Dictionary<int, TableCollectionListData> _dicCollectionList;
	
	private SortedDictionary<int, int> _sortDicCreatureNoList = new SortedDictionary<int, int>();//collectiondata or book에서 쓰는 순서
	private Dictionary<int, int> _indexKeyList = new Dictionary<int, int>();
	private List<int> _creatureNoList = new List<int>();
	
	private SortedDictionary<int, int> _sortIndexAndIndex = new SortedDictionary<int, int>();
	private List<int> _indexAndSortIndex = new List<int>();
	
	private Dictionary<int, UIButton> _tabList;

	private EventDelegate.Callback _portraitCallFunc;

	// genearted method
	public override void OnInitialize()
	{
		// set instance
		_creatureStack = this.GetPart<UILabel>(Parts.LabelInvenStack);
		_portraitParent = this.GetPart<GameObject>(Parts.PortraitsParent);
		_selectTab = this.GetPart<GameObject>(Parts.SelectTab);
		
		float hScale = _portraitParent.GetComponent<UIPanel>().height / 2.0f - 50f;
		// Scales the 72-unit prefab to the wanted 82 units: 1 + 10/72, about 1.139.
		_portraitScaling = 1f + Mathf.Abs (_portraitBasicSize - (float)_portraitWantSize) / _portraitBasicSize;
		
		// creat instance
		for( int pos=0; pos<_pageViewerLimit; pos++ )
		{
			IconPortrait iconPortrait = ResourceLoader.CreatePrefab("UI", "Portrait", _portraitParent.transform).GetComponent<IconPortrait>();
			int portraitGridSize = _portraitWantSize + _gridSpacing ;
			// Cells are 92 units apart, and with five columns the first column sits two cells left
			// of center. The columns therefore fall at -184, -92, 0, 92 and 184, and rows step
			// down by 92 from 46. For example, slot 7 is column 2, row 1, at (0, -46).
			int initPos_H = (_maxHorizontal % 2==0) ? portraitGridSize * 2 + portraitGridSize/2 : portraitGridSize * 2;
			float initPos_V = portraitGridSize/2;
			float localPos_H = -initPos_H + portraitGridSize * (pos%_maxHorizontal);
			float localPos_V = initPos_V - portraitGridSize * (pos/_maxHorizontal);
			iconPortrait.SetScale(_portraitScaling,_portraitScaling);
			iconPortrait.transform.localPosition = new Vector3(localPos_H, localPos_V, 0f);
			iconPortrait.SetPortrait(null);
			_portraitList.Add( iconPortrait );
		}

		GameObject tabParent = this.GetPart<GameObject>(Parts.TabParent);
		_tabList = UI.GetUIChildList<UIButton>(tabParent);
		foreach( var keyValuePair in _tabList ) {
			UIButton tab = keyValuePair.Value;
			int page = keyValuePair.Key;
			// The delegate names OpenPage by string and fills its single parameter, so each tab's
			// child list key is the page it opens.
			EventDelegate openTabDelegate = new EventDelegate(this, "OpenPage");
			openTabDelegate.parameters[0].value = page;
			EventDelegate.Add(tab.onClick, openTabDelegate);
		}

		_dicCollectionList = TableCollectionList.GetSheet();
		// Table orders run from 1 to the table count. Three maps are kept: sort value to creature
		// number, order to sort value, and sort value to order. SortedDictionary.Add throws on a
		// repeated sort value.
		for( int order=1; order<=TableCollectionList.GetTableCount(); order++ ) {
			_sortDicCreatureNoList.Add( TableCollectionList.GetCollectionSort(order), TableCollectionList.GetCollectionCreatureNo(order) );
			_indexKeyList.Add( order, TableCollectionList.GetCollectionSort(order) );
			
			_sortIndexAndIndex.Add(TableCollectionList.GetCollectionSort(order), order);
		}
		
		// Walking the sorted maps lays entries out by ascending sort value. _creatureNoList gets
		// the creature numbers, and _indexAndSortIndex gets the table order of the entry at each
		// sorted position.
		_creatureNoList.Clear();
		SortedDictionary<int, int>.Enumerator enumCreatureNoList = _sortDicCreatureNoList.GetEnumerator();
		while (enumCreatureNoList.MoveNext ()) {
			_creatureNoList.Add( enumCreatureNoList.Current.Value );
		}
		
		_indexAndSortIndex.Clear();
		SortedDictionary<int, int>.Enumerator enumIndexAndIndex = _sortIndexAndIndex.GetEnumerator();
		while (enumIndexAndIndex.MoveNext ()) {
			_indexAndSortIndex.Add( enumIndexAndIndex.Current.Value );
		}
		
		// With 250 entries this gives 3 pages. An exact multiple such as 200 also gives 3, and the
		// last of them has every portrait hidden.
		_maxPage = TableCollectionList.GetTableCount() / _pageViewerLimit + 1;
	}

	public void OpenCreaturePopup( int portraitOrder )
	{
		// The popup reads the creature from PortraitBase.current, while portraitOrder selects
		// which grid slot loses its new marker.
		if (GSingleton<StorageUser>.instance.newBookCreatureList.Contains (PortraitBase.current.creatureTableIndex) ) {
			GSingleton<StorageUser>.instance.newBookCreatureList.Remove( PortraitBase.current.creatureTableIndex );
			_portraitList[portraitOrder].EnableNewIcon(false);
		}
		CreatureData creatureData = new CreatureData( -1, PortraitBase.current.creatureTableIndex, 1, 1, 0L, 0, 0, false );
		CreaturePopup creaturePopup = PopupBase.GetPopup(PopupUINo.CreaturePopup).GetComponent<CreaturePopup>();
		creaturePopup.OpenPopup( creatureData, CreaturePopupStyle.CreatureBookLayout );
	}

	public void OpenPage(int page)
	{
		// Out-of-range pages, including a tab key above _maxPage, are ignored.
		if( (page<1) || (page>_maxPage) )
			return;
		
		_currentPage = page;
		
		_selectTab.transform.localPosition = _tabList[page].transform.localPosition;
		_bookData.RefreshTrueBitCount ();
		for (int order=_firstPortraitNo; order<_lastPortraitNo; order++)
		{
			int localOrder = order%_pageViewerLimit;
			// _indexKeyList keys are 1 to the table count, so this holds exactly while order is
			// below the count. With 150 entries, page 2 shows slots 0 to 49 and hides slots 50 to
			// 99.
			if( _indexKeyList.ContainsKey(order+1) ) { // key가 순서(1부터 쓰기때문에 지금 order+1하고 비교)
				_portraitList[localOrder].gameObject.SetActive(true);
				int creatureTableIndex = _creatureNoList[order];
				_portraitList[localOrder].isMaxLevelIcon = true;
				_portraitList[localOrder].SetPortraitFromTableIndex( creatureTableIndex );
				// The owned and max-level bits are looked up by the entry's table order, not by
				// its sorted position.
				_portraitList[localOrder].EnablePortrait( _bookData.HasCreatureByNo(_indexAndSortIndex[order]) );//n번째 프로퍼티
				_portraitList[localOrder].EnableMaxLevelIcon( GSingleton<StorageUser>.instance.creatureMaxLevelData.HasCreatureByNo(_indexAndSortIndex[order]) );
				EventDelegate portraitSlotDelegate = new EventDelegate(this, "OpenCreaturePopup");
				// Passes the slot index so that OpenCreaturePopup clears the new marker on the
				// right portrait.
				portraitSlotDelegate.parameters[0].value = localOrder;
				_portraitList[localOrder].SetSlotCallFunc( portraitSlotDelegate );

				_portraitList[localOrder].EnableNewIcon(false);
				if (GSingleton<StorageUser>.instance.newBookCreatureList.Contains (creatureTableIndex)) {
					_portraitList[localOrder].EnableNewIcon(true);
				}
			}
			else _portraitList[localOrder].gameObject.SetActive(false);
		}
		int creatureCount = _creatureNoList.Count;
		_portraitParent.GetComponent<UIScrollView> ().ResetPosition ();
		// Shows the owned and total counts padded to three digits, so 7 of 150 reads 007/150.
		_creatureStack.text = string.Format("{0:D3}/{1:D3}", GSingleton<StorageUser>.instance.creatureBookData.GetTrueBitCount(), creatureCount );
	}

	public override void OpenView() {
		base.OpenView ();
		// The page is drawn when the server response arrives, not here.
		RequestGetBook ();
	}

	public override void CloseView()
	{
		// New markers last only while the view is open.
		GSingleton<StorageUser>.instance.newBookCreatureList.Clear ();
		base.CloseView ();
	}

	void RequestGetBook()
	{
		var request = new creatures.Request();
		request.mail_id = 0;
		this.SendGameServer (C2S_Command.GET_CREATURE_BOOK, request, ResponseGetCreatureBook);
	}

	void ResponseGetCreatureBook(creatures.Response msg)
	{
		// The copy keeps the previous bits, because SetCreatureBookData replaces the BitArray
		// instead of changing it.
		_oldBookData = _bookData.Clone();
		GSingleton<StorageUser>.instance.creatureBookData.SetCreatureBookData(msg.creature_book);
		_bookData.SetCreatureBookData (msg.creature_book);
		_bookData.RefreshTrueBitCount();
		// Redraws the page last shown, which is page 1 until a tab is pressed.
		OpenPage (_currentPage);
	}
}
}
