/*
 * Loads the game-contents view setting table from TableData/931_GameContentsViewSetting, then
 * overwrites each row's guide title and description with text from the localized asset for the
 * current StringTableLoader nation. The instance records the nation it last loaded in _localize.
 * The two text getters compare it with StringTableLoader's current value and reload before
 * reading, so a language change reaches these strings on the next text read. GetData and GetSheet
 * skip that check and can return text from an earlier language.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Creatures
{
	public class TableGameContentsViewSettingData
	{
		protected int _no;
		protected int _guideBtnActivate;
		protected string _gameGuideTitle;
		protected string _gameGuideDescription;

		public TableGameContentsViewSettingData(string[] splitData)
		{
			_no = Convert.ToInt32(splitData[0]);
			_guideBtnActivate = Convert.ToInt32(splitData[1]);
			_gameGuideTitle = splitData[2];
			_gameGuideDescription = splitData[3];
		}

		public int no
		{
			get { return _no; }		
		}
		
		public int guideBtnActivate
		{
			get { return _guideBtnActivate; }		
		}
		
		public string gameGuideTitle
		{
			get { return _gameGuideTitle; }		
		}
		
		public string gameGuideDescription
		{
			get { return _gameGuideDescription; }		
		}
		
		/// <summary>
		/// Expects at least two strings, title then description, in the order of the localized
		/// row's columns after no; fewer throws ArgumentOutOfRangeException.
		/// </summary>
		public void ChangeLocalizeData(List<string> localizeString)
		{
			_gameGuideTitle = localizeString[0];
			_gameGuideDescription = localizeString[1];
		}
	}

	// TableName : GameContentsViewSetting
	// 클래스명 : TableGameContentsViewSettingData
	// 자료형명 : TableGameContentsViewSetting

	internal class TableGameContentsViewSetting : GSingleton<TableGameContentsViewSetting>
	{
		private LocalizingNations _localize;
		/// <summary>
		/// Maps row no to that row's localized strings for the nation in _localize; it is cleared
		/// and rebuilt on each reload.
		/// </summary>
		private Dictionary<int, List<string>> _stringSheet = new Dictionary<int, List<string>>();

		private Dictionary<int, TableGameContentsViewSettingData> _sheet = new Dictionary<int, TableGameContentsViewSettingData>();

		#region This static method

		public LocalizingNations localize
		{
			get { return _localize; }
		}

		public static int GetTableCount()
		{
			return GSingleton<TableGameContentsViewSetting>.instance._sheet.Count;
		}

		public static TableGameContentsViewSettingData GetData(int tableNo)
		{
			return GSingleton<TableGameContentsViewSetting>.instance._sheet[tableNo];
		}

		public static Dictionary<int, TableGameContentsViewSettingData> GetSheet()
		{
			return GSingleton<TableGameContentsViewSetting>.instance._sheet;
		}

		public static int GetNo(int tableNo)
		{
			if (!GSingleton<TableGameContentsViewSetting>.instance._sheet.ContainsKey(tableNo))
			{
			}
			return GSingleton<TableGameContentsViewSetting>.instance._sheet[tableNo].no;
		}

		public static int GetGuideBtnActivate(int tableNo)
		{
			if (!GSingleton<TableGameContentsViewSetting>.instance._sheet.ContainsKey(tableNo))
			{
			}
			return GSingleton<TableGameContentsViewSetting>.instance._sheet[tableNo].guideBtnActivate;
		}

		static public string GetGameGuideTitle(int tableNo)
		{
			if (!GSingleton<TableGameContentsViewSetting>.instance._sheet.ContainsKey(tableNo))
			{
			}
			// Reloads only when the nation differs, so repeated reads in one language cost just a
			// compare.
			if (GSingleton<TableGameContentsViewSetting>.instance.localize != GSingleton<StringTableLoader>.instance.localizing)
			{
				GSingleton<TableGameContentsViewSetting>.instance.ReloadStringSheet(GSingleton<StringTableLoader>.instance.localizing);
			}
			return GSingleton<TableGameContentsViewSetting>.instance._sheet[tableNo].gameGuideTitle;
		}

		static public string GetGameGuideDescription(int tableNo)
		{
			if (!GSingleton<TableGameContentsViewSetting>.instance._sheet.ContainsKey(tableNo))
			{
			}
			if (GSingleton<TableGameContentsViewSetting>.instance.localize != GSingleton<StringTableLoader>.instance.localizing)
			{
				GSingleton<TableGameContentsViewSetting>.instance.ReloadStringSheet(GSingleton<StringTableLoader>.instance.localizing);
			}
			return GSingleton<TableGameContentsViewSetting>.instance._sheet[tableNo].gameGuideDescription;
		}
		
		public void ReloadStringSheet(LocalizingNations nation)
		{
			// The early return also covers the constructor's call, so the base-table text stays
			// when the current nation equals the default value of _localize.
			if (_localize == nation) { return; }
			_localize = nation;
			_stringSheet.Clear();

			// Appends the enum member name of nation, selecting one asset per language.
			string localizePath = "TableDataLocalize/931_GameContentsViewSetting_" + nation.ToString();

			TextAsset data = (TextAsset)ResourceLoader.LoadResource(localizePath, typeof(TextAsset));
			string[] lines = data.text.Split(new char[] { '\n' });

			for (int i = 1; i < lines.Length; ++i)
			{
				string[] fieldData = lines[i].Split(new char[] { '\r' });
				string[] splitData = fieldData[0].Split(new char[] { '\t' });

				if (splitData.Length <= 1) { continue; }
				int no = Convert.ToInt32(splitData[0]);
				List<string> sheetData = new List<string>();
				
				// Column 0 is the row no and every later column goes into the list in order; for
				// example "5\tTitle\tDesc" gives no 5 with ["Title", "Desc"].
				for (int j = 1; j < splitData.Length; j++)
				{
					sheetData.Add(splitData[j]);
				}

				_stringSheet.Add(no, sheetData);
				// Every localized no must already be in _sheet or the indexer throws
				// KeyNotFoundException. Rows missing from this file keep whatever text they last
				// had, which may come from a previous nation.
				_sheet[no].ChangeLocalizeData(sheetData);
			}
		}

		#endregion

		#region TableConstructor

		public TableGameContentsViewSetting()
		{
			TextAsset data = (TextAsset)ResourceLoader.LoadResource(string.Format("TableData/931_GameContentsViewSetting"), typeof(TextAsset));
			string[] lines = data.text.Split(new char[] { '\n' });

			for (int i = 1; i < lines.Length; ++i)
			{
				string[] fieldData = lines[i].Split(new char[] { '\r' });
				string[] splitData = fieldData[0].Split(new char[] { '\t' });

				if (splitData.Length <= 1) { continue; }

				TableGameContentsViewSettingData sheetData = new TableGameContentsViewSettingData(splitData);
				_sheet.Add(sheetData.no, sheetData);
			}

			// Runs after the base rows are added, because ReloadStringSheet writes into _sheet
			// entries by no.
			ReloadStringSheet(GSingleton<StringTableLoader>.instance.localizing);
		}

		#endregion
	}
}
