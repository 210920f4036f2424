/*
 * Loads the character limits for each chat type from a tab-separated text resource into a
 * dictionary keyed by row number. It uses the same header skip, carriage return stripping and
 * blank-line rules as the other tables. Static getters on the singleton read a row's chat type and
 * its minimum and maximum input lengths.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{
	public class TableChatCharacterLimitData
	{
		protected int						_no;
		protected ChatType					_chatInput;
		protected int						_inputCharacterMin;
		protected int						_inputCharacterMax;

		/// <summary>
		/// Reads the first four columns as integers; extra columns are ignored, and fewer than four
		/// throw IndexOutOfRangeException.
		/// </summary>
		public TableChatCharacterLimitData(string[] splitData)
		{
			_no						= Convert.ToInt32(splitData[0]);
			_chatInput				= (ChatType)Convert.ToInt32(splitData[1]);
			_inputCharacterMin		= Convert.ToInt32(splitData[2]);
			_inputCharacterMax		= Convert.ToInt32(splitData[3]);
		}

		public int		no					{ get { return _no; } }
		public ChatType	chatInput			{ get { return _chatInput; } }
		public int	inputCharacterMin		{ get { return _inputCharacterMin; } }
		public int	inputCharacterMax		{ get { return _inputCharacterMax; } }
	}

	class TableChatCharacterLimit : GSingleton<TableChatCharacterLimit>
	{	
		readonly Dictionary<int, TableChatCharacterLimitData>	_sheet	= new Dictionary<int, TableChatCharacterLimitData>();
		private LocalizingNations _localize;

		public TableChatCharacterLimit()
		{
			TextAsset textAss	= (TextAsset)ResourceLoader.LoadResource("TableData/193_ChatCharacterLimit", typeof(TextAsset));
			var stringSplit		= textAss.text.Split('\n');

			for ( int i = 1 ; i < stringSplit.Length ; ++i )
			{
				string[] splitData		= stringSplit[i].Split('\r');
				string[] splitTemp		= splitData[0].Split('\t');
				if ( splitTemp.Length <= 1 )
				{
					continue;
				}

				var data = new TableChatCharacterLimitData(splitTemp);
				// Rows are keyed by no, not by chat type, so finding the limits for a ChatType
				// means matching chatInput over GetSheet or knowing the row number.
				_sheet.Add(data.no, data);
			}
		}

		public LocalizingNations localize { get { return _localize; } }

		public static int GetTableCount()
		{
			return instance._sheet.Count;
		}

		public static TableChatCharacterLimitData GetData(int tableNo)
		{
			return instance._sheet[tableNo];
		}

		public static Dictionary<int, TableChatCharacterLimitData> GetSheet()
		{
			return instance._sheet;
		}

		/// <summary>
		/// Throws KeyNotFoundException for an absent row number.
		/// </summary>
		public static int	GetNo(int tableNo)							{ return instance._sheet[tableNo].no; }
		public static ChatType	GetChatInput(int tableNo)				{ return instance._sheet[tableNo].chatInput; }
		public static int	GetInputCharacterMin(int tableNo)			{ return instance._sheet[tableNo].inputCharacterMin; }
		public static int	GetInputCharacterMax(int tableNo)			{ return instance._sheet[tableNo].inputCharacterMax; }
	}
}
