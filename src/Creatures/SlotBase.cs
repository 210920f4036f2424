/*
 * Base for clickable UI slots. InitSlot reads the button, the transform and the children keyed by
 * number, taking key 1 as the slot sprite and key 5 as the selection effect. SetSlotCallFunc
 * chains SelectCurrent ahead of the given click delegate, so the clicked slot becomes the static
 * current shared by all slots until ResetCurrent.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Creatures
{
	public abstract class SlotBase : MonoBehaviour
	{
		protected enum CommonPart
		{
			SlotSprite = 1,
			SelectEffect = 5
		}
		
		private Transform _trs;
		
		protected static SlotBase _current = null;
		
		public static SlotBase current
		{
			get {return _current;}
		}
		
		protected Dictionary<int, GameObject> _parts;
		
		protected UISprite _slotSprite;
		protected UISprite _selectedEffect;
		
		protected UIButton _slotButton;
		protected bool _isInitialize;

		public UISprite slotSprite
		{
			get { return _slotSprite; }
		}
		
		public virtual void ResetSlot(){}
		
		public bool isSelected
		{
			get
			{
				// Selection is read from whether the effect object is active in the hierarchy, so
				// a hidden parent reads as unselected.
				return _selectedEffect.gameObject.activeInHierarchy;
			}
		}
		
		public bool isAnimation
		{
			get { return _isAnimation; }
			set { _isAnimation = value; }
		}

		public void ResetIsAnimation()
		{
			_isAnimation = false;
		}

		bool _isAnimation;
		
		public virtual void InitSlot()
		{
			_slotButton = GetComponent<UIButton>();
			_trs = GetComponent<Transform>();
			_parts = UI.GetUIChildList<GameObject>(this.gameObject);

			_slotSprite = _parts[(int)CommonPart.SlotSprite].GetComponent<UISprite>();
			_selectedEffect = _parts[(int)CommonPart.SelectEffect].GetComponent<UISprite>();
			
			_isInitialize = true;
		}
		
		protected void SelectCurrent()
		{
			// Stores this as the static current, then plays the touch direction only when the
			// button has click handlers.
			_current = this;
			
			// Direction이 있다면 처리
			if( _slotButton.onClick.Count > 0 )
				UIDirectionHandler.PortraitTouchDirection(this);
		}
		
		public void OnClick()
		{
		}
		
		public void SetSlotCallFunc(EventDelegate del)
		{
			if(del == null)
			{
				// A null delegate clears every click handler, SelectCurrent included.
				_slotButton.onClick.Clear();
			}
			else
			{
				// Added before del, so current is already set when del runs.
				EventDelegate.Add(_slotButton.onClick, SelectCurrent);
				EventDelegate.Add(_slotButton.onClick, del);
			}
		}

		public static void ResetCurrent()
		{
			_current = null;
		}
		
		public void SetPosition(float x, float y)
		{
			_trs.localPosition = new Vector3(x, y);
		}
		
		public void SetScale(float x, float y)
		{
			_trs.localScale = new Vector3(x, y);
		}

		public virtual void SelectSlot(bool isSelect)
		{
			_selectedEffect.gameObject.SetActive(isSelect);
		}
	}
}
