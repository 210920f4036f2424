/*
 * Reads the guild attendance table from TableData/310_GuildAttendance into rows keyed by no and
 * serves them through static getters on the shared instance. Each row holds an attendance count,
 * two text columns taken as they are, and up to two rewards stored as parallel type and amount
 * lists. There is no localized reload here, so the text columns stay exactly as the base asset has
 * them.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Creatures
{
	public class TableGuildAttendanceData
	{
		protected int _no;
		protected int _attendanceCount;
		protected string _attendanceCountText;
		protected string _rewardDescript;
		protected List<ItemType> _rewardTypeList = new List<ItemType>();
		/// <summary>
		/// Index i belongs to _rewardTypeList[i] only when each type/amount pair is both set or
		/// both "-1"; for example types "-1","7" with amounts "-1","100" give [7] and [100].
		/// </summary>
		protected List<int> _rewardAmountList = new List<int>();

		/// <summary>
		/// Needs at least eight fields. Columns 4 and 6 are reward types and 5 and 7 their amounts,
		/// and any cell that is exactly "-1" is left out of its list.
		/// </summary>
		public TableGuildAttendanceData(string[] splitData)
		{
			_no = Convert.ToInt32(splitData[0]);
			_attendanceCount = Convert.ToInt32(splitData[1]);
			_attendanceCountText = splitData[2];
			_rewardDescript = splitData[3];
			
			if (splitData[4] != "-1")
			{
				// The int is cast to ItemType without a range check, so a number with no named
				// member still becomes an ItemType value.
				_rewardTypeList.Add((ItemType)Convert.ToInt32(splitData[4]));
			}
			
			if (splitData[5] != "-1")
			{
				_rewardAmountList.Add(Convert.ToInt32(splitData[5]));
			}
			
			if (splitData[6] != "-1")
			{
				_rewardTypeList.Add((ItemType)Convert.ToInt32(splitData[6]));
			}
			
			if (splitData[7] != "-1")
			{
				_rewardAmountList.Add(Convert.ToInt32(splitData[7]));
			}
		}

		public int no
		{
			get { return _no; }		
		}
		
		public int attendanceCount
		{
			get { return _attendanceCount; }		
		}
		
		public string attendanceCountText
		{
			get { return _attendanceCountText; }		
		}
		
		public string rewardDescript
		{
			get { return _rewardDescript; }		
		}
		
		/// <summary>
		/// Returns the stored list itself; changes a caller makes are seen by every later reader.
		/// </summary>
		public List<ItemType> rewardTypeList
		{
			get { return _rewardTypeList; }
		}
		
		public List<int> rewardAmountList
		{
			get { return _rewardAmountList; }
		}
	}

	// TableName : GuildAttendance
	// 클래스명 : TableGuildAttendanceData
	// 자료형명 : TableGuildAttendance

	internal class TableGuildAttendance : GSingleton<TableGuildAttendance>
	{
		private LocalizingNations _localize;

		private Dictionary<int, TableGuildAttendanceData> _sheet = new Dictionary<int, TableGuildAttendanceData>();

		#region This static method

		public LocalizingNations localize
		{
			get { return _localize; }
		}

		public static int GetTableCount()
		{
			return GSingleton<TableGuildAttendance>.instance._sheet.Count;
		}

		public static TableGuildAttendanceData GetData(int tableNo)
		{
			return GSingleton<TableGuildAttendance>.instance._sheet[tableNo];
		}

		public static Dictionary<int, TableGuildAttendanceData> GetSheet()
		{
			return GSingleton<TableGuildAttendance>.instance._sheet;
		}

		public static int GetNo(int tableNo)
		{
			if (!GSingleton<TableGuildAttendance>.instance._sheet.ContainsKey(tableNo))
			{
			}
			return GSingleton<TableGuildAttendance>.instance._sheet[tableNo].no;
		}

		public static int GetAttendanceCount(int tableNo)
		{
			if (!GSingleton<TableGuildAttendance>.instance._sheet.ContainsKey(tableNo))
			{
			}
			return GSingleton<TableGuildAttendance>.instance._sheet[tableNo].attendanceCount;
		}

		public static string GetAttendanceCountText(int tableNo)
		{
			if (!GSingleton<TableGuildAttendance>.instance._sheet.ContainsKey(tableNo))
			{
			}
			return GSingleton<TableGuildAttendance>.instance._sheet[tableNo].attendanceCountText;
		}

		public static string GetRewardDescript(int tableNo)
		{
			if (!GSingleton<TableGuildAttendance>.instance._sheet.ContainsKey(tableNo))
			{
			}
			return GSingleton<TableGuildAttendance>.instance._sheet[tableNo].rewardDescript;
		}

		public static List<ItemType> GetRewardTypeList(int tableNo)
		{
			if (!GSingleton<TableGuildAttendance>.instance._sheet.ContainsKey(tableNo))
			{
			}
			return GSingleton<TableGuildAttendance>.instance._sheet[tableNo].rewardTypeList;
		}
		
		/// <summary>
		/// order indexes the compacted list, so with the first reward skipped order 0 returns
		/// column 6; order at or past Count throws ArgumentOutOfRangeException.
		/// </summary>
		public static ItemType GetRewardTypeByOrder(int tableNo, int order)
		{
			if (!GSingleton<TableGuildAttendance>.instance._sheet.ContainsKey(tableNo))
			{
			}
			return GSingleton<TableGuildAttendance>.instance._sheet[tableNo].rewardTypeList[order];
		}

		public static List<int> GetRewardAmountList(int tableNo)
		{
			if (!GSingleton<TableGuildAttendance>.instance._sheet.ContainsKey(tableNo))
			{
			}
			return GSingleton<TableGuildAttendance>.instance._sheet[tableNo].rewardAmountList;
		}
		
		public static int GetRewardAmountByOrder(int tableNo, int order)
		{
			if (!GSingleton<TableGuildAttendance>.instance._sheet.ContainsKey(tableNo))
			{
			}
			return GSingleton<TableGuildAttendance>.instance._sheet[tableNo].rewardAmountList[order];
		}

		#endregion

		#region TableConstructor

		public TableGuildAttendance()
		{
			TextAsset data = (TextAsset)ResourceLoader.LoadResource(string.Format("TableData/310_GuildAttendance"), typeof(TextAsset));
			string[] lines = data.text.Split(new char[] { '\n' });

			// Skips the header line. Each line is cut at '\r', split on tabs, and dropped if it
			// has one field; a duplicate no throws on Add.
			for (int i = 1; i < lines.Length; ++i)
			{
				string[] fieldData = lines[i].Split(new char[] { '\r' });
				string[] splitData = fieldData[0].Split(new char[] { '\t' });

				if (splitData.Length <= 1) { continue; }

				TableGuildAttendanceData sheetData = new TableGuildAttendanceData(splitData);
				_sheet.Add(sheetData.no, sheetData);
			}
		}

		#endregion
	}
}
