/*
 * Loads the boss pattern table from a tab-separated text resource into a dictionary keyed by row
 * number, and serves it through static getters on the singleton instance. Each row holds a pattern
 * type, up to five optional pairs of pattern and rate compacted into two parallel lists, and a
 * phase change kind with its float value and its number. Loading follows the same steps as the
 * other table classes: the header is skipped, carriage returns are stripped and single-field lines
 * are ignored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{
	public class TableBossPatternData
	{
		protected int						_no;
		protected BossPatternType			_type;
		protected List<int>					_patternList = new List<int>();
		protected List<int>					_pattenRateList = new List<int>();
		protected PatternChange				_phaseChange;
		protected float						_phaseChangeValue;
		protected int						_phaseChangeNo;

		/// <summary>
		/// Needs 15 columns. Columns 2 to 11 alternate pattern number and rate, and a cell of
		/// exactly -1 leaves that slot out, so the two lists stay aligned only when both cells of a
		/// pair are filled or both are -1.
		/// </summary>
		public TableBossPatternData(string[] splitData)
		{
			_no						= System.Convert.ToInt32(splitData[0]);
			// This cast, and the one at column 12, accept any number, whether or not it is a
			// defined enum member.
			_type					= (BossPatternType)System.Convert.ToInt32(splitData[1]);
			if ( !splitData[2].Equals("-1") )	{ _patternList.Add(System.Convert.ToInt32(splitData[2]));	}
			if ( !splitData[3].Equals("-1") )	{ _pattenRateList.Add(System.Convert.ToInt32(splitData[3]));	}
			if ( !splitData[4].Equals("-1") )	{ _patternList.Add(System.Convert.ToInt32(splitData[4]));	}
			if ( !splitData[5].Equals("-1") )	{ _pattenRateList.Add(System.Convert.ToInt32(splitData[5]));	}
			if ( !splitData[6].Equals("-1") )	{ _patternList.Add(System.Convert.ToInt32(splitData[6]));	}
			if ( !splitData[7].Equals("-1") )	{ _pattenRateList.Add(System.Convert.ToInt32(splitData[7]));	}
			if ( !splitData[8].Equals("-1") )	{ _patternList.Add(System.Convert.ToInt32(splitData[8]));	}
			if ( !splitData[9].Equals("-1") )	{ _pattenRateList.Add(System.Convert.ToInt32(splitData[9]));	}
			if ( !splitData[10].Equals("-1") )	{ _patternList.Add(System.Convert.ToInt32(splitData[10]));	}
			if ( !splitData[11].Equals("-1") )	{ _pattenRateList.Add(System.Convert.ToInt32(splitData[11]));	}
			_phaseChange			= (PatternChange)System.Convert.ToInt32(splitData[12]);
			// Parsed with the invariant culture's decimal separator.
			_phaseChangeValue		= System.Convert.ToSingle(splitData[13], System.Globalization.CultureInfo.InvariantCulture);
			// Unlike the pair columns, a -1 here is stored as a plain value and is not skipped.
			_phaseChangeNo			= System.Convert.ToInt32(splitData[14]);
		}
		public int		no			{ get { return _no; } }
		public BossPatternType 	type { get { return _type; } }
		public List<int>	patternList { get { return _patternList; } }
		public List<int>	pattenRateList { get { return _pattenRateList; } }
		public PatternChange		phaseChange { get { return _phaseChange; } }
		public float	phaseChangeValue { get { return _phaseChangeValue; } }
		public int	phaseChangeNo { get { return _phaseChangeNo; } }
	}

	class TableBossPattern : GSingleton<TableBossPattern>
	{	
		/// <summary>
		/// Keyed by the no column; a duplicate number makes Add throw ArgumentException during
		/// construction.
		/// </summary>
		readonly Dictionary<int, TableBossPatternData>	_sheet	= new Dictionary<int, TableBossPatternData>();
		private LocalizingNations _localize;

		public TableBossPattern()
		{
			TextAsset textAss	= (TextAsset)ResourceLoader.LoadResource("TableData/130_BossPattern", typeof(TextAsset));
			var stringSplit		= textAss.text.Split('\n');

			for ( int i = 1 ; i < stringSplit.Length ; ++i )
			{
				// Keeps only the text before a carriage return, so CRLF files parse the same as LF
				// files.
				string[] splitData		= stringSplit[i].Split('\r');
				string[] splitTemp		= splitData[0].Split('\t');
				if ( splitTemp.Length <= 1 )
				{
					continue;
				}

				var data = new TableBossPatternData(splitTemp);
				_sheet.Add(data.no, data);
			}
		}
		public LocalizingNations localize { get { return _localize; } }

		public static int GetTableCount()
		{
			return instance._sheet.Count;
		}

		public static TableBossPatternData GetData(int tableNo)
		{
			return instance._sheet[tableNo];
		}

		public static Dictionary<int, TableBossPatternData> GetSheet()
		{
			// Returns the live dictionary, not a copy.
			return instance._sheet;
		}

		/// <summary>
		/// Every getter throws KeyNotFoundException when the row number is absent.
		/// </summary>
		public static int	GetNo(int tableNo)							{ return instance._sheet[tableNo].no; }
		public static BossPatternType	Gettype(int tableNo)							{ return instance._sheet[tableNo].type; }
		public static PatternChange	GetPhaseChange(int tableNo)											{ return instance._sheet[tableNo].phaseChange; }
		public static float	GetPhaseChangeValue(int tableNo)												{ return instance._sheet[tableNo].phaseChangeValue; }
		public static int	GetPhaseChangeNo(int tableNo)													{ return instance._sheet[tableNo].phaseChangeNo; }

		// PatternList
		public static List<int>	GetPatternList(int tableNo)													{ return instance._sheet[tableNo].patternList; }

		/// <summary>
		/// The order counts only the filled pattern slots. With columns 2 to 11 of
		/// 5,30,-1,-1,8,70,-1,-1,-1,-1 the list is [5,8], so order 1 returns 8 and order 2 throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public static int	GetPatternByOrder(int tableNo, int order)									{ return instance._sheet[tableNo].patternList[order]; }

		// PattenRateList
		public static List<int>	GetPattenRateList(int tableNo)												{ return instance._sheet[tableNo].pattenRateList; }

		/// <summary>
		/// Reads the rate at the same compacted position; it matches the pattern from
		/// GetPatternByOrder only when the pairs were filled together.
		/// </summary>
		public static int	GetPattenRateByOrder(int tableNo, int order)								{ return instance._sheet[tableNo].pattenRateList[order]; }
	}
}
