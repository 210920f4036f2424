using UnityEngine;
using System;
using System.Collections.Generic;

namespace Creatures
{
public class TableDummyFriendData
{
	protected int						_no;
	protected string					_name;
	protected int						_ladderPoint;
	protected int						_leaderCreature;
	protected string					_guildName;
	
	public TableDummyFriendData(string[] splitData)
	{
		_no						= Convert.ToInt32(splitData[0]);
		_name					= splitData[1];
		_ladderPoint			= Convert.ToInt32(splitData[2]);
		_leaderCreature			= Convert.ToInt32(splitData[3]);
		_guildName				= splitData[4];
	}
	
	public int			no { get { return _no; } }
	public string		name { get { return _name; } }
	public int			ladderPoint { get { return _ladderPoint; } }
	public int			leaderCreature { get { return _leaderCreature; } }
	public string		guildName { get { return _guildName; } }
	
	public void ChangeLocalizeData(List<string> localizeString)
	{
		_name = localizeString[0];	_guildName = localizeString[1];
	}
}


internal class TableDummyFriend : GSingleton<TableDummyFriend>
{
	LocalizingNations							_localize;
	Dictionary<int, List<string>>				_stringSheet = new Dictionary<int, List<string>>();
	Dictionary<int, TableDummyFriendData>		_sheet = new Dictionary<int, TableDummyFriendData>();
	
	//------------------------------------------------------------------------------------------
	//do not edit below this lines
	//------------------------------------------------------------------------------------------
	
	public TableDummyFriend()
	{
		TextAsset	csvData = ResourceLoader.LoadResource("TableData/192_DummyFriend", typeof(TextAsset)) as TextAsset;
		
		string[]	rows = csvData.text.Split("\n"[0]);
		
		for(int index = 1; index < rows.Length; ++index)
		{
			string[] splitData = rows[index].Split("\r"[0]);
			string[] dataRow = splitData[0].Split("\t"[0]);
	
			if( dataRow.Length <= 1 )		continue;
	
			TableDummyFriendData	newData = new TableDummyFriendData(dataRow);
			_sheet.Add(newData.no, newData);
		}

		ReloadStringSheet(StringTableLoader.instance.localizing);
	}
	
	public LocalizingNations localize { get { return _localize; } }
	
	public static int GetTableCount() { return instance._sheet.Count; }

	public static TableDummyFriendData GetData(int tableNo) { return instance._sheet[tableNo]; }
	
	public static Dictionary<int, TableDummyFriendData> GetSheet() { return instance._sheet; }

	public static int GetNo(int tableNo) { return instance._sheet[tableNo].no; }

	public static string GetName(int tableNo) { if( TableDummyFriend.instance.localize != StringTableLoader.instance.localizing )		TableDummyFriend.instance.ReloadStringSheet(StringTableLoader.instance.localizing);  return instance._sheet[tableNo].name; }

	public static int GetLadderPoint(int tableNo) { return instance._sheet[tableNo].ladderPoint; }

	public static int GetLeaderCreature(int tableNo) { return instance._sheet[tableNo].leaderCreature; }

	public static string GetGuildName(int tableNo) { if( TableDummyFriend.instance.localize != StringTableLoader.instance.localizing )		TableDummyFriend.instance.ReloadStringSheet(StringTableLoader.instance.localizing);  return instance._sheet[tableNo].guildName; }

	public void ReloadStringSheet(LocalizingNations nation)
	{
		if( _localize == nation )			return;
		
		_localize = nation;
		
		//------------------------
		_stringSheet.Clear();

		string loadResource = "TableDataLocalize/192_DummyFriend_"+
								nation.ToString();

		TextAsset	csvData = ResourceLoader.LoadResource(loadResource, typeof(TextAsset)) as TextAsset;

		string[]	rows = csvData.text.Split("\n"[0]);
		
		for(int index = 1; index < rows.Length; ++index)
		{
			string[] splitData = rows[index].Split("\r"[0]);
			string[] dataRow = splitData[0].Split("\t"[0]);
	
			if( dataRow.Length <= 1 )		continue;
	
			int index2 = Convert.ToInt32(dataRow[0]);

			List<string>	strings = new List<string>();
			for(int index3 = 1; index3 < dataRow.Length; ++index3)		strings.Add(dataRow[index3]);
			_stringSheet.Add(index2, strings);

			_sheet[index2].ChangeLocalizeData(strings);
		}
	}
}
}
