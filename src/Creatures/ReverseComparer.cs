using System.Collections.Generic;

namespace Creatures
{
	/// <summary>
	/// The given comparer's order turned round (newest id first in the chat and mail lists).
	/// </summary>
	public class ReverseComparer<T> : IComparer<T>
	{
		private IComparer<T> _comparer;

		public ReverseComparer(IComparer<T> comparer)
		{
			_comparer = comparer;
		}

		public int Compare(T x, T y)
		{
			return _comparer.Compare(y, x);
		}
	}
}
