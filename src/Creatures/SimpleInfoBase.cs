/*
 * Base class of the list entries: it maps a prefab's numbered children to parts, stores the data
 * being shown, and records the last tapped entry in one static _current shared by all subclasses.
 * SetSimpleInfo initializes on first use, stores the data and then calls the subclass's
 * OnSetSimpleInfo; RefreshSimpleInfo repeats that draw with the stored data. The entry's own
 * UIButton, when present, keeps SetCurrent at the head of its click list, with any extra delegate
 * after it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Creatures {
	abstract public class SimpleInfoBase : MonoBehaviour {
		protected static SimpleInfoBase _current = null;
        /// <summary>
        /// Children by key from UI.GetUIChildList; replaced in Initialize, so parts can be read
        /// only after that.
        /// </summary>
        private Dictionary<int, GameObject> _composition = new Dictionary<int, GameObject>();
		private DataStructBase _infoData = null;
		private bool			_isInitialize = false;
		protected GameObject	_background = null;
		protected UIButton 		_infoFuncButton = null;
		protected int			_userId = -1;

		public static SimpleInfoBase current{
			get { return _current; }
		}
		
		protected Dictionary<int, GameObject> composition { get{return _composition;} }
		public DataStructBase infoData{ get{return _infoData; } }
		public int userId { get { return _userId; } }

		#region Initialize
		public virtual void Initialize() {
			// Simple Info 시작시 파츠들 찾는다
			_isInitialize = true;
			_composition = UI.GetUIChildList<GameObject>(gameObject);
			// Key 0 is taken as the background when present.
			if(_composition.ContainsKey(0)) {
				_background = _composition[0];
			}

			_infoFuncButton = GetComponent<UIButton>();
			if (null != _infoFuncButton)
			{
				// Cleared before SetCurrent is added, so a second Initialize does not add it
				// twice.
				_infoFuncButton.onClick.Clear();
                EventDelegate.Add(_infoFuncButton.onClick, SetCurrent);
			}

			OnInitialize();
		}

		abstract protected void OnInitialize();
		#endregion
		
		#region GetParts
		protected T GetPart<T>(System.Enum partEnum) where T : UnityEngine.Object	
		{
			// An enum converts to its underlying number, so a part enum's explicit values are the
			// child keys.
			return GetPart<T>(Convert.ToInt32(partEnum));
		}
		
		/// <summary>
		/// GameObject parts come straight from the map, and other types come from GetComponent,
		/// returning null if the child lacks one; a key missing from the map throws
		/// KeyNotFoundException.
		/// </summary>
		protected T GetPart<T>(int partIndex) where T : UnityEngine.Object 
		{
			T found = null;
			if(typeof(T) == typeof(GameObject)) 
			{
				found = _composition[partIndex] as T;
			}
			else 
			{
				found = _composition[partIndex].GetComponent(typeof(T)) as T;
			}
			return found;
		}
		#endregion

        public virtual void SetSimpleInfoFuncUnit(EventDelegate del)
        {
            if (null == _infoFuncButton)
            {
                return;
            }
            _infoFuncButton.onClick.Clear();
            if (null == del)
            {
                EventDelegate.Add(_infoFuncButton.onClick, SetCurrent);
            }
            else
            {
                // SetCurrent goes in ahead of the extra handler, so the entry becomes current
                // before that handler runs.
                EventDelegate.Add(_infoFuncButton.onClick, SetCurrent);
                EventDelegate.Add(_infoFuncButton.onClick, del);
            }
        }

        public virtual void SetSimpleInfoFuncUnit(EventDelegate.Callback func)
        {
            if (null == _infoFuncButton)
            {
                return;
            }
            _infoFuncButton.onClick.Clear();
            if (null == func)
            {
                EventDelegate.Add(_infoFuncButton.onClick, SetCurrent);
            }
            else
            {
                EventDelegate.Add(_infoFuncButton.onClick, SetCurrent);
                EventDelegate.Add(_infoFuncButton.onClick, func);
            }
        }

        #region Public Functions
		public virtual void SetSimpleInfo(DataStructBase data) {
			// Initialization happens here on first use, so entries need no separate setup call;
			// the data is stored before the draw so subclasses can read infoData inside it.
			if(!_isInitialize) {
				Initialize();
			}
			_infoData = data;
            OnSetSimpleInfo(data);
		}
		abstract protected void OnSetSimpleInfo(DataStructBase data);

		public void RefreshSimpleInfo() {
            // Redraws with the stored data; before any SetSimpleInfo that data is null and
            // Initialize has not run.
            OnSetSimpleInfo(_infoData);
		}

		public virtual void SetCurrent() {
            _current = this;
		}
		#endregion
	}
	
}
