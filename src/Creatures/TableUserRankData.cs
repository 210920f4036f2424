/*
 * Holds one player-rank row; TableUserRank keys these by the rank number and returns single fields
 * through its static getters.
 */
using System;
using System.Collections.Generic;

namespace Creatures
{
	/// <summary>
	/// One player rank.
	/// </summary>
	public class TableUserRankData
	{
		protected int _no;
		protected int _nextExp;
		protected int _maxAp;
		protected int _maxBp;
		protected int _maxCost;
		/// <summary>
		/// Both enum fields are cast straight from the cell's integer, so an unmatched number is
		/// stored as-is rather than rejected.
		/// </summary>
		protected GameContents _unlockContents;
		protected GameTutorial _startTutorial;

		/// <summary>
		/// Columns: 0 rank, 1 next exp, 2 max AP, 3 max BP, 4 max cost, 5 unlocked contents, 6
		/// tutorial started.
		/// </summary>
		public TableUserRankData(string[] splitData)
		{
			// Seven cells are read in column order. A shorter row throws IndexOutOfRangeException,
			// and a non-integer cell throws FormatException.
			int dataIndex = 0;

			_no = Convert.ToInt32(splitData[dataIndex++]);
			_nextExp = Convert.ToInt32(splitData[dataIndex++]);
			_maxAp = Convert.ToInt32(splitData[dataIndex++]);
			_maxBp = Convert.ToInt32(splitData[dataIndex++]);
			_maxCost = Convert.ToInt32(splitData[dataIndex++]);
			_unlockContents = (GameContents)Convert.ToInt32(splitData[dataIndex++]);
			_startTutorial = (GameTutorial)Convert.ToInt32(splitData[dataIndex++]);
		}

		public int no { get { return _no; } }
		public int nextExp { get { return _nextExp; } }
		public int maxAp { get { return _maxAp; } }
		public int maxBp { get { return _maxBp; } }
		public int maxCost { get { return _maxCost; } }
		public GameContents unlockContents { get { return _unlockContents; } }
		public GameTutorial startTutorial { get { return _startTutorial; } }
	}
}
