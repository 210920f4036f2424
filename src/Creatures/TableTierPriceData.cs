/*
 * Holds one price tier: an integer tier number and four per-currency prices, read-only after
 * construction.
 */
using System;
using System.Collections.Generic;

namespace Creatures
{
	/// <summary>
	/// One price tier.
	/// </summary>
	public class TableTierPriceData
	{
		protected int _no;
		protected float _currencyKRW;
		protected float _currencyUSD;
		protected float _currencyHKD;
		protected float _currencyTWD;

		/// <summary>
		/// Columns: 0 tier, 1 KRW, 2 USD, 3 HKD, 4 TWD.
		/// </summary>
		public TableTierPriceData(string[] splitData)
		{
			int dataIndex = 0;

			_no = Convert.ToInt32(splitData[dataIndex++]);
			// InvariantCulture makes '.' the decimal separator whatever the device locale, so a
			// cell like "1.99" parses to 1.99f on every device. A cell that uses ',' as the
			// decimal mark does not give the intended value.
			_currencyKRW = Convert.ToSingle(splitData[dataIndex++], System.Globalization.CultureInfo.InvariantCulture);
			_currencyUSD = Convert.ToSingle(splitData[dataIndex++], System.Globalization.CultureInfo.InvariantCulture);
			_currencyHKD = Convert.ToSingle(splitData[dataIndex++], System.Globalization.CultureInfo.InvariantCulture);
			_currencyTWD = Convert.ToSingle(splitData[dataIndex++], System.Globalization.CultureInfo.InvariantCulture);
		}

		public int no { get { return _no; } }
		public float currencyKRW { get { return _currencyKRW; } }
		public float currencyUSD { get { return _currencyUSD; } }
		public float currencyHKD { get { return _currencyHKD; } }
		public float currencyTWD { get { return _currencyTWD; } }
	}
}
