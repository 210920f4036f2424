/*
 * Holds one skill range row: the reach in each of the eight neighbouring directions plus the
 * whole-field value, all parsed as integers and read-only after construction.
 */
using System;
using System.Collections.Generic;

namespace Creatures
{
	/// <summary>
	/// One skill range.
	/// </summary>
	public class TableRangeData
	{
		protected int _no;
		/// <summary>
		/// The eight tile fields follow a 3x3 grid read row by row with the centre skipped: LT, T,
		/// RT on top, L and R in the middle, LB, B, RB below.
		/// </summary>
		protected int _tileLT;
		protected int _tileT;
		protected int _tileRT;
		protected int _tileL;
		protected int _tileR;
		protected int _tileLB;
		protected int _tileB;
		protected int _tileRB;
		protected int _whole;

		/// <summary>
		/// Columns: 0 number, 1-8 tiles LT, T, RT, L, R, LB, B, RB, 9 whole field (1).
		/// </summary>
		public TableRangeData(string[] splitData)
		{
			// Ten cells are read in order; fewer throws IndexOutOfRangeException and a non-numeric
			// cell throws FormatException.
			int dataIndex = 0;

			_no = Convert.ToInt32(splitData[dataIndex++]);
			_tileLT = Convert.ToInt32(splitData[dataIndex++]);
			_tileT = Convert.ToInt32(splitData[dataIndex++]);
			_tileRT = Convert.ToInt32(splitData[dataIndex++]);
			_tileL = Convert.ToInt32(splitData[dataIndex++]);
			_tileR = Convert.ToInt32(splitData[dataIndex++]);
			_tileLB = Convert.ToInt32(splitData[dataIndex++]);
			_tileB = Convert.ToInt32(splitData[dataIndex++]);
			_tileRB = Convert.ToInt32(splitData[dataIndex++]);
			_whole = Convert.ToInt32(splitData[dataIndex++]);
		}

		public int no { get { return _no; } }
		public int tileLT { get { return _tileLT; } }
		public int tileT { get { return _tileT; } }
		public int tileRT { get { return _tileRT; } }
		public int tileL { get { return _tileL; } }
		public int tileR { get { return _tileR; } }
		public int tileLB { get { return _tileLB; } }
		public int tileB { get { return _tileB; } }
		public int tileRB { get { return _tileRB; } }
		public int whole { get { return _whole; } }
	}
}
