using System;
using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// Store price tiers: the price of each tier per currency.
	/// </summary>
	class TableTierPrice : GSingleton<TableTierPrice>
	{
		Dictionary<int, TableTierPriceData> _sheet = new Dictionary<int, TableTierPriceData>();

		public TableTierPrice()
		{
			TextAsset textAsset = (TextAsset)ResourceLoader.LoadResource("TableData/525_TierPrice", typeof(TextAsset));
			// Line 0 is the header; a trailing '\r' is cut off and lines with one cell or fewer are
			// skipped.
			string[] lines = textAsset.text.Split('\n');
			for (int i = 1; i < lines.Length; ++i)
			{
				string[] subLines = lines[i].Split('\r');
				string[] data = subLines[0].Split('\t');
				if (data.Length <= 1)
					continue;

				TableTierPriceData info = new TableTierPriceData(data);
				// A repeated number makes Add throw.
				_sheet.Add(info.no, info);
			}
		}

		public static float GetCurrencyKRW(int tableNo)
		{
			return instance._sheet[tableNo].currencyKRW;
		}

		public static float GetCurrencyUSD(int tableNo)
		{
			return instance._sheet[tableNo].currencyUSD;
		}

		public static float GetCurrencyHKD(int tableNo)
		{
			return instance._sheet[tableNo].currencyHKD;
		}

		public static float GetCurrencyTWD(int tableNo)
		{
			return instance._sheet[tableNo].currencyTWD;
		}
	}
}
