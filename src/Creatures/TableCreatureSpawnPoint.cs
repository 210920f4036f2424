using UnityEngine;
using System.Collections.Generic;

namespace Creatures
{
	public class TableCreatureSpawnPointData
	{
		/// <summary>
		/// No
		/// </summary>
		protected int _no;

		/// <summary>
		/// 맵 이름
		/// </summary>
		protected string _spawnPointName;

		/// <summary>
		/// A팀 스폰위치
		/// </summary>
		protected List<int> _aTeamSpawnPointList = new List<int>();

		/// <summary>
		/// B팀 스폰위치
		/// </summary>
		protected List<int> _bTeamSpawnPointList = new List<int>();

		/// <summary>
		/// Gets the no.
		/// </summary>
		/// <value>The no.</value>
		public int no
		{
			get { return _no; }
		}

		/// <summary>
		/// Gets the name of the spawn point.
		/// </summary>
		/// <value>The name of the spawn point.</value>
		public string spawnPointName
		{
			get { return _spawnPointName; }
		}

		/// <summary>
		/// Gets the a team spawn point list.
		/// </summary>
		/// <value>The a team spawn point list.</value>
		public List<int> aTeamSpawnPointList
		{
			// This returns the live list, so changes made by callers alter the table for everyone.
			get { return _aTeamSpawnPointList; }
		}

		/// <summary>
		/// Gets the b team spawn point list.
		/// </summary>
		/// <value>The b team spawn point list.</value>
		public List<int> bTeamSpawnPointList
		{
			get { return _bTeamSpawnPointList; }
		}

		/// <summary>
		/// Nos, Mapname
		/// </summary>
		/// <param name="splitData">Split data.</param>
		public TableCreatureSpawnPointData(string[] splitData)
		{
			// Columns 2 to 5 are team A slots and columns 6 to 9 are team B slots. Each row needs
			// at least 10 columns.
			_no = System.Convert.ToInt32(splitData[0]);
			_spawnPointName = splitData[1];

			// "-1" marks an empty slot and is skipped, so each list holds 0 to 4 entries in column
			// order. A slot index counts only the filled slots that come before it.
			if(splitData[2] != "-1")
				_aTeamSpawnPointList.Add(System.Convert.ToInt32(splitData[2]));

			if(splitData[3] != "-1")
				_aTeamSpawnPointList.Add(System.Convert.ToInt32(splitData[3]));

			if(splitData[4] != "-1")
				_aTeamSpawnPointList.Add(System.Convert.ToInt32(splitData[4]));

			if(splitData[5] != "-1")
				_aTeamSpawnPointList.Add(System.Convert.ToInt32(splitData[5]));

			if(splitData[6] != "-1")
				_bTeamSpawnPointList.Add(System.Convert.ToInt32(splitData[6]));

			if(splitData[7] != "-1")
				_bTeamSpawnPointList.Add(System.Convert.ToInt32(splitData[7]));

			if(splitData[8] != "-1")
				_bTeamSpawnPointList.Add(System.Convert.ToInt32(splitData[8]));

			if(splitData[9] != "-1")
				_bTeamSpawnPointList.Add(System.Convert.ToInt32(splitData[9]));
		}
	}

	/// <summary>
	/// Creature spawn point.
	/// </summary>
	class TableCreatureSpawnPoint : GSingleton<TableCreatureSpawnPoint>
	{
		private Dictionary<int, TableCreatureSpawnPointData> _sheet = new Dictionary<int, TableCreatureSpawnPointData>();
		private LocalizingNations _localize;
		
		public LocalizingNations localize
		{
			get { return _localize; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TableCreatureSpawnPoint"/> class.
		/// </summary>
		public TableCreatureSpawnPoint()
		{
			// 테이블 데이터 로딩(전체 테이블 정보)			
			TextAsset textAsset = (TextAsset)ResourceLoader.LoadResource("TableData/204_CreatureSpawnPoint", typeof(TextAsset));
			// The format matches the skill table: LF or CRLF line endings, a header row, and lines
			// with one field or none skipped.
			string[] splitted = textAsset.text.Split('\n');

			for (int i=1; i<splitted.Length; i++)
			{
				string[] tabSplitted = splitted[i].Split('\r');
				string[] data = tabSplitted[0].Split('\t');
				
				// 공백이 껴 있기 때문에
				if (data.Length <= 1)
					continue;

				TableCreatureSpawnPointData tableData = new TableCreatureSpawnPointData(data);
				// Add throws on a repeated spawn number.
				_sheet.Add(tableData.no, tableData);
			}
		}

		/// <summary>
		/// Gets the table count.
		/// </summary>
		/// <returns>The table count.</returns>
		public static int GetTableCount()
		{
			return instance._sheet.Count;
		}
		
		/// <summary>
		/// Gets the data.
		/// </summary>
		/// <returns>The data.</returns>
		/// <param name="tableNo">Table no.</param>
		public static TableCreatureSpawnPointData GetData(int tableNo)
		{
			return instance._sheet[tableNo];
		}
		
		/// <summary>
		/// Gets the sheet.
		/// </summary>
		/// <returns>The sheet.</returns>
		public static Dictionary<int, TableCreatureSpawnPointData> GetSheet()
		{
			return instance._sheet;
		}
		
		
		/// <summary>
		/// Gets the no.
		/// </summary>
		/// <returns>The no.</returns>
		/// <param name="tableNo">Table no.</param>
		public static int GetNo(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
			}
			
			return instance._sheet[tableNo].no;
		}

		/// <summary>
		/// Gets the name of the spawn point.
		/// </summary>
		/// <returns>The spawn point name.</returns>
		/// <param name="tableNo">Table no.</param>
		public static string GetSpawnPointName(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
			}
			
			return instance._sheet[tableNo].spawnPointName;
		}

		/// <summary>
		/// Gets the a team spawn point list.
		/// </summary>
		/// <returns>The a team spawn point list.</returns>
		/// <param name="tableNo">Table no.</param>
		public static List<int> GetATeamSpawnPointList(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
			}
			
			return instance._sheet[tableNo].aTeamSpawnPointList;
		}

		/// <summary>
		/// Gets the A team spawn point by order.
		/// </summary>
		/// <returns>The A team spawn point by order.</returns>
		/// <param name="tableNo">Table no.</param>
		/// <param name="order">Order.</param>
		public static int GetATeamSpawnPointByOrder(int tableNo, int order)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
			}
			
			// order indexes the filled slots only, and throws if it is not less than the list's
			// count.
			return instance._sheet[tableNo].aTeamSpawnPointList[order];
		}

		/// <summary>
		/// Gets the b team spawn point list.
		/// </summary>
		/// <returns>The b team spawn point list.</returns>
		/// <param name="tableNo">Table no.</param>
		public static List<int> GetBTeamSpawnPointList(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
			}
			
			return instance._sheet[tableNo].bTeamSpawnPointList;
		}

		/// <summary>
		/// Gets the B team spawn point by order.
		/// </summary>
		/// <returns>The B team spawn point by order.</returns>
		/// <param name="tableNo">Table no.</param>
		/// <param name="order">Order.</param>
		public static int GetBTeamSpawnPointByOrder(int tableNo, int order)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
			}
			
			return instance._sheet[tableNo].bTeamSpawnPointList[order];
		}
	}
}
