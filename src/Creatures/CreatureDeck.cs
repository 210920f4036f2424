using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// Deck panel that content views borrow, beside CreatureInventory: one AnimationPortrait per
	/// formation slot (part n is formation n-1) showing a formation deck. A tap on a slot runs the
	/// portrait function (the creature popup unless a view sets another), and a tap on the panel
	/// around the slots drops the selection through the reset functions of the view.
	/// </summary>
	public class CreatureDeck : AttachUIBase
	{
		public enum Parts
		{
			ResetArea = 5,
		}

		private Dictionary<int, AnimationPortrait> _portraits = new Dictionary<int, AnimationPortrait>();
		private EventDelegate.Callback _portraitCallFunc;
		private EventDelegate.Callback _changeFormationFunc;
		private EventDelegate.Callback _resetFormationFunc;
		private EventDelegate.Callback _resetInvenFunc;

		/// <summary>
		/// True while a slot plays its touch pulse, so a tap on the inventory at the same time is
		/// ignored.
		/// </summary>
		public bool isFocus
		{
			get
			{
				foreach (AnimationPortrait portrait in _portraits.Values)
				{
					if (portrait.isAnimation)
						return true;
				}
				return false;
			}
		}

		public override void OnInitialize()
		{
			EventDelegate runPortraitDel = new EventDelegate(RunPortraitCallFunc);
			foreach (KeyValuePair<int, AnimationPortrait> slot in UI.GetUIChildList<AnimationPortrait>(gameObject))
			{
				Formation formation = (Formation)(slot.Key - 1);
				slot.Value.InitSlot();
				slot.Value.portraitFormation = formation;
				slot.Value.SetSlotCallFunc(runPortraitDel);
				_portraits.Add((int)formation, slot.Value);
			}

			EventDelegate.Add(GetPart<UIButton>(Parts.ResetArea).onClick, OnResetArea);
			ResetPortraitCallFunc();
		}

		/// <summary>
		/// The panel shows the current deck with nothing selected.
		/// </summary>
		public override void Attach(Transform parentTrs)
		{
			base.Attach(parentTrs);
			ResetPortraitCallFunc();
			RefreshDeck(FormationDeck.current.index);
			ResetSelected();
		}

		public override void Detach()
		{
			ResetPortraitCallFunc();
			base.Detach();
		}

		/// <summary>
		/// Shows the deck of that index and then runs the change function, so a view can mark the
		/// deck's creatures elsewhere.
		/// </summary>
		public void RefreshDeck(int deckIndex)
		{
			FormationDeck deck = GSingleton<StorageUser>.instance.formationDeckList[deckIndex];
			foreach (KeyValuePair<int, AnimationPortrait> slot in _portraits)
			{
				slot.Value.SetPortrait(deck.GetCreatureData((Formation)slot.Key));
			}

			if (null != _changeFormationFunc)
			{
				_changeFormationFunc();
			}
		}

		public AnimationPortrait GetPortraitAnimation(Formation formation)
		{
			AnimationPortrait portrait = null;
			_portraits.TryGetValue((int)formation, out portrait);
			return portrait;
		}

		public void SetPortraitFunc(EventDelegate.Callback func)
		{
			_portraitCallFunc = func;
		}

		public void ResetPortraitCallFunc()
		{
			_portraitCallFunc = OpenCreaturePopup;
		}

		public void SetChangeFormationFunc(EventDelegate.Callback func)
		{
			_changeFormationFunc = func;
		}

		public void SetResetInvenDelegate(EventDelegate.Callback resetFormationFunc, EventDelegate.Callback resetInvenFunc)
		{
			_resetFormationFunc = resetFormationFunc;
			_resetInvenFunc = resetInvenFunc;
		}

		/// <summary>
		/// Marks the empty slots a creature can move to; a creature already in the deck does not
		/// get a mark on its own slot (exceptFormation).
		/// </summary>
		public void EnableEmptySlotArrow(bool isEnable, Formation exceptFormation)
		{
			foreach (KeyValuePair<int, AnimationPortrait> slot in _portraits)
			{
				bool isEmpty = 0 > slot.Value.creatureId;
				slot.Value.slotSprite.gameObject.SetActive(isEnable && isEmpty && slot.Key != (int)exceptFormation);
			}
		}

		public void ResetSelected()
		{
			foreach (AnimationPortrait portrait in _portraits.Values)
			{
				portrait.SelectSlot(false);
			}
			EnableEmptySlotArrow(false, Formation.None);
		}

		private void RunPortraitCallFunc()
		{
			if (null != _portraitCallFunc)
			{
				_portraitCallFunc();
			}
		}

		/// <summary>
		/// An empty slot has no creature to show.
		/// </summary>
		private void OpenCreaturePopup()
		{
			CreatureData creatureData = PortraitBase.current.creatureData;
			if (null == creatureData)
				return;

			CreaturePopup creaturePopup = (CreaturePopup)PopupBase.GetPopup(PopupUINo.CreaturePopup);
			creaturePopup.OpenPopup(creatureData);
		}

		private void OnResetArea()
		{
			if (null != _resetFormationFunc)
			{
				_resetFormationFunc();
			}
			if (null != _resetInvenFunc)
			{
				_resetInvenFunc();
			}
		}
	}
}
