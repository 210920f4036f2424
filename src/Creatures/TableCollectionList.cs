/*
 * Loads the collection list table from a tab-separated text resource into a dictionary keyed by
 * row number, using the same parsing rules as the other tables. Each row maps its own number to a
 * creature number and a sort value, and static getters on the singleton read them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{
	public class TableCollectionListData
	{
		protected int						_no;
		protected int						_collectionCreatureNo;	// 도감에 적용될 몬스터
		protected int						_collectionSort;

		/// <summary>
		/// Reads the first three columns as integers; any further columns are ignored.
		/// </summary>
		public TableCollectionListData(string[] splitData)
		{
			_no						= Convert.ToInt32(splitData[0]);
			_collectionCreatureNo	= Convert.ToInt32(splitData[1]);
			_collectionSort			= Convert.ToInt32(splitData[2]);
		}

		public int	no					{ get { return _no; } }
		public int	collectionCreatureNo	{ get { return _collectionCreatureNo; } }
		public int	collectionSort			{ get { return _collectionSort; } }
	}

	// 도감에 관련된 테이블 몹의 번호와 도감쪽에서 필요한 번호가 다르기 때문에 테이블 필요.
	class TableCollectionList : GSingleton<TableCollectionList>
	{	
		/// <summary>
		/// Keyed by the collection row number; a lookup by creature number would need a search over
		/// GetSheet, since the creature number is only stored as a value here.
		/// </summary>
		readonly Dictionary<int, TableCollectionListData>	_sheet	= new Dictionary<int, TableCollectionListData>();
		private LocalizingNations _localize;

		public TableCollectionList() 
		{
			TextAsset textAss	= (TextAsset)ResourceLoader.LoadResource("TableData/114_CollectionList", typeof(TextAsset));
			var stringSplit		= textAss.text.Split('\n');

			for ( int i = 1 ; i < stringSplit.Length ; ++i )
			{
				string[] splitData		= stringSplit[i].Split('\r');
				string[] splitTemp		= splitData[0].Split('\t');
				if ( splitTemp.Length <= 1 )
				{
					continue;
				}

				var data = new TableCollectionListData(splitTemp);
				// A repeated row number throws ArgumentException and stops the load.
				_sheet.Add(data.no, data);
			}
		}

		public LocalizingNations localize { get { return _localize; } }

		public static int GetTableCount()
		{
			return instance._sheet.Count;
		}

		public static TableCollectionListData GetData(int tableNo)
		{
			return instance._sheet[tableNo];
		}

		public static Dictionary<int, TableCollectionListData> GetSheet()
		{
			return instance._sheet;
		}

		/// <summary>
		/// Each getter throws KeyNotFoundException for an absent row number.
		/// </summary>
		public static int	GetNo(int tableNo)							{ return instance._sheet[tableNo].no; }
		public static int	GetCollectionCreatureNo(int tableNo)		{ return instance._sheet[tableNo].collectionCreatureNo; }
		public static int	GetCollectionSort(int tableNo)				{ return instance._sheet[tableNo].collectionSort; }
	}
}
