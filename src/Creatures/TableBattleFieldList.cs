/*
 * Loads the battle field list table from a tab-separated text resource into a dictionary keyed by
 * row number, with static getters on the singleton instance. Each row names a battle field, a
 * fixed skill and up to five optional pairs of skill number and ratio. The pairs are compacted
 * into two parallel lists with the -1 cells left out, and the ByOrder getters index those
 * compacted lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{
	public class TableBattleFieldListData
	{
		protected int						_no;
		protected int						_battleFieldNo;				// 전투필드템플릿 번호
		protected int						_activeFieldSkill;			// 고정발동스킬템플릿 번호
		protected List<int>					_fieldSkillNoList = new List<int>();		// 랜덤발동스킬템플릿 번호
		protected List<int>					_fieldSkillRatioList = new List<int>();		// 발동 스킬의 비율

		/// <summary>
		/// Reads 13 columns. Columns 0 to 2 are plain integers; columns 3 to 12 alternate skill
		/// number and ratio, so odd indexes feed the number list and even indexes feed the ratio
		/// list.
		/// </summary>
		public TableBattleFieldListData(string[] splitData)
		{
			_no						= System.Convert.ToInt32(splitData[0]);
			_battleFieldNo			= System.Convert.ToInt32(splitData[1]);
			_activeFieldSkill		= System.Convert.ToInt32(splitData[2]);
			
			// A cell that is exactly -1 marks an empty slot and is not added. Index i refers to
			// the same pair in both lists only while each pair is either filled in both cells or
			// -1 in both. For 10,60,-1,-1,12,40,-1,-1,-1,-1 the lists are [10,12] and [60,40].
			if ( !splitData[3].Equals("-1") )	{ _fieldSkillNoList.Add(System.Convert.ToInt32(splitData[3]));	}
			if ( !splitData[4].Equals("-1") )	{ _fieldSkillRatioList.Add(System.Convert.ToInt32(splitData[4]));	}
			if ( !splitData[5].Equals("-1") )	{ _fieldSkillNoList.Add(System.Convert.ToInt32(splitData[5]));	}
			if ( !splitData[6].Equals("-1") )	{ _fieldSkillRatioList.Add(System.Convert.ToInt32(splitData[6]));	}
			if ( !splitData[7].Equals("-1") )	{ _fieldSkillNoList.Add(System.Convert.ToInt32(splitData[7]));	}
			if ( !splitData[8].Equals("-1") )	{ _fieldSkillRatioList.Add(System.Convert.ToInt32(splitData[8]));	}
			if ( !splitData[9].Equals("-1") )	{ _fieldSkillNoList.Add(System.Convert.ToInt32(splitData[9]));	}
			if ( !splitData[10].Equals("-1") )	{ _fieldSkillRatioList.Add(System.Convert.ToInt32(splitData[10]));	}
			if ( !splitData[11].Equals("-1") )	{ _fieldSkillNoList.Add(System.Convert.ToInt32(splitData[11]));	}
			if ( !splitData[12].Equals("-1") )	{ _fieldSkillRatioList.Add(System.Convert.ToInt32(splitData[12]));	}
		}
		public int		no				{ get { return _no; } }
		public int		battleFieldNo	{ get { return _battleFieldNo; } }
		public int		activeFieldSkill { get { return _activeFieldSkill; } }
		/// <summary>
		/// Returns the live list, so a caller that modifies it changes the cached row.
		/// </summary>
		public List<int>	fieldSkillNoList { get { return _fieldSkillNoList; } }
		public List<int>	fieldSkillRatioList { get { return _fieldSkillRatioList; } }
	}

	class TableBattleFieldList : GSingleton<TableBattleFieldList>
	{	
		readonly Dictionary<int, TableBattleFieldListData>	_sheet	= new Dictionary<int, TableBattleFieldListData>();
		private LocalizingNations _localize;

		public TableBattleFieldList()
		{
			// Uses the same load steps as the other tables: skip the header line, strip a trailing
			// carriage return, skip single-field lines, and add each row by its no column, which
			// must be unique.
			TextAsset textAss	= (TextAsset)ResourceLoader.LoadResource("TableData/420_BattleFieldList", typeof(TextAsset));
			var stringSplit		= textAss.text.Split('\n');

			for ( int i = 1 ; i < stringSplit.Length ; ++i )
			{
				string[] splitData		= stringSplit[i].Split('\r');
				string[] splitTemp		= splitData[0].Split('\t');
				if ( splitTemp.Length <= 1 )
				{
					continue;
				}

				var data = new TableBattleFieldListData(splitTemp);
				_sheet.Add(data.no, data);
			}
		}

		public LocalizingNations localize { get { return _localize; } }

		public static int GetTableCount()
		{
			return instance._sheet.Count;
		}

		public static TableBattleFieldListData GetData(int tableNo)
		{
			// Throws KeyNotFoundException for a number with no row.
			return instance._sheet[tableNo];
		}

		public static Dictionary<int, TableBattleFieldListData> GetSheet()
		{
			return instance._sheet;
		}

		/// <summary>
		/// These getters index the sheet by row number. The ByOrder getters below then index the
		/// compacted list, so order 1 is the second filled slot, not column pair 1. An order past
		/// the end of the list throws ArgumentOutOfRangeException.
		/// </summary>
		public static int	GetNo(int tableNo)							{ return instance._sheet[tableNo].no; }
		public static int GetBattleFieldNo( int tableNo )				{ return instance._sheet[tableNo].battleFieldNo; }
		public static int GetActiveFieldSkill( int tableNo )			{ return instance._sheet[tableNo].activeFieldSkill; }

		// FieldSkillNoList
		public static List<int> GetFieldSkillNoList( int tableNo )		{ return instance._sheet[tableNo].fieldSkillNoList; }

		// Order로 접근
		public static int GetFieldSkillNoByOrder( int tableNo, int order )		{ return instance._sheet[tableNo].fieldSkillNoList[order]; }

		// FieldSkillRatioList
		public static List<int> GetFieldSkillRatioList( int tableNo )	{ return instance._sheet[tableNo].fieldSkillRatioList; }

		// Order로 접근
		public static int GetFieldSkillRatioByOrder( int tableNo, int order )	{ return instance._sheet[tableNo].fieldSkillRatioList[order]; }
	}
}
