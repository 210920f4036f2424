using System;
using System.Collections.Generic;

namespace Creatures
{
	/// <summary>
	/// Mixing values of one rarity.
	/// </summary>
	public class TableCreatureMixData
	{
		protected int _no;
		protected int _resultRate;
		protected string _creatureStoneIconName;

		/// <summary>
		/// Columns: 0 rarity, 1 shop product, 2 stone icon.
		/// </summary>
		public TableCreatureMixData(string[] splitData)
		{
			int dataIndex = 0;

			_no = Convert.ToInt32(splitData[dataIndex++]);
			_resultRate = Convert.ToInt32(splitData[dataIndex++]);
			_creatureStoneIconName = splitData[dataIndex++];
		}

		public int no { get { return _no; } }
		public int resultRate { get { return _resultRate; } }
		public string creatureStoneIconName { get { return _creatureStoneIconName; } }
	}
}
