/*
 * Parses the gacha rate table, TableData/503_GachaRate, into TableGachaRateData rows keyed by no,
 * and serves them through static getters on the shared instance. Each row keeps four scalar
 * columns and turns the rest into four lists, leaving out every cell that reads exactly "-1", so
 * list positions count only the cells that were kept. The ByOrder getters index those compacted
 * lists. The list getters hand out the stored List objects themselves, so a caller that edits one
 * changes the table for every later reader.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Creatures
{
	public class TableGachaRateData
	{
		protected int _no;
		protected int _seedRarity;
		protected int _seedGachaType;
		protected int _creatureLvMax;
		/// <summary>
		/// Up to eight values from columns 4 to 11; for example, if column 4 is "-1" and column 5
		/// is "3", element 0 is 3.
		/// </summary>
		protected List<int> _getCreatureRarityList = new List<int>();
		/// <summary>
		/// Up to five values from columns 12 to 16.
		/// </summary>
		protected List<int> _getCreatureTypeRateList = new List<int>();
		/// <summary>
		/// Creature nos, kept in column order.
		/// </summary>
		protected List<int> _getCreatureNoList = new List<int>();
		/// <summary>
		/// Element i belongs to element i of _getCreatureNoList only while each pair has both cells
		/// set or both at "-1"; a single "-1" in a pair shifts every later match by one.
		/// </summary>
		protected List<int> _getCreatureFrequencyList = new List<int>();

		/// <summary>
		/// Needs at least 37 fields (indexes 0 to 36) or indexing throws IndexOutOfRangeException,
		/// and every kept cell must parse as an int or Convert.ToInt32 throws FormatException. The
		/// "-1" check is an exact string compare, so a cell such as " -1" is not skipped.
		/// </summary>
		public TableGachaRateData(string[] splitData)
		{
			_no = Convert.ToInt32(splitData[0]);
			_seedRarity = Convert.ToInt32(splitData[1]);
			_seedGachaType = Convert.ToInt32(splitData[2]);
			_creatureLvMax = Convert.ToInt32(splitData[3]);
			
			if (splitData[4] != "-1")
			{
				_getCreatureRarityList.Add(Convert.ToInt32(splitData[4]));
			}
			
			if (splitData[5] != "-1")
			{
				_getCreatureRarityList.Add(Convert.ToInt32(splitData[5]));
			}
			
			if (splitData[6] != "-1")
			{
				_getCreatureRarityList.Add(Convert.ToInt32(splitData[6]));
			}
			
			if (splitData[7] != "-1")
			{
				_getCreatureRarityList.Add(Convert.ToInt32(splitData[7]));
			}
			
			if (splitData[8] != "-1")
			{
				_getCreatureRarityList.Add(Convert.ToInt32(splitData[8]));
			}
			
			if (splitData[9] != "-1")
			{
				_getCreatureRarityList.Add(Convert.ToInt32(splitData[9]));
			}
			
			if (splitData[10] != "-1")
			{
				_getCreatureRarityList.Add(Convert.ToInt32(splitData[10]));
			}
			
			if (splitData[11] != "-1")
			{
				_getCreatureRarityList.Add(Convert.ToInt32(splitData[11]));
			}
			
			if (splitData[12] != "-1")
			{
				_getCreatureTypeRateList.Add(Convert.ToInt32(splitData[12]));
			}
			
			if (splitData[13] != "-1")
			{
				_getCreatureTypeRateList.Add(Convert.ToInt32(splitData[13]));
			}
			
			if (splitData[14] != "-1")
			{
				_getCreatureTypeRateList.Add(Convert.ToInt32(splitData[14]));
			}
			
			if (splitData[15] != "-1")
			{
				_getCreatureTypeRateList.Add(Convert.ToInt32(splitData[15]));
			}
			
			if (splitData[16] != "-1")
			{
				_getCreatureTypeRateList.Add(Convert.ToInt32(splitData[16]));
			}
			
			// From column 17 the cells alternate between a creature no in the odd column and its
			// frequency in the even column after it, ten pairs up to column 36.
			if (splitData[17] != "-1")
			{
				_getCreatureNoList.Add(Convert.ToInt32(splitData[17]));
			}
			
			if (splitData[18] != "-1")
			{
				_getCreatureFrequencyList.Add(Convert.ToInt32(splitData[18]));
			}
			
			if (splitData[19] != "-1")
			{
				_getCreatureNoList.Add(Convert.ToInt32(splitData[19]));
			}
			
			if (splitData[20] != "-1")
			{
				_getCreatureFrequencyList.Add(Convert.ToInt32(splitData[20]));
			}
			
			if (splitData[21] != "-1")
			{
				_getCreatureNoList.Add(Convert.ToInt32(splitData[21]));
			}
			
			if (splitData[22] != "-1")
			{
				_getCreatureFrequencyList.Add(Convert.ToInt32(splitData[22]));
			}
			
			if (splitData[23] != "-1")
			{
				_getCreatureNoList.Add(Convert.ToInt32(splitData[23]));
			}
			
			if (splitData[24] != "-1")
			{
				_getCreatureFrequencyList.Add(Convert.ToInt32(splitData[24]));
			}
			
			if (splitData[25] != "-1")
			{
				_getCreatureNoList.Add(Convert.ToInt32(splitData[25]));
			}
			
			if (splitData[26] != "-1")
			{
				_getCreatureFrequencyList.Add(Convert.ToInt32(splitData[26]));
			}
			
			if (splitData[27] != "-1")
			{
				_getCreatureNoList.Add(Convert.ToInt32(splitData[27]));
			}
			
			if (splitData[28] != "-1")
			{
				_getCreatureFrequencyList.Add(Convert.ToInt32(splitData[28]));
			}
			
			if (splitData[29] != "-1")
			{
				_getCreatureNoList.Add(Convert.ToInt32(splitData[29]));
			}
			
			if (splitData[30] != "-1")
			{
				_getCreatureFrequencyList.Add(Convert.ToInt32(splitData[30]));
			}
			
			if (splitData[31] != "-1")
			{
				_getCreatureNoList.Add(Convert.ToInt32(splitData[31]));
			}
			
			if (splitData[32] != "-1")
			{
				_getCreatureFrequencyList.Add(Convert.ToInt32(splitData[32]));
			}
			
			if (splitData[33] != "-1")
			{
				_getCreatureNoList.Add(Convert.ToInt32(splitData[33]));
			}
			
			if (splitData[34] != "-1")
			{
				_getCreatureFrequencyList.Add(Convert.ToInt32(splitData[34]));
			}
			
			if (splitData[35] != "-1")
			{
				_getCreatureNoList.Add(Convert.ToInt32(splitData[35]));
			}
			
			if (splitData[36] != "-1")
			{
				_getCreatureFrequencyList.Add(Convert.ToInt32(splitData[36]));
			}
		}

		public int no
		{
			get { return _no; }		
		}
		
		public int seedRarity
		{
			get { return _seedRarity; }		
		}
		
		public int seedGachaType
		{
			get { return _seedGachaType; }		
		}
		
		public int creatureLvMax
		{
			get { return _creatureLvMax; }		
		}
		
		/// <summary>
		/// Returns the stored list itself, not a copy; the other list properties do the same.
		/// </summary>
		public List<int> getCreatureRarityList
		{
			get { return _getCreatureRarityList; }
		}
		
		public List<int> getCreatureTypeRateList
		{
			get { return _getCreatureTypeRateList; }
		}
		
		public List<int> getCreatureNoList
		{
			get { return _getCreatureNoList; }
		}
		
		public List<int> getCreatureFrequencyList
		{
			get { return _getCreatureFrequencyList; }
		}
	}

	// TableName : GachaRate
	// 클래스명 : TableGachaRateData
	// 자료형명 : TableGachaRate

	internal class TableGachaRate : GSingleton<TableGachaRate>
	{
		private LocalizingNations _localize;

		/// <summary>
		/// Maps row no to the parsed row; a duplicate no in the asset makes Add throw while
		/// loading.
		/// </summary>
		private Dictionary<int, TableGachaRateData> _sheet = new Dictionary<int, TableGachaRateData>();

		#region This static method

		public LocalizingNations localize
		{
			get { return _localize; }
		}

		public static int GetTableCount()
		{
			return GSingleton<TableGachaRate>.instance._sheet.Count;
		}

		/// <summary>
		/// Throws KeyNotFoundException for a tableNo with no row, as do the getters below through
		/// the same indexer.
		/// </summary>
		public static TableGachaRateData GetData(int tableNo)
		{
			return GSingleton<TableGachaRate>.instance._sheet[tableNo];
		}

		public static Dictionary<int, TableGachaRateData> GetSheet()
		{
			return GSingleton<TableGachaRate>.instance._sheet;
		}

		public static int GetNo(int tableNo)
		{
			if (!GSingleton<TableGachaRate>.instance._sheet.ContainsKey(tableNo))
			{
			}
			return GSingleton<TableGachaRate>.instance._sheet[tableNo].no;
		}

		public static int GetSeedRarity(int tableNo)
		{
			if (!GSingleton<TableGachaRate>.instance._sheet.ContainsKey(tableNo))
			{
			}
			return GSingleton<TableGachaRate>.instance._sheet[tableNo].seedRarity;
		}

		public static int GetSeedGachaType(int tableNo)
		{
			if (!GSingleton<TableGachaRate>.instance._sheet.ContainsKey(tableNo))
			{
			}
			return GSingleton<TableGachaRate>.instance._sheet[tableNo].seedGachaType;
		}

		public static int GetCreatureLvMax(int tableNo)
		{
			if (!GSingleton<TableGachaRate>.instance._sheet.ContainsKey(tableNo))
			{
			}
			return GSingleton<TableGachaRate>.instance._sheet[tableNo].creatureLvMax;
		}

		/// <summary>
		/// Callers needing a count should use this list's Count rather than assume eight entries,
		/// since skipped cells shorten it.
		/// </summary>
		public static List<int> GetGetCreatureRarityList(int tableNo)
		{
			if (!GSingleton<TableGachaRate>.instance._sheet.ContainsKey(tableNo))
			{
			}
			return GSingleton<TableGachaRate>.instance._sheet[tableNo].getCreatureRarityList;
		}
		
		/// <summary>
		/// order is a position in the compacted list, not a column number: with column 4 skipped,
		/// order 0 reads column 5. An order at or past Count throws ArgumentOutOfRangeException.
		/// </summary>
		public static int GetGetCreatureRarityByOrder(int tableNo, int order)
		{
			if (!GSingleton<TableGachaRate>.instance._sheet.ContainsKey(tableNo))
			{
			}
			return GSingleton<TableGachaRate>.instance._sheet[tableNo].getCreatureRarityList[order];
		}

		public static List<int> GetGetCreatureTypeRateList(int tableNo)
		{
			if (!GSingleton<TableGachaRate>.instance._sheet.ContainsKey(tableNo))
			{
			}
			return GSingleton<TableGachaRate>.instance._sheet[tableNo].getCreatureTypeRateList;
		}
		
		public static int GetGetCreatureTypeRateByOrder(int tableNo, int order)
		{
			if (!GSingleton<TableGachaRate>.instance._sheet.ContainsKey(tableNo))
			{
			}
			return GSingleton<TableGachaRate>.instance._sheet[tableNo].getCreatureTypeRateList[order];
		}

		public static List<int> GetGetCreatureNoList(int tableNo)
		{
			if (!GSingleton<TableGachaRate>.instance._sheet.ContainsKey(tableNo))
			{
			}
			return GSingleton<TableGachaRate>.instance._sheet[tableNo].getCreatureNoList;
		}
		
		/// <summary>
		/// Read GetGetCreatureFrequencyByOrder at the same order to get this creature's frequency,
		/// which lines up only under the pairing rule on _getCreatureFrequencyList.
		/// </summary>
		public static int GetGetCreatureNoByOrder(int tableNo, int order)
		{
			if (!GSingleton<TableGachaRate>.instance._sheet.ContainsKey(tableNo))
			{
			}
			return GSingleton<TableGachaRate>.instance._sheet[tableNo].getCreatureNoList[order];
		}

		public static List<int> GetGetCreatureFrequencyList(int tableNo)
		{
			if (!GSingleton<TableGachaRate>.instance._sheet.ContainsKey(tableNo))
			{
			}
			return GSingleton<TableGachaRate>.instance._sheet[tableNo].getCreatureFrequencyList;
		}
		
		public static int GetGetCreatureFrequencyByOrder(int tableNo, int order)
		{
			if (!GSingleton<TableGachaRate>.instance._sheet.ContainsKey(tableNo))
			{
			}
			return GSingleton<TableGachaRate>.instance._sheet[tableNo].getCreatureFrequencyList[order];
		}

		#endregion

		#region TableConstructor

		public TableGachaRate()
		{
			TextAsset data = (TextAsset)ResourceLoader.LoadResource(string.Format("TableData/503_GachaRate"), typeof(TextAsset));
			string[] lines = data.text.Split(new char[] { '\n' });

			// Skips the header at index 0, strips a trailing '\r' by keeping the text before it,
			// and ignores lines that split into a single field, such as a blank last line.
			for (int i = 1; i < lines.Length; ++i)
			{
				string[] fieldData = lines[i].Split(new char[] { '\r' });
				string[] splitData = fieldData[0].Split(new char[] { '\t' });

				if (splitData.Length <= 1)
				{
					continue;
				}

				TableGachaRateData sheetData = new TableGachaRateData(splitData);
				_sheet.Add(sheetData.no, sheetData);
			}
		}

		#endregion
	}
}
