/*
 * Holds one boss pattern step, its attack direction number and its skill number, read from three
 * tab-split cells. TablePatternSet keys these rows by number.
 */
using System;
using System.Collections.Generic;

namespace Creatures
{
	/// <summary>
	/// One boss pattern step.
	/// </summary>
	public class TablePatternSetData
	{
		protected int _no;
		protected int _attackDirectionNo;
		protected int _skillNo;

		/// <summary>
		/// Columns: 0 number, 1 attack direction, 2 skill.
		/// </summary>
		public TablePatternSetData(string[] splitData)
		{
			int dataIndex = 0;

			// A row needs at least three cells. Any cells after the third are ignored.
			_no = Convert.ToInt32(splitData[dataIndex++]);
			_attackDirectionNo = Convert.ToInt32(splitData[dataIndex++]);
			_skillNo = Convert.ToInt32(splitData[dataIndex++]);
		}

		public int no { get { return _no; } }
		public int attackDirectionNo { get { return _attackDirectionNo; } }
		public int skillNo { get { return _skillNo; } }
	}
}
