/*
 * Manages full-screen content views as scene children, with one view current at a time.
 * InitializeViewBase stores the layout root and collects every ContentsViewBase under its view
 * parent into a static registry keyed by view number. It then hides them all and opens the main
 * view. Views are reached through GetView and switched with OpenView, which closes the current
 * view first. Each view indexes its own children for GetPart on first open and borrows shared
 * attach UI from a static pool, which CloseView detaches again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Creatures {
public abstract class ContentsViewBase : NetBehaviour
{
	protected Dictionary<int, GameObject> parts {
		get { return _parts; }
	}
	/// <summary>
	/// Child objects of this view, keyed by the number UI.GetUIChildList assigns. InitView fills it
	/// once and GetPart reads it.
	/// </summary>
	private Dictionary<int, GameObject> _parts = new Dictionary<int, GameObject>();
	/// <summary>
	/// Shared attach UI borrowed through AddAttachUI. CloseView detaches every entry and empties
	/// the list.
	/// </summary>
	private List<AttachUIBase> _attachedUI = new List<AttachUIBase>();
	private bool _isInitialize = false;
	private ViewNo _viewNo = ViewNo.None;
	public ViewNo viewNo { get { return _viewNo; } }
	
	public abstract void OnInitialize(); //Parts Setting,
	
	private static Dictionary<int, ContentsViewBase> _contentsViewList = null;
	private static Dictionary<int, AttachUIBase> _attachUIList = null;
	private static ContentsViewBase _currentView  = null;		// 현재 view
	private static ContentsViewBase _previousView = null;
	/// <summary>
	/// Views opened since the last main-type view. OpenView clears it on a main-type view, and
	/// DestroyAllView closes every entry.
	/// </summary>
	private static List<ContentsViewBase> _openViewList = new List<ContentsViewBase>();
	public static ContentsViewBase currentView { get { return _currentView ; } }
	public static ContentsViewBase previousView{ get { return _previousView; } }
	public static List<ContentsViewBase> openViewList{ 
		get { return _openViewList ; }
		set { _openViewList = value; }
	}

	private static bool _isAddTempView = false;
	public static bool isAddTempView {
		get { return _isAddTempView ; }
		set { _isAddTempView = value; }
	}

	protected static LayoutRoot _layoutRoot = null;
	/// <summary>
	/// These layout accessors return null until InitializeViewBase has stored a layout root, which
	/// is why callers check for null first.
	/// </summary>
	public static BackButtonController _backController {
		get {
			if( null==_layoutRoot) {
				return null;
			}
			return _layoutRoot.backController;
		}
	}
	public static CreatureFormationView _creatureFormationView {
		get {
			if( null==_layoutRoot) {
				return null;
			}
			return _layoutRoot.creatureFormationView;
		}
	}
	public static ContentsTabView _tabView {
		get {
			if( null==_layoutRoot) {
				return null;
			}
			return _layoutRoot.tabView;
		}
	}
	public static TopUserInfoView _topUserInfo {
		get {
			if( null==_layoutRoot) {
				return null;
			}
			return _layoutRoot.topUserView;
		}
	}
	public static ContentsFrame _contentsFrame {
		get {
			if( null==_layoutRoot) {
				return null;
			}
			return _layoutRoot.contentsFrame;
		}
	}
	public static ChatView _chatView {
		get {
			if( null==_layoutRoot) {
				return null;
			}
			return _layoutRoot.chatView;
		}
	}
	public void OpenDialogBox() { MonoSingleton<DialogPopup>.instance.OpenDialogBox(); }

	/// <summary>
	/// Runs once per view: it indexes the children, reads the view number from the object name and
	/// calls the subclass OnInitialize. The number is the part before the first underscore and is
	/// read only when the name contains one. A child named "3_Shop" gets ViewNo 3, while "Shop"
	/// keeps ViewNo.None; a non-numeric prefix makes Convert.ToInt32 throw.
	/// </summary>
	void InitView()
	{
		if (_isInitialize == true) return;
		// Makes this view current when none is. For the first view ever opened, OpenView's close
		// step then runs on the view itself and records it as the previous view before it is
		// reactivated.
		if (null == _currentView) {
			_currentView = this;
		}
		_parts = UI.GetUIChildList<GameObject>(this.gameObject);
		_isInitialize = true;
		string[] split = this.gameObject.name.Split ('_');
		if (1 < split.Length) {
			_viewNo = (ViewNo)Convert.ToInt32(split[0]);
		}
		this.OnInitialize();
	}
	
	public virtual void OpenView()
	{
		// Returns early when the view is already current, so reopening it skips the close, tab and
		// title steps.
		if (this == _currentView)
			return;
		if (_isInitialize == false)
			InitView();
		if (null != _currentView) {
			_currentView.CloseView();
			_previousView = _currentView;
		}
		_currentView = this;
		if (null != _tabView && ViewNo.None != viewNo)
			_tabView.SetSelectIcon(_viewNo);
		// A view counts as main-type when its number modulo 10 equals the main view's value, and
		// opening one restarts the open list. The main view itself is never added to the list.
		bool isMainView = ( (int)viewNo%10 == (int)ViewNo.MainUIView ) ? true : false;
		if (isMainView) {
			_openViewList.Clear();
		}
		if (false == _openViewList.Contains (this)) {
			if (_viewNo != ViewNo.MainUIView)
				_openViewList.Add (this);
		}
		gameObject.SetActive (true);
		if (null != _contentsFrame) {
			// The title key is "Mid_" plus the enum name, passed together with the numeric view
			// number.
			_contentsFrame.OpenTitleFrame("Mid_"+_viewNo.ToString(), (int)_viewNo);
		}
		if (null != _backController) {
			// Clears any back button handler left by the previous view.
			_backController.SetBackButtonEvent (null);
		}
	}

	public virtual void CloseView()
	{
		// Unity's overloaded equality makes this true for a destroyed component, so closing a
		// destroyed view does nothing.
		if (null == this)
			return;
		if (null != gameObject) {
			gameObject.SetActive(false);
		}
		// Attached UI 제거
		if (null != _attachedUI) {
			foreach (var attachUI in _attachedUI) {
				attachUI.Detach();
			}
			_attachedUI.Clear();
		}
	}

	protected T GetPart<T>(Enum partEnum) where T : UnityEngine.Object
	{
		// Enum members are converted to their integer value, so a subclass Parts enum names keys
		// held in parts.
		return GetPart<T>(Convert.ToInt32(partEnum));
	}
	
	protected T GetPart<T>(int partIndex) where T : UnityEngine.Object
	{
		T ui = null;
		// A missing key returns null. A GameObject is returned as stored; any other type is
		// fetched as a component of that child and is null when the child lacks it.
		if (parts.ContainsKey(partIndex)==false) return null;
		if (typeof(T) == typeof(GameObject)) {
			ui = _parts[partIndex] as T;
		} else {
			ui = _parts[partIndex].GetComponent(typeof(T)) as T;
		}
		return ui;
	}

	public virtual AttachUIBase AddAttachUI(AttachUINo uiNo, Transform parentTrs)
	{
		// Attach UI comes from the static pool, so one instance can move between views. The
		// Contains check keeps it listed once when it is attached again. An unknown uiNo throws
		// KeyNotFoundException.
		AttachUIBase attachUI = GetAttachUI(uiNo);
		if (false == _attachedUI.Contains(attachUI)) {
			_attachedUI.Add (attachUI);
		}
		attachUI.Attach (parentTrs);
		return attachUI;
	}

	public void OnDestroy()
	{
		// This removes the entry for this view's own number.
		if( null!=_contentsViewList)
			_contentsViewList.Remove( (int)viewNo );
	}

	/// <summary>
	/// Rebuilds the shared attach UI pool from the children of the given parent and hides every
	/// entry until a view attaches it.
	/// </summary>
	public static void InitializeAttachUI(GameObject attachUIParent) {
		if (null != _attachUIList)
			_attachUIList.Clear ();
		_attachUIList = UI.GetUIChildList<AttachUIBase>(attachUIParent);
		foreach (var attachUI in _attachUIList.Values) {
			attachUI.gameObject.SetActive(false);
		}
		AttachUIBase.InitializeAttachUI(attachUIParent);
	}

	public static void InitializeViewBase(LayoutRoot layoutRoot)
	{
		_layoutRoot = layoutRoot;
		_openViewList.Clear();
		// The registry is built only when absent. A second call keeps the existing views and does
		// not reopen the main view unless DestroyAllView has dropped the registry.
		if (null == _contentsViewList) {
			_contentsViewList = UI.GetUIChildList<ContentsViewBase>(_layoutRoot.contentsViewParent);
			// 최초 상태는 모두 비활성화 상태로 만든다.
			foreach (var contentsView in _contentsViewList.Values) {
				contentsView.gameObject.SetActive(false);
			}
			// Throws KeyNotFoundException when no child carries the main view's number.
			_contentsViewList[(int)ViewNo.MainUIView].OpenView();
		}
	}

	public static void DestroyAllView()
	{
		foreach (var view in _openViewList) {
			view.CloseView();
		}
		_openViewList.Clear();
		// Resetting the current view means the next OpenView does not try to close a view from the
		// torn-down layout.
		_currentView = null;
		if( null!=_contentsViewList ) {
			_contentsViewList.Clear();
			_contentsViewList = null;
		}
	}

	public static ContentsViewBase GetView(ViewNo no)
	{
		// Throws KeyNotFoundException for an unregistered number. The generic overload below also
		// throws InvalidCastException when the view is of another type.
		return _contentsViewList [(int)no];
	}

	public static T GetView<T>(ViewNo no) where T : ContentsViewBase
	{
		return (T)_contentsViewList[(int)no];
	}

	public static AttachUIBase GetAttachUI(AttachUINo no)
	{
		return _attachUIList[(int)no];
	}

	protected void EnterCreatureInven() {
		CreatureContentsView CreatureInvenView = GetView<CreatureContentsView>(ViewNo.Creature);
		CreatureInvenView.OpenView();
	}
	
	protected void EnterChargeShop()
	{
		ShopItemListViewer shopview = GetView<ShopItemListViewer>(ViewNo.ShopItemListViewer);
		shopview.OpenView();
		shopview.OpenSecondListViewer(ShopCategory.Charge);
	}

	public GameObject GetUIGameObject(int number) { return this.GetPart<GameObject> (number); }
}
}
