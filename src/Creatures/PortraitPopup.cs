/*
 * Drives a popup showing a localized title and message, an optional localized "from" label, a done
 * button, and slot parents under the Portrait part that receive sprite or portrait prefabs by
 * index. Callers open it, call SetPopupLabel, optionally call SetCostValue, then fill slots. A
 * click on a filled slot runs RunPortraitCallFunc, which forwards to whatever callback
 * SetSlotCallfunc last stored. The done button runs the confirmation callback and then ClosePopup,
 * which resets and forgets the slots.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Creatures
{
	public class PortraitPopup : PopupBase
	{
		#region parts
		
		private enum Parts
		{
			PopupTitle = 0,
			PopupMessage,
				
			//Slot
			Portrait,
				
			// popup option button
			DoneButton,
			
			// show name at slot bottom
			From,
		}

		#endregion
		
		private UILabel _titleLabel;
		private UILabel _messageLabel;
		private UILabel _fromLabel;
		private UIButton _doneButton;

		private EventDelegate.Callback _callFunc;	//slot 에서 호출하는 함수.
		/// <summary>
		/// One wrapper is handed to every slot, so a click uses _callFunc as it stands at click
		/// time.
		/// </summary>
		private EventDelegate _runPortraitFunc;

		private float _doneOriginPosX;

		private Dictionary<int,GameObject> _parts = new Dictionary<int, GameObject>();
		
		/// <summary>
		/// OpenPopup indexes this 0 to Count-1, so keys must run from 0 without gaps, and the slot
		/// builders need the requested index to be a key.
		/// </summary>
		private Dictionary<int,Transform> _slotParents = new Dictionary<int, Transform>();	// slot parents transform
		
		private SortedDictionary<int, SlotBase> _slots = new SortedDictionary<int, SlotBase>();
		
		public override void OnInitialize()
		{
			UI.GetUIChildList<GameObject> (_parts, this.gameObject);

			_titleLabel = GetPart<UILabel>(Parts.PopupTitle);
			_messageLabel = GetPart<UILabel>(Parts.PopupMessage);
			
			if(_parts.ContainsKey((int)Parts.From))
			{
				_fromLabel = GetPart<UILabel>(Parts.From);
			}

			GameObject part = GetPart<GameObject>(Parts.Portrait);
			_slotParents = UI.GetUIChildList<Transform>(part);

			//option button
			_doneButton = GetPart<UIButton>(Parts.DoneButton);

			_runPortraitFunc = new EventDelegate(RunPortraitCallFunc);

			// Captured once so the centring done by SetPopupLabel can be undone.
			_doneOriginPosX = _doneButton.transform.localPosition.x;
		}
		
		/// <summary>
		/// Clears what the last use left: the callback, the done handlers and the children of every
		/// slot parent, which stay hidden until a slot is built in them.
		/// </summary>
		public override void OpenPopup(bool isIndependent)
		{
			base.OpenPopup(isIndependent);

			_callFunc = null;
			
			SetConfirmationFunc(null);

			foreach(Transform each in _slotParents.Values)
			{
				UI.RemoveAllChildObject(each.gameObject);
			}
			
			for (int i = 0; i < _slotParents.Count; i++) 
			{
				_slotParents[i].gameObject.SetActive(false);
			}
		}
		
		/// <summary>
		/// Matches SlotBase.current by reference; returns -1 when nothing matches or no slots
		/// exist.
		/// </summary>
		public int GetCurrentSelectedSlotIndex()
		{
			foreach (KeyValuePair<int,SlotBase> v in _slots)
			{
				if (SlotBase.current == v.Value )
				{
					return v.Key;
				}
			}
			return -1;
		}

		public void RefreshPortrait(int portraitCount)
		{
			for (int i = 0; i < _slotParents.Count; i++) 
			{
				if( i < portraitCount)
				{
					continue;
				}
			}

			if(null != GetPart<UIGrid>(Parts.Portrait))
			{
				GetPart<UIGrid>(Parts.Portrait).enabled = true;
			}
		}
		
		/// <summary>
		/// Adds func unless it is null or equal to this popup's ClosePopup delegate, then adds
		/// ClosePopup last, so ClosePopup is never added twice and runs after func.
		/// </summary>
		public virtual void SetConfirmationFunc(EventDelegate.Callback func)
		{
			_doneButton.onClick.Clear();
			
			if( func != new EventDelegate.Callback(ClosePopup) )
			{
				if( func != null )
				{
					EventDelegate.Add(_doneButton.onClick, func);
				}
			}

			EventDelegate.Add(_doneButton.onClick, new EventDelegate.Callback(ClosePopup ) );
		}

		public virtual void SetSlotCallfunc(EventDelegate.Callback func)
		{
			_callFunc = func; 
		}
		
		public void RunPortraitCallFunc()
		{
			if (_callFunc != null) 
			{
				_callFunc();
			}
		}

		/// <summary>
		/// Hiding cancel centres done at x 0, so (120, -40) becomes (0, -40); showing cancel
		/// restores _doneOriginPosX. This also re-shows the done label and hides the cost, so call
		/// SetCostValue after it.
		/// </summary>
		public void SetPopupLabel(string title, string message, string from = "", bool isCancel = true)
		{
			_titleLabel.text = Localization.Get(title);
			_messageLabel.text = Localization.Get(message);

			if(null != _fromLabel)
			{
				_fromLabel.text = Localization.Get(from);
			}

			_cancelButton.gameObject.SetActive(isCancel);
			
			if(!isCancel)
			{
				Vector3 pos = _doneButton.transform.localPosition;
				
				_doneButton.transform.localPosition = new Vector3(0, pos.y, pos.z);
			}
			else
			{
				Vector3 pos = _doneButton.transform.localPosition;
				
				_doneButton.transform.localPosition = new Vector3(_doneOriginPosX, pos.y, pos.z);
			}

			UI.GetUIChildList<UILabel>(_doneButton.gameObject)[0].gameObject.SetActive(true);
			if(null != _costValue) 
			{
				_costValue.gameObject.SetActive(false); 
			}
		}

		/// <summary>
		/// Does nothing without _costValue; otherwise it swaps the done label for the cost and sets
		/// the first sprite under it to the item type's icon.
		/// </summary>
		public void SetCostValue(int cost, ItemType itemType = ItemType.Gold)
		{
			if(null != _costValue)
			{
				UI.GetUIChildList<UILabel>(_doneButton.gameObject)[0].gameObject.SetActive(false);
				_costValue.gameObject.SetActive(true);
				_costValue.text = cost.ToString();

				UI.GetUIChildList<UISprite>(_costValue.gameObject)[0].spriteName = Util.GetItemTypeSpriteName(itemType);
			}
		}

		public void SetSlotFromSprite(string spriteName, int value, int slotNumber = 0, string atlasName = null)
		{
			MakeSpriteSlot(slotNumber);
			
			// The cast holds because MakeSpriteSlot has just stored a SlotSprite at this key.
			SlotSprite slot = (SlotSprite)_slots[slotNumber];
			
			slot.SetSpriteSlot(spriteName, value, null);
			
			slot.SetSlotCallFunc(_runPortraitFunc);
		}
	
		public void SetPortraitFromMyCreature(int creatureNo, int slotNumber)
		{
			MakePortrait(slotNumber);

			IconPortrait slot = (IconPortrait)_slots[slotNumber];

			slot.SetPortraitFromCreatureID(creatureNo);

			slot.SetSlotCallFunc(_runPortraitFunc);
		}
	
		public void SetPortraitFromTable(int creatureTableIndex, int slotNumber = 0)
		{
			MakePortrait(slotNumber);
			
			IconPortrait slot = (IconPortrait)_slots[slotNumber];

			slot.SetPortraitFromTableIndex(creatureTableIndex, -1);

			slot.SetSlotCallFunc(_runPortraitFunc);
		}

		/// <summary>
		/// RemoveSlot runs first so _slots.Add cannot throw on a reused index.
		/// </summary>
		public void MakeSpriteSlot(int slotIndex) 
		{
			RemoveSlot (slotIndex);
			GameObject slot = ResourceLoader.CreatePrefab ("UI/", "SlotSprite", _slotParents[slotIndex]);
			_slots.Add (slotIndex, slot.GetComponent<SlotSprite> ());
			RefreshPortrait (_slotParents.Count);
			this._slotParents [slotIndex].gameObject.SetActive (true);
			
			if(null != GetPart<UIGrid>(Parts.Portrait))
			{
				GetPart<UIGrid>(Parts.Portrait).enabled = true;
			}
		}

		public void MakePortrait(int slotIndex) 
		{
			RemoveSlot (slotIndex);
			RefreshPortrait (_slotParents.Count);
			GameObject slot = ResourceLoader.CreatePrefab ("UI/", "Portrait", _slotParents[slotIndex]);
			_slots.Add (slotIndex, slot.GetComponent<IconPortrait>());
			
			this._slotParents [slotIndex].gameObject.SetActive (true);

			if(null != GetPart<UIGrid>(Parts.Portrait))
			{
				GetPart<UIGrid>(Parts.Portrait).enabled = true;
			}
		}		

		public SlotBase GetSlot( int slotIndex )
		{
			if( _slots.ContainsKey(slotIndex))
			{
				return  _slots[slotIndex];
			}

			return null;
		}
	
		/// <summary>
		/// Only a tracked index clears its parent's children; the parent keeps its active state.
		/// </summary>
		public void RemoveSlot(int slot )
		{
			if( _slots.ContainsKey(slot) )
			{
				_slots.Remove(slot);
				UI.RemoveAllChildObject(_slotParents[slot].gameObject);
			}
		}


		public override void ClosePopup()
        {            
            // Unity's overloaded == reports a destroyed component as null.
            if (null == this)
                return;

			foreach (SlotBase slot in _slots.Values) 
			{
				slot.ResetSlot();
			}

			Vector3 pos = _doneButton.transform.localPosition;
			
			_doneButton.transform.localPosition = new Vector3(_doneOriginPosX, pos.y, pos.z);

			// Entries are dropped here; the slot parents' children are removed only by RemoveSlot
			// or OpenPopup.
			_slots.Clear ();

			base.ClosePopup();
		}

	}
}
