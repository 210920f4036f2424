/*
 * Loads the game play tip table from TableData/930_GamePlayTip and replaces each tip's description
 * with text from TableDataLocalize/930_GamePlayTip_ plus the current nation's enum name.
 * GetGameTipDescription compares the last loaded nation with StringTableLoader's current one and
 * reloads first when they differ. The other getters read the rows as they are.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Creatures
{
	public class TableGamePlayTipData
	{
		protected int _no;
		protected string _gameTipDescription;
		

		public TableGamePlayTipData(string[] splitData)
		{
			_no = Convert.ToInt32(splitData[0]);
			_gameTipDescription = splitData[1];
		}

		public int no
		{
			get { return _no; }		
		}
		
		public string gameTipDescription
		{
			get { return _gameTipDescription; }		
		}
		
		/// <summary>
		/// Takes element 0, the first localized column after no; an empty list throws
		/// ArgumentOutOfRangeException, and extra columns are ignored.
		/// </summary>
		public void ChangeLocalizeData(List<string> localizeString)
		{
			_gameTipDescription = localizeString[0];
		}
	}

	// TableName : GamePlayTip
	// 클래스명 : TableGamePlayTipData
	// 자료형명 : TableGamePlayTip

	internal class TableGamePlayTip : GSingleton<TableGamePlayTip>
	{
		private LocalizingNations _localize;
		private Dictionary<int, List<string>> _stringSheet = new Dictionary<int, List<string>>();

		private Dictionary<int, TableGamePlayTipData> _sheet = new Dictionary<int, TableGamePlayTipData>();

		#region This static method

		public LocalizingNations localize
		{
			get { return _localize; }
		}

		public static int GetTableCount()
		{
			return GSingleton<TableGamePlayTip>.instance._sheet.Count;
		}

		public static TableGamePlayTipData GetData(int tableNo)
		{
			return GSingleton<TableGamePlayTip>.instance._sheet[tableNo];
		}

		public static Dictionary<int, TableGamePlayTipData> GetSheet()
		{
			return GSingleton<TableGamePlayTip>.instance._sheet;
		}

		public static int GetNo(int tableNo)
		{
			if (!GSingleton<TableGamePlayTip>.instance._sheet.ContainsKey(tableNo))
			{
			}
			return GSingleton<TableGamePlayTip>.instance._sheet[tableNo].no;
		}

		static public string GetGameTipDescription(int tableNo)
		{
			if (!GSingleton<TableGamePlayTip>.instance._sheet.ContainsKey(tableNo))
			{
			}
			if (GSingleton<TableGamePlayTip>.instance.localize != GSingleton<StringTableLoader>.instance.localizing)
			{
				GSingleton<TableGamePlayTip>.instance.ReloadStringSheet(GSingleton<StringTableLoader>.instance.localizing);
			}
			return GSingleton<TableGamePlayTip>.instance._sheet[tableNo].gameTipDescription;
		}
		
		public void ReloadStringSheet(LocalizingNations nation)
		{
			// Because of this check, the constructor's call does nothing when the current nation
			// equals the default value of _localize.
			if (_localize == nation) { return; }
			_localize = nation;
			_stringSheet.Clear();

			string localizePath = "TableDataLocalize/930_GamePlayTip_" + nation.ToString();

			TextAsset data = (TextAsset)ResourceLoader.LoadResource(localizePath, typeof(TextAsset));
			string[] lines = data.text.Split(new char[] { '\n' });

			for (int i = 1; i < lines.Length; ++i)
			{
				string[] fieldData = lines[i].Split(new char[] { '\r' });
				string[] splitData = fieldData[0].Split(new char[] { '\t' });

				if (splitData.Length <= 1) { continue; }
				int no = Convert.ToInt32(splitData[0]);
				List<string> sheetData = new List<string>();
				
				for (int j = 1; j < splitData.Length; j++)
				{
					sheetData.Add(splitData[j]);
				}

				_stringSheet.Add(no, sheetData);
				// The no must exist in the base table or KeyNotFoundException is thrown, and a
				// duplicate no in the localized file makes _stringSheet.Add throw
				// ArgumentException.
				_sheet[no].ChangeLocalizeData(sheetData);
			}
		}

		#endregion

		#region TableConstructor

		public TableGamePlayTip()
		{
			TextAsset data = (TextAsset)ResourceLoader.LoadResource(string.Format("TableData/930_GamePlayTip"), typeof(TextAsset));
			string[] lines = data.text.Split(new char[] { '\n' });

			// Uses the same line rules as the localized reader: header skipped, text before '\r'
			// kept, single-field lines ignored; a duplicate no throws on Add.
			for (int i = 1; i < lines.Length; ++i)
			{
				string[] fieldData = lines[i].Split(new char[] { '\r' });
				string[] splitData = fieldData[0].Split(new char[] { '\t' });

				if (splitData.Length <= 1) { continue; }

				TableGamePlayTipData sheetData = new TableGamePlayTipData(splitData);
				_sheet.Add(sheetData.no, sheetData);
			}

			// Must follow the loop, since the reload writes localized text into rows already in
			// _sheet.
			ReloadStringSheet(GSingleton<StringTableLoader>.instance.localizing);
		}

		#endregion
	}
}
