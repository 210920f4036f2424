using UnityEngine;
using System;
using System.Collections.Generic;

namespace Creatures
{
public class TableDummyNicknameData
{
	protected int						_no;
	protected string					_name;
	
	public TableDummyNicknameData(string[] splitData)
	{
		_no						= Convert.ToInt32(splitData[0]);
		_name					= splitData[1];
	}
	
	public int			no { get { return _no; } }
	public string		name { get { return _name; } }
}


internal class TableDummyNickname : GSingleton<TableDummyNickname>
{
	LocalizingNations							_localize;
	Dictionary<int, TableDummyNicknameData>		_sheet = new Dictionary<int, TableDummyNicknameData>();
	
	//------------------------------------------------------------------------------------------
	//do not edit below this lines
	//------------------------------------------------------------------------------------------
	
	public TableDummyNickname()
	{
		TextAsset	csvData = ResourceLoader.LoadResource("TableData/990_DummyNickname", typeof(TextAsset)) as TextAsset;
		
		string[]	rows = csvData.text.Split("\n"[0]);
		
		for(int index = 1; index < rows.Length; ++index)
		{
			string[] splitData = rows[index].Split("\r"[0]);
			string[] dataRow = splitData[0].Split("\t"[0]);
	
			if( dataRow.Length <= 1 )		continue;
	
			TableDummyNicknameData	newData = new TableDummyNicknameData(dataRow);
			_sheet.Add(newData.no, newData);
		}
	}
	
	public LocalizingNations localize { get { return _localize; } }
	
	public static int GetTableCount() { return instance._sheet.Count; }

	public static TableDummyNicknameData GetData(int tableNo) { return instance._sheet[tableNo]; }
	
	public static Dictionary<int, TableDummyNicknameData> GetSheet() { return instance._sheet; }

	public static int GetNo(int tableNo) { return instance._sheet[tableNo].no; }

	public static string GetName(int tableNo) { return instance._sheet[tableNo].name; }
}

}
