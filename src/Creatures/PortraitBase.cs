/*
 * Adds creature data and a state to a slot and fixes the call order for subclasses. SetPortrait
 * initializes on demand, resets (state Unknown, data null, then OnResetSlot), stores the data and
 * its elemental type, and hands off to OnSetPortrait. ChangeState records the state before
 * OnChangeState applies the visuals.
 */
using UnityEngine;

namespace Creatures
{
	public abstract class PortraitBase : SlotBase
	{
		protected CreatureData _creatureData;
		protected ElementalType _elementalType;
		
		protected Formation _formation = Formation.None;
		
		public PortraitState _state = PortraitState.Unknown;
		
		public static PortraitBase current
		{
			// The cast throws InvalidCastException when the current slot is another SlotBase type,
			// such as SlotSprite.
			get { return (PortraitBase)SlotBase.current; }
		}
		
		public Formation portraitFormation
		{
			get { return _formation; }
			set { _formation = value; }
		}
		
		public int creatureId
		{
			// -1 stands for no creature data assigned.
			get { return _creatureData == null ? -1 : _creatureData.creatureId; }
		}

		public int creatureTableIndex
		{
			get { return _creatureData == null ? -1 : _creatureData.tableIndex; }
		}
		
		public CreatureData creatureData
		{
			get { return _creatureData; }
		}
		
		public PortraitState state
		{
			get { return _state; }
		}

		public ElementalType elementalType
		{
			get { return _elementalType; }
		}
		
		public override void ResetSlot()
		{
			_state = PortraitState.Unknown;
			_creatureData = null;
			
			OnResetSlot();
		}
		
		protected abstract void OnResetSlot();
		
		public PortraitBase SetPortrait( CreatureData data )
		{
			if(!_isInitialize)
				InitSlot();
			
			ResetSlot();
			
			_creatureData = data;
			
			if( data != null )
				_elementalType = TableCreature.GetElemental(data.tableIndex);
			
			return OnSetPortrait(data);
		}
		
		protected abstract PortraitBase OnSetPortrait(CreatureData data);
		
		public void ChangeState(PortraitState newState)
		{
			_state = newState;
			
			OnChangeState(newState);
		}
		
		protected abstract void OnChangeState(PortraitState newState);
	}
}
