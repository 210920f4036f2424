/*
 * Holds the creature book as a bit set unpacked from server words, answers whether a given bit is
 * set and caches the number of set bits.
 */
using System.Collections;
using System.Collections.Generic;

namespace Creatures
{
public class CreatureBookData : DataStructBase
{
	private BitArray _bitArray = null;
	public int _trueBitCount = 0;

	public CreatureBookData(){}

	public CreatureBookData(List<uint> list) {
		SetCreatureBookData (list);
	}
	public bool HasCreatureByNo(int bitOrder) {
		if( null==_bitArray || _bitArray.Length <= bitOrder )
			return false;
		return _bitArray.Get (bitOrder);
	}
	public void SetCreatureBookData(List<uint> list) {
		_bitArray = null;
		List<int> intNumList = new List<int> ();
		foreach (var component in list) {
			intNumList.Add ( (int)component );
		}
		// Each value supplies 32 bits, least significant first, so bit n comes from word n/32 at
		// bit n%32. For example, the list [5] sets bits 0 and 2 and gives a length of 32.
		_bitArray = new BitArray (intNumList.ToArray());
	}
	public bool IsOpenedCreature( int creatureNo )
	{
		bool value = _bitArray.Get (creatureNo);
		return value;
	}
	public int GetTrueBitCount()
	{
		// A count of zero means "not yet counted", so an empty book is recounted on every call.
		if (_trueBitCount<=0) RefreshTrueBitCount ();
		return _trueBitCount;
	}
	public void RefreshTrueBitCount()
	{
		_trueBitCount = 0;
		for (int pos=0; pos<_bitArray.Count; pos++) {
			if (_bitArray.Get (pos))
				_trueBitCount += 1;
		}
	}
	public CreatureBookData Clone()
	{
		return new CreatureBookData (){_bitArray = this._bitArray, _trueBitCount = this._trueBitCount};
	}
}
}
