using System;
using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// Base of every popup. Popups are registered once from the popup root's children, keyed by
	/// PopupUINo, and looked up with GetPopup; every popup sets up its parts on its first open.
	/// Open popups lie one over another: current is the top one, and closing it makes the one
	/// beneath current again.
	/// </summary>
	public abstract class PopupBase : NetBehaviour
	{
		/// <summary>
		/// Part number of the cancel button in every popup that has one.
		/// </summary>
		private const int CancelPart = 99;
		/// <summary>
		/// Name of the cost label in popups whose confirm button can show a cost.
		/// </summary>
		private const string CostValueName = "CostValue";

		protected Dictionary<int, GameObject> parts
		{
			get { return _parts; }
		}
		private Dictionary<int, GameObject> _parts = new Dictionary<int, GameObject>();
		private bool _isInitialize = false;
		private bool _isOpen = false;
		private EventDelegate.Callback _closeAfterFunc = null;

		protected UIButton _cancelButton = null;
		protected UILabel _costValue = null;

		public bool isOpen { get { return _isOpen; } }

		public abstract void OnInitialize();

		private static Dictionary<int, PopupBase> _popupList = null;
		private static List<PopupBase> _openPopupList = new List<PopupBase>();
		private static PopupBase _current = null;

		public static PopupBase current { get { return _current; } }
		public static bool isOpenPopup { get { return 0 < _openPopupList.Count; } }

		/// <summary>
		/// Parts, the cancel button and the cost label are found before OnInitialize, so
		/// subclasses use them there; the cancel button closes the popup unless a caller sets
		/// another handler on it.
		/// </summary>
		void InitPopup()
		{
			if (_isInitialize == true) return;
			_isInitialize = true;

			UI.GetUIChildList<GameObject>(_parts, this.gameObject);
			_cancelButton = GetPart<UIButton>(CancelPart);
			if (null != _cancelButton)
			{
				EventDelegate.Add(_cancelButton.onClick, ClosePopup);
			}
			foreach (UILabel label in GetComponentsInChildren<UILabel>(true))
			{
				if (label.name == CostValueName)
				{
					_costValue = label;
					break;
				}
			}

			this.OnInitialize();
		}

		/// <summary>
		/// Opens this popup over any that are open; isIndependent tells a popup of its own (true)
		/// from one that shows over another popup (false).
		/// </summary>
		public virtual void OpenPopup(bool isIndependent)
		{
			InitPopup();
			_openPopupList.Remove(this);
			_openPopupList.Add(this);
			_current = this;
			_isOpen = true;
			gameObject.SetActive(true);
		}

		public void OpenPopup()
		{
			OpenPopup(false);
		}

		/// <summary>
		/// For button and event callbacks.
		/// </summary>
		public void OpenDefaultPopup()
		{
			OpenPopup();
		}

		/// <summary>
		/// The function set by SetCloseAfterFunc runs once, after the popup has closed.
		/// </summary>
		public virtual void ClosePopup()
		{
			_isOpen = false;
			gameObject.SetActive(false);
			_openPopupList.Remove(this);
			if (this == _current)
			{
				_current = (0 < _openPopupList.Count) ? _openPopupList[_openPopupList.Count - 1] : null;
			}

			if (null != _closeAfterFunc)
			{
				EventDelegate.Callback func = _closeAfterFunc;
				_closeAfterFunc = null;
				func();
			}
		}

		public void SetCloseAfterFunc(EventDelegate.Callback func)
		{
			_closeAfterFunc = func;
		}

		public void HideCancelButton(bool isHide)
		{
			if (null != _cancelButton)
			{
				_cancelButton.gameObject.SetActive(!isHide);
			}
		}

		protected T GetPart<T>(Enum partEnum) where T : UnityEngine.Object
		{
			return GetPart<T>(Convert.ToInt32(partEnum));
		}

		protected T GetPart<T>(int partIndex) where T : UnityEngine.Object
		{
			// Null when the key is missing or the part lacks a T.
			if (parts.ContainsKey(partIndex) == false) return null;
			if (typeof(T) == typeof(GameObject))
			{
				return _parts[partIndex] as T;
			}
			return _parts[partIndex].GetComponent(typeof(T)) as T;
		}

		/// <summary>
		/// Registers the popups under parent, all closed; each sets itself up on its first open.
		/// </summary>
		public static void InitializePopupBase(GameObject parent)
		{
			_openPopupList.Clear();
			_current = null;
			_popupList = UI.GetUIChildList<PopupBase>(parent);
			foreach (var popup in _popupList.Values)
			{
				popup._isOpen = false;
				popup.gameObject.SetActive(false);
			}
		}

		public static void DestroyAllView()
		{
			_openPopupList.Clear();
			_current = null;
			if (null != _popupList)
			{
				_popupList.Clear();
				_popupList = null;
			}
		}

		/// <summary>
		/// Null when no popup of that number is registered.
		/// </summary>
		public static PopupBase GetPopup(PopupUINo no)
		{
			PopupBase popup = null;
			if (null != _popupList)
			{
				_popupList.TryGetValue((int)no, out popup);
			}
			return popup;
		}
	}
}
