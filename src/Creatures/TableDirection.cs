using UnityEngine;
using System;
using System.Collections.Generic;

namespace Creatures
{
public class TableDirectionData
{
	protected int						_no;
	protected int						_directionLT;
	protected int						_directionT;
	protected int						_directionRT;
	protected int						_directionL;
	protected int						_directionR;
	protected int						_directionLB;
	protected int						_directionB;
	protected int						_directionRB;
	
	public TableDirectionData(string[] splitData)
	{
		_no						= Convert.ToInt32(splitData[0]);
		_directionLT			= Convert.ToInt32(splitData[1]);
		_directionT				= Convert.ToInt32(splitData[2]);
		_directionRT			= Convert.ToInt32(splitData[3]);
		_directionL				= Convert.ToInt32(splitData[4]);
		_directionR				= Convert.ToInt32(splitData[5]);
		_directionLB			= Convert.ToInt32(splitData[6]);
		_directionB				= Convert.ToInt32(splitData[7]);
		_directionRB			= Convert.ToInt32(splitData[8]);
	}
	
	public int			no { get { return _no; } }
	public int			directionLT { get { return _directionLT; } }
	public int			directionT { get { return _directionT; } }
	public int			directionRT { get { return _directionRT; } }
	public int			directionL { get { return _directionL; } }
	public int			directionR { get { return _directionR; } }
	public int			directionLB { get { return _directionLB; } }
	public int			directionB { get { return _directionB; } }
	public int			directionRB { get { return _directionRB; } }
}


internal class TableDirection : GSingleton<TableDirection>
{
	LocalizingNations							_localize;
	Dictionary<int, TableDirectionData>		_sheet = new Dictionary<int, TableDirectionData>();
	
	//------------------------------------------------------------------------------------------
	//do not edit below this lines
	//------------------------------------------------------------------------------------------
	
	public TableDirection()
	{
		TextAsset	csvData = ResourceLoader.LoadResource("TableData/111_Direction", typeof(TextAsset)) as TextAsset;
		
		string[]	rows = csvData.text.Split("\n"[0]);
		
		for(int index = 1; index < rows.Length; ++index)
		{
			string[] splitData = rows[index].Split("\r"[0]);
			string[] dataRow = splitData[0].Split("\t"[0]);
	
			if( dataRow.Length <= 1 )		continue;
	
			TableDirectionData	newData = new TableDirectionData(dataRow);
			_sheet.Add(newData.no, newData);
		}
	}
	
	public LocalizingNations localize { get { return _localize; } }
	
	public static int GetTableCount() { return instance._sheet.Count; }

	public static TableDirectionData GetData(int tableNo) { return instance._sheet[tableNo]; }
	
	public static Dictionary<int, TableDirectionData> GetSheet() { return instance._sheet; }

	public static int GetNo(int tableNo) { return instance._sheet[tableNo].no; }

	public static int GetDirectionLT(int tableNo) { return instance._sheet[tableNo].directionLT; }

	public static int GetDirectionT(int tableNo) { return instance._sheet[tableNo].directionT; }

	public static int GetDirectionRT(int tableNo) { return instance._sheet[tableNo].directionRT; }

	public static int GetDirectionL(int tableNo) { return instance._sheet[tableNo].directionL; }

	public static int GetDirectionR(int tableNo) { return instance._sheet[tableNo].directionR; }

	public static int GetDirectionLB(int tableNo) { return instance._sheet[tableNo].directionLB; }

	public static int GetDirectionB(int tableNo) { return instance._sheet[tableNo].directionB; }

	public static int GetDirectionRB(int tableNo) { return instance._sheet[tableNo].directionRB; }

	public static int GetAttackDirectionCount(AttackDir attackDir, int attackDirTableIndex)
	{
		switch(attackDir)
		{
		case AttackDir.Bottom:		return TableDirection.GetDirectionB(attackDirTableIndex);
		case AttackDir.Left:		return TableDirection.GetDirectionL(attackDirTableIndex);
		case AttackDir.BottomLeft:	return TableDirection.GetDirectionLB(attackDirTableIndex);
		case AttackDir.TopLeft:		return TableDirection.GetDirectionLT(attackDirTableIndex);
		case AttackDir.Right:		return TableDirection.GetDirectionR(attackDirTableIndex);
		case AttackDir.BottomRight:	return TableDirection.GetDirectionRB(attackDirTableIndex);
		case AttackDir.TopRight:	return TableDirection.GetDirectionRT(attackDirTableIndex);
		case AttackDir.Top:			return TableDirection.GetDirectionT(attackDirTableIndex);
		}
		
		return 0;
	}
	
	public static AttackDir GetFlipDirection(AttackDir attackDir)
	{
		AttackDir flipAttackDir = attackDir;
		switch(attackDir)
		{
		case AttackDir.Left:		flipAttackDir = AttackDir.Right;		break;
		case AttackDir.BottomLeft:	flipAttackDir = AttackDir.BottomRight;	break;
		case AttackDir.TopLeft:		flipAttackDir = AttackDir.TopRight;		break;
		case AttackDir.Right:		flipAttackDir = AttackDir.Left;			break;
		case AttackDir.BottomRight:	flipAttackDir = AttackDir.BottomLeft;	break;
		case AttackDir.TopRight:	flipAttackDir = AttackDir.TopLeft;		break;
		}
		
		return flipAttackDir;
	}
}

}
